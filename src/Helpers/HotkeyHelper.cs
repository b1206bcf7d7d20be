/*
 * Thin wrappers over the User32 hotkey calls: Register returns whether registration succeeded, and
 * Unregister returns nothing.
 */
using System;
using WindowFit.Native;

namespace WindowFit.Helpers
{
    public static class HotkeyHelper
    {
        public static Boolean Register(IntPtr hwnd, Int32 id, UInt32 modifiers, UInt32 key)
        {
            return User32.RegisterHotKey(hwnd, id, modifiers, key);
        }

        public static void Unregister(IntPtr hwnd, Int32 id)
        {
            User32.UnregisterHotKey(hwnd, id);
        }
    }
}
