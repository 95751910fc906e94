using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
    /// <summary>
    /// Flashes the window's caption and taskbar button until the window comes to the foreground.
    /// </summary>
    [Service]
    class WindowFlasher : IWindowFlasher
    {
        private const uint FlashAll = 3;
        private const uint FlashUntilForeground = 12;

        [StructLayout(LayoutKind.Sequential)]
        private struct FlashWindowInfo
        {
            public uint Size;
            public IntPtr Window;
            public uint Flags;
            public uint Count;
            public uint Timeout;
        }

        [DllImport("user32.dll")]
        private static extern bool FlashWindowEx(ref FlashWindowInfo info);

        public void FlashWindow(Window window)
        {
            var info = new FlashWindowInfo { Window = new WindowInteropHelper(window).Handle, Flags = FlashAll | FlashUntilForeground };
            info.Size = (uint)Marshal.SizeOf(info);
            FlashWindowEx(ref info);
        }
    }
}
