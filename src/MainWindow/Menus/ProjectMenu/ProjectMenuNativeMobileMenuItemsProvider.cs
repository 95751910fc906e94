/*
 * Adds a "Build Native Mobile App" item at position 11 and a separator at 12 to the Project menu,
 * or adds neither when the native app builder reports itself hidden. Clicking the item passes the
 * current project to the builder. The item's enabled state follows the builder's IsSupported,
 * which is re-read whenever a project is opened or closed and applied on the GUI thread.
 */
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Utility;
using System.Collections.Generic;

namespace Zenranix.Modeler.MainWindow.Menus.ProjectMenu
{
    [Utility.Service]
    class ProjectMenuNativeMobileMenuItemsProvider : IMenuItemsProvider
    {
        private readonly IMenuItemViewModel buildNativeMobileAppMenuItem;
        private readonly IMenuItemViewModel separatorOneMenuItem;

        private readonly INativeAppBuilder nativeAppBuilder;
        private readonly IGuiThreadExecutor guiThreadExecutor;

        public ProjectMenuNativeMobileMenuItemsProvider(IProjectManager projectManager, INativeAppBuilder nativeAppBuilder, IGuiThreadExecutor guiThreadExecutor)
        {
            this.nativeAppBuilder = nativeAppBuilder;
            this.guiThreadExecutor = guiThreadExecutor;
            buildNativeMobileAppMenuItem = new MenuItemViewModel(TopLevelMenu.ProjectMenu, 11, "Build &Native Mobile App", () => nativeAppBuilder.Build(projectManager.Project), false);
            separatorOneMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.ProjectMenu, 12);
            projectManager.ProjectOpened += OnProjectOpened;
            projectManager.ProjectClosed += OnProjectClosed;
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            // The iterator runs lazily, so IsHidden is checked each time the items are enumerated.
            // When it is true, neither the item nor its separator is produced.
            if (nativeAppBuilder.IsHidden)
            {
                yield break;
            }

            yield return buildNativeMobileAppMenuItem;
            yield return separatorOneMenuItem;
        }

        private void UpdateItems()
        {
            guiThreadExecutor.Execute(DoUpdateItems);
        }

        /// <summary>
        /// IsSupported is read inside the GUI-thread delegate, so its value is taken at the moment
        /// it is applied.
        /// </summary>
        private void DoUpdateItems()
        {
            buildNativeMobileAppMenuItem.IsEnabled = nativeAppBuilder.IsSupported;
        }

        /// <summary>
        /// The project and flag arguments are ignored. Opening and closing both just refresh the
        /// item.
        /// </summary>
        private void OnProjectOpened(IProject project, bool isNewProject)
        {
            this.UpdateItems();
        }

        private void OnProjectClosed(IProject project, bool applicationIsClosing)
        {
            this.UpdateItems();
        }
    }
}
