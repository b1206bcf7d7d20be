using System;
using System.Text.Json.Serialization;
using System.Windows;

namespace WindowFit.Models
{
    /// <summary>
    /// 영역의 네 변을 LayoutNode.posX/posY 항목으로 참조한다.
    /// 저장되는 것은 인덱스뿐이고, 함수는 불러온 뒤 LayoutNode가 인덱스로 다시 만든다.
    /// </summary>
    public class RefRect
    {
        Func<double> _left;
        Func<double> _top;
        Func<double> _right;
        Func<double> _bottom;

        public RefRect()
        {
        }

        public RefRect(Func<double> left, Func<double> top, Func<double> right, Func<double> bottom)
        {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }

        public int LeftIndex { get; set; }
        public int TopIndex { get; set; }
        public int RightIndex { get; set; }
        public int BottomIndex { get; set; }

        public Func<double> LeftIndexFunc() => _left;
        public Func<double> TopIndexFunc() => _top;
        public Func<double> RightIndexFunc() => _right;
        public Func<double> BottomIndexFunc() => _bottom;

        /// <summary>
        /// 지금 좌표로 본 영역 (모니터 대비 0~1)
        /// </summary>
        [JsonIgnore]
        public Rect Value => new Rect(new Point(_left(), _top()), new Point(_right(), _bottom()));
    }
}
