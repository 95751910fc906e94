using System;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Utility.Menus;

namespace Zenranix.Modeler.MainWindow.Menus
{
    public class SpecialMenuItemViewModel : MenuItemViewModel
    {
        public SpecialMenuItemViewModel(string text, Action action, Keys shortcutKey, SpecialMenuItem menuItem)
            : base(text, action, shortcutKey)
        {
            this.IsQuitMenuItem = menuItem == SpecialMenuItem.Quit;
            this.IsAboutMenuItem = menuItem == SpecialMenuItem.About;
        }
    }
}
