/*
 * Builds the fixed Run-menu entries (run locally, stop, publish, two separators and the two Cloud
 * Foundry actions) and keeps their enabled state in step with the application. The constructor
 * creates every item and then wires events from the project manager, run profile manager, local
 * runner and both deployers. Each handler leads to UpdateUI, which recomputes the flags and
 * applies them on the GUI thread. The menu host pulls the items through GetMenuItems.
 */
using System.Collections.Generic;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Deployment.Cloud;
using Zenranix.Modeler.Deployment.CloudFoundry;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Settings;

namespace Zenranix.Modeler.MainWindow.Menus
{
    [Service]
    internal class RunMenuItemsProvider : IMenuItemsProvider
    {
        /// <summary>
        /// Read in UpdateUI for the sandbox check, and written by RunOnCloudFoundry to switch the
        /// run mode.
        /// </summary>
        private readonly IRunProfileManager runProfileManager;
        private readonly IMenuItemViewModel runLocallyMenuItem;
        private readonly IMenuItemViewModel stopMenuItem;
        private readonly IMenuItemViewModel publishMenuItem;
        private readonly IMenuItemViewModel separatorOneMenuItem;
        private readonly IMenuItemViewModel separatorTwoMenuItem;
        private readonly IMenuItemViewModel runOnCloudFoundryMenuItem;
        private readonly IMenuItemViewModel editCloudFoundrySettingsMenuItem;
        private readonly IProjectManager projectManager;
        private readonly IGuiThreadExecutor guiThreadExecutor;
        private readonly ILocalRunner localRunner;
        private readonly ICloudFoundrySettingsGuiManager cloudFoundrySettingsGuiManager;
        private readonly IMarketRestrictions marketRestrictions;
        private readonly ICloudDeployer cloudDeployer;
        private readonly ICloudFoundryDeployer cloudFoundryDeployer;

        /// <summary>
        /// mxDockViewModel is only used here to take its start, stop and publish commands; it is
        /// not kept as a field.
        /// </summary>
        public RunMenuItemsProvider(IRunProfileManager runProfileManager, IProjectManager projectManager,
            IGuiThreadExecutor guiThreadExecutor, ILocalRunner localRunner,
            ICloudFoundrySettingsGuiManager cloudFoundrySettingsGuiManager, IMarketRestrictions marketRestrictions,
            ICloudDeployer cloudDeployer, ICloudFoundryDeployer cloudFoundryDeployer,
            IMxDockViewModel mxDockViewModel)
        {
            this.runProfileManager = runProfileManager;
            this.projectManager = projectManager;
            this.guiThreadExecutor = guiThreadExecutor;
            this.localRunner = localRunner;
            this.cloudFoundrySettingsGuiManager = cloudFoundrySettingsGuiManager;
            this.marketRestrictions = marketRestrictions;
            this.cloudDeployer = cloudDeployer;
            this.cloudFoundryDeployer = cloudFoundryDeployer;

            // All items here target the Run menu with numbers 1 to 9, which stay clear of the
            // 13–15 and 20-upward numbers used by the view-app items that also target
            // TopLevelMenu.Run. F5 runs locally and Shift+F5 stops.
            runLocallyMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 1, "Run &Locally", mxDockViewModel.StartCommand, Keys.F5);
            stopMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 2, "&Stop", mxDockViewModel.StopCommand, Keys.Shift | Keys.F5);
            separatorOneMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Run, 5);
            publishMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 6, "&Publish", mxDockViewModel.PublishCommand);
            separatorTwoMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Run, 7);
            // The two Cloud Foundry items call private methods of this class rather than dock
            // commands.
            runOnCloudFoundryMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 8, "Run on Cloud Foundry", RunOnCloudFoundry, false);
            editCloudFoundrySettingsMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 9, "Edit Cloud Foundry Settings", EditCloudFoundrySettings, false);

            // Subscriptions are made only after every item exists, because any handler can reach
            // UpdateUI, which writes to those items.
            Init();
        }

        private void Init()
        {
            projectManager.ProjectOpened += OnProjectManagerOnProjectOpened;
            projectManager.ProjectClosed += OnProjectManagerOnProjectClosed;
            // The new mode itself is ignored and a full refresh is done, because Publish depends
            // on the sandbox flag.
            runProfileManager.RunModeChanged += mode => UpdateUI();
            // Both the runtime and the native packager lifecycle events refresh the menu, so Stop
            // follows the runner's status.
            localRunner.RuntimeLaunching += UpdateUI;
            localRunner.RuntimeStarted += UpdateUI;
            localRunner.RuntimeStopped += UpdateUI;
            localRunner.NativePackagerLaunching += UpdateUI;
            localRunner.NativePackagerStarted += UpdateUI;
            localRunner.NativePackagerStopped += UpdateUI;
            cloudDeployer.DeploymentFinished += OnCloudDeploymentFinished;
            cloudFoundryDeployer.DeploymentFinished += OnCloudFoundryDeploymentFinished;
        }

        /// <summary>
        /// The deployment result is not inspected; a finished deployment only triggers a refresh.
        /// </summary>
        private void OnCloudFoundryDeploymentFinished(CloudFoundryDeploymentResult result)
        {
            UpdateUI();
        }

        private void OnCloudDeploymentFinished(CloudDeploymentResult result)
        {
            UpdateUI();
        }

        /// <summary>
        /// Opening or closing a project changes whether a project exists, which gates most items;
        /// the event arguments are not used.
        /// </summary>
        private void OnProjectManagerOnProjectOpened(IProject project, bool isNewProject)
        {
            UpdateUI();
        }

        private void OnProjectManagerOnProjectClosed(IProject project, bool applicationIsClosing)
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            // Both flags are computed on the calling thread and captured by the lambda. Example:
            // with a project open and IsSandbox false, Run Locally is enabled but Publish is
            // disabled.
            bool projectItemsEnabled = projectManager.Project != null;
            bool publishEnabled = projectItemsEnabled && runProfileManager.IsSandbox;
            guiThreadExecutor.Execute(() =>
            {
                // RuntimeStatus is read inside the lambda, so it reflects the runner at the moment
                // the GUI thread runs it. Any status other than NotRunning, such as while
                // launching, enables Stop.
                stopMenuItem.IsEnabled = localRunner.RuntimeStatus != LocalRuntimeStatus.NotRunning;
                runLocallyMenuItem.IsEnabled = projectItemsEnabled;
                publishMenuItem.IsEnabled = publishEnabled;
                // When Cloud Foundry is disabled by market restrictions, these two items are left
                // untouched rather than set to false, so they keep the state they were created
                // with.
                if (!marketRestrictions.CloudFoundryDisabled)
                {
                    runOnCloudFoundryMenuItem.IsEnabled = projectItemsEnabled;
                    editCloudFoundrySettingsMenuItem.IsEnabled = projectItemsEnabled;
                }
            });
        }

        private void RunOnCloudFoundry()
        {
            // If the settings are still incomplete after EnsureSettingsComplete, nothing is run
            // and the run mode is not changed.
            if (!cloudFoundrySettingsGuiManager.EnsureSettingsComplete())
            {
                return;
            }
            // The mode is switched before RunProject, so ActiveRunMode is already CloudFoundry
            // when the run is started.
            runProfileManager.ActiveRunMode = ProjectRunMode.CloudFoundry;
            runProfileManager.RunProject();
        }
        
        private void EditCloudFoundrySettings()
        {
            cloudFoundrySettingsGuiManager.EditSettings();
            // Refreshes after the settings GUI returns, so the items reflect the current project
            // state.
            UpdateUI();
        }

        /// <summary>
        /// Yields the same seven item instances on every call. The yield order differs from the
        /// numbers given to the constructors: the first separator is numbered 5 and Publish is
        /// numbered 6.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            yield return runLocallyMenuItem;
            yield return stopMenuItem;
            yield return publishMenuItem;
            yield return separatorOneMenuItem;
            yield return separatorTwoMenuItem;
            yield return runOnCloudFoundryMenuItem;
            yield return editCloudFoundrySettingsMenuItem;
        }
    }
}
