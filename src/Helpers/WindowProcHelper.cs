using System;
using System.Runtime.InteropServices;
using WindowFit.Native;

namespace WindowFit.Helpers
{
    public static class WindowProcHelper
    {
        /// <summary>
        /// 테두리 없는 창(MainWindowStyle)용 HwndSourceHook.
        /// 최대화하면 작업 표시줄을 덮지 않고 그 모니터의 작업 영역을 채운다.
        /// </summary>
        public static IntPtr WindowProc(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            if (msg != User32.WM_GETMINMAXINFO)
                return IntPtr.Zero;

            var monitor = User32.MonitorFromWindow(hwnd, User32.MONITOR_DEFAULTTONEAREST);
            var info = new User32.MONITORINFO { cbSize = Marshal.SizeOf(typeof(User32.MONITORINFO)) };
            if (monitor == IntPtr.Zero || User32.GetMonitorInfo(monitor, ref info) == false)
                return IntPtr.Zero;

            var mmi = (User32.MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(User32.MINMAXINFO));
            mmi.ptMaxPosition.X = info.rcWork.Left - info.rcMonitor.Left;
            mmi.ptMaxPosition.Y = info.rcWork.Top - info.rcMonitor.Top;
            mmi.ptMaxSize.X = info.rcWork.Right - info.rcWork.Left;
            mmi.ptMaxSize.Y = info.rcWork.Bottom - info.rcWork.Top;
            Marshal.StructureToPtr(mmi, lParam, true);
            return IntPtr.Zero;
        }
    }
}
