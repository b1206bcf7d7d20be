/*
 * Guided-tour overlay owned by an anchor window. It covers the anchor's client area, dims
 * everything except a hole around the current step's target, outlines that hole and places a text
 * callout beside it. Anchor move, resize and state events only set a pending flag, and an 80 ms
 * timer turns any burst of them into one Reposition per tick. Steps advance through the buttons or
 * a step's AttachAutoAdvance callback. Stepping outside the list ends the tutorial, which invokes
 * OnTutorialCompleted and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using WindowFit.ViewModels;

namespace WindowFit.View
{
    public partial class TutorialOverlay : Window
    {
        private readonly Window _anchorWindow;
        private readonly IList<TutorialStep> _steps;
        private int _index;
        private DispatcherTimer _repositionTimer;
        /// <summary>
        /// Set by anchor events and cleared by the timer tick, which coalesces bursts of
        /// LocationChanged or SizeChanged into one layout pass.
        /// </summary>
        private bool _repositionPending = false;

        public Action OnTutorialCompleted { get; set; }

        public TutorialOverlay(Window anchorWindow, IList<TutorialStep> steps)
        {
            InitializeComponent();
            // As an owned window the overlay stays above its anchor without being Topmost over
            // other applications.
            Owner = anchorWindow;
            _anchorWindow = anchorWindow;
            _steps = steps;

            Topmost = false;

            Loaded += TutorialOverlay_Loaded;
            _anchorWindow.LocationChanged += RequestReposition;
            _anchorWindow.SizeChanged += RequestReposition;
            _anchorWindow.StateChanged += RequestReposition;

            _repositionTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(80) };
            _repositionTimer.Tick += (s, e) =>
            {
                if (_repositionPending)
                {
                    _repositionPending = false;
                    Reposition();
                }
            };
            _repositionTimer.Start();

            // 닫힌 뒤에는 타이머와 앵커 이벤트가 오버레이를 붙잡지 않도록 해제
            Closed += (_, __) =>
            {
                _repositionTimer.Stop();
                _anchorWindow.LocationChanged -= RequestReposition;
                _anchorWindow.SizeChanged -= RequestReposition;
                _anchorWindow.StateChanged -= RequestReposition;
            };
        }

        private void RequestReposition(object sender, EventArgs e) => _repositionPending = true;

        private void TutorialOverlay_Loaded(object sender, RoutedEventArgs e)
        {
            // Queued at Render priority rather than run inline, so the first sizing and the first
            // step run after the current Loaded handling has finished.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                FollowAnchor();
                ShowStep(0);
            }), System.Windows.Threading.DispatcherPriority.Render);
        }

        private void FollowAnchor()
        {
            if (_anchorWindow == null || !_anchorWindow.IsVisible) return;
            if (PresentationSource.FromVisual(_anchorWindow) == null) return;
            
            // 우선 스크린 픽셀 단위 위치를 획득
            System.Windows.Point pos = _anchorWindow.PointToScreen(new System.Windows.Point(0, 0));
            if (pos.X == 0 && pos.Y == 0 && _anchorWindow.WindowState != System.Windows.WindowState.Normal) return; // 이상값 방지
            
            var dpi = GetDpiScale();
            if (dpi.DpiScaleX == 0 || dpi.DpiScaleY == 0) return;

            // PointToScreen yields device pixels while Left and Top are in DIPs; at 150% scaling a
            // screen point of (300, 150) becomes Left 200, Top 100.
            Left = pos.X / dpi.DpiScaleX;
            Top = pos.Y / dpi.DpiScaleY;

            // 위치가 클라이언트 영역 기준이므로 크기도 제목 표시줄과 테두리를 뺀 클라이언트 영역
            var client = (FrameworkElement)VisualTreeHelper.GetChild(_anchorWindow, 0);
            Width = client.ActualWidth;
            Height = client.ActualHeight;
        }

        private DpiScale GetDpiScale()
        {
            var source = PresentationSource.FromVisual(_anchorWindow);
            // TransformToDevice holds the DPI scale on its diagonal, for example 1.5 at 144 DPI;
            // without a composition target, the visual's own DPI is used instead.
            var m = source?.CompositionTarget?.TransformToDevice;
            if (m == null) return System.Windows.Media.VisualTreeHelper.GetDpi(_anchorWindow);
            return new DpiScale(m.Value.M11, m.Value.M22);
        }

        private void ShowStep(int i)
        {
            // Out-of-range indices end the tutorial. Next on the last step, whose button is
            // labelled as finishing, reaches Count, and an empty step list ends the tutorial at
            // ShowStep(0).
            if (i < 0 || i >= _steps.Count)
            {
                EndTutorial();
                return;
            }

            _index = i;
            StepText.Text = _steps[_index].Text;

            if (PrevButton != null) PrevButton.IsEnabled = _index > 0;

            if (NextButton != null)
            {
                if (_index == _steps.Count - 1)
                {
                    NextButton.Content = "완료";
                    SkipButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    NextButton.Content = "다음";
                    SkipButton.Visibility = Visibility.Visible;
                }
            }

            // 자동진행 바인딩
            _steps[_index].AttachAutoAdvance?.Invoke(Next);

            // The step's AttachAutoAdvance has just been given Next, on every showing including
            // revisits through Prev, and layout is refreshed now instead of waiting for the timer.
            Reposition();
        }

        private Rect GetTargetRectOnOverlay(TutorialStep step)
        {
            var t = step.Target?.Invoke();
            // A missing or hidden target yields Rect.Empty, which later means no hole, no
            // highlight and a centered callout.
            if (t == null || !t.IsVisible) return Rect.Empty;

            var pt = t.PointToScreen(new System.Windows.Point(0, 0));
            // The target's top-left corner goes through screen coordinates into overlay
            // coordinates, and the size is taken unscaled from ActualWidth and ActualHeight.
            var local = PointFromScreen(pt);
            var r = new Rect(local, new System.Windows.Size(t.ActualWidth, t.ActualHeight));
            // Inflate grows both opposite sides, so with padding 4 on every side, a 100x40 rect at
            // (10, 10) becomes 116x56 at (2, 2) after both calls.
            r.Inflate(step.Padding.Left, step.Padding.Top);
            r.Inflate(step.Padding.Right, step.Padding.Bottom);
            return r;
        }

        private void Reposition()
        {
            if (!IsLoaded || PresentationSource.FromVisual(this) == null) return;
            if (_anchorWindow == null || !_anchorWindow.IsVisible) return;

            // Follows the anchor first so that Width and Height are current before the blocker,
            // the dim geometry and the callout bounds are computed from them.
            FollowAnchor();

            if (_index < 0 || _index >= _steps.Count) return;

            var step = _steps[_index];
            var hole = GetTargetRectOnOverlay(step);

            // 차단 오버레이
            Blocker.Visibility = Visibility.Visible;
            Blocker.Width = Width;
            Blocker.Height = Height;
            Canvas.SetLeft(Blocker, 0);
            Canvas.SetTop(Blocker, 0);

            Blocker.Visibility = step.AllowTargetClickThrough ? Visibility.Collapsed : Visibility.Visible;

            // 딤 + 홀
            UpdateDimWithHole(hole, step.CornerRadius);

            // 하이라이트 테두리
            HighlightBorder.Visibility = hole == Rect.Empty ? Visibility.Collapsed : Visibility.Visible;
            // Rect.Empty has negative-infinity width and height, so Math.Max clamps the hidden
            // border's size to 0.
            HighlightBorder.Width = Math.Max(0, hole.Width);
            HighlightBorder.Height = Math.Max(0, hole.Height);
            HighlightBorder.CornerRadius = new CornerRadius(step.CornerRadius);
            Canvas.SetLeft(HighlightBorder, hole.Left);
            Canvas.SetTop(HighlightBorder, hole.Top);

            PositionCallout(hole, step.Placement);
        }

        private void UpdateDimWithHole(Rect holeRect, double cornerRadius)
        {
            // 딤 영역은 캔버스 전체 (window의 콘텐츠 영역)
            var dim = new RectangleGeometry(new Rect(0, 0, Width, Height));
            var hole = new RectangleGeometry(holeRect, cornerRadius, cornerRadius);
            // With EvenOdd, the area inside both rectangles is covered twice and left unfilled,
            // which cuts the hole out of the dim layer; with no hole, the whole area is dimmed.
            var group = new GeometryGroup { FillRule = FillRule.EvenOdd };
            group.Children.Add(dim);
            if (!holeRect.IsEmpty) group.Children.Add(hole);
            DimWithHole.Data = group;
        }

        private void PositionCallout(Rect target, CalloutPlacement placement)
        {
            double cx, cy;

            // Border의 크기도 미리 측정
            Callout.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            // Measuring with unlimited space and arranging at that size gives ActualWidth and
            // ActualHeight for the fit tests below without waiting for a layout pass.
            Callout.Arrange(new Rect(new System.Windows.Point(0, 0), Callout.DesiredSize));

            if (target.IsEmpty)
            {
                // 중앙 배치
                cx = (Width - Callout.ActualWidth) / 2;
                cy = (Height - Callout.ActualHeight) / 2;
            }
            else
            {
                // Auto tries Right, Bottom, Left and Top in that order and keeps the first that
                // fits with an 8-unit gap; an explicit placement gets one try. Each test checks
                // only the edge it extends toward.
                var order = placement == CalloutPlacement.Auto
                    ? new[] { CalloutPlacement.Right, CalloutPlacement.Bottom, CalloutPlacement.Left, CalloutPlacement.Top }
                    : new[] { placement };

                bool placed = false;
                cx = 0; cy = 0;

                foreach (var p in order)
                {
                    switch (p)
                    {
                        case CalloutPlacement.Right:
                            cx = target.Right + 8;
                            cy = target.Top;
                            if (cx + Callout.ActualWidth <= Width) placed = true;
                            break;
                        case CalloutPlacement.Left:
                            cx = target.Left - Callout.ActualWidth - 8;
                            cy = target.Top;
                            if (cx >= 0) placed = true;
                            break;
                        case CalloutPlacement.Bottom:
                            cx = target.Left;
                            cy = target.Bottom + 8;
                            if (cy + Callout.ActualHeight <= Height) placed = true;
                            break;
                        case CalloutPlacement.Top:
                            cx = target.Left;
                            cy = target.Top - Callout.ActualHeight - 8;
                            if (cy >= 0) placed = true;
                            break;
                    }
                    if (placed) break;
                }

                // The fallback clamps the right-of-target position to stay 8 units inside the
                // overlay: width 800, callout width 200 and target.Right 700 give cx = max(8,
                // min(592, 708)) = 592.
                if (!placed)
                {
                    // 어디에도 안 들어가면 우측으로 고정배치
                    cx = Math.Max(8, Math.Min(Width - Callout.ActualWidth - 8, target.Right + 8));
                    cy = Math.Max(8, Math.Min(Height - Callout.ActualHeight - 8, target.Top));
                }
            }

            Canvas.SetLeft(Callout, Math.Round(cx));
            Canvas.SetTop(Callout, Math.Round(cy));
        }

        private void Next() => ShowStep(_index + 1);
        private void Prev() => ShowStep(_index - 1);

        /// <summary>
        /// OnTutorialCompleted runs for finishing and for skipping alike, before Close lets the
        /// Closed handler unhook the anchor and stop the timer.
        /// </summary>
        private void EndTutorial()
        {
            OnTutorialCompleted?.Invoke();
            Close();
        }

        // UI 핸들
        private void Next_Click(object sender, RoutedEventArgs e) => Next();
        private void Prev_Click(object sender, RoutedEventArgs e) => Prev();
        private void Skip_Click(object sender, RoutedEventArgs e) => EndTutorial();
    }
}
