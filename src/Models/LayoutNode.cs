using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;

namespace WindowFit.Models
{
    /// <summary>
    /// 사용자 레이아웃. 경계선 좌표는 posX/posY(0~1)에 있고, 0과 1번 항목은 모니터 가장자리다.
    /// 영역은 이 좌표의 인덱스로 저장되며 불러올 때 Parent와 좌표 함수를 다시 연결한다.
    /// </summary>
    public class LayoutNode
    {
        public string Name { get; set; }
        public MyZone rootZone { get; set; } = new();
        public List<double> posX { get; set; } = new();
        public List<double> posY { get; set; } = new();

        /// <summary>
        /// OverlayWindow가 모니터에서 설정 (DPI / 96)
        /// </summary>
        [JsonIgnore]
        public double Scale { get; set; } = 1.0;

        /// <summary>
        /// OverlayWindow가 모니터에서 설정 (물리 픽셀)
        /// </summary>
        [JsonIgnore]
        public Rect Bounds { get; set; }

        /// <summary>
        /// JSON을 거친 독립 사본. 편집을 취소해도 원본은 그대로 남는다
        /// </summary>
        public LayoutNode Clone()
        {
            var copy = JsonSerializer.Deserialize<LayoutNode>(JsonSerializer.Serialize(this));
            copy.Relink(copy.rootZone, null);
            return copy;
        }

        /// <summary>
        /// 영역들을 합친 영역을 모니터의 픽셀 좌표로 돌려준다 (창을 옮길 자리)
        /// </summary>
        public Rect GetPixelRect(IEnumerable<MyZone> zones)
        {
            Rect union = zones.Select(zone => zone.refBounds.Value).Aggregate(Rect.Union);

            return new Rect(Bounds.X + union.X * Bounds.Width, Bounds.Y + union.Y * Bounds.Height,
                union.Width * Bounds.Width, union.Height * Bounds.Height);
        }

        public static string ToJson(IEnumerable<LayoutNode> layouts)
        {
            return JsonSerializer.Serialize(layouts);
        }

        /// <summary>
        /// 레이아웃 목록 JSON을 읽어 연결까지 마친다. 레이아웃 목록이 아니면 null
        /// </summary>
        public static List<LayoutNode> FromJson(string json)
        {
            List<LayoutNode> layouts;
            try
            {
                layouts = JsonSerializer.Deserialize<List<LayoutNode>>(json);
            }
            catch (JsonException)
            {
                return null;
            }

            if (layouts == null || layouts.Any(l => l?.Name == null || l.rootZone == null))
                return null;

            foreach (var layout in layouts)
                layout.Relink(layout.rootZone, null);
            return layouts;
        }

        void Relink(MyZone zone, MyZone parent)
        {
            zone.Parent = parent;
            var r = zone.refBounds;
            if (r != null)
            {
                zone.refBounds = new RefRect(() => posX[r.LeftIndex], () => posY[r.TopIndex], () => posX[r.RightIndex], () => posY[r.BottomIndex])
                {
                    LeftIndex = r.LeftIndex, TopIndex = r.TopIndex, RightIndex = r.RightIndex, BottomIndex = r.BottomIndex
                };
            }

            foreach (var child in zone.Children)
                Relink(child, zone);
        }
    }
}
