/*
 * Converts keys between the WPF Key enum and the Windows Forms Keys enum, and turns a WPF key into
 * a short label for display. ToFriendlyKeyName shows top-row digits as the bare digit, keypad
 * digits as "Num n", OEM keys as a punctuation character and other keys by enum name. KeysToKey
 * and KeyToKeys are two hand-written switch tables covering letters, digits, keypad digits, F1 to
 * F24, navigation and editing keys, arrows, Shift, Ctrl, Alt, lock keys and OEM punctuation. A
 * value outside a table comes back as the None member of the target enum, so a key added to one
 * table has no round trip until the other gets a matching case.
 */
using System;
using System.Windows.Input;

namespace WindowFit.Helpers
{
    public static class KKeyConverter
    {
        /// <summary>
        /// Builds the label in three tiers: a range test for top-row digits before the switch,
        /// explicit cases for keys whose enum name is not what should be shown, and a default that
        /// falls back to the enum name. For example, Key.D3 gives "3", Key.NumPad3 gives "Num 3",
        /// Key.OemComma gives "," and Key.F5 gives "F5".
        /// </summary>
        public static String ToFriendlyKeyName(System.Windows.Input.Key key)
        {
            // Key.D0 through Key.D9 are consecutive members, so one range test catches all ten
            // top-row digits, and they never reach the switch below.
            if (key >= System.Windows.Input.Key.D0 && key <= System.Windows.Input.Key.D9)
            {
                // Subtracting two members of the same enum yields an Int32 offset: Key.D7 minus
                // Key.D0 is 7, which is returned as "7".
                Int32 number = key - System.Windows.Input.Key.D0;
                return number.ToString();
            }
            switch (key)
            {
                // The ten keypad digits are also consecutive, so all ten cases share one return
                // that computes the digit as an offset from NumPad0.
                case System.Windows.Input.Key.NumPad0:
                case System.Windows.Input.Key.NumPad1:
                case System.Windows.Input.Key.NumPad2:
                case System.Windows.Input.Key.NumPad3:
                case System.Windows.Input.Key.NumPad4:
                case System.Windows.Input.Key.NumPad5:
                case System.Windows.Input.Key.NumPad6:
                case System.Windows.Input.Key.NumPad7:
                case System.Windows.Input.Key.NumPad8:
                case System.Windows.Input.Key.NumPad9:
                    // The int offset is joined to the prefix by string concatenation, so
                    // Key.NumPad4 gives "Num 4" with a space, unlike the "Num(+)" form used for
                    // keypad operators further down.
                    return "Num " + (key - System.Windows.Input.Key.NumPad0);
                // Each letter's enum name is the letter itself, so these cases return the same
                // string the default branch would; Key.Q gives "Q".
                case System.Windows.Input.Key.A:
                case System.Windows.Input.Key.B:
                case System.Windows.Input.Key.C:
                case System.Windows.Input.Key.D:
                case System.Windows.Input.Key.E:
                case System.Windows.Input.Key.F:
                case System.Windows.Input.Key.G:
                case System.Windows.Input.Key.H:
                case System.Windows.Input.Key.I:
                case System.Windows.Input.Key.J:
                case System.Windows.Input.Key.K:
                case System.Windows.Input.Key.L:
                case System.Windows.Input.Key.M:
                case System.Windows.Input.Key.N:
                case System.Windows.Input.Key.O:
                case System.Windows.Input.Key.P:
                case System.Windows.Input.Key.Q:
                case System.Windows.Input.Key.R:
                case System.Windows.Input.Key.S:
                case System.Windows.Input.Key.T:
                case System.Windows.Input.Key.U:
                case System.Windows.Input.Key.V:
                case System.Windows.Input.Key.W:
                case System.Windows.Input.Key.X:
                case System.Windows.Input.Key.Y:
                case System.Windows.Input.Key.Z:
                    return key.ToString();
                // OEM punctuation keys get fixed labels showing the key's unshifted character on a
                // US layout, whatever layout is active, instead of enum names such as OemMinus.
                case System.Windows.Input.Key.OemMinus:
                    return "-";
                // OemPlus is the key that carries both = and +, so its unshifted label is "=", not
                // "+".
                case System.Windows.Input.Key.OemPlus:
                    return "=";
                case System.Windows.Input.Key.OemComma:
                    return ",";
                case System.Windows.Input.Key.OemPeriod:
                    return ".";
                case System.Windows.Input.Key.OemQuestion:
                    return "/";
                case System.Windows.Input.Key.OemSemicolon:
                    return ";";
                // OemTilde is the key left of 1 and is labelled with its unshifted backtick.
                case System.Windows.Input.Key.OemTilde:
                    return "`";
                case System.Windows.Input.Key.OemOpenBrackets:
                    return "[";
                // The C# literal "\\" is a single backslash, the unshifted character of the
                // OemPipe key.
                case System.Windows.Input.Key.OemPipe:
                    return "\\";
                case System.Windows.Input.Key.OemCloseBrackets:
                    return "]";
                case System.Windows.Input.Key.OemQuotes:
                    return "'";
                // Key.CapsLock shares its value with Key.Capital, so ToString on it could return
                // either name; this case gives one fixed label with a space.
                case System.Windows.Input.Key.CapsLock:
                    return "Caps Lock";
                // Keypad operator keys are labelled "Num(x)", a different format from the "Num n"
                // used for keypad digits.
                case System.Windows.Input.Key.Add:
                    return "Num(+)";
                case System.Windows.Input.Key.Divide:
                    return "Num(/)";
                case System.Windows.Input.Key.Subtract:
                    return "Num(-)";
                case System.Windows.Input.Key.Multiply:
                    return "Num(*)";
                case System.Windows.Input.Key.Decimal:
                    return "Num(.)";
                // Key.Next and Key.PageDown are the same value, so this case also catches PageDown
                // and gives one stable label instead of whichever name ToString picks.
                case System.Windows.Input.Key.Next:
                    return "PageDown";
                // All other keys, including function keys, arrows, modifiers and Key.None, show
                // their enum name; Key.LeftCtrl gives "LeftCtrl" and Key.None gives "None".
                default:
                    return key.ToString();
            }
        }

        /// <summary>
        /// Maps one Windows Forms key code to the WPF key by exact value. Keys is a flags enum that
        /// can carry Shift, Control and Alt bits beside the key code, and such a combined value
        /// matches no case. Keys.Control | Keys.S is 0x20053 rather than 0x53, so it returns
        /// Key.None; the modifiers must be masked off with Keys.KeyCode before the call.
        /// </summary>
        public static System.Windows.Input.Key KeysToKey(System.Windows.Forms.Keys keys)
        {
            // The two enums number their members differently (Keys.A is 65 while Key.A is 44), so
            // even same-named members cannot be cast across, and every pair needs its own case.
            switch (keys)
            {
                case System.Windows.Forms.Keys.A: return System.Windows.Input.Key.A;
                case System.Windows.Forms.Keys.B: return System.Windows.Input.Key.B;
                case System.Windows.Forms.Keys.C: return System.Windows.Input.Key.C;
                case System.Windows.Forms.Keys.D: return System.Windows.Input.Key.D;
                case System.Windows.Forms.Keys.E: return System.Windows.Input.Key.E;
                case System.Windows.Forms.Keys.F: return System.Windows.Input.Key.F;
                case System.Windows.Forms.Keys.G: return System.Windows.Input.Key.G;
                case System.Windows.Forms.Keys.H: return System.Windows.Input.Key.H;
                case System.Windows.Forms.Keys.I: return System.Windows.Input.Key.I;
                case System.Windows.Forms.Keys.J: return System.Windows.Input.Key.J;
                case System.Windows.Forms.Keys.K: return System.Windows.Input.Key.K;
                case System.Windows.Forms.Keys.L: return System.Windows.Input.Key.L;
                case System.Windows.Forms.Keys.M: return System.Windows.Input.Key.M;
                case System.Windows.Forms.Keys.N: return System.Windows.Input.Key.N;
                case System.Windows.Forms.Keys.O: return System.Windows.Input.Key.O;
                case System.Windows.Forms.Keys.P: return System.Windows.Input.Key.P;
                case System.Windows.Forms.Keys.Q: return System.Windows.Input.Key.Q;
                case System.Windows.Forms.Keys.R: return System.Windows.Input.Key.R;
                case System.Windows.Forms.Keys.S: return System.Windows.Input.Key.S;
                case System.Windows.Forms.Keys.T: return System.Windows.Input.Key.T;
                case System.Windows.Forms.Keys.U: return System.Windows.Input.Key.U;
                case System.Windows.Forms.Keys.V: return System.Windows.Input.Key.V;
                case System.Windows.Forms.Keys.W: return System.Windows.Input.Key.W;
                case System.Windows.Forms.Keys.X: return System.Windows.Input.Key.X;
                case System.Windows.Forms.Keys.Y: return System.Windows.Input.Key.Y;
                case System.Windows.Forms.Keys.Z: return System.Windows.Input.Key.Z;

                // Top-row digits map to Key.D0 to Key.D9 and stay distinct from the keypad digits
                // below, which ToFriendlyKeyName labels differently: "7" versus "Num 7".
                case System.Windows.Forms.Keys.D0: return System.Windows.Input.Key.D0;
                case System.Windows.Forms.Keys.D1: return System.Windows.Input.Key.D1;
                case System.Windows.Forms.Keys.D2: return System.Windows.Input.Key.D2;
                case System.Windows.Forms.Keys.D3: return System.Windows.Input.Key.D3;
                case System.Windows.Forms.Keys.D4: return System.Windows.Input.Key.D4;
                case System.Windows.Forms.Keys.D5: return System.Windows.Input.Key.D5;
                case System.Windows.Forms.Keys.D6: return System.Windows.Input.Key.D6;
                case System.Windows.Forms.Keys.D7: return System.Windows.Input.Key.D7;
                case System.Windows.Forms.Keys.D8: return System.Windows.Input.Key.D8;
                case System.Windows.Forms.Keys.D9: return System.Windows.Input.Key.D9;

                // Keypad digits arrive as NumPad0 to NumPad9 only while Num Lock is on; with it
                // off, Windows sends navigation codes such as Keys.Home, which map through the
                // cases further down.
                case System.Windows.Forms.Keys.NumPad0: return System.Windows.Input.Key.NumPad0;
                case System.Windows.Forms.Keys.NumPad1: return System.Windows.Input.Key.NumPad1;
                case System.Windows.Forms.Keys.NumPad2: return System.Windows.Input.Key.NumPad2;
                case System.Windows.Forms.Keys.NumPad3: return System.Windows.Input.Key.NumPad3;
                case System.Windows.Forms.Keys.NumPad4: return System.Windows.Input.Key.NumPad4;
                case System.Windows.Forms.Keys.NumPad5: return System.Windows.Input.Key.NumPad5;
                case System.Windows.Forms.Keys.NumPad6: return System.Windows.Input.Key.NumPad6;
                case System.Windows.Forms.Keys.NumPad7: return System.Windows.Input.Key.NumPad7;
                case System.Windows.Forms.Keys.NumPad8: return System.Windows.Input.Key.NumPad8;
                case System.Windows.Forms.Keys.NumPad9: return System.Windows.Input.Key.NumPad9;

                // Function keys cover the full F1 to F24 range that both enums define.
                case System.Windows.Forms.Keys.F1: return System.Windows.Input.Key.F1;
                case System.Windows.Forms.Keys.F2: return System.Windows.Input.Key.F2;
                case System.Windows.Forms.Keys.F3: return System.Windows.Input.Key.F3;
                case System.Windows.Forms.Keys.F4: return System.Windows.Input.Key.F4;
                case System.Windows.Forms.Keys.F5: return System.Windows.Input.Key.F5;
                case System.Windows.Forms.Keys.F6: return System.Windows.Input.Key.F6;
                case System.Windows.Forms.Keys.F7: return System.Windows.Input.Key.F7;
                case System.Windows.Forms.Keys.F8: return System.Windows.Input.Key.F8;
                case System.Windows.Forms.Keys.F9: return System.Windows.Input.Key.F9;
                case System.Windows.Forms.Keys.F10: return System.Windows.Input.Key.F10;
                case System.Windows.Forms.Keys.F11: return System.Windows.Input.Key.F11;
                case System.Windows.Forms.Keys.F12: return System.Windows.Input.Key.F12;
                case System.Windows.Forms.Keys.F13: return System.Windows.Input.Key.F13;
                case System.Windows.Forms.Keys.F14: return System.Windows.Input.Key.F14;
                case System.Windows.Forms.Keys.F15: return System.Windows.Input.Key.F15;
                case System.Windows.Forms.Keys.F16: return System.Windows.Input.Key.F16;
                case System.Windows.Forms.Keys.F17: return System.Windows.Input.Key.F17;
                case System.Windows.Forms.Keys.F18: return System.Windows.Input.Key.F18;
                case System.Windows.Forms.Keys.F19: return System.Windows.Input.Key.F19;
                case System.Windows.Forms.Keys.F20: return System.Windows.Input.Key.F20;
                case System.Windows.Forms.Keys.F21: return System.Windows.Input.Key.F21;
                case System.Windows.Forms.Keys.F22: return System.Windows.Input.Key.F22;
                case System.Windows.Forms.Keys.F23: return System.Windows.Input.Key.F23;
                case System.Windows.Forms.Keys.F24: return System.Windows.Input.Key.F24;

                // Keys.Enter and Keys.Return share one value, so this case catches both names.
                case System.Windows.Forms.Keys.Enter: return System.Windows.Input.Key.Enter;
                case System.Windows.Forms.Keys.Escape: return System.Windows.Input.Key.Escape;
                case System.Windows.Forms.Keys.Space: return System.Windows.Input.Key.Space;
                case System.Windows.Forms.Keys.Tab: return System.Windows.Input.Key.Tab;
                // Keys.Back is the Backspace key and maps to Key.Back.
                case System.Windows.Forms.Keys.Back: return System.Windows.Input.Key.Back;
                case System.Windows.Forms.Keys.Delete: return System.Windows.Input.Key.Delete;
                case System.Windows.Forms.Keys.Insert: return System.Windows.Input.Key.Insert;
                case System.Windows.Forms.Keys.Home: return System.Windows.Input.Key.Home;
                case System.Windows.Forms.Keys.End: return System.Windows.Input.Key.End;
                // Keys.PageUp and Keys.PageDown share values with Keys.Prior and Keys.Next, so
                // those names land here too; the resulting Key.PageDown equals Key.Next, which
                // ToFriendlyKeyName prints as "PageDown".
                case System.Windows.Forms.Keys.PageUp: return System.Windows.Input.Key.PageUp;
                case System.Windows.Forms.Keys.PageDown: return System.Windows.Input.Key.PageDown;

                case System.Windows.Forms.Keys.Left: return System.Windows.Input.Key.Left;
                case System.Windows.Forms.Keys.Right: return System.Windows.Input.Key.Right;
                case System.Windows.Forms.Keys.Up: return System.Windows.Input.Key.Up;
                case System.Windows.Forms.Keys.Down: return System.Windows.Input.Key.Down;

                // Only the generic modifier codes have cases, each mapped to the left-hand WPF
                // key; Keys.LShiftKey, Keys.RShiftKey and the other side-specific codes fall to
                // the default and give Key.None.
                case System.Windows.Forms.Keys.ShiftKey: return System.Windows.Input.Key.LeftShift;
                case System.Windows.Forms.Keys.ControlKey: return System.Windows.Input.Key.LeftCtrl;
                // Keys.Menu is the Forms name for the Alt key, hence Key.LeftAlt.
                case System.Windows.Forms.Keys.Menu: return System.Windows.Input.Key.LeftAlt;

                // Keys.CapsLock equals Keys.Capital, so either name matches.
                case System.Windows.Forms.Keys.CapsLock: return System.Windows.Input.Key.CapsLock;
                case System.Windows.Forms.Keys.NumLock: return System.Windows.Input.Key.NumLock;
                // Keys.Scroll is the Scroll Lock key.
                case System.Windows.Forms.Keys.Scroll: return System.Windows.Input.Key.Scroll;

                // Forms spells three of these members with a lower-case tail (Oemplus, Oemcomma,
                // Oemtilde) while the WPF members are OemPlus, OemComma and OemTilde, and each
                // name must match its own enum exactly to compile.
                case System.Windows.Forms.Keys.OemMinus: return System.Windows.Input.Key.OemMinus;
                case System.Windows.Forms.Keys.Oemplus: return System.Windows.Input.Key.OemPlus;
                case System.Windows.Forms.Keys.OemOpenBrackets: return System.Windows.Input.Key.OemOpenBrackets;
                case System.Windows.Forms.Keys.OemCloseBrackets: return System.Windows.Input.Key.OemCloseBrackets;
                // The named OEM members share values with Keys.Oem1 to Keys.Oem7 (OemSemicolon is
                // Oem1, OemPipe is Oem5 and so on), so those numbered names are caught by these
                // cases as well.
                case System.Windows.Forms.Keys.OemPipe: return System.Windows.Input.Key.OemPipe;
                case System.Windows.Forms.Keys.OemSemicolon: return System.Windows.Input.Key.OemSemicolon;
                case System.Windows.Forms.Keys.OemQuotes: return System.Windows.Input.Key.OemQuotes;
                case System.Windows.Forms.Keys.Oemcomma: return System.Windows.Input.Key.OemComma;
                case System.Windows.Forms.Keys.OemPeriod: return System.Windows.Input.Key.OemPeriod;
                case System.Windows.Forms.Keys.OemQuestion: return System.Windows.Input.Key.OemQuestion;
                case System.Windows.Forms.Keys.Oemtilde: return System.Windows.Input.Key.OemTilde;

                // The literal 0 converts implicitly to any enum and here means Key.None; keys
                // without a case, such as the keypad operators (Keys.Add), Keys.PrintScreen or the
                // Windows keys, return it, so Key.None marks an unmapped key.
                default: return 0;
            }
        }

        /// <summary>
        /// Reverse table from a WPF key to a Forms key code, with the same coverage as KeysToKey
        /// except that both left and right modifier keys are accepted. A round trip loses the side:
        /// Key.RightCtrl becomes Keys.ControlKey, which KeysToKey turns back into Key.LeftCtrl.
        /// </summary>
        public static System.Windows.Forms.Keys KeyToKeys(System.Windows.Input.Key key)
        {
            // Key is not a flags enum, so each call carries exactly one key and the switch needs
            // no masking.
            switch (key)
            {
                case System.Windows.Input.Key.A: return System.Windows.Forms.Keys.A;
                case System.Windows.Input.Key.B: return System.Windows.Forms.Keys.B;
                case System.Windows.Input.Key.C: return System.Windows.Forms.Keys.C;
                case System.Windows.Input.Key.D: return System.Windows.Forms.Keys.D;
                case System.Windows.Input.Key.E: return System.Windows.Forms.Keys.E;
                case System.Windows.Input.Key.F: return System.Windows.Forms.Keys.F;
                case System.Windows.Input.Key.G: return System.Windows.Forms.Keys.G;
                case System.Windows.Input.Key.H: return System.Windows.Forms.Keys.H;
                case System.Windows.Input.Key.I: return System.Windows.Forms.Keys.I;
                case System.Windows.Input.Key.J: return System.Windows.Forms.Keys.J;
                case System.Windows.Input.Key.K: return System.Windows.Forms.Keys.K;
                case System.Windows.Input.Key.L: return System.Windows.Forms.Keys.L;
                case System.Windows.Input.Key.M: return System.Windows.Forms.Keys.M;
                case System.Windows.Input.Key.N: return System.Windows.Forms.Keys.N;
                case System.Windows.Input.Key.O: return System.Windows.Forms.Keys.O;
                case System.Windows.Input.Key.P: return System.Windows.Forms.Keys.P;
                case System.Windows.Input.Key.Q: return System.Windows.Forms.Keys.Q;
                case System.Windows.Input.Key.R: return System.Windows.Forms.Keys.R;
                case System.Windows.Input.Key.S: return System.Windows.Forms.Keys.S;
                case System.Windows.Input.Key.T: return System.Windows.Forms.Keys.T;
                case System.Windows.Input.Key.U: return System.Windows.Forms.Keys.U;
                case System.Windows.Input.Key.V: return System.Windows.Forms.Keys.V;
                case System.Windows.Input.Key.W: return System.Windows.Forms.Keys.W;
                case System.Windows.Input.Key.X: return System.Windows.Forms.Keys.X;
                case System.Windows.Input.Key.Y: return System.Windows.Forms.Keys.Y;
                case System.Windows.Input.Key.Z: return System.Windows.Forms.Keys.Z;

                // Key.D0 to Key.D9 map to the Forms top-row codes Keys.D0 to Keys.D9, whose values
                // equal the character codes of '0' to '9'.
                case System.Windows.Input.Key.D0: return System.Windows.Forms.Keys.D0;
                case System.Windows.Input.Key.D1: return System.Windows.Forms.Keys.D1;
                case System.Windows.Input.Key.D2: return System.Windows.Forms.Keys.D2;
                case System.Windows.Input.Key.D3: return System.Windows.Forms.Keys.D3;
                case System.Windows.Input.Key.D4: return System.Windows.Forms.Keys.D4;
                case System.Windows.Input.Key.D5: return System.Windows.Forms.Keys.D5;
                case System.Windows.Input.Key.D6: return System.Windows.Forms.Keys.D6;
                case System.Windows.Input.Key.D7: return System.Windows.Forms.Keys.D7;
                case System.Windows.Input.Key.D8: return System.Windows.Forms.Keys.D8;
                case System.Windows.Input.Key.D9: return System.Windows.Forms.Keys.D9;

                // Keypad digits stay keypad codes, so Key.NumPad5 becomes Keys.NumPad5, not
                // Keys.D5.
                case System.Windows.Input.Key.NumPad0: return System.Windows.Forms.Keys.NumPad0;
                case System.Windows.Input.Key.NumPad1: return System.Windows.Forms.Keys.NumPad1;
                case System.Windows.Input.Key.NumPad2: return System.Windows.Forms.Keys.NumPad2;
                case System.Windows.Input.Key.NumPad3: return System.Windows.Forms.Keys.NumPad3;
                case System.Windows.Input.Key.NumPad4: return System.Windows.Forms.Keys.NumPad4;
                case System.Windows.Input.Key.NumPad5: return System.Windows.Forms.Keys.NumPad5;
                case System.Windows.Input.Key.NumPad6: return System.Windows.Forms.Keys.NumPad6;
                case System.Windows.Input.Key.NumPad7: return System.Windows.Forms.Keys.NumPad7;
                case System.Windows.Input.Key.NumPad8: return System.Windows.Forms.Keys.NumPad8;
                case System.Windows.Input.Key.NumPad9: return System.Windows.Forms.Keys.NumPad9;

                // F1 to F24, the same range that KeysToKey covers.
                case System.Windows.Input.Key.F1: return System.Windows.Forms.Keys.F1;
                case System.Windows.Input.Key.F2: return System.Windows.Forms.Keys.F2;
                case System.Windows.Input.Key.F3: return System.Windows.Forms.Keys.F3;
                case System.Windows.Input.Key.F4: return System.Windows.Forms.Keys.F4;
                case System.Windows.Input.Key.F5: return System.Windows.Forms.Keys.F5;
                case System.Windows.Input.Key.F6: return System.Windows.Forms.Keys.F6;
                case System.Windows.Input.Key.F7: return System.Windows.Forms.Keys.F7;
                case System.Windows.Input.Key.F8: return System.Windows.Forms.Keys.F8;
                case System.Windows.Input.Key.F9: return System.Windows.Forms.Keys.F9;
                case System.Windows.Input.Key.F10: return System.Windows.Forms.Keys.F10;
                case System.Windows.Input.Key.F11: return System.Windows.Forms.Keys.F11;
                case System.Windows.Input.Key.F12: return System.Windows.Forms.Keys.F12;
                case System.Windows.Input.Key.F13: return System.Windows.Forms.Keys.F13;
                case System.Windows.Input.Key.F14: return System.Windows.Forms.Keys.F14;
                case System.Windows.Input.Key.F15: return System.Windows.Forms.Keys.F15;
                case System.Windows.Input.Key.F16: return System.Windows.Forms.Keys.F16;
                case System.Windows.Input.Key.F17: return System.Windows.Forms.Keys.F17;
                case System.Windows.Input.Key.F18: return System.Windows.Forms.Keys.F18;
                case System.Windows.Input.Key.F19: return System.Windows.Forms.Keys.F19;
                case System.Windows.Input.Key.F20: return System.Windows.Forms.Keys.F20;
                case System.Windows.Input.Key.F21: return System.Windows.Forms.Keys.F21;
                case System.Windows.Input.Key.F22: return System.Windows.Forms.Keys.F22;
                case System.Windows.Input.Key.F23: return System.Windows.Forms.Keys.F23;
                case System.Windows.Input.Key.F24: return System.Windows.Forms.Keys.F24;

                // Key.Enter and Key.Return share one value, so both arrive here and give
                // Keys.Enter.
                case System.Windows.Input.Key.Enter: return System.Windows.Forms.Keys.Enter;
                case System.Windows.Input.Key.Escape: return System.Windows.Forms.Keys.Escape;
                case System.Windows.Input.Key.Space: return System.Windows.Forms.Keys.Space;
                case System.Windows.Input.Key.Tab: return System.Windows.Forms.Keys.Tab;
                case System.Windows.Input.Key.Back: return System.Windows.Forms.Keys.Back;
                case System.Windows.Input.Key.Delete: return System.Windows.Forms.Keys.Delete;
                case System.Windows.Input.Key.Insert: return System.Windows.Forms.Keys.Insert;
                case System.Windows.Input.Key.Home: return System.Windows.Forms.Keys.Home;
                case System.Windows.Input.Key.End: return System.Windows.Forms.Keys.End;
                case System.Windows.Input.Key.PageUp: return System.Windows.Forms.Keys.PageUp;
                // Key.PageDown equals Key.Next, so a Key.Next argument also maps to Keys.PageDown.
                case System.Windows.Input.Key.PageDown: return System.Windows.Forms.Keys.PageDown;

                case System.Windows.Input.Key.Left: return System.Windows.Forms.Keys.Left;
                case System.Windows.Input.Key.Right: return System.Windows.Forms.Keys.Right;
                case System.Windows.Input.Key.Up: return System.Windows.Forms.Keys.Up;
                case System.Windows.Input.Key.Down: return System.Windows.Forms.Keys.Down;

                // 수식키(Shift, Ctrl, Alt)는 Forms에서 Keys.ShiftKey, Keys.ControlKey, Keys.Menu 사용
                case System.Windows.Input.Key.LeftShift:
                // Left and right Shift both collapse to the generic Keys.ShiftKey, and the
                // side-specific Keys.LShiftKey and Keys.RShiftKey are never produced.
                case System.Windows.Input.Key.RightShift:
                    return System.Windows.Forms.Keys.ShiftKey;

                // The two Ctrl keys collapse the same way to Keys.ControlKey.
                case System.Windows.Input.Key.LeftCtrl:
                case System.Windows.Input.Key.RightCtrl:
                    return System.Windows.Forms.Keys.ControlKey;

                // The Alt keys collapse to Keys.Menu, the Forms name for Alt. Key.System, which
                // WPF reports in KeyEventArgs.Key while Alt is held, has no case and maps to
                // Keys.None.
                case System.Windows.Input.Key.LeftAlt:
                case System.Windows.Input.Key.RightAlt:
                    return System.Windows.Forms.Keys.Menu;

                // Key.CapsLock shares its value with Key.Capital, so both names reach this case.
                case System.Windows.Input.Key.CapsLock: return System.Windows.Forms.Keys.CapsLock;
                case System.Windows.Input.Key.NumLock: return System.Windows.Forms.Keys.NumLock;
                case System.Windows.Input.Key.Scroll: return System.Windows.Forms.Keys.Scroll;

                case System.Windows.Input.Key.OemMinus: return System.Windows.Forms.Keys.OemMinus;
                // Forms spells this member Oemplus; OemComma and OemTilde below likewise map to
                // Oemcomma and Oemtilde.
                case System.Windows.Input.Key.OemPlus: return System.Windows.Forms.Keys.Oemplus;
                case System.Windows.Input.Key.OemOpenBrackets: return System.Windows.Forms.Keys.OemOpenBrackets;
                case System.Windows.Input.Key.OemCloseBrackets: return System.Windows.Forms.Keys.OemCloseBrackets;
                case System.Windows.Input.Key.OemPipe: return System.Windows.Forms.Keys.OemPipe;
                case System.Windows.Input.Key.OemSemicolon: return System.Windows.Forms.Keys.OemSemicolon;
                case System.Windows.Input.Key.OemQuotes: return System.Windows.Forms.Keys.OemQuotes;
                case System.Windows.Input.Key.OemComma: return System.Windows.Forms.Keys.Oemcomma;
                case System.Windows.Input.Key.OemPeriod: return System.Windows.Forms.Keys.OemPeriod;
                case System.Windows.Input.Key.OemQuestion: return System.Windows.Forms.Keys.OemQuestion;
                case System.Windows.Input.Key.OemTilde: return System.Windows.Forms.Keys.Oemtilde;

                // 0 is Keys.None. Unlisted keys fall here, including Key.Add and the other keypad
                // operators that ToFriendlyKeyName labels, as well as Key.LWin, Key.PrintScreen
                // and Key.System.
                default: return 0;
            }
        }
    }
}
