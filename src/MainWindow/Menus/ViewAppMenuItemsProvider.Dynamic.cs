using System;
using System.Collections.Generic;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.WebUI.Navigation;

namespace Zenranix.Modeler.MainWindow.Menus
{
    /// <summary>
    /// The Run menu's items that open the app for a navigation profile, and View on Your Device.
    /// </summary>
    public interface IViewAppMenuItemsProvider
    {
        event Action MenuItemsUpdated;
        IEnumerable<IMenuItemViewModel> GetMenuItems();
        void UpdateUI();
    }

    internal partial class ViewAppMenuItemsProvider
    {
        /// <summary>
        /// The items of the profiles that not every app has (offline and hybrid ones), and View on Your Device;
        /// they show for the open app's profiles.
        /// </summary>
        private void CreateDynamicViewAppMenuItems()
        {
            separatorBeforeOfflineItems = new SeparatorMenuItemViewModel(TopLevelMenu.Run, dynamicMenuItemPosition++) { IsVisible = false };
            CreateViewModelsForProfiles(false, ProfileKind.ResponsiveOffline, ProfileKind.TabletOffline, ProfileKind.PhoneOffline);
            separatorBeforeHybridItems = new SeparatorMenuItemViewModel(TopLevelMenu.Run, dynamicMenuItemPosition++) { IsVisible = false };
            CreateViewModelsForProfiles(false, ProfileKind.HybridTablet, ProfileKind.HybridTabletOffline, ProfileKind.HybridPhone, ProfileKind.HybridPhoneOffline);
            separatorBeforeMobileApp = new SeparatorMenuItemViewModel(TopLevelMenu.Run, dynamicMenuItemPosition++) { IsVisible = false };
            viewAppForMobileApp = CreateViewModelsForMobileApp(false);

            Action update = () => guiThreadExecutor.Execute(() =>
            {
                var isEnabled = projectManager.Project != null;
                UpdateProfileViewModel(separatorBeforeOfflineItems, isEnabled, ProfileKind.ResponsiveOffline, ProfileKind.TabletOffline, ProfileKind.PhoneOffline);
                UpdateProfileViewModel(separatorBeforeHybridItems, isEnabled, ProfileKind.HybridTablet, ProfileKind.HybridTabletOffline, ProfileKind.HybridPhone, ProfileKind.HybridPhoneOffline);
                UpdateViewMobileApp(isEnabled);
                MenuItemsUpdated?.Invoke();
            });
            projectManager.ProjectOpened += (project, isNew) => update();
            projectManager.ProjectClosed += (project, isClosing) => update();
            projectManager.ProjectStructureChanged += update;
        }
    }
}
