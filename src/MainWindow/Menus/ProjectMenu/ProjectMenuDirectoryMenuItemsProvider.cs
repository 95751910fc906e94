/*
 * Supplies the Project menu's app-directory items: synchronize the app directory (F4), show it in
 * the file explorer, and a separator. The separator takes position 3, synchronize takes 4 and show
 * takes 5, even though GetMenuItems yields the separator last. Both commands read the current
 * project when clicked. The file system plugin registry is not stored in a field and is used only
 * through the synchronize lambda.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Eto.Forms;
using Zenranix.Modeler.Controls;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Processes;

namespace Zenranix.Modeler.MainWindow.Menus.ProjectMenu
{
    [Service]
    class ProjectMenuDirectoryMenuItemsProvider : IMenuItemsProvider
    {
        readonly IMenuItemViewModel synchronizeProjectDirectoryMenuItem;
        readonly IMenuItemViewModel showProjectDirectoryInExplorerMenuItem;
        readonly IMenuItemViewModel separatorMenuItem;

        readonly IProjectManager projectManager;
        readonly IProcessRunner processRunner;
        readonly IDialogs dialogs;

        public ProjectMenuDirectoryMenuItemsProvider(
            IProjectManager _projectManager, IFileSystemPluginRegistry fileSystemPluginRegistry, IProcessRunner _processRunner, IDialogs _dialogs)
        {
            projectManager = _projectManager;
            processRunner = _processRunner;
            dialogs = _dialogs;
            // The separator takes the first index, 3, before the two commands take 4 and 5.
            var menuItemIndex = 3;

            separatorMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.ProjectMenu, menuItemIndex++);
            synchronizeProjectDirectoryMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, menuItemIndex++, "Synchronize A&pp Directory", () => fileSystemPluginRegistry.LaunchSynchronizeProcess(projectManager.Project), Keys.F4);
            showProjectDirectoryInExplorerMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, menuItemIndex, "Show App Directory in &Explorer", ShowProjectDirectoryInExplorer);
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            yield return synchronizeProjectDirectoryMenuItem;
            yield return showProjectDirectoryInExplorerMenuItem;
            yield return separatorMenuItem;
        }

        /// <summary>
        /// When no project is open, the null-conditional passes null instead of throwing here. Any
        /// exception from opening the folder is caught, and its full text is shown in an error
        /// dialog.
        /// </summary>
        void ShowProjectDirectoryInExplorer()
        {
            try
            {
                processRunner.OpenFolderInWindowsExplorer(projectManager.Project?.ProjectDir);
            }
            catch (Exception e)
            {
                dialogs.Error("Unable to show the app directory.", e.ToString());
            }
        }
    }
}
