/*
 * Writes a minidump of the running process to a file through the native dbghelp MiniDumpWriteDump
 * call. WriteMiniDump creates or overwrites the target file, asks for data segments, handle data
 * and thread information, and passes no exception context, so the dump records the process state
 * at the moment of the call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace WindowFit.Helpers
{
    public static class DumpHelper
    {
        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(
            IntPtr hProcess,
            uint ProcessId,
            IntPtr hFile,
            MINIDUMP_TYPE DumpType,
            ref MINIDUMP_EXCEPTION_INFORMATION ExceptionParam,
            IntPtr UserStreamParam,
            IntPtr CallbackParam);

        /// <summary>
        /// Second overload of the same entry point, taking the exception parameter as a raw pointer
        /// so IntPtr.Zero can mean "no exception information", which the ref overload cannot
        /// express.
        /// </summary>
        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(
            IntPtr hProcess,
            uint ProcessId,
            IntPtr hFile,
            MINIDUMP_TYPE DumpType,
            IntPtr ExceptionParam,
            IntPtr UserStreamParam,
            IntPtr CallbackParam);

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        private struct MINIDUMP_EXCEPTION_INFORMATION
        {
            public uint ThreadId;
            public IntPtr ExceptionPointers;
            /// <summary>
            /// Marshalled as a 4-byte Win32 BOOL to match the native struct layout.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool ClientPointers;
        }

        [Flags]
        private enum MINIDUMP_TYPE : uint
        {
            MiniDumpNormal = 0x00000000,
            MiniDumpWithDataSegs = 0x00000001,
            MiniDumpWithFullMemory = 0x00000002,
            MiniDumpWithHandleData = 0x00000004,
            MiniDumpWithThreadInfo = 0x00001000,
        }

        public static void WriteMiniDump(string dumpPath)
        {
            var process = Process.GetCurrentProcess();
            // FileMode.Create replaces any existing file, and the stream must stay open until the
            // native write returns because its raw handle is only borrowed.
            using (FileStream fs = new FileStream(dumpPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // 0x1 | 0x4 | 0x1000 gives 0x1005; full memory is left out, so the whole address
                // space is not copied.
                MINIDUMP_TYPE dumpType = MINIDUMP_TYPE.MiniDumpWithDataSegs |
                                       MINIDUMP_TYPE.MiniDumpWithHandleData |
                                       MINIDUMP_TYPE.MiniDumpWithThreadInfo;

                MiniDumpWriteDump(
                    process.Handle,
                    (uint)process.Id,
                    fs.SafeFileHandle.DangerousGetHandle(),
                    dumpType,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    IntPtr.Zero);
            }
        }
    }
}
