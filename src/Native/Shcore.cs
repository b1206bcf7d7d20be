using System;
using System.Runtime.InteropServices;

namespace WindowFit.Native
{
    public static class Shcore
    {
        public const Int32 MDT_EFFECTIVE_DPI = 0;

        [DllImport("shcore.dll")]
        public static extern Int32 GetDpiForMonitor(IntPtr hmonitor, Int32 dpiType, out UInt32 dpiX, out UInt32 dpiY);
    }
}
