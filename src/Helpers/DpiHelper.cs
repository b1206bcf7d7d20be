using System;
using System.Windows;
using System.Windows.Media;
using WindowFit.Native;

namespace WindowFit.Helpers
{
    public static class DpiHelper
    {
        /// <summary>
        /// DIP 좌표를 해당 Visual이 있는 모니터의 픽셀 좌표로 바꾼다
        /// </summary>
        public static Point ToPixel(Point point, Visual visual)
        {
            var source = PresentationSource.FromVisual(visual);
            if (source?.CompositionTarget != null)
                return source.CompositionTarget.TransformToDevice.Transform(point);

            var dpi = VisualTreeHelper.GetDpi(visual);
            return new Point(point.X * dpi.DpiScaleX, point.Y * dpi.DpiScaleY);
        }

        /// <summary>
        /// 픽셀 영역 가운데가 속한 모니터의 배율(DPI / 96), 알 수 없으면 1
        /// </summary>
        public static Double GetMonitorScale(Rect bounds)
        {
            var center = new User32.POINT { X = (Int32)(bounds.X + bounds.Width / 2), Y = (Int32)(bounds.Y + bounds.Height / 2) };
            var monitor = User32.MonitorFromPoint(center, User32.MONITOR_DEFAULTTONEAREST);
            if (Shcore.GetDpiForMonitor(monitor, Shcore.MDT_EFFECTIVE_DPI, out UInt32 dpiX, out _) != 0 || dpiX == 0)
                return 1.0;
            return dpiX / 96.0;
        }
    }
}
