using System;
using System.Runtime.InteropServices;
using WindowFit.Native;

namespace WindowFit.Helpers
{
    public static class WindowLayoutManager
    {
        /// <summary>
        /// 창의 보이는 테두리가 주어진 픽셀 영역에 정확히 놓이도록 옮긴다.
        /// 최대화된 창은 먼저 복원하고, Windows 10/11이 일반 창 둘레에 그리는 보이지 않는
        /// 크기 조절 테두리(DWM 확장 프레임과 GetWindowRect의 차이)만큼 보정한다.
        /// </summary>
        public static void MoveWindowExact(IntPtr hwnd, Int32 x, Int32 y, Int32 width, Int32 height)
        {
            if (User32.IsZoomed(hwnd))
                User32.ShowWindow(hwnd, User32.SW_RESTORE);

            Int32 left = 0, top = 0, right = 0, bottom = 0;
            if (User32.GetWindowRect(hwnd, out User32.RECT window) &&
                Dwmapi.DwmGetWindowAttribute(hwnd, Dwmapi.DWMWA_EXTENDED_FRAME_BOUNDS, out User32.RECT frame, Marshal.SizeOf(typeof(User32.RECT))) == 0)
            {
                left = frame.Left - window.Left;
                top = frame.Top - window.Top;
                right = window.Right - frame.Right;
                bottom = window.Bottom - frame.Bottom;
            }

            User32.SetWindowPos(hwnd, IntPtr.Zero, x - left, y - top, width + left + right, height + top + bottom,
                User32.SWP_NOZORDER | User32.SWP_NOACTIVATE);
        }
    }
}
