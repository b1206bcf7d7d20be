/*
 * Tests for MySetting persistence and behaviour. They save to a temp file and read it back through
 * both EtcHelper and plain Json.NET, and check the defaults when the file is missing. Clone should
 * keep the built-in patch notes and version, and PropertyChanged should fire only on a real value
 * change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using Newtonsoft.Json;
using WindowFit.Helpers;
using WindowFit.Models;
using Xunit;

namespace WindowFit.Tests
{
    public class SettingTests
    {
        [Fact]
        public void SavedSettingsReadBackByMainWindowAndAboutWindow()
        {
            var setting = new MySetting { Theme = "Light", AppKey = Key.F7, AppModifiers = ModifierKeys.Alt | ModifierKeys.Windows };
            setting.MonitorLayout[@"\\.\DISPLAY2"] = new MonitorInfo { DeviceName = @"\\.\DISPLAY2", LayoutName = "레이아웃 1" };
            string path = Path.GetTempFileName();

            EtcHelper.SaveSetting(setting, path);
            var byMain = EtcHelper.LoadSetting(path);
            // Reading with plain Json.NET checks that the saved file needs no special loader.
            var byAbout = JsonConvert.DeserializeObject<MySetting>(File.ReadAllText(path));
            File.Delete(path);

            foreach (var read in new[] { byMain, byAbout })
            {
                Assert.Equal("Light", read.Theme);
                Assert.Equal(Key.F7, read.AppKey);
                Assert.Equal(ModifierKeys.Alt | ModifierKeys.Windows, read.AppModifiers);
                Assert.Equal("레이아웃 1", read.MonitorLayout[@"\\.\DISPLAY2"].LayoutName);
            }
        }

        [Fact]
        public void MissingSettingFileGivesDefaults()
        {
            // The folder does not exist, so loading must fall back to defaults instead of failing.
            var setting = EtcHelper.LoadSetting(Path.Combine(Path.GetTempPath(), "없는 폴더", "MySetting.json"));

            Assert.Equal("Dark", setting.Theme);
            Assert.True(setting.UseAppHotkey);
        }

        [Fact]
        public void CloneKeepsBuiltInPatchNotesAndVersion()
        {
            var clone = new MySetting { Theme = "Light" }.Clone();

            Assert.Equal("Light", clone.Theme);
            // Only Theme is set on the source, so the patch notes and version here come from
            // MySetting itself.
            Assert.Equal(new[] { "ver 251107.01", "ver 251017.01" }, new List<PatchNote>(clone.PatchNotes).ConvertAll(n => n.Version));
            Assert.Equal("20251211.01", clone.Version);
        }

        [Fact]
        public void PropertyChangedOnlyOnARealChange()
        {
            var setting = new MySetting();
            var changed = new List<string>();
            setting.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

            setting.Theme = "Dark";
            setting.Theme = "Light";
            setting.AutoUpdate = true;

            // Assigning "Dark" again raises nothing and the AutoUpdate assignment raises nothing
            // either, so the only entry expected is the switch to Light.
            Assert.Equal(new[] { nameof(MySetting.Theme) }, changed);
        }
    }
}
