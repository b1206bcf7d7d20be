/*
 * Tests for layout backup and restore through LayoutNode JSON, covering names, split trees and
 * zone rectangles. They also check that restored zones share border coordinates, that clones are
 * independent, and that zones convert to monitor pixels. Each test builds a one-split layout,
 * round-trips it through ToJson and FromJson, and checks the restored object.
 */
using System.Collections.Generic;
using System.Windows;
using WindowFit.Models;
using Xunit;

namespace WindowFit.Tests
{
    public class LayoutTests
    {
        // 한 번 나뉜 레이아웃: 저장된 모양 그대로 인덱스만 가진 영역
        static LayoutNode SplitLayout(string name, SplitLineType line, double at)
        {
            bool vertical = line == SplitLineType.VERTICAL;
            // posX and posY start as {0, 1}, so index 0 is the near edge, index 1 the far edge,
            // and the added split value lands at index 2.
            var layout = new LayoutNode { Name = name, posX = new() { 0, 1 }, posY = new() { 0, 1 } };
            (vertical ? layout.posX : layout.posY).Add(at);
            layout.rootZone = new MyZone
            {
                Name = "1",
                lineType = line,
                refBounds = new RefRect { LeftIndex = 0, TopIndex = 0, RightIndex = 1, BottomIndex = 1 },
                Children =
                {
                    new MyZone { Name = "1", refBounds = new RefRect { LeftIndex = 0, TopIndex = 0, RightIndex = vertical ? 2 : 1, BottomIndex = vertical ? 1 : 2 } },
                    new MyZone { Name = "2", refBounds = new RefRect { LeftIndex = vertical ? 2 : 0, TopIndex = vertical ? 0 : 2, RightIndex = 1, BottomIndex = 1 } },
                }
            };
            return layout;
        }

        static List<LayoutNode> RoundTrip(params LayoutNode[] layouts) => LayoutNode.FromJson(LayoutNode.ToJson(layouts));

        [Fact]
        public void BackupAndRestoreKeepsNamesTreesAndRects()
        {
            var restored = RoundTrip(SplitLayout("왼쪽 넓게", SplitLineType.VERTICAL, 0.6), SplitLayout("위아래", SplitLineType.HORIZONTAL, 0.25));

            Assert.Equal(new[] { "왼쪽 넓게", "위아래" }, restored.ConvertAll(l => l.Name));
            var wide = restored[0].rootZone;
            Assert.Equal(SplitLineType.VERTICAL, wide.lineType);
            Assert.Equal(new Rect(0, 0, 0.6, 1), wide.Children[0].refBounds.Value);
            Assert.Equal(new Rect(0.6, 0, 0.4, 1), wide.Children[1].refBounds.Value);
            var tall = restored[1].rootZone;
            Assert.Equal(SplitLineType.HORIZONTAL, tall.lineType);
            // The horizontal split at 0.25 leaves the lower child at y 0.25 with height 0.75.
            Assert.Equal(new Rect(0, 0.25, 1, 0.75), tall.Children[1].refBounds.Value);
        }

        [Fact]
        public void RestoredLayoutMovesBothNeighboursOfASharedBorder()
        {
            var layout = RoundTrip(SplitLayout("반반", SplitLineType.VERTICAL, 0.5))[0];
            var root = layout.rootZone;

            // Both children refer to index 2, so one assignment should move the right edge of the
            // first and the left edge of the second.
            layout.posX[2] = 0.3;

            Assert.Equal(0.3, root.Children[0].refBounds.Value.Right, 6);
            Assert.Equal(0.3, root.Children[1].refBounds.Value.Left, 6);
            // SplitLayout never sets Parent, so these links must come from restoring.
            Assert.Same(root, root.Children[0].Parent);
            Assert.Same(root, root.Children[1].Parent);
            Assert.Null(root.Parent);
        }

        [Theory]
        [InlineData("{\"Theme\":\"Dark\",\"AutoUpdate\":true}")]
        [InlineData("[{\"Theme\":\"Dark\"}]")]
        public void RestoreRefusesWhatIsNotALayoutList(string json)
        {
            // A settings object, or a list of objects without layout fields, must both be rejected
            // with null.
            Assert.Null(LayoutNode.FromJson(json));
        }

        [Fact]
        public void EditingACloneLeavesTheOriginal()
        {
            var original = RoundTrip(SplitLayout("반반", SplitLineType.VERTICAL, 0.5))[0];

            var copy = original.Clone();
            copy.posX[2] = 0.7;
            copy.rootZone.Children[0].Children.Add(new MyZone());
            copy.Name = "바뀐 이름";

            // The clone's zones follow the clone's own posX, while the original keeps 0.5 and no
            // extra child zone.
            Assert.Equal(0.7, copy.rootZone.Children[0].refBounds.Value.Right, 6);
            Assert.Equal("반반", original.Name);
            Assert.Equal(0.5, original.posX[2]);
            Assert.Empty(original.rootZone.Children[0].Children);
            Assert.Equal(0.5, original.rootZone.Children[0].refBounds.Value.Right, 6);
        }

        [Fact]
        public void SnapTargetIsTheZonesInMonitorPixels()
        {
            var layout = RoundTrip(SplitLayout("사분의 일", SplitLineType.VERTICAL, 0.25))[0];
            // A 2560x1440 monitor at x 1920: a quarter split gives widths of 640 and 1920, the
            // second starting at 2560.
            layout.Bounds = new Rect(1920, 0, 2560, 1440);
            var zones = layout.rootZone.Children;

            Assert.Equal(new Rect(1920, 0, 640, 1440), layout.GetPixelRect(new[] { zones[0] }));
            Assert.Equal(new Rect(2560, 0, 1920, 1440), layout.GetPixelRect(new[] { zones[1] }));
            // Passing both zones should give their combined rectangle, which is the whole monitor.
            Assert.Equal(new Rect(1920, 0, 2560, 1440), layout.GetPixelRect(zones));
        }
    }
}
