/*
 * Settings window bound to a MySetting instance. It switches the theme on itself and on its
 * MainWindow owner, edits the app hotkey through HotkeyWindow, handles the auto-update opt-out and
 * the manual update check, and backs up, restores or clears the owner's user layouts. Theme and
 * layout actions go through Owner cast to MainWindow and do nothing when the owner is not one. The
 * hotkey label is built the same way on load and after each hotkey change.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using WindowFit.Helpers;
using WinFit.Views;

namespace WindowFit.View;

/// <summary>
/// SettingsWindow.xaml에 대한 상호 작용 논리
/// </summary>
public partial class SettingsWindow : Window
{
    /// <summary>
    /// Stays false until Window_Loaded runs, so AutoUpdateUnchecked shows no prompt for Unchecked
    /// events raised before the window has loaded.
    /// </summary>
    bool _isLoaded = false;
    public MySetting Settings { get; set; }
    
    public SettingsWindow(MySetting setting)
    {
        InitializeComponent();
        
        Settings = setting;
      
        this.DataContext = Settings;
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);

        var h = new WindowInteropHelper(this);
        // The HWND only exists from SourceInitialized on, so the message hook is attached here
        // rather than in the constructor.
        System.Windows.Interop.HwndSource.FromHwnd(h.Handle).AddHook(WindowProcHelper.WindowProc);
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        InitControl();
    }
    
    private void InitControl()
    {
        // FindName returns null when the template has no element of that name, and in that case
        // nothing is hidden.
        var control = this.Template.FindName("Config_Button", this) as Button;
        if (control != null)
            control.Visibility = Visibility.Hidden;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        _isLoaded = true;
            
        // ModifierKeys formats combined flags as a comma list, so Control|Shift with Space gives
        // "Control, Shift + " followed by KKeyConverter's name for Space.
        string hotkey = $"{Settings.AppModifiers} + {KKeyConverter.ToFriendlyKeyName(Settings.AppKey)}";
        CurrentHotkeyText.Text = "현재 단축키: " + hotkey;
    }
    
    public void SetThema(Theme theme)
    {
        this.Resources.MergedDictionaries.Clear(); // 기존 리소스 제거

        ResourceDictionary newTheme = new ResourceDictionary();

        if (theme == Theme.Default)
        {
            EtcHelper.MainTheme = "Light";
            newTheme.Source = new Uri("pack://application:,,,/Resources/Styles/Themes/Light.xaml", UriKind.Absolute);
        }
        else if (theme == Theme.DarkMode)
        {
            EtcHelper.MainTheme = "Dark";
            newTheme.Source = new Uri("pack://application:,,,/Resources/Styles/Themes/Dark.xaml", UriKind.Absolute);
        }

        ResourceDictionary wndStyleDictionary = new ResourceDictionary
        {
           Source = new Uri("pack://application:,,,/Resources/Styles/WindowStyle.xaml", UriKind.Absolute)
        };
        // The theme is added after the window style, and merged dictionaries are searched from the
        // last one added, so theme keys win over same-named keys in WindowStyle.xaml.
        // MainWindowStyle is looked up only after both dictionaries are present.
        this.Resources.MergedDictionaries.Add(wndStyleDictionary);
        this.Resources.MergedDictionaries.Add(newTheme);
        this.Style = this.Resources["MainWindowStyle"] as Style;
    }

    private void ComboTheme_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Theme changes apply only when the owner is a MainWindow. Index 0 maps to Light and any
        // other index to Dark; the choice is stored in EtcHelper.mySetting and applied to both
        // windows.
        var main = this.Owner as MainWindow;

        if (main != null)
        {
            if (ComboTheme.SelectedIndex == 0)
            {
                EtcHelper.mySetting.Theme = "Light";
                main.SetThema(Theme.Default);
                SetThema(Theme.Default);
            }
            else
            {
                EtcHelper.mySetting.Theme = "Dark";
                main.SetThema(Theme.DarkMode);
                SetThema(Theme.DarkMode);
            }
        }
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }

    private async void UpdateCheckButton_Click(object sender, RoutedEventArgs e)
    {
        // Holding Shift while clicking sets forceUpdate, and the up-to-date message appears only
        // when CheckNewVersion completes with false.
        bool forceUpdate = false;
        if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
        {
            forceUpdate = true;
        }

        if (await MainWindow.CheckNewVersion(this, forceUpdate) == false)
            MessageBox.Show(this, "최신 버전입니다.", "확인", MessageBoxButton.OK, MessageBoxImage.Information);
    }

    private void AutoUpdateUnchecked(object sender, RoutedEventArgs e)
    {
        if (_isLoaded == false)
            return;

        // Only a change to false prompts. Yes stamps the current time into
        // UpdateProhibitionPeriod, and No sets AutoUpdate back to true, which undoes the opt-out.
        if (Settings.AutoUpdate == false)
        {
            if (MessageBox.Show(this, "앞으로 7일 동안은 업데이트 알림이 표시되지 않습니다. 계속하시겠습니까?", "확인", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Settings.UpdateProhibitionPeriod = DateTime.Now;
            }
            else
            {
                Settings.AutoUpdate = true;
            }
        }
    }

    // 단축키
    private void Window_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            this.Close();
        }
    }

    private void BackupLayoutButton_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = this.Owner as MainWindow;

        if (mainWindow != null)
        {
            // Backup is refused when there are no user layouts, and the success box appears only
            // when SaveUserLayout returns true; cancelling the save dialog does nothing.
            if (mainWindow.UserLayouts.Count == 0)
            {
                MessageBox.Show(this, "사용자 레이아웃이 없습니다.", "확인", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            var sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.Title = "레이아웃 백업 파일 저장";
            sfd.Filter = "WindowFit Layout File (*.json)|*.json";
            sfd.FileName = "Layout_Backup.json";
            sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            if (sfd.ShowDialog() == true)
            {
                if (mainWindow.SaveUserLayout(sfd.FileName) == true)
                {
                    MessageBox.Show("레이아웃이 성공적으로 저장되었습니다.", "백업 완료", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }
    }

    private void RestoreLayoutButton_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = this.Owner as MainWindow;

        if (mainWindow != null)
        {
            var ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Title = "레이아웃 복원 파일 선택";
            ofd.Filter = "WindowFit Layout File (*.json)|*.json";
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
               
            if (ofd.ShowDialog() == true)
            {
                // Unlike backup, restore does not require existing layouts, and success is
                // reported only when LoadUserLayout returns true.
                if (mainWindow.LoadUserLayout(ofd.FileName) == true)
                {
                    MessageBox.Show("레이아웃이 성공적으로 복원되었습니다.", "복원 완료", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }
    }
    
    private void ResetLayoutButton_Click(object sender, RoutedEventArgs e)
    {
        var mainWindow = this.Owner as MainWindow;
            
        if (mainWindow != null)
        {
            // Both the empty check and the Yes confirmation must pass before ResetLayout runs.
            if (mainWindow.UserLayouts.Count == 0)
            {
                MessageBox.Show(this, "사용자 레이아웃이 없습니다.", "확인", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (MessageBox.Show(this, $"사용자 레이아웃을 모두 삭제합니다.\r\n계속 하시겠습니까?", "확인", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                mainWindow.ResetLayout();
            }
        }
    }

    private void Homepage_Click(object sender, RoutedEventArgs e)
    {
        // A failure to launch the shell handler is caught and shown as a message instead of
        // propagating out of the click handler.
        try
        {
            Process.Start(new ProcessStartInfo("https://homepage.example") { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            MessageBox.Show("홈페이지를 열 수 없습니다.\n" + ex.Message);
        }
    }
    
    private void SetHotKey_Click(object sender, RoutedEventArgs e)
    {
        // The theme combo index is passed to the hotkey window, which is owned by this one and
        // preloaded with the current hotkey.
        var hotKeySetting = new HotkeyWindow(ComboTheme.SelectedIndex);
        hotKeySetting.Owner = this;
        
        hotKeySetting.SelectedModifiers = Settings.AppModifiers;
        hotKeySetting.SelectedKey = Settings.AppKey;
        
        // Settings change only when the dialog returns true; Cancel leaves the stored hotkey and
        // the label untouched.
        if (hotKeySetting.ShowDialog() == true)
        {
            Settings.AppModifiers = hotKeySetting.SelectedModifiers;
            Settings.AppKey = hotKeySetting.SelectedKey;
            
            string hotkey = $"{Settings.AppModifiers} + {KKeyConverter.ToFriendlyKeyName(Settings.AppKey)}";
            CurrentHotkeyText.Text = "현재 단축키: " + hotkey;
        }
    }
    
    private void SetHotKeyDefault_Click(object sender, RoutedEventArgs e)
    {
        if (MessageBox.Show(this, $"단축키를 기본키(Ctrl+Shift+Space)로 변경합니다.\r\n\r\n계속 하시겠습니까?", "확인", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
        {
            // Resets to Ctrl+Shift+Space, the combination named in the confirmation text, and
            // rebuilds the label the same way as on load.
            Settings.AppModifiers = ModifierKeys.Control | ModifierKeys.Shift;
            Settings.AppKey = Key.Space;
            
            string hotkey = $"{Settings.AppModifiers} + {KKeyConverter.ToFriendlyKeyName(Settings.AppKey)}";
            CurrentHotkeyText.Text = "현재 단축키: " + hotkey;
        }   
    }
}
