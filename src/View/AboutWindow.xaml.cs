/*
 * Reads an optional JSON settings file beside the executable when the about window is built and,
 * if it names a theme, recolors the window's borders and homepage link to match. A theme of "Dark"
 * picks the dark palette, and any other non-empty value picks the light one. The close button
 * shuts the window. The update button runs a manual check through MainWindow.CheckNewVersion.
 * Hyperlinks open in the shell's default handler.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Navigation;

namespace WindowFit.View
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        enum Theme
        {
            Default,
            DarkMode,
        }

        public AboutWindow()
        {
            InitializeComponent();

            // Built from the application's base directory rather than the working directory, so
            // the file is found no matter where the process was started from.
            var settingFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MySetting.json");

            if (File.Exists(settingFilePath) == true)
            {
                var jsonText = File.ReadAllText(settingFilePath);
                var setting = JsonConvert.DeserializeObject<MySetting>(jsonText);

                // A missing or empty Theme, or an empty file that deserializes to null, leaves the
                // colors defined in XAML untouched.
                if (string.IsNullOrEmpty(setting?.Theme) == false)
                {
                    // The comparison is case-sensitive, so values such as "dark" or "DARK" fall
                    // through to the Default palette.
                    if (setting.Theme == "Dark")
                        SetThema(Theme.DarkMode);
                    else
                        SetThema(Theme.Default);
                }
            }
        }

        /// <summary>
        /// Both branches set the same five brush properties, so switching from one theme to the
        /// other fully overwrites the previous palette.
        /// </summary>
        void SetThema(Theme theme)
        {
            if (theme == Theme.Default)
            {
                this.MainBorder.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
                this.MainBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(30, 30, 30));
                this.PatchNotesBorder.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                this.PatchNotesBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(30, 30, 30));
                this.HomepageLink.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 255));
            }
            else if (theme == Theme.DarkMode)
            {
                this.MainBorder.Background = new SolidColorBrush(Color.FromRgb(61, 61, 61));
                this.MainBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(150, 150, 150));
                this.PatchNotesBorder.Background = new SolidColorBrush(Color.FromRgb(46, 46, 46));
                this.PatchNotesBorder.BorderBrush = new SolidColorBrush(Color.FromRgb(150, 150, 150));
                this.HomepageLink.Foreground = new SolidColorBrush(Color.FromRgb(101, 196, 239));
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the operating system open the URL with its registered handler,
            // such as the default browser, instead of treating the URL as an executable path.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            // Marking the event handled stops the Hyperlink from also trying to navigate within
            // the window.
            e.Handled = true;
        }

        private async void CheckUpdateButton_Click(object sender, RoutedEventArgs e)
        {
            // 수동으로 확인하는 업데이트로 결과값에 따라 메시지창이 나오도록 함
            var result = await MainWindow.CheckNewVersion(this, false);

            // 최신 버전인 경우에 최신 버전이라고 메시지 표시
            if (result == false)
                MessageBox.Show(this, "최신 버전입니다.", "확인", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
