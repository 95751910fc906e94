/*
 * Flashes a given WPF window to draw the user's attention.
 */
using System.Windows;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IWindowFlasher
    {
        void FlashWindow(Window window);
    }
}
