/*
 * A dialog for picking a hotkey. The caller sets SelectedModifiers and SelectedKey before showing
 * it, and the Loaded handler copies them into four modifier checkboxes and a key label. Key
 * presses then replace the key, and Save reads the checkboxes back and closes with DialogResult
 * true. The theme number passed to the constructor picks light or dark resources and the title-bar
 * color, and also sets the shared EtcHelper.MainTheme.
 */
using System.Windows;
using System.Windows.Input;
using WindowFit;

namespace WinFit.Views
{
    public partial class HotkeyWindow : Window
    {
        private int _theme = 0;
        public ModifierKeys SelectedModifiers { get; set; }
        public Key SelectedKey { get; set; }

        /// <summary>
        /// A theme of 1 selects dark; every other value selects the light resources.
        /// </summary>
        public HotkeyWindow(int theme)
        {
            InitializeComponent();
            _theme = theme;

            if (_theme == 1)
                this.SetThema(Theme.DarkMode);
            else
                this.SetThema(Theme.Default);

            this.Loaded += HotkeyWindow_Loaded;
        }

        // ✅ 창이 완전히 로드된 시점에 호출
        private void HotkeyWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ApplyInitialHotkey();
        }

        /// <summary>
        /// Runs from Loaded, once the named controls are ready. With Key.None the label shows the
        /// waiting prompt instead of a key name.
        /// </summary>
        public void ApplyInitialHotkey()
        {
            ChkCtrl.IsChecked = SelectedModifiers.HasFlag(ModifierKeys.Control);
            ChkAlt.IsChecked = SelectedModifiers.HasFlag(ModifierKeys.Alt);
            ChkShift.IsChecked = SelectedModifiers.HasFlag(ModifierKeys.Shift);
            ChkWin.IsChecked = SelectedModifiers.HasFlag(ModifierKeys.Windows);

            if (SelectedKey != Key.None)
                TxtKey.Text = WindowFit.Helpers.KKeyConverter.ToFriendlyKeyName(SelectedKey);
            else
                TxtKey.Text = "(키 입력 대기중..)";
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            InitControl();
        }

        /// <summary>
        /// Hides the config, minimize and maximize buttons of the window template and tints its
        /// title bar dark or light gray by theme. Any element the template lacks is skipped.
        /// </summary>
        private void InitControl()
        {
            if (Template.FindName("Config_Button", this) is System.Windows.Controls.Button btnCreate)
                btnCreate.Visibility = Visibility.Hidden;

            if (Template.FindName("Min_Button", this) is System.Windows.Controls.Button btnMin)
                btnMin.Visibility = Visibility.Hidden;

            if (Template.FindName("Max_Button", this) is System.Windows.Controls.Button btnMax)
                btnMax.Visibility = Visibility.Hidden;

            if (Template.FindName("TitleBar", this) is System.Windows.Controls.Grid titlebar)
            {
                if (_theme == 1)
                    titlebar.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(61, 61, 61));
                else
                    titlebar.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(235, 235, 235));
            }
        }

        public void SetThema(Theme theme)
        {
            // Clearing first keeps repeated calls from stacking dictionaries. The theme dictionary
            // is added after the style dictionary, so for keys defined in both, the theme's value
            // wins.
            this.Resources.MergedDictionaries.Clear();

            var dictTheme = new ResourceDictionary();
            switch (theme)
            {
                case Theme.Default:
                    WindowFit.Helpers.EtcHelper.MainTheme = "Light";
                    dictTheme.Source = new System.Uri("pack://application:,,,/Resources/Styles/Themes/Light.xaml");
                    break;
                case Theme.DarkMode:
                    WindowFit.Helpers.EtcHelper.MainTheme = "Dark";
                    dictTheme.Source = new System.Uri("pack://application:,,,/Resources/Styles/Themes/Dark.xaml");
                    break;
            }

            var dictStyle = new ResourceDictionary
            {
                Source = new System.Uri($"pack://application:,,,/Resources/Styles/WindowStyle.xaml")
            };

            this.Resources.MergedDictionaries.Add(dictStyle);
            this.Resources.MergedDictionaries.Add(dictTheme);
            // The style is looked up only after both dictionaries are merged, because it is
            // resolved from them.
            this.Style = this.Resources["MainWindowStyle"] as Style;
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // With Alt held, WPF reports Key.System and puts the real key in SystemKey, so Alt+F
            // gives F here.
            Key key = e.Key;
            if (key == Key.System)
                key = e.SystemKey;

            // Modifier-only presses are ignored, so holding Ctrl does not overwrite the chosen
            // key. Modifiers come from the checkboxes, not from the keys held during this press.
            if (key is Key.LeftShift or Key.RightShift or
                Key.LeftCtrl or Key.RightCtrl or
                Key.LeftAlt or Key.RightAlt or
                Key.LWin or Key.RWin)
                return;

            TxtKey.Text = WindowFit.Helpers.KKeyConverter.ToFriendlyKeyName(key);
            SelectedKey = key;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedKey == Key.None)
            {
                System.Windows.MessageBox.Show("키를 입력하세요!", "알림", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Builds the flag set from the checkboxes: Ctrl and Shift checked gives Control |
            // Shift, and with none checked the result stays None.
            ModifierKeys mods = ModifierKeys.None;
            if (ChkCtrl.IsChecked == true) mods |= ModifierKeys.Control;
            if (ChkAlt.IsChecked == true) mods |= ModifierKeys.Alt;
            if (ChkShift.IsChecked == true) mods |= ModifierKeys.Shift;
            if (ChkWin.IsChecked == true) mods |= ModifierKeys.Windows;

            SelectedModifiers = mods;
            this.DialogResult = true;
            this.Close();
        }
    }
}
