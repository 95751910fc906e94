/*
 * Supplies the project part of the File menu: New App, Open App, a Recent Apps submenu, and Close
 * App. The Recent Apps children are rebuilt from the settings through the GUI thread executor.
 * This happens once at construction, on every project close, and on every recent-projects change
 * reported by the settings. Each child opens its project when clicked and shows the project file
 * path in the main window's status text while the pointer is over it.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.CrossPlatform.Dashboard;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MainWindow.Menus.FileMenu
{
    [Service]
    internal class FileMenuProjectMenuItemsProvider : IMenuItemsProvider
    {
        private readonly MenuItemViewModel openProjectMenuItem;
        private readonly MenuItemViewModel closeProjectMenuItem;
        private readonly MenuItemViewModel newProjectMenuItem;
        private readonly MenuItemViewModel recentProjectsMenuItem;
        private readonly IGuiThreadExecutor guiThreadExecutor;
        private readonly IModelerSettingsManager modelerSettingsManager;
        private readonly IAppDescriptionProvider appDescriptionProvider;
        private readonly IProjectOpenerUI projectOpenerUI;
        private readonly IMainWindowManager mainWindowManager;

        public FileMenuProjectMenuItemsProvider(IProjectOpenerUI projectOpenerUI, IProjectCloser projectCloser,
            IProjectManager projectManager,
            IGuiThreadExecutor guiThreadExecutor, IModelerSettingsManager modelerSettingsManager,
            IAppDescriptionProvider appDescriptionProvider, IDashboardManager dashboardManager, IMainWindowManager mainWindowManager)
        {
            this.guiThreadExecutor = guiThreadExecutor;
            this.modelerSettingsManager = modelerSettingsManager;
            this.appDescriptionProvider = appDescriptionProvider;
            this.projectOpenerUI = projectOpenerUI;
            this.mainWindowManager = mainWindowManager;

            newProjectMenuItem = new MenuItemViewModel(TopLevelMenu.File, 2, "&New App…",
                dashboardManager.ShowTemplateChooser, true,
                Eto.Forms.Application.Instance.CommonModifier | Eto.Forms.Keys.Shift | Eto.Forms.Keys.N);
            openProjectMenuItem = new MenuItemViewModel(TopLevelMenu.File, 3, "&Open App…",
                projectOpenerUI.SelectAndOpenProject,
                true, Eto.Forms.Application.Instance.CommonModifier | Eto.Forms.Keys.Shift | Eto.Forms.Keys.O);
            recentProjectsMenuItem = new MenuItemViewModel(TopLevelMenu.File, 4, "&Recent Apps", () => { });
            // This call must come after recentProjectsMenuItem is assigned, because the update
            // writes that item's ChildMenuItems.
            UpdateRecentProjects();

            // Closing passes false to CloseProject.
            closeProjectMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.File, 11, "Close A&pp", () => projectCloser.CloseProject(false));

            projectManager.ProjectClosed += (_, _) => UpdateRecentProjects();
            // RecentProjectsChanged is hooked only when settings exist at construction time.
            // Project-close events are hooked regardless.
            if (modelerSettingsManager.Settings != null)
            {
                modelerSettingsManager.Settings.RecentProjectsChanged += UpdateRecentProjects;
            }
        }

        private void UpdateRecentProjects()
        {
            guiThreadExecutor.Execute(() =>
            {
                var items = new List<IMenuItemViewModel>();
                var modelerSettings = modelerSettingsManager.Settings;
                var recentProjects = modelerSettings.GetRecentProjects();
                // Orders run from 1 in list order. For example, three recent projects get orders 1
                // to 3, the separator gets 4 and "Clear menu" gets 5. With none, no separator is
                // added, and "Clear menu" gets 1 and is disabled.
                var orderNumber = 1;
                foreach (var projectFilePath in recentProjects)
                {
                    var appDescription = appDescriptionProvider.GetOnDiskAppDescription(projectFilePath, null);
                    // The caption comes from the on-disk app description. Each lambda captures its
                    // own projectFilePath, because a foreach variable is fresh on each iteration.
                    var menuItem = new MenuItemViewModel(TopLevelMenu.File, orderNumber++, appDescription.Caption, () => projectOpenerUI.OpenRecentProject(projectFilePath), true);
                    menuItem.MouseEnter += (_, _) => OnMouseEnter(appDescription);
                    menuItem.MouseLeave += (_, _) => OnMouseLeave();
                    items.Add(menuItem);
                }
                if (items.Count > 0)
                {
                    items.Add(new SeparatorMenuItemViewModel(TopLevelMenu.File, orderNumber++));
                }
                var clearMenu = new MenuItemViewModel(TopLevelMenu.File, orderNumber++, "Clear menu",
                    modelerSettings.ClearRecentProjects, true)
                {
                    IsEnabled = recentProjects.Count > 0
                };
                items.Add(clearMenu);
                // Assigning a new list replaces the whole submenu in one step instead of editing
                // the old children.
                recentProjectsMenuItem.ChildMenuItems = items;
            });
        }

        private void OnMouseEnter(AppDescription appDescription)
        {
            mainWindowManager.StatusText = appDescription.ProjectFilePath;
        }

        private void OnMouseLeave()
        {
            // Clearing the status text on mouse leave undoes the path shown by OnMouseEnter.
            mainWindowManager.StatusText = "";
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            yield return newProjectMenuItem;
            yield return openProjectMenuItem;
            yield return recentProjectsMenuItem;

            yield return closeProjectMenuItem;
        }
    }
}
