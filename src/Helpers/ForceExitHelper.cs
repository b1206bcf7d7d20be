/*
 * Ends the current process at once with exit code 0 through TerminateProcess, so no managed
 * shutdown code runs.
 */
using WindowFit.Native;
using System.Diagnostics;

namespace WindowFit.Helpers
{
    public static class ForceExitHelper
    {
        public static void ExitNow()
        {
            var currentProcessHandle = Process.GetCurrentProcess().Handle;
            Kernel32.TerminateProcess(currentProcessHandle, 0);
        }
    }
}
