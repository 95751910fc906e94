/*
 * Supplies the Project menu's deployment commands: deploy for Eclipse, create a deployment
 * package, clean the deployment directory, deploy to a licensed cloud node, plus a separator. The
 * constructor builds every item once, giving consecutive menu positions from 6, and each command
 * acts on whatever project is open when it is clicked. Three items are project-enabled view
 * models, while the cloud item is a plain view model whose enabled state this class sets itself in
 * UpdateUI. Project open, project close and run mode change events all call UpdateUI.
 */
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Deployment.Cloud;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Utility;
using System.Collections.Generic;

namespace Zenranix.Modeler.MainWindow.Menus.ProjectMenu
{
    [Service]
    class ProjectMenuDeploymentMenuItemsProvider : IMenuItemsProvider
    {
        readonly IMenuItemViewModel deployProjectForEclipseMenuItem;
        readonly IMenuItemViewModel createDeploymentPackageMenuItem;
        readonly IMenuItemViewModel cleanDeploymentDirectoryMenuItem;

        readonly IMenuItemViewModel deployToLicensedCloudNodeMenuItem;
        readonly IMenuItemViewModel separatorMenuItem;

        readonly IProjectManager projectManager;
        readonly IDeployAndRunUtil deployAndRunUtil;
        readonly IMainWindowManager mainWindowManager;
        readonly ILocalRunner localRunner;
        readonly ICloudDeployer cloudDeployer;
        readonly IGuiThreadExecutor guiThreadExecutor;
        readonly IRunProfileManager runProfileManager;

        public ProjectMenuDeploymentMenuItemsProvider(IProjectManager _projectManager, IDeployAndRunUtil _deployAndRunUtil, IMainWindowManager _mainWindowManager, ILocalRunner _localRunner, ICloudDeployer _cloudDeployer, IGuiThreadExecutor _guiThreadExecutor, IRunProfileManager _runProfileManager)
        {
            projectManager = _projectManager;
            deployAndRunUtil = _deployAndRunUtil;
            mainWindowManager = _mainWindowManager;
            localRunner = _localRunner;
            cloudDeployer = _cloudDeployer;
            guiThreadExecutor = _guiThreadExecutor;
            runProfileManager = _runProfileManager;

            // Positions run in sequence: Eclipse 6, package 7, clean 8, separator 9, cloud 10. The
            // cloud line uses the index without ++, so it also gets 10.
            var menuItemIndex = 6;
            deployProjectForEclipseMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, menuItemIndex++, "&Deploy for Eclipse", DeployProjectForEclipse, Keys.F6);
            createDeploymentPackageMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, menuItemIndex++, "Create Deployment P&ackage...", CreateDeploymentPackage, Keys.F7);
            cleanDeploymentDirectoryMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, menuItemIndex++, "&Clean Deployment Directory", () => deployAndRunUtil.Clean(projectManager.Project));
            separatorMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.ProjectMenu, menuItemIndex++);
            // Eto's CommonModifier makes this shortcut the platform's usual command modifier plus
            // F5.
            deployToLicensedCloudNodeMenuItem = new MenuItemViewModel(TopLevelMenu.ProjectMenu, menuItemIndex, "Deploy to Licensed C&loud Node", DeployToLicensedCloudNode, false, Application.Instance.CommonModifier | Keys.F5);

            // The cloud item depends on both an open project and the run mode, so each of these
            // events recomputes it. Nothing calls UpdateUI at construction, so the item keeps its
            // constructed state until the first event arrives.
            projectManager.ProjectOpened += (_1, _2) => UpdateUI();
            projectManager.ProjectClosed += (_1, _2) => UpdateUI();
            runProfileManager.RunModeChanged += _1 => UpdateUI();
        }

        /// <summary>
        /// The flag is computed on the calling thread, and only the assignment is handed to the GUI
        /// thread executor. For example, an open project with IsSandbox true gives true &amp;&amp;
        /// false, which disables the item.
        /// </summary>
        void UpdateUI()
        {
            var isProjectOpen = projectManager.Project != null;
            var deployToLicensedCloudNodeMenuItemEnabled = isProjectOpen && !runProfileManager.IsSandbox;
            guiThreadExecutor.Execute(() =>
            {
                deployToLicensedCloudNodeMenuItem.IsEnabled = deployToLicensedCloudNodeMenuItemEnabled;
            });
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            yield return deployProjectForEclipseMenuItem;
            yield return createDeploymentPackageMenuItem;
            yield return cleanDeploymentDirectoryMenuItem;

            yield return deployToLicensedCloudNodeMenuItem;
            yield return separatorMenuItem;
        }


        /// <summary>
        /// Reset clears earlier profiling data, so each deploy is measured on its own. The using
        /// block closes the profiling scope even if Deploy throws.
        /// </summary>
        void DeployProjectForEclipse()
        {
            Profiling.Reset();
            using (Profiling.Start())
            {
                mainWindowManager.StatusText = "Deploying...";

                deployAndRunUtil.Deploy(projectManager.Project, true);

                mainWindowManager.StatusText = "";
            }
        }

        void CreateDeploymentPackage()
        {
            Profiling.Reset();
            using (Profiling.Start())
            {
                deployAndRunUtil.CreateDeploymentArchive(projectManager.Project);
            }
        }

        /// <summary>
        /// Any local run is stopped before the open project is passed to the cloud deployer.
        /// </summary>
        void DeployToLicensedCloudNode()
        {
            localRunner.Stop();
            cloudDeployer.DeployToCloud(projectManager.Project);
        }
    }
}
