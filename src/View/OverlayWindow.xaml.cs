/*
 * Runs one full-screen overlay per monitor that draws a layout of rectangular zones and lets the
 * user either pick zones while snapping a window (SNAP), edit the layout by splitting and resizing
 * it (EDIT), or just look at it (VIEW). Each boundary is stored once, as a fraction from 0 to 1 in
 * the layout's posX or posY list, and each zone keeps getters and indices into those lists, so
 * moving one entry moves every zone edge that shares it. Mouse and keyboard handlers only record
 * state. A 20 ms timer reads the real cursor, updates the active zone, preview line, dragged
 * boundary or selection, and redraws the canvas. A one-shot timer then places the window exactly
 * over the monitor in physical pixels.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using WindowFit.Helpers;
using WindowFit.Models;
using WindowFit.Native;
using WindowFit.ViewModels;

namespace WindowFit.View
{
    public partial class OverlayWindow : Window
    {
        /// <summary>
        /// SNAP highlights zones under the cursor and supports Shift rectangle selection, EDIT
        /// enables splitting, resizing and merging, and VIEW only draws the zones with the help
        /// panel hidden.
        /// </summary>
        public enum MODE
        {
            SNAP,
            EDIT,
            VIEW
        }
        /// <summary>
        /// One-shot timer that moves the window onto its monitor shortly after load; its tick
        /// handler stops it on the first tick.
        /// </summary>
        DispatcherTimer _oneTime = new DispatcherTimer();
        /// <summary>
        /// posX or posY index of the boundary under the cursor, chosen by UpdateResizeCursor and
        /// then moved while dragging; -1 means none.
        /// </summary>
        int resizeTargetIndex = -1;
        /// <summary>
        /// True when resizeTargetIndex refers to posX (a vertical boundary), false for posY.
        /// </summary>
        bool resizeAxisIsX = true;
        int drawCounter = 0;
        /// <summary>
        /// Counter used to name new zones on split; RedrawZones resets it to 0 and renumbers the
        /// leaves, so names given at split time are replaced on the next draw.
        /// </summary>
        int zoneCounter = 1;

        /// <summary>
        /// Layout being shown or edited; its posX/posY lists hold the shared boundary fractions
        /// that every zone's refBounds reads through.
        /// </summary>
        public LayoutNode _layout { get; }
        /// <summary>
        /// Leaves hit by the Shift rectangle selection in SNAP mode; DrawZoneRecursive paints these
        /// with a selected fill.
        /// </summary>
        public List<MyZone> selectZone = new();

        /// <summary>
        /// Minimum size, in DIPs, of each side of a new split, checked by CanSplit.
        /// </summary>
        const double MinSplitDipX = 200;
        const double MinSplitDipY = 200;
        /// <summary>
        /// Distance in physical pixels within which the cursor counts as over a zone edge and can
        /// grab it for resizing.
        /// </summary>
        const double MinResizeGap = 10;

        /// <summary>
        /// 20 ms polling timer that drives UpdatePreviewLine; it is stopped and dropped in
        /// OnClosed.
        /// </summary>
        DispatcherTimer? _previewLineDraw;
        /// <summary>
        /// Cursor position from the last MouseMove, in window DIPs.
        /// </summary>
        Point _mousePos;
        /// <summary>
        /// The same position divided by posRate, giving a 0..1 fraction of the monitor.
        /// </summary>
        Point _mouseRealPos;
        /// <summary>
        /// Cursor fraction taken from the real screen cursor on each timer tick; splitting,
        /// hit-testing and dragging all read this value, and Shift snapping overwrites it with a
        /// zone midpoint.
        /// </summary>
        Point _mousePosSafe;
        /// <summary>
        /// Monitor size in DIPs (pixel size divided by scale); multiplying a 0..1 fraction by it
        /// gives a canvas coordinate.
        /// </summary>
        Point posRate;
        /// <summary>
        /// Set by UpdateResizeCursor when the cursor is near a movable boundary; a left click then
        /// starts a drag instead of a split.
        /// </summary>
        bool availResizing = false;
        /// <summary>
        /// White split preview line currently on the canvas; a click only splits once it has been
        /// created at least once.
        /// </summary>
        Line? previewLine = null;
        /// <summary>
        /// Leaf under the cursor; the target of splits, resize grabbing and the merge button.
        /// </summary>
        MyZone activeZone = null;
        /// <summary>
        /// True while a boundary is being dragged with the left button.
        /// </summary>
        bool dragging = false;
        /// <summary>
        /// Axis of the next split, toggled with Tab in EDIT mode.
        /// </summary>
        SplitLineType splitDirection = SplitLineType.VERTICAL;
        SplitMode splitMode = SplitMode.SingleZone;

        /// <summary>
        /// Fixed by the constructor; selects which help text, input handling and drawing style
        /// apply.
        /// </summary>
        MODE mode = MODE.SNAP;
        /// <summary>
        /// Merge button placed on the split line of the active leaf's parent; there is at most one
        /// at a time.
        /// </summary>
        Button? _deleteButton;
        /// <summary>
        /// True while the pointer is over the merge button, so the preview line and resize cursor
        /// are suppressed.
        /// </summary>
        bool _deleteButtonEnter = false;
        /// <summary>
        /// Leaf that the merge button was last shown for; a redraw and new button are only made
        /// when the active leaf differs.
        /// </summary>
        MyZone _lastDeleteButtonZone = null;
        /// <summary>
        /// While true, the parent outline drawn in EDIT mode is filled to show which zones a merge
        /// would combine.
        /// </summary>
        bool _previewMerge = false;
        /// <summary>
        /// Leaf last drawn under the cursor in SNAP mode; RedrawZones skips redrawing while the
        /// hovered leaf stays the same.
        /// </summary>
        public MyZone? lastActiveZone = null;
        bool isRightDragging = false;
        /// <summary>
        /// True while Shift is held in SNAP mode and a rectangle selection is in progress.
        /// </summary>
        bool isShiftDragging = false;
        /// <summary>
        /// Fraction where the Shift selection started; dragRect spans from it to the current cursor
        /// in DIPs.
        /// </summary>
        Point dragStart;
        Rect dragRect;

        /// <summary>
        /// Sets up help text for the mode, binds the layout to the monitor's scale and pixel
        /// bounds, and parks the window off screen at 100×100 until the one-shot timer moves it.
        /// </summary>
        public OverlayWindow(MonitorInfo monitor, LayoutNode layout, MODE mode)
        {
            InitializeComponent();
            this.mode = mode;
            if (mode == MODE.SNAP)
            {
                Topmost = false;
                SetNormalMessage();
            }
            else if (mode == MODE.EDIT)
            {
                SetModifyLayoutMessage();
            }
            else
            {
                HelpPanel.Visibility = Visibility.Hidden;
            }

            // Scale and Bounds must be set before posRate is derived from them; for example, a
            // 1920×1080 monitor at scale 1.5 gives posRate 1280×720 DIPs.
            _layout = layout;
            _layout.Scale = monitor.Scale;
            _layout.Bounds = monitor.Bounds;
            posRate.X = _layout.Bounds.Width / _layout.Scale;
            posRate.Y = _layout.Bounds.Height / _layout.Scale;
            // Placed off screen so nothing shows before _oneTime_Tick positions the window on the
            // monitor.
            Left = -6000;
            Top = -6000;
            Width = 100; //원래 크기
            Height = 100; //원래 크기

            // A layout with no splits is rebuilt as a single root zone spanning the whole monitor,
            // using posX/posY entries 0 and 1 for the edges (0 and 1); later splits append entries
            // from index 2 onward.
            if (_layout.rootZone.Children.Count <= 0)
            {
                _layout.posX.Clear();
                _layout.posY.Clear();
                _layout.posX.Add(0);
                _layout.posY.Add(0);
                _layout.posX.Add(1);
                _layout.posY.Add(1);
                // The getters read the lists on each access rather than copying values, so the
                // root stays bound to entries 0 and 1.
                _layout.rootZone = new MyZone
                {
                    Name = zoneCounter.ToString(),
                    refBounds = new RefRect(()=> _layout.posX[0], () => _layout.posY[0], () => _layout.posX[1], () => _layout.posY[1]) { LeftIndex = 0, TopIndex = 0, RightIndex = 1, BottomIndex = 1 },
                    lineType = SplitLineType.NONE,
                    Parent = null,
                };
                activeZone = _layout.rootZone;
                zoneCounter++;
            }
            else
            {
                activeZone = _layout.rootZone;
            }
        }

        /// <summary>
        /// Fills the help panel with the EDIT key tips: Tab, Shift, border dragging, arrow-key fine
        /// tuning, Enter and Esc.
        /// </summary>
        void SetModifyLayoutMessage()
        {
            HelpPanel.Width = 330;
            HelpMessage.Children.Clear();
            HelpMessage.Children.Add(new TextBlock()
            {
                Margin = new Thickness(0, 0, 0, 10),
                FontSize = 20,
                FontWeight = FontWeights.Bold,
                Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFD96B")),
                Text = "사용 팁"
            });

            HelpMessage.Children.Add(MakeRow("방향 전환(↔/↕) : 탭(Tab) 키"));
            HelpMessage.Children.Add(MakeRow("절반(½) 분할 : Shift 누름"));
            HelpMessage.Children.Add(MakeRow("크기 변경 : 경계 선 마우스 드래그"));
            // Smaller row marks the arrow-key tip as a sub-item of border dragging.
            HelpMessage.Children.Add(MakeSmallRow(" └ 미세 조정 : 선 마우스 드래그 중 방향키[←,→,↑,↓]"));

            var row = new StackPanel
            {
                Margin = new Thickness(0, 3, 0, 3),
                Orientation = Orientation.Horizontal
            };

            row.Children.Add(new TextBlock
            {
                Margin = new Thickness(0, 20, 8, 0),
                FontSize = 16,
                Foreground = Brushes.White,
                Text = "저장 하기 : 엔터(Enter) 키"
            });
            HelpMessage.Children.Add(row);
            HelpMessage.Children.Add(MakeRow("취소 하기 : Esc 키"));
        }

        /// <summary>
        /// Wraps one 16-pt white line of help text in a horizontal row.
        /// </summary>
        StackPanel MakeRow(string text)
        {
            var row = new StackPanel
            {
                Margin = new Thickness(0, 3, 0, 3),
                Orientation = Orientation.Horizontal
            };

            row.Children.Add(new TextBlock
            {
                Margin = new Thickness(0, 0, 8, 0),
                FontSize = 16,
                Foreground = Brushes.White,
                Text = text
            });
            return row;
        }

        /// <summary>
        /// Same as MakeRow but with 12-pt text, used for indented sub-tips.
        /// </summary>
        StackPanel MakeSmallRow(string text)
        {
            var row = new StackPanel
            {
                Margin = new Thickness(0, 3, 0, 3),
                Orientation = Orientation.Horizontal
            };

            row.Children.Add(new TextBlock
            {
                Margin = new Thickness(0, 0, 8, 0),
                FontSize = 12,
                Foreground = Brushes.White,
                Text = text
            });
            return row;
        }

        /// <summary>
        /// Fills the help panel with the SNAP-mode tips shown while a window is being placed.
        /// </summary>
        void SetNormalMessage()
        {
            HelpPanel.Width = 500;
            HelpMessage.Children.Clear();
            HelpMessage.Children.Add(new TextBlock
            {
                Text = "사용 팁",
                Foreground = Brushes.Yellow,
                FontSize = 18,
                Margin = new Thickness(0, 5, 0, 5)
            });
            HelpMessage.Children.Add(new TextBlock
            {
                Margin = new Thickness(5, 5, 0, 0),
                Text = "창을 끌어서 원하는 위치에 놓으면 스냅됩니다.",
                Foreground = Brushes.White,
                FontSize = 14
            });
            HelpMessage.Children.Add(new TextBlock
            {
                Margin = new Thickness(5, 5, 0, 0),
                Text = "취소 하려면 Ctrl키를 떼거나 다시 한번 눌러주세요.",
                Foreground = Brushes.White,
                FontSize = 14
            });
        }

        /// <summary>
        /// Hides the overlay from the taskbar and Alt+Tab by adding WS_EX_TOOLWINDOW and removing
        /// WS_EX_APPWINDOW, then starts the polling timer and the one-shot positioning timer.
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            var exStyle = User32.GetWindowLong(hwnd, User32.GWL_EXSTYLE);
            exStyle |= User32.WS_EX_TOOLWINDOW;
            exStyle &= ~User32.WS_EX_APPWINDOW;
            User32.SetWindowLong(hwnd, User32.GWL_EXSTYLE, exStyle);

            // Input handlers only record state; this timer turns the current cursor position into
            // hit-testing, previews, drags and redraws every 20 ms.
            _previewLineDraw = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(20)
            };
            _previewLineDraw.Tick += (s, ev) =>
            {
                UpdatePreviewLine(_mouseRealPos);
            };
            _previewLineDraw.Start();

            _oneTime.Interval = TimeSpan.FromMilliseconds(10);
            _oneTime.Tick += _oneTime_Tick; ;
            _oneTime.Start();

            // First draw so the zones appear before any mouse movement.
            RedrawZones();
        }

        /// <summary>
        /// Keyboard control is for EDIT mode only; other modes ignore every key.
        /// </summary>
        void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (mode != MODE.EDIT)
                return;

            //엔터키 -> 변경 수용
            if (e.Key == Key.Enter)
            {
                // Setting DialogResult to true reports acceptance to the caller of ShowDialog and
                // also closes the window.
                dragging = false;
                Mouse.OverrideCursor = Cursors.Arrow;
                DialogResult = true;
                Close();
            }

            //Escape키 -> 변경 무시
            if (e.Key == Key.Escape)
            {
                // Closing without setting DialogResult reports the edit as cancelled.
                dragging = false;
                Mouse.OverrideCursor = Cursors.Arrow;
                Close();
                return;
            }

            //Tab키 => 분할 방향 변경
            if (e.Key == Key.Tab)
            {
                // Only the axis flips; the preview is redrawn at once so the change shows without
                // moving the mouse.
                splitDirection = (splitDirection == SplitLineType.HORIZONTAL) ? SplitLineType.VERTICAL : SplitLineType.HORIZONTAL;
                ShowPreviewLine();
                return;
            }

            // While a boundary is being dragged, Delete removes the split that holds the active
            // leaf by clearing its parent's children, which turns the parent back into one leaf;
            // the root has no parent, so it is left alone.
            if (e.Key == Key.Delete)
            {
                if (dragging == true)
                {
                    //현재 경계선 삭제
                    if (activeZone == null)
                        return;

                    if (activeZone.Parent != null)
                    {
                        activeZone.Parent.Children.Clear();
                        dragging = false;
                        RedrawZones();
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else if (e.Key == Key.Left)
            {
                if (dragging == true)
                {
                    // Arrow keys move the OS cursor by one pixel; the next timer tick reads the
                    // new cursor position and moves the dragged boundary with it.
                    User32.GetCursorPos(out User32.POINT p);
                    User32.SetCursorPos(p.X - 1, p.Y);
                }
            }
            else if (e.Key == Key.Right)
            {
                if (dragging == true)
                {
                    User32.GetCursorPos(out User32.POINT p);
                    User32.SetCursorPos(p.X + 1, p.Y);
                }
            }
            else if (e.Key == Key.Up)
            {
                if (dragging == true)
                {
                    User32.GetCursorPos(out User32.POINT p);
                    User32.SetCursorPos(p.X, p.Y - 1);
                }
            }
            else if (e.Key == Key.Down)
            {
                if (dragging == true)
                {
                    User32.GetCursorPos(out User32.POINT p);
                    User32.SetCursorPos(p.X, p.Y + 1);
                }
            }
        }

        /// <summary>
        /// Only records the position; the timer reads the real cursor through Win32 instead of
        /// using this value.
        /// </summary>
        void Window_MouseMove(object sender, MouseEventArgs e)
        {
            _mousePos = e.GetPosition(this);//픽셀 위치
            _mouseRealPos.X = _mousePos.X / posRate.X; //0~1위치)
            _mouseRealPos.Y = _mousePos.Y / posRate.Y; //0~1위치)
        }

        /// <summary>
        /// In SNAP and VIEW modes previewLine is never created, so the previewLine check makes
        /// clicks do nothing there.
        /// </summary>
        void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (activeZone == null)
                return;

            if (dragging == true)
                return;

            if (activeZone.Name == null)
                return;

            if (previewLine == null)
                return;

            // The cursor is on a movable edge, so this click starts a boundary drag that the timer
            // carries out until the button is released.
            if (availResizing == true)
            {
                dragging = true;
                return; //경계선 수정 중
            }

            // Refuses the split if either side would be under 200 DIPs; the message goes to the
            // on-screen log.
            if (CanSplit(activeZone, _mousePosSafe, splitDirection) == false)
            {
                DebugLog.Text = "분할 영역이 너무 작습니다.";
                return;
            }

            // New leaves get the next two counter values as names; RedrawZones renumbers them in
            // drawing order.
            string z1 = (zoneCounter++).ToString();
            string z2 = (zoneCounter++).ToString();

            MyZone Z1 = new MyZone { Name = z1, Parent = activeZone };
            MyZone Z2 = new MyZone { Name = z2, Parent = activeZone };

            int posIdx = -1;

            // A vertical split appends the cursor's X fraction to posX. The left child shares the
            // parent's left, top and bottom getters, with its right edge at the new entry, and the
            // right child starts at that entry. Example: parent spans 0..1 and the click is at
            // 0.4, giving posX [0, 1, 0.4], left child 0..0.4 with RightIndex 2, and right child
            // 0.4..1 with LeftIndex 2.
            if (splitDirection == SplitLineType.VERTICAL)
            {
                activeZone.lineType = splitDirection;
                // posIdx is captured by the lambdas, so both children keep reading the new entry
                // and follow it when it is dragged later.
                posIdx = _layout.posX.Count();
                _layout.posX.Add(_mousePosSafe.X);
                RefRect activeRefRect = activeZone.refBounds;

                Z1.refBounds = new RefRect(activeRefRect.LeftIndexFunc(), activeRefRect.TopIndexFunc(), () => _layout.posX[posIdx], activeRefRect.BottomIndexFunc()) { LeftIndex = activeRefRect.LeftIndex, TopIndex = activeRefRect.TopIndex, RightIndex = posIdx, BottomIndex = activeRefRect.BottomIndex };
                Z2.refBounds = new RefRect(() => _layout.posX[posIdx], activeRefRect.TopIndexFunc(), activeRefRect.RightIndexFunc(), activeRefRect.BottomIndexFunc()) { LeftIndex = posIdx, TopIndex = activeRefRect.TopIndex, RightIndex = activeRefRect.RightIndex, BottomIndex = activeRefRect.BottomIndex};
            }
            else if (splitDirection == SplitLineType.HORIZONTAL)
            {
                activeZone.lineType = splitDirection;
                // Same as the vertical case on the Y axis: the top child ends and the bottom child
                // starts at the appended posY entry.
                posIdx = _layout.posY.Count();
                _layout.posY.Add(_mousePosSafe.Y);
                RefRect activeRefRect = activeZone.refBounds;

                Z1.refBounds = new RefRect(activeRefRect.LeftIndexFunc(), activeRefRect.TopIndexFunc(), activeRefRect.RightIndexFunc(), () => _layout.posY[posIdx]) { LeftIndex = activeRefRect.LeftIndex, TopIndex = activeRefRect.TopIndex, RightIndex = activeRefRect.RightIndex, BottomIndex = posIdx };
                Z2.refBounds = new RefRect(activeRefRect.LeftIndexFunc(), () => _layout.posY[posIdx], activeRefRect.RightIndexFunc(), activeRefRect.BottomIndexFunc()) { LeftIndex = activeRefRect.LeftIndex, TopIndex = posIdx, RightIndex = activeRefRect.RightIndex, BottomIndex = activeRefRect.BottomIndex};
            }
            else
            {
                return;
            }

            // Children[0] is always the left or top half; ShowDeleteButton, DeleteZone and the
            // Shift snap while dragging rely on this order.
            activeZone.Children.Add(Z1);
            activeZone.Children.Add(Z2);
            RedrawZones();
        }

        /// <summary>
        /// Ends any boundary drag and restores the arrow cursor.
        /// </summary>
        void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragging = false;
            // Clearing this forces the next tick to redraw and place a fresh merge button, since
            // RedrawZones wipes the canvas.
            _lastDeleteButtonZone = null;
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// Stops the polling timer so it no longer touches the closed window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            _previewLineDraw?.Stop();
            _previewLineDraw = null;
        }

        /// <summary>
        /// Walks every leaf and makes the last one whose bounds contain _mouseRealPos active; if
        /// none contains it, activeZone keeps its previous value.
        /// </summary>
        void FindActiveZone(MyZone zone)
        {
            if (zone.Children.Count > 0)
            {
                foreach (var child in zone.Children)
                {
                    FindActiveZone(child);
                }
            }
            else
            {
                if (zone.refBounds == null)
                    return;

                if (zone.refBounds.Value.Contains(_mouseRealPos) == true)
                    activeZone = zone;
            }
        }

        /// <summary>
        /// Merges the split that holds the given leaf by clearing its parent's children. If a
        /// sibling has been split further, the parent is highlighted and the user must confirm
        /// first, because all of those nested zones vanish too; answering No restores the highlight
        /// and changes nothing.
        /// </summary>
        void DeleteZone(MyZone zone)
        {
            if (zone == null)
                return;

            //분할,병합(하나로 합치기 : 분할한 경계선을 없앰) 한 경계선이 부모인 지 검출
            //하위 영역에 자식 노드가 있다면 모두 병합될 것이라는 메세지를 사용자에게 알려줌
            if (zone.Parent != null)
            {
                // Checks both children at indices 0 and 1, the two made by every split.
                for (int i = 0; i <= 1; i++)
                {
                    if (zone.Parent.Children.Count > 0 && zone.Parent.Children[i].Children.Count > 0)
                    {
                        _previewMerge = true;
                        RedrawZones();
                        string msg = $"해당 모든 영역이 병합됩니다. 계속하시겠습니까?";
                        // Modal question box; the redraw just before it shows the filled parent
                        // outline so the user sees which area will merge.
                        var result = MessageBox.Show(this, msg, "확인", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (result == MessageBoxResult.Yes)
                            break;

                        _previewMerge = false;
                        return;
                    }
                }

                _previewMerge = false;
                // Only the tree changes; the parent's own refBounds is unchanged, so it again
                // covers the full merged area.
                zone.Parent.Children.Clear();
                dragging = false;
                RedrawZones();
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Returns false if any zone in the subtree is 200 physical pixels or less wide or tall,
        /// checking the zone itself before its children. Example: on a 1920-pixel-wide monitor, a
        /// zone 0.1 wide is 192 px and fails.
        /// </summary>
        bool CheckWHSize(MyZone zone)
        {
            if (zone.refBounds != null)
            {
                var bounds = zone.refBounds.Value;
                //자식 영역이 200px 넘어가는 지 파악
                if (bounds.Width * _layout.Bounds.Width <= 200 || bounds.Height * _layout.Bounds.Height <= 200)
                    return false;
            }

            // One too-small descendant is enough to fail the whole tree, which is how a drag is
            // rejected.
            foreach (var child in zone.Children)
            {
                if (CheckWHSize(child) == false)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the Shift selection from scratch for the current rectangle, then redraws with
        /// pass=true so the hovered-zone shortcut in RedrawZones cannot skip the repaint.
        /// </summary>
        void AutoSelectZonesByDragRect(Rect rect)
        {
            selectZone.Clear();
            SelectZoneRecursive(_layout.rootZone, rect);
            RedrawZones(true);
        }

        /// <summary>
        /// Collects every leaf whose area, converted to canvas DIPs, overlaps dragRect; branch
        /// zones are only descended into, never added.
        /// </summary>
        void SelectZoneRecursive(MyZone zone, Rect dragRect)
        {
            if (zone.refBounds == null)
                return;

            if (zone.Children.Count == 0) //leaf 영역인 경우
            {
                // Fractions times posRate gives DIPs, the same space dragRect is built in.
                var zoneRect = new Rect(zone.refBounds.Value.Left * posRate.X, zone.refBounds.Value.Top * posRate.Y, zone.refBounds.Value.Width * posRate.X, zone.refBounds.Value.Height * posRate.Y);
                if (zoneRect.IntersectsWith(dragRect) == true)
                {
                    selectZone.Add(zone);
                }
            }

            else //하위 영역 검사
            {
                foreach (var child in zone.Children)
                {
                    SelectZoneRecursive(child, dragRect);
                }
            }
        }

        /// <summary>
        /// Timer tick: turns the real cursor into a monitor fraction, then either updates SNAP/VIEW
        /// highlighting and selection, moves a dragged boundary, or in EDIT mode refreshes the
        /// active zone, preview line, merge button and resize cursor.
        /// </summary>
        void UpdatePreviewLine(Point pos)
        {
            if (IsLoaded == false)
                return;

            // The pos argument is replaced here by the OS cursor converted to client pixels, which
            // keeps tracking even when no MouseMove arrives.
            User32.GetCursorPos(out User32.POINT p);

            // 스크린 좌표를 창 내부 좌표로 변환
            var hwnd = new WindowInteropHelper(this).Handle;

            User32.ScreenToClient(hwnd, ref p);

            // Client pixels divided by the monitor's pixel size gives the 0..1 fraction; e.g. x
            // 960 on a 1920-pixel monitor becomes 0.5.
            pos.X = p.X / _layout.Bounds.Width;
            pos.Y = p.Y / _layout.Bounds.Height;

            // Skips work when the cursor has not moved, except during a Shift selection, so
            // releasing Shift is still noticed while the mouse is still.
            if (pos == _mousePosSafe && isShiftDragging == false)
                return; //위치가 변하지 않음

            _mousePosSafe = pos;

            // SNAP and VIEW modes end in this block; everything after it is EDIT-only.
            if (mode != MODE.EDIT)
            {
                // In SNAP mode, holding Shift anchors a rectangle at the current cursor and
                // releasing it clears the selection.
                bool isShiftDown = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

                if (mode == MODE.SNAP)
                {
                    //키보드 상태 확인(shift 누르면 true가 되는지 확인)
                    if (isShiftDown && isShiftDragging == false)
                    {
                        isShiftDragging = true;
                        dragStart = _mousePosSafe;
                    }
                    else if (!isShiftDown && isShiftDragging == true)
                    {
                        // Releasing Shift drops the selection and repaints at once, bypassing the
                        // hovered-zone check.
                        isShiftDragging = false;
                        selectZone.Clear();
                        RedrawZones(true);
                        return;
                    }

                    if (isShiftDragging == true)
                    {
                        // Both corners are converted to DIPs; Rect(Point, Point) sorts the
                        // corners, so dragging up or left still gives a valid rectangle.
                        Point min = new Point(dragStart.X * posRate.X, dragStart.Y * posRate.Y);
                        Point max = new Point(_mousePosSafe.X * posRate.X, _mousePosSafe.Y * posRate.Y);
                        dragRect = new Rect(min, max);
                        AutoSelectZonesByDragRect(dragRect);
                        return;
                    }
                }
                // Plain hover repaint; in SNAP mode RedrawZones returns early while the hovered
                // leaf stays the same.
                RedrawZones();
                return;
            }

            if (activeZone == null)
                return;

            // Boundary drag: the chosen posX/posY entry is set to the cursor, the whole tree is
            // checked, and the old value is restored if any zone got too small, so the boundary
            // stops at the limit instead of crossing it.
            if (dragging == true)
            {
                double before = 0;
                // Shift during a drag snaps the boundary to the middle of the zone that owns it.
                bool isHalfDivid = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

                //경계면 드래그 중표시 변경
                if (resizeAxisIsX == true)
                {
                    // With Shift held, the border snaps to the middle of the ancestor zone that the
                    // split belongs to.
                    if (isHalfDivid == true) //마우스 위치를 갱신
                    {
                        // The owner is the nearest ancestor split on this axis whose first child
                        // ends at the dragged index. Example: owner spans 0.2..0.8, so the border
                        // snaps to 0.2 + 0.6/2 = 0.5.
                        MyZone owner = activeZone.Parent;
                        while (owner.lineType != SplitLineType.VERTICAL || owner.Children[0].refBounds.RightIndex != resizeTargetIndex)
                            owner = owner.Parent;
                        _mousePosSafe.X = owner.refBounds.Value.Left + owner.refBounds.Value.Width / 2;
                    }

                    // The previous value is kept so the move can be undone if the size check
                    // fails.
                    before = _layout.posX[resizeTargetIndex];
                    _layout.posX[resizeTargetIndex] = _mousePosSafe.X;
                }
                else
                {
                    // Horizontal counterpart: the owner is the nearest horizontal split whose top
                    // child ends at the dragged posY index, and the border snaps to that owner's
                    // vertical middle.
                    if (isHalfDivid == true) //마우스 위치를 갱신
                    {
                        MyZone owner = activeZone.Parent;
                        while (owner.lineType != SplitLineType.HORIZONTAL || owner.Children[0].refBounds.BottomIndex != resizeTargetIndex)
                            owner = owner.Parent;
                        _mousePosSafe.Y = owner.refBounds.Value.Top + owner.refBounds.Value.Height / 2;
                    }

                    before = _layout.posY[resizeTargetIndex];
                    _layout.posY[resizeTargetIndex] = _mousePosSafe.Y;
                }

                // Checking from the root covers every zone that shares the moved entry, not only
                // the two beside the cursor.
                if (CheckWHSize(_layout.rootZone) == false) //영역이 너무 작아지면 이전 위치로 되돌림
                {
                    if (resizeAxisIsX == true)
                    {
                        // Restoring the saved entry moves every dependent zone edge back at once,
                        // because they all read the same list slot.
                        _layout.posX[resizeTargetIndex] = before;
                    }
                    else
                    {
                        _layout.posY[resizeTargetIndex] = before;
                    }
                    DebugLog.Text = $"⚠️ 영역 크기가 너무 작습니다.";
                }
                else
                {
                    DebugLog.Text = string.Empty;
                }
                DpiHelper.ToPixel(_mousePosSafe, this);
                RedrawZones();
                return;
            }

            //마우스가 위치한 영역을 포커스
            //마우스가 위치한 영역에 프리뷰 경계선 표시
            FindActiveZone(_layout.rootZone);
            // Runs after FindActiveZone so the preview is drawn across the newly hovered leaf.
            ShowPreviewLine();

            if (mode == MODE.EDIT)
            {
                // Redraws and replaces the merge button only when the hovered leaf changes, not on
                // every tick.
                if (_lastDeleteButtonZone != activeZone)
                {
                    RedrawZones();
                    ShowDeleteButton(activeZone);
                    _lastDeleteButtonZone = activeZone;
                }
            }

            DpiHelper.ToPixel(_mousePosSafe, this);

            //마우스 근처에 경계선이 === MinResizeGap 인지 파악 후 커서 모양 변경
            if (activeZone != null)
                UpdateResizeCursor(_mousePosSafe, activeZone);
        }

        /// <summary>
        /// Picks the first edge of the zone within 10 physical pixels of the cursor, checking left,
        /// right, top, then bottom, and records its list index and axis. Only entries at index 2 or
        /// higher can be dragged, because 0 and 1 are the fixed monitor edges.
        /// </summary>
        void UpdateResizeCursor(Point mousePos, MyZone zone)
        {
            // A zone without refBounds maps to Rect.Empty, which just restores the arrow cursor.
            Rect rect = zone.refBounds?.Value ?? Rect.Empty;
            if (rect == Rect.Empty)
            {
                Mouse.OverrideCursor = Cursors.Arrow;
                return;
            }

            Cursor? newCursor = Cursors.Arrow;
            // Reset first so that, with no edge near, resizeTargetIndex stays -1 and the check
            // below turns resizing off.
            resizeTargetIndex = -1;

            // The fractional distance times the pixel width gives pixels; e.g. 0.004 on a
            // 1920-pixel monitor is 7.68 px, which is within the 10 px gap.
            if (Math.Abs((mousePos.X - rect.Left) * _layout.Bounds.Width) <= MinResizeGap)
            {
                newCursor = Cursors.SizeWE;
                resizeAxisIsX = true;
                resizeTargetIndex = zone.refBounds.LeftIndex;
            }
            else if (Math.Abs((rect.Right - mousePos.X) * _layout.Bounds.Width) <= MinResizeGap)
            {
                newCursor = Cursors.SizeWE;
                resizeAxisIsX = true;
                resizeTargetIndex = zone.refBounds.RightIndex;
            }
            else if (Math.Abs((mousePos.Y - rect.Top) * _layout.Bounds.Height) <= MinResizeGap)
            {
                newCursor = Cursors.SizeNS;
                resizeAxisIsX = false;
                resizeTargetIndex = zone.refBounds.TopIndex;
            }
            else if (Math.Abs((rect.Bottom - mousePos.Y) * _layout.Bounds.Height) <= MinResizeGap)
            {
                newCursor = Cursors.SizeNS;
                resizeAxisIsX = false;
                resizeTargetIndex = zone.refBounds.BottomIndex;
            }
            else
            {
                availResizing = false;
            }

            // Edges of the whole monitor use indices 0 and 1, so they show the arrow cursor and
            // cannot be dragged.
            if (resizeTargetIndex >= 2) //최소 창 크기 형성 0,1, 전체영역
            {
                availResizing = true;
                // Over the merge button the cursor stays an arrow even though an edge is near,
                // since clicks go to the button.
                if (_deleteButtonEnter)
                {
                    Mouse.OverrideCursor = Cursors.Arrow; //삭제버튼을 이동할 때는 normal
                }
                else
                {
                    Mouse.OverrideCursor = newCursor;
                }
            }
            else
            {
                availResizing = false;
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Removes the old preview and, unless an edge is being hovered for resizing or the pointer
        /// is on the merge button, draws a white line across the active leaf at the cursor along
        /// splitDirection.
        /// </summary>
        void ShowPreviewLine()
        {
            if (activeZone == null)
                return;

            // The old line is removed first in every case, so at most one preview line is on the
            // canvas.
            if (previewLine != null)
                OverlayCanvas.Children.Remove(previewLine);

            // Near a movable edge no preview is shown, matching a click that starts a drag instead
            // of a split.
            if (availResizing == true)
                return;

            bool isHalfDivid = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

            Point start, end;
            if (splitDirection == SplitLineType.VERTICAL)
            {
                // With Shift held, the cursor fraction itself is moved to the zone's middle, so a
                // click then splits exactly in half, not only in the preview.
                if (isHalfDivid == true) //마우스 위치를 갱신
                    _mousePosSafe.X = activeZone.refBounds.Value.Left + activeZone.refBounds.Value.Width / 2;

                // The line runs at the cursor's X, from the zone's top to its bottom, in canvas
                // DIPs.
                start = new Point(_mousePosSafe.X * posRate.X, activeZone.refBounds.Value.Top * posRate.Y);
                end = new Point(_mousePosSafe.X * posRate.X, activeZone.refBounds.Value.Bottom * posRate.Y);
            }
            else
            {
                if (isHalfDivid == true) //마우스 위치를 갱신
                    _mousePosSafe.Y = activeZone.refBounds.Value.Top + activeZone.refBounds.Value.Height / 2;

                start = new Point(activeZone.refBounds.Value.Left * posRate.X, _mousePosSafe.Y * posRate.Y);
                end = new Point(activeZone.refBounds.Value.Right * posRate.X, _mousePosSafe.Y * posRate.Y);
            }

            // The line is built but not added while the pointer is on the merge button.
            if (_deleteButtonEnter == false)
            {
                previewLine = CreateLine(start, end, Brushes.White, 2);
                Panel.SetZIndex(previewLine, 1);
                OverlayCanvas.Children.Add(previewLine);
            }
        }

        /// <summary>
        /// Depth-first search for the leaf containing _mousePosSafe; the first match in child order
        /// wins and null means no leaf contains it.
        /// </summary>
        MyZone? GetMouseInZone(MyZone zone)
        {
            if (zone.refBounds == null)
                return null;

            if (zone.Children.Count == 0)
            {
                if (zone.refBounds.Value.Contains(_mousePosSafe) == true)
                    return zone;

                return null;
            }

            foreach (var child in zone.Children)
            {
                var result = GetMouseInZone(child);
                if (result != null)
                    return result;
            }

            return null;
        }

        /// <summary>
        /// Clears the canvas and redraws every zone. In SNAP mode without pass, it first finds the
        /// hovered leaf and returns early if it equals the leaf last drawn as hovered, which avoids
        /// rebuilding the canvas on every tick.
        /// </summary>
        void RedrawZones(bool pass = false)
        {
            if( pass == false && mode == MODE.SNAP)
            {
                // In SNAP mode activeZone is taken from this lookup rather than from
                // FindActiveZone.
                activeZone = GetMouseInZone(_layout.rootZone);
                if(activeZone != null && lastActiveZone != null)
                {
                    if(activeZone == lastActiveZone)
                    {
                        return;
                    }
                }
                else if(activeZone == null)
                {
                    // Leaving all leaves clears the last hovered leaf so re-entering any leaf
                    // repaints.
                    lastActiveZone = null;
                }
            }

            // Clearing the canvas also removes the preview line and merge button, which are added
            // again by their own methods.
            OverlayCanvas.Children.Clear();
            // Reset so DrawZoneRecursive numbers leaves 1, 2, 3… in depth-first order.
            zoneCounter = 0;
            DrawZoneRecursive(_layout.rootZone);
        }

        /// <summary>
        /// Draws each leaf as an outlined, labelled rectangle and assigns its number. For a branch
        /// it only draws the red parent outline in EDIT mode when it is the active leaf's parent,
        /// then it always recurses into children.
        /// </summary>
        void DrawZoneRecursive(MyZone zone)
        {
            if (zone.refBounds == null)
                return;

            if (zone.Children.Count == 0)
            {
                var b = zone.refBounds.Value;
                bool isMouseOn = false;
                Brush fillColor = Brushes.Transparent;
                Brush boardColor = Brushes.White;

                // In SNAP mode the hovered leaf gets a blue fill and is recorded as
                // lastActiveZone; selected leaves get a lighter fill. Hover takes priority when a
                // leaf is both.
                if (mode == MODE.SNAP)
                {
                    isMouseOn = b.Contains(_mousePosSafe);
                    bool isSelected = selectZone.Contains(zone);
                    if (isMouseOn == true)
                    {
                        fillColor = new SolidColorBrush(Color.FromArgb(100, 100, 180, 255));
                        boardColor = Brushes.DeepSkyBlue;
                        lastActiveZone = zone;
                    }
                    else if (isSelected == true)
                    {
                        fillColor = new SolidColorBrush(Color.FromArgb(100, 100, 230, 255));
                        boardColor = Brushes.DeepSkyBlue;
                    }
                }

                var grid = new Grid
                {
                    Width = b.Width * posRate.X,
                    Height = b.Height * posRate.Y,
                    IsHitTestVisible = false
                };

                var rect = new Rectangle
                {
                    Stroke = boardColor,
                    StrokeThickness = 1,
                    Fill = fillColor,
                    IsHitTestVisible = false
                };

                // The label shows the leaf number and its size in physical pixels (DIPs times
                // scale). Example: half of a 1280-DIP width at scale 1.5 shows 960px.
                var text = new TextBlock //해당 영역 넓이를 표시해줌
                {
                    Text = $"{++zoneCounter}\n{grid.Width * _layout.Scale:F0}×{grid.Height * _layout.Scale:F0}px",
                    Foreground = Brushes.White,
                    FontWeight = FontWeights.Bold,
                    FontSize = 30,
                    TextAlignment = TextAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    IsHitTestVisible = false
                };

                // Index and Name follow drawing order, so both change whenever the tree changes
                // shape.
                zone.Index = zoneCounter;
                zone.Name = $"{zoneCounter}";

                grid.Children.Add(rect);
                grid.Children.Add(text);

                Canvas.SetLeft(grid, b.Left * posRate.X);
                Canvas.SetTop(grid, b.Top * posRate.Y);

                OverlayCanvas.Children.Add(grid);
            }

            else
            {
                // Branch zones get Index -1; only leaves carry a number.
                zone.Index = -1;
                // In EDIT mode the split being hovered is marked with a red outline around the
                // parent, filled when a merge preview is active.
                if (mode == MODE.EDIT && activeZone != null
                    && activeZone.Parent != null && activeZone.Parent == zone)
                {
                    var b = zone.refBounds.Value;
                    Brush fillColor = Brushes.Transparent;
                    Brush boardColor = Brushes.Red;
                    if (_previewMerge)
                    {
                        fillColor = new SolidColorBrush(Color.FromArgb(100, 100, 180, 255));
                    }
                    var grid = new Grid
                    {
                        Width = b.Width * posRate.X,
                        Height = b.Height * posRate.Y,
                        IsHitTestVisible = false
                    };

                    var rect = new Rectangle
                    {
                        Stroke = boardColor,
                        StrokeThickness = 2,
                        Fill = fillColor,
                        IsHitTestVisible = false
                    };

                    grid.Children.Add(rect);

                    Canvas.SetLeft(grid, b.Left * posRate.X);
                    Canvas.SetTop(grid, b.Top * posRate.Y);

                    OverlayCanvas.Children.Add(grid);
                }
            }

            // Runs for leaves too, where the empty child list ends the recursion.
            foreach (var child in zone.Children)
            {
                DrawZoneRecursive(child);
            }
        }

        /// <summary>
        /// Places a merge button on the split line that created the given leaf; root, branch and
        /// parentless zones get none. Clicking it merges that leaf's parent through DeleteZone.
        /// </summary>
        void ShowDeleteButton(MyZone zone)
        {
            if (mode != MODE.EDIT)
                return;

            if (zone == null)
                return;

            if (zone == _layout.rootZone)
                return;

            if (zone.Children.Count > 0)
                return;

            var parent = zone.Parent;
            if (parent == null)
                return;

            // Keeps the existing button if it already belongs to this leaf.
            if (_lastDeleteButtonZone == zone && _deleteButton != null)
                return;

            // Only one merge button exists at a time; the previous one is taken off the canvas
            // first.
            if (_deleteButton != null)
            {
                OverlayCanvas.Children.Remove(_deleteButton);
                _deleteButton = null;
            }                

            // ✅ 삭제 버튼 생성
            _deleteButton = new Button
            {
                Content = "병합",
                Width = 80,
                Height = 40,
                Background = new SolidColorBrush(Color.FromArgb(255, 27, 137, 200)),
                Foreground = Brushes.White,
                FontSize = 18,
                BorderThickness = new Thickness(0),
                Cursor = Cursors.Hand,
            };

            // These flags let ShowPreviewLine and UpdateResizeCursor stand aside while the pointer
            // is on the button.
            _deleteButton.MouseEnter += (s, e) => _deleteButtonEnter = true;
            _deleteButton.MouseLeave += (s, e) => _deleteButtonEnter = false;
            // The lambda captures this leaf, so the click merges the split that was shown when the
            // button was made.
            _deleteButton.Click += (s, e) => DeleteZone(zone);

            // ✅ 삭제 버튼 위치 계산
            double posX = 0, posY = 0;
            // The button is centred on the split line, halfway along the parent's extent.
            Rect bounds = parent.refBounds.Value;

            int BIndex = 0;
            // For a vertical split, the line's X comes from the first child's right edge index.
            // Example: posX 0.5 with posRate 1280 gives 640 − 40 = 600 as the button's left,
            // centring the 80-wide button.
            if( parent.lineType == SplitLineType.VERTICAL )
            {
                BIndex = parent.Children[0].refBounds.RightIndex;
                posX = _layout.posX[BIndex] * posRate.X - _deleteButton.Width / 2;
                posY = (bounds.Top + bounds.Bottom)/2 * posRate.Y - _deleteButton.Height / 2;
            }
            else if( parent.lineType == SplitLineType.HORIZONTAL )
            {
                BIndex = parent.Children[0].refBounds.BottomIndex;
                var posYV = _layout.posY[BIndex];
                posX = (bounds.Left + bounds.Right)/2 * posRate.X - _deleteButton.Width / 2;
                posY = posYV * posRate.Y - _deleteButton.Height / 2;
            }

            Canvas.SetLeft(_deleteButton, posX);
            Canvas.SetTop(_deleteButton, posY);
            OverlayCanvas.Children.Add(_deleteButton);
            _lastDeleteButtonZone = zone;
        }

        /// <summary>
        /// True only when both parts of the zone on either side of pos would be at least 200 DIPs
        /// along the split axis; unknown split types return false. Example: zone 0.2..0.6 of 1280
        /// DIPs split at 0.4 gives 256 and 256, so the split is allowed.
        /// </summary>
        bool CanSplit(MyZone zone, Point pos, SplitLineType type)
        {
            if (type == SplitLineType.VERTICAL)
            {
                return (pos.X- zone.refBounds.Value.Left) * posRate.X >= MinSplitDipX 
                && (zone.refBounds.Value.Right - pos.X) * posRate.X >= MinSplitDipX;
            }
            else if (type == SplitLineType.HORIZONTAL)
            {
                return (pos.Y - zone.refBounds.Value.Top) * posRate.Y >= MinSplitDipY
                    && (zone.refBounds.Value.Bottom - pos.Y) * posRate.Y >= MinSplitDipY;
            }
            return false;
        }

        /// <summary>
        /// Makes a line in canvas DIPs; without a cursor it is not hit-testable, so the preview
        /// never steals mouse input from the canvas.
        /// </summary>
        Line CreateLine(Point p1, Point p2, Brush color, double thickness, Cursor? cursor = null)
        {
            var line = new Line
            {
                X1 = p1.X, Y1 = p1.Y,
                X2 = p2.X, Y2 = p2.Y,
                Stroke = color,
                StrokeThickness = thickness,
                Cursor = cursor == null ? Cursors.Arrow: cursor,
                IsHitTestVisible = cursor == null ? false : true
            };
            return line;
        }

        /// <summary>
        /// Fires once: it stops its own timer, then sizes and places the window over the monitor's
        /// pixel bounds through the window handle.
        /// </summary>
        private void _oneTime_Tick(object? sender, EventArgs e)
        {
            _oneTime.Stop();
            var hwnd = new WindowInteropHelper(this).Handle;
            // Bounds are in physical pixels and are truncated to integers for the native move.
            WindowLayoutManager.MoveWindowExact(hwnd,
            (int)_layout.Bounds.X,
            (int)_layout.Bounds.Y,
            (int)_layout.Bounds.Width,
            (int)_layout.Bounds.Height);
        }
    }
}
