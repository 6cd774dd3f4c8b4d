using ScreenshotOCRCommon.Enum;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace ScreenshotOCRCommon.Heplers
{
    /// <summary>
    /// A system-wide hotkey registered on a window with RegisterHotKey. IsRegistered is false when
    /// the system or another program holds the combination; Dispose releases it.
    /// </summary>
    public class HotKey : IDisposable
    {
        private readonly IntPtr _handle;
        private readonly int _id;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        public HotKey(Window window, HotkeyModifiers modifiers, Key key, int id)
        {
            _handle = new WindowInteropHelper(window).EnsureHandle();
            _id = id;
            IsRegistered = RegisterHotKey(_handle, id, (uint)modifiers, (uint)KeyInterop.VirtualKeyFromKey(key));
        }

        public bool IsRegistered { get; }

        public void Dispose()
        {
            if (IsRegistered)
                UnregisterHotKey(_handle, _id);
        }
    }
}
