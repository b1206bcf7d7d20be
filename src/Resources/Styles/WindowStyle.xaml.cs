using System.Windows;

namespace WindowFit.Resources.Styles
{
    /// <summary>
    /// MainWindowStyle 제목 표시줄의 최소화, 최대화/복원, 닫기 버튼
    /// </summary>
    public partial class WindowStyle : ResourceDictionary
    {
        public WindowStyle()
        {
            InitializeComponent();
        }

        private void Min_Button_Click(object sender, RoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(Window.GetWindow((DependencyObject)sender));
        }

        private void Max_Button_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow((DependencyObject)sender);
            if (window.WindowState == WindowState.Maximized)
                SystemCommands.RestoreWindow(window);
            else
                SystemCommands.MaximizeWindow(window);
        }

        private void Close_Button_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow((DependencyObject)sender).Close();
        }
    }
}
