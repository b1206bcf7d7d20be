#pragma warning disable CA1416

using System;
using System.Windows;

namespace WindowFit.View
{
    /// <summary>
    /// FormDownLoadBar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FormDownLoadBar : Window
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public FormDownLoadBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 진행율을 표시한다
        /// </summary>
        /// <param name="percent">퍼센트</param>
        /// <returns>결과</returns>
        public bool SetProgress(double percent)
        {
            try
            {
                // Values outside 0 to 100 are clamped, so -5 shows 0% and 130 shows 100%.
                if (percent < 0)
                    percent = 0;
                else if (percent > 100)
                    percent = 100;

                // Calls from a download worker thread are marshalled to the UI thread; Invoke
                // blocks the caller until the update is done.
                if (base.Dispatcher.CheckAccess() == false)
                {
                    base.Dispatcher.Invoke(() =>
                    {
                        this.progressBar.Value = percent;
                        UpdatePercentText();
                    });
                }
                else
                {
                    this.progressBar.Value = percent;
                    UpdatePercentText();
                }

                return true;
            }
            catch
            {
                // Any failure, such as the window already being closed, is reported as false
                // instead of thrown to the downloader.
                return false;
            }
        }

        /// <summary>
        /// 사용미정 진행율이다라고 표시한다
        /// </summary>
        /// <param name="indeterminate">사용미정여부</param>
        /// <returns>결과</returns>
        public bool SetIndeterminate(bool indeterminate)
        {
            try
            {
                if (base.Dispatcher.CheckAccess() == false)
                    base.Dispatcher.Invoke(() => this.progressBar.IsIndeterminate = indeterminate);
                else
                    this.progressBar.IsIndeterminate = indeterminate;

                // This part runs on the caller's thread; SetDescription marshals itself, and
                // UpdatePercentText is invoked on the UI thread.
                if (indeterminate)
                    SetDescription("다운로드 중...");
                else
                    base.Dispatcher.Invoke(UpdatePercentText);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 설명글을 설정한다
        /// </summary>
        /// <param name="text">설명글</param>
        public void SetDescription(string text)
        {
            if (base.Dispatcher.CheckAccess() == false)
                base.Dispatcher.Invoke(() => this.tbDescription.Text = text);
            else
                this.tbDescription.Text = text;
        }

        /// <summary>
        /// 퍼센트 글을 설정한다
        /// </summary>
        private void UpdatePercentText()
        {
            // Math.Round uses banker's rounding, so 42.5 shows as 42% and 43.5 as 44%.
            this.tbPercent.Text = $"{Math.Round(this.progressBar.Value)}%";
        }
    }
}
