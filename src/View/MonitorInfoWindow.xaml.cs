using System;
using System.Windows;
using System.Windows.Threading;

namespace WindowFit.View
{
    /// <summary>
    /// MonitorInfoWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MonitorInfoWindow : Window
    {
        // 타이머 선언
        private DispatcherTimer _timer;

        /// <summary>
        /// 생성자
        /// <param name="title">제목</param>
        /// <param name="info">정보글</param>
        /// <param name="bounds">위치,크기</param>
        /// <param name="duration">보여질 시간</param>
        /// </summary>
        public MonitorInfoWindow(string title, string info, Rect bounds, TimeSpan duration)
        {
            InitializeComponent();

            this.TitleText.Text = title;
            this.InfoText.Text = info;

            // 윈도우의 위치 및 크기 설정
            this.Left = bounds.Left;
            // The window is sized to the given bounds so the overlay covers the labelled monitor.
            this.Top = bounds.Top;
            this.Width = bounds.Width;
            this.Height = bounds.Height;

            // 타이머 初期化 및 설정
            _timer = new DispatcherTimer();

            // 타이머 간격 설정
            _timer.Interval = duration;

            // 4. 타이머 이벤트 핸들러. 
            // Tick 이벤트는 Interval이 만료될 때마다 발생
            _timer.Tick += (_, __) =>
            {
                // 타이머 정지 및 창 닫기
                _timer.Stop();
                // The timer is stopped before closing so Tick cannot fire again on a closed
                // window.
                this.Close();
            };
        }

        // 5. 윈도우가 나타난 후 타이머 시작
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // Starting the countdown after the first render means the full duration is visible
            // time, not time spent loading.
            _timer.Start();
        }
    }
}
