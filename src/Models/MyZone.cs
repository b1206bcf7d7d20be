using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WindowFit.Models
{
    /// <summary>
    /// 레이아웃 트리의 한 영역. 나뉜 영역은 lineType 방향으로 자식 둘을 가진다
    /// </summary>
    public class MyZone
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public SplitLineType lineType { get; set; } = SplitLineType.NONE;
        public RefRect refBounds { get; set; }
        public List<MyZone> Children { get; set; } = new();

        /// <summary>
        /// 저장하지 않는다. 불러온 뒤 LayoutNode가 다시 연결
        /// </summary>
        [JsonIgnore]
        public MyZone Parent { get; set; }
    }
}
