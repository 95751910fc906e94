/*
 * Supplies one Marketplace dock button with priority 2. Its command first asks the sign-in manager
 * to sign in and opens the app store only when that returns true. The button's visibility is fixed
 * at enumeration time from the market restriction flag.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Core.View.AppStore;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Settings;

namespace Zenranix.Modeler.MainWindow.Plugins
{
    [Service]
    class MarketplaceMxDockButtonProvider : IMxDockButtonProvider
    {
        private readonly IMarketRestrictions marketRestrictions;
        private readonly ISignInManager signInManager;
        private readonly IAppStoreManager appStoreManager;

        public MarketplaceMxDockButtonProvider(IMarketRestrictions marketRestrictions, ISignInManager signInManager, IAppStoreManager appStoreManager)
        {
            this.marketRestrictions = marketRestrictions;
            this.signInManager = signInManager;
            this.appStoreManager = appStoreManager;
        }

        /// <summary>
        /// The iterator body runs on each enumeration, so every pass builds a new command and
        /// button and reads AppStoreAccessDenied again.
        /// </summary>
        public IEnumerable<(MxDockButtonViewModel button, int priority)> GetDockButtons()
        {
            var command = new MxDockCommand(() =>
            {
                // A false result from SignIn ends the command without showing the app store.
                if (!signInManager.SignIn()) { return; }

                appStoreManager.Show();
            });

            var marketPlaceButton = new MxDockButtonViewModel
            {
                Command = command,
                Icon = EtoIcons.Marketplace,
                ToolTip = "Marketplace",
                IsVisible = !marketRestrictions.AppStoreAccessDenied
            };
            yield return (marketPlaceButton, 2);
        }
    }
}
