using System;
using System.Runtime.InteropServices;

namespace WindowFit.Native
{
    public static class Dwmapi
    {
        public const Int32 DWMWA_EXTENDED_FRAME_BOUNDS = 9;

        [DllImport("dwmapi.dll")]
        public static extern Int32 DwmGetWindowAttribute(IntPtr hwnd, Int32 dwAttribute, out User32.RECT pvAttribute, Int32 cbAttribute);
    }
}
