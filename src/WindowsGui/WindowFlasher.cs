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
        public void FlashWindow(Window window)
        {
            Zenranix.Modeler.WindowsGui.FlashWindow.Flash(new WindowInteropHelper(window).Handle);
        }
    }
}
