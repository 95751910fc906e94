using System.Windows;
using Eto.Forms;
using Zenranix.Modeler.Core.View.StatusBars;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
    /// <summary>
    /// The shared status bar, shown natively in the WPF main window.
    /// </summary>
    [Service]
    class StatusBarControl : IStatusBarControl
    {
        private readonly IStatusBarFactory statusBarFactory;

        public StatusBarControl(IStatusBarFactory statusBarFactory)
        {
            this.statusBarFactory = statusBarFactory;
        }

        public UIElement GetElement() => statusBarFactory.Create().ToNative(true);
    }
}
