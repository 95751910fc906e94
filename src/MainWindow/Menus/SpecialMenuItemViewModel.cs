/*
 * Menu item that also records whether it is the Quit or About entry. With the default
 * SpecialMenuItem.None both flags stay false, and at most one can be true.
 */
using System;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Utility.Menus;

namespace Zenranix.Modeler.MainWindow.Menus
{
    public class SpecialMenuItemViewModel : MenuItemViewModel
    {
        public SpecialMenuItemViewModel(string label, Action action, Keys shortcut = Keys.None, SpecialMenuItem specialMenuItem = SpecialMenuItem.None)
            : base(label, action, shortcut)
        {
            this.IsQuitMenuItem = specialMenuItem == SpecialMenuItem.Quit;
            this.IsAboutMenuItem = specialMenuItem == SpecialMenuItem.About;
        }
    }
}
