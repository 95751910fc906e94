/*
 * Status bar that supplies its UI element for hosting.
 */
using System.Windows;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IStatusBarControl
    {
        UIElement GetElement();
    }
}
