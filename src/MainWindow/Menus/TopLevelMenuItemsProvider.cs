/*
 * Lists the top-level menus to show as tuples of enum name, caption and integer value. The Window
 * menu is dropped on Windows, and the Dev menu is dropped unless dev mode is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using Zenranix.Common;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Platform;

namespace Zenranix.Modeler.MainWindow.Menus
{
    [Service]
    internal class TopLevelMenuItemsProvider : ITopLevelMenuItemsProvider
    {
        private readonly IDevSettingsProvider devSettingsProvider;
        private readonly IPlatformProvider platformProvider;

        public TopLevelMenuItemsProvider(IDevSettingsProvider devSettingsProvider, IPlatformProvider platformProvider)
        {
            this.devSettingsProvider = devSettingsProvider;
            this.platformProvider = platformProvider;
        }

        public IEnumerable<(string, string, int)> GetTopLevelMenuItems()
        {
            // Every TopLevelMenu value is fetched into a collection that is then pruned. Example:
            // on Windows with dev mode off, both Window and Dev are removed.
            var values = EnumUtil.GetValues<TopLevelMenu>();
            if (this.platformProvider.IsWindows)
            {
                values.Remove(TopLevelMenu.Window);
            }

            if (!this.devSettingsProvider.IsDevModeEnabled)
            {
                values.Remove(TopLevelMenu.Dev);
            }
            return values.Select(m => (m.ToString(), EnumUtil.GetCaption(m), (int)m));
        }
    }
}
