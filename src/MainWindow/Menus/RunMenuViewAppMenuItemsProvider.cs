/*
 * Adds the view-app items to the menu system as an IMenuItemsProvider. Every GetMenuItems call is
 * passed straight through to the injected provider, with no caching or filtering.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MainWindow.Menus
{
    [Service]
    internal class RunMenuViewAppMenuItemsProvider : IMenuItemsProvider
    {
        private readonly IViewAppMenuItemsProvider viewAppMenuItemsProvider;

        public RunMenuViewAppMenuItemsProvider(IViewAppMenuItemsProvider provider)
        {
            this.viewAppMenuItemsProvider = provider;
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            return this.viewAppMenuItemsProvider.GetMenuItems();
        }
    }
}
