/*
 * Holds the user's window geometry, appearance, startup, hotkey and monitor-layout settings as
 * bindable properties, with defaults set in the field initializers. Almost every setter goes
 * through SetProperty, which stores the value and raises PropertyChanged only when it differs, so
 * bound views refresh only on real changes. Clone copies an instance through a System.Text.Json
 * round trip. Only properties the serializer can write back carry over to the copy; the rest take
 * their initializer values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Input;
using WindowFit.Helpers;
using WindowFit.Models;

namespace WindowFit
{
    public class MySetting : INotifyPropertyChanged
    {
        private double _windowLeft = 100;
        private double _windowTop = 100;
        private double _windowWidth = 900;
        private double _windowHeight = 750;
        private double _windowOpacity = 100;
        private string _windowState = "Normal";
        private string _theme = "Dark";
        private int _windowHandle = 0;
        private bool _windowSnap = false;
        private bool _windowTopMost = false;
        private bool _useAutoStart = true;
        private bool _useRunAsAdmin = true;
        private bool _useShowOnStart = true;
        private bool _useOrignSize = true;
        private bool _useWindowReplace = true;
        private bool _useRolling = true;
        private bool _useAutoUpdate = true;
        private bool _useCtrlKey = false;
        private DateTime _updateProhibitionPeriod;
        private bool _useShakeMouse = false;
        private bool _showTutorial = true;
        private bool _firstRun = true;
        private bool _hideHint = false;
        private string _version = EtcHelper.ProgramVersion;
        
        /// <summary>
        /// Excluded from JSON, so saved settings and clones never carry it; each instance rebuilds
        /// the list from this initializer.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<PatchNote> PatchNotes { get; } = new()
        {
            new PatchNote
            {
                Version = "ver 251107.01",
                Changes = new List<string>
                {
                    "• 다크모드 전환 최적화",
                }
            },
            new PatchNote
            {
                Version = "ver 251017.01",
                Changes = new List<string>
                {
                    "• 릴리즈 시작",
                }
            }
        };

        public double WindowLeft
        {
            get => _windowLeft;
            set => SetProperty(ref _windowLeft, value);
        }
        public double WindowTop
        {
            get => _windowTop;
            set => SetProperty(ref _windowTop, value);
        }
        public double WindowWidth
        {
            get => _windowWidth;
            set => SetProperty(ref _windowWidth, value);
        }
        public double WindowHeight
        {
            get => _windowHeight;
            set => SetProperty(ref _windowHeight, value);
        }
        public double WindowOpacity
        {
            get => _windowOpacity;
            set => SetProperty(ref _windowOpacity, value);
        }
        public string WindowState
        {
            get => _windowState;
            set => SetProperty(ref _windowState, value);
        }

        public int WindowHandle
        {
            get => _windowHandle;
            set => SetProperty(ref _windowHandle, value);
        }
        public string Theme
        {
            get => _theme;
            set => SetProperty(ref _theme, value);
        }
        public bool WindowSnap
        {
            get => _windowSnap;
            set => SetProperty(ref _windowSnap, value);
        }
        public bool WindowTopMost
        {
            get => _windowTopMost;
            set => SetProperty(ref _windowTopMost, value);
        }

        public bool AutoStart
        {
            get => _useAutoStart;
            set => SetProperty(ref _useAutoStart, value);
        }
        public bool RunAsAdmin
        {
            get => _useRunAsAdmin;
            set => SetProperty(ref _useRunAsAdmin, value);
        }
        public bool ShowOnStart
        {
            get => _useShowOnStart;
            set => SetProperty(ref _useShowOnStart, value);
        }
        public bool CtrlKey
        {
            get => _useCtrlKey;
            set => SetProperty(ref _useCtrlKey, value);
        }
        public bool OrignSize
        {
            get => _useOrignSize;
            set => SetProperty(ref _useOrignSize, value);
        }
        public bool WindowReplace
        {
            get => _useWindowReplace;
            set => SetProperty(ref _useWindowReplace, value);
        }
        public bool Rolling
        {
            get => _useRolling;
            set => SetProperty(ref _useRolling, value);
        }
        public bool AutoUpdate
        {
            get => _useAutoUpdate;
            set => SetProperty(ref _useAutoUpdate, value);
        }
        /// <summary>
        /// This setter assigns the field directly and raises no PropertyChanged, so bindings are
        /// not notified when it changes.
        /// </summary>
        public DateTime UpdateProhibitionPeriod
        {
            get => _updateProhibitionPeriod;
            set { _updateProhibitionPeriod = value; }
        }
        public bool UseShakeMouse
        {
            get => _useShakeMouse;
            set => SetProperty(ref _useShakeMouse, value);
        }
        public bool ShowTutorial
        {
            get => _showTutorial;
            set => SetProperty(ref _showTutorial, value);
        }
        public bool FirstRun
        {
            get => _firstRun;
            set => SetProperty(ref _firstRun, value);
        }
        public bool HideHint
        {
            get => _hideHint;
            set => SetProperty(ref _hideHint, value);
        }
        /// <summary>
        /// The property is read-only. The serializer writes it out but cannot set it on
        /// deserialization, so a loaded or cloned instance reports the version from its own field
        /// initializer.
        /// </summary>
        public string Version
        {
            get
            {
                // Inserts a dot after the first eight characters, so "ABCDEFGH12" becomes
                // "ABCDEFGH.12", and a value of exactly eight characters gets a trailing dot.
                // Null, empty or shorter values come back unchanged.
                if (string.IsNullOrEmpty(_version) || _version.Length < 8)
                    return _version;

                try
                {
                    string datePart = _version.Substring(0, 8);
                    string rest = _version.Length > 8 ? _version.Substring(8) : "";
                    return $"{datePart}.{rest}";
                }
                catch
                {
                    return _version;
                }
            }
        }

        private bool _useAppHotkey = true; // ✅ 단축키 사용 여부
        /// <summary>
        /// The default hotkey is Ctrl+Shift+F10, stored as a Key plus a ModifierKeys flag
        /// combination.
        /// </summary>
        private Key _appKey = Key.F10;
        private ModifierKeys _appModifiers = ModifierKeys.Control | ModifierKeys.Shift;
        public bool UseAppHotkey
        {
            get => _useAppHotkey;
            set => SetProperty(ref _useAppHotkey, value);
        }

        public Key AppKey
        {
            get => _appKey;
            set => SetProperty(ref _appKey, value);
        }

        public ModifierKeys AppModifiers
        {
            get => _appModifiers;
            set => SetProperty(ref _appModifiers, value);
        }

        private Dictionary<string, MonitorInfo> _monitorLayout = new();

        /// <summary>
        /// Change notification happens only when the whole dictionary is replaced. SetProperty
        /// compares dictionaries by reference, so adding or removing entries in the existing one
        /// raises no PropertyChanged.
        /// </summary>
        public Dictionary<string, MonitorInfo> MonitorLayout
        {
            get => _monitorLayout;
            set => SetProperty(ref _monitorLayout, value);   // ✅ INotifyPropertyChanged 호출
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// CallerMemberName fills in the calling property's name. Equals(object, object) compares
        /// strings and boxed value types by value, but compares reference types without their own
        /// equality, such as Dictionary, by identity. The return value tells callers whether a
        /// change was stored.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value)) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// The JSON copy gives the clone new collection instances rather than shared references.
        /// PatchNotes is skipped and rebuilt from its initializer, and Version keeps the clone's
        /// initializer value.
        /// </summary>
        public MySetting Clone()
        {
            string json = JsonSerializer.Serialize(this);   // ✔ 개별 프로퍼티 대신 인스턴스 통째로 직렬화
            // Serializing a non-null instance produces a JSON object, which deserializes to an
            // instance rather than null.
            return JsonSerializer.Deserialize<MySetting>(json)!;
        }
    }
}
