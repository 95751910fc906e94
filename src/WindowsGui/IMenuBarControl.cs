/*
 * Menu bar that exposes a WinForms MenuStrip, an Init call with an optional main form, and a UI
 * element.
 */
using System.Windows;
using System.Windows.Forms;

namespace Zenranix.Modeler.WindowsGui
{
    public interface IMenuBarControl
    {
        MenuStrip MenuStrip { get; }

        void Init(IMainForm _mainForm = null);

        UIElement GetElement();
    }
}
