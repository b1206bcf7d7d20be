using System.Text.Json.Serialization;
using System.Windows;

namespace WindowFit.Models
{
    /// <summary>
    /// 모니터 하나. MySetting.MonitorLayout에는 DeviceName과 LayoutName만 저장된다
    /// </summary>
    public class MonitorInfo
    {
        public string DeviceName { get; set; }

        /// <summary>
        /// 물리 픽셀 영역
        /// </summary>
        [JsonIgnore]
        public Rect Bounds { get; set; }

        /// <summary>
        /// 모니터 DPI / 96
        /// </summary>
        [JsonIgnore]
        public double Scale { get; set; } = 1.0;

        public string LayoutName { get; set; }
    }
}
