/*
 * Builds one Development menu entry when the provider is constructed. Its submenu holds a single
 * child that opens the native packager settings dialog, and GetMenuItems hands out that same entry
 * each time it is enumerated.
 */
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment.Native;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Deployment.Native;
using Zenranix.Modeler.WebUI.Native;
using System.Collections.Generic;

namespace Zenranix.Modeler.Core.View.Menus.DevMenu
{
    [Service]
    class DevMenuNativeUIMenuItemsProvider : IMenuItemsProvider
    {
        private readonly IMenuItemViewModel nativeUIMenuItem;

        public DevMenuNativeUIMenuItemsProvider(IModelerSettingsManager modelerSettingsManager, IDialogManager dialogManager,
            IProjectManager projectManager, INativePackagerManager nativePackagerManager, INativeDeploymentWorker nativeDeploymentWorker)
        {
            var menuItems = new List<IMenuItemViewModel>()
            {
                new MenuItemViewModel(TopLevelMenu.Development, 1, "Native packager settings", () =>
                {
                    // A new dialog object is built on every click rather than kept and reused. It
                    // receives the four services taken by the constructor.
                    dialogManager.ShowEtoDialog(new NativePackagerDevSettings(modelerSettingsManager, projectManager, nativePackagerManager, nativeDeploymentWorker));
                })
            };

            // The parent's own action is empty, so selecting it does nothing by itself. It serves
            // only as a container for the list built above.
            this.nativeUIMenuItem = new MenuItemViewModel(TopLevelMenu.Development, 4, "NativeUI", () => { }, menuItems, true);
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            // Yields the one instance built in the constructor, so repeated enumerations share it.
            yield return this.nativeUIMenuItem;
        }
    }
}
