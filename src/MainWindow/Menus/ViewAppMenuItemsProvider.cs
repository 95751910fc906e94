/*
 * Builds Run-menu items that open the app in a browser for a chosen navigation profile, plus an
 * item that opens a dialog for viewing the app on a device. The constructor creates three fixed
 * items (responsive, tablet and phone). Further per-profile items take numbers from a counter
 * starting at 20 and are kept in a dictionary keyed by profile kind. Events from the project
 * manager, run profile manager, local runner and debugger all lead to UpdateUI, which enables the
 * fixed items on the GUI thread whenever a project is open. GetMenuItems returns the fixed items,
 * the separators and the mobile-app item, followed by the per-profile items.
 */
using Eto.Drawing;
using Eto.Forms;
using Zenranix.Common;
using Zenranix.Common.Util;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Deployment;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Analytics;
using Zenranix.Modeler.Analytics.Events;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Microflows.Debugger;
using ImageConverter = Zenranix.Modeler.Theming.ImageConverter;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Help;
using Zenranix.Modeler.WebUI;
using Zenranix.Modeler.WebUI.Analytics;
using Zenranix.Modeler.WebUI.Native;
using Zenranix.Modeler.WebUI.Native.Navigation;
using Zenranix.Modeler.WebUI.Navigation;
using Zenranix.Modeler.WebUI.PhoneGap;
using Zenranix.Modeler.WebUI.ProgressiveWebApp;
using Zenranix.Modeler.WebUI.Projects;

namespace Zenranix.Modeler.MainWindow.Menus
{
    [Service]
    internal partial class ViewAppMenuItemsProvider : IViewAppMenuItemsProvider
    {
        /// <summary>
        /// Icons are converted to Eto images once per type and shared by every instance; GetImage
        /// picks among them.
        /// </summary>
        private static readonly Image desktopIcon = ImageConverter.ToEtoImage(Theming.Icons.Desktop);
        private static readonly Image desktopOfflineIcon = ImageConverter.ToEtoImage(Theming.Icons.DesktopOffline);
        private static readonly Image tabletIcon = ImageConverter.ToEtoImage(Theming.Icons.Tablet);
        private static readonly Image tabletOfflineIcon = ImageConverter.ToEtoImage(Theming.Icons.TabletOffline);
        private static readonly Image phoneIcon = ImageConverter.ToEtoImage(Theming.Icons.Phone);
        private static readonly Image phoneOfflineIcon = ImageConverter.ToEtoImage(Theming.Icons.PhoneOffline);
        private static readonly Image hybridTabletIcon = ImageConverter.ToEtoImage(Theming.Icons.HybridTablet);
        private static readonly Image hybridPhoneIcon = ImageConverter.ToEtoImage(Theming.Icons.HybridPhone);
        private static readonly Image hybridMobileIcon = ImageConverter.ToEtoImage(Theming.Icons.HybridMobile);
        /// <summary>
        /// Holds the per-profile items made by CreateViewModelsForProfiles. UpdateProfileViewModel
        /// indexes it directly, so it throws for any kind that was not added here first.
        /// </summary>
        private readonly Dictionary<ProfileKind, IMenuItemViewModel> profileViewModelsByKind = new Dictionary<ProfileKind, IMenuItemViewModel>();
        private ProjectEnabledMenuItemViewModel viewAppForResponsive;

        private ProjectEnabledMenuItemViewModel viewAppForTablet;

        private ProjectEnabledMenuItemViewModel viewAppForPhone;

        private SeparatorMenuItemViewModel separatorBeforeMobileApp;

        private ProjectEnabledMenuItemViewModel viewAppForMobileApp;

        private readonly IProjectManager projectManager;
        private readonly IGuiThreadExecutor guiThreadExecutor;
        private readonly IRunProfileManager runProfileManager;
        private readonly ILocalRunner localRunner;
        private readonly IDebuggerController debuggerController;
        private readonly IAnalyticsEventManager analyticsEventManager;
        private readonly IBrowserOpener browserOpener;
        private readonly ModelerSettingsManager modelerSettingsManager;

        /// <summary>
        /// Next number for items created after construction. Each creation post-increments it, so
        /// the first item gets 20 and the next 21, after the fixed 13–15.
        /// </summary>
        private int dynamicMenuItemPosition = 20;
        private readonly IHelpPageOpener helpPageOpener;
        private SeparatorMenuItemViewModel separatorBeforeOfflineItems;
        private SeparatorMenuItemViewModel separatorBeforeHybridItems;

        public event Action MenuItemsUpdated;

        public ViewAppMenuItemsProvider(IRunProfileManager runProfileManager, IProjectManager projectManager, IGuiThreadExecutor guiThreadExecutor,
            ILocalRunner localRunner, IDebuggerController debuggerController, IAnalyticsEventManager analyticsEventManager,
            IBrowserOpener browserOpener, ModelerSettingsManager modelerSettingsManager, IHelpPageOpener helpPageOpener)
        {
            this.analyticsEventManager = analyticsEventManager;
            this.debuggerController = debuggerController;
            this.localRunner = localRunner;
            this.runProfileManager = runProfileManager;
            this.projectManager = projectManager;
            this.guiThreadExecutor = guiThreadExecutor;
            this.localRunner = localRunner;
            this.debuggerController = debuggerController;
            this.analyticsEventManager = analyticsEventManager;
            this.browserOpener = browserOpener;
            this.modelerSettingsManager = modelerSettingsManager;
            this.helpPageOpener = helpPageOpener;

            // Items are created before Init subscribes to events, because UpdateUI writes to the
            // fixed items and needs them to be assigned.
            CreateViewAppMenuItems();
            CreateDynamicViewAppMenuItems();

            this.Init();
        }

        private void CreateViewAppMenuItems()
        {
            // F9 opens the responsive profile, Ctrl+Shift+F9 the tablet profile and Ctrl+F9 the
            // phone profile; all three start visible.
            this.viewAppForResponsive = CreateViewModelForProfile(ProfileKind.Responsive, Keys.F9, 13, true);
            this.viewAppForTablet = CreateViewModelForProfile(ProfileKind.Tablet, Keys.Shift | Keys.Control | Keys.F9, 14, true);
            this.viewAppForPhone = CreateViewModelForProfile(ProfileKind.Phone, Keys.Control | Keys.F9, 15, true);
        }

        /// <summary>
        /// Takes the current counter number and then increments it. The item opens the device
        /// dialog and shows the hybrid mobile icon.
        /// </summary>
        private ProjectEnabledMenuItemViewModel CreateViewModelsForMobileApp(bool isVisible)
        {
            return new ProjectEnabledMenuItemViewModel(
                this.projectManager,
                TopLevelMenu.Run, dynamicMenuItemPosition++, "View on Your Device", this.OpenMobileAppDialog)
            {
                Image = hybridMobileIcon,
                IsVisible = isVisible
            };
        }

        private void OpenMobileAppDialog()
        {
            // With no project open there is nothing to show, so no dialog is created.
            if (this.projectManager.Project == null)
            {
                return;
            }

            // Auto sign-in settings are read from the plugin settings stored for this project's
            // file path and are passed only to the hybrid tab.
            var settings = new AutoSignInSettingsProvider(this.modelerSettingsManager.Settings.GetProjectSpecificPluginSettings(this.projectManager.Project.FilePath));

            var mobileAppDialog = new MobileAppDialog(localRunner);

            // The progressive web app tab is always added. The hybrid and native tabs follow only
            // when the project's navigation has a matching profile, so a project with neither
            // shows a single tab.
            mobileAppDialog.AddTab(new ProgressiveWebAppDialog(runProfileManager, this.projectManager.Project, this.guiThreadExecutor, this.browserOpener));
            if (HybridProfileExists())
            {
                mobileAppDialog.AddTab(new HybridMobileAppDialog(runProfileManager, projectManager.Project, settings, guiThreadExecutor, helpPageOpener, analyticsEventManager));
            }

            if (NativeProfileExists())
            {
                mobileAppDialog.AddTab(new NativeMobileAppDialog(localRunner, runProfileManager, projectManager.Project, guiThreadExecutor, helpPageOpener));
            }

            DialogUtils.ShowDialog(mobileAppDialog);
        }

        private void CreateViewModelsForProfiles(bool isVisible, params ProfileKind[] kinds)
        {
            // Each kind gets its own item with no shortcut and a fresh counter number, and a kind
            // already present is overwritten. Example: two kinds starting at counter 20 get 20 and
            // 21, leaving the counter at 22.
            kinds.ForEach((k) =>
            {
                this.profileViewModelsByKind[k] = this.CreateViewModelForProfile(k, Keys.None, dynamicMenuItemPosition++, isVisible);
            });
        }

        private void UpdateProfileViewModel(SeparatorMenuItemViewModel separator, bool isEnabled, params ProfileKind[] kinds)
        {
            var availableProfileKinds = new List<ProfileKind>();

            // Without an open project the available list stays empty, which hides the separator
            // and every listed item below.
            if (projectManager.Project != null)
            {
                // Asks the project's navigation which of the requested kinds actually have
                // profiles, and keeps only their kinds.
                var availableProfiles = projectManager.Project.GetNavigation().GetProfiles(kinds).Cast<NavigationProfile>().OrderBy(p => p.Kind).ToList();
                availableProfileKinds = availableProfiles.Select(p => p.Kind).ToList();
            }

            // Enabled state follows the argument, while visibility follows whether the project has
            // the profile. Example: for kinds TabletOffline and PhoneOffline with only a
            // PhoneOffline profile, the separator and the PhoneOffline item are shown and the
            // TabletOffline item is hidden.
            separator.IsEnabled = isEnabled;
            separator.IsVisible = availableProfileKinds.Any();

            kinds.ForEach((k) =>
            {
                this.profileViewModelsByKind[k].IsEnabled = isEnabled;
                this.profileViewModelsByKind[k].IsVisible = availableProfileKinds.Contains(k);
            });
        }

        private void UpdateViewMobileApp(bool isEnabled)
        {
            // Unlike the per-profile items, the mobile-app item and its separator are always made
            // visible; only their enabled state varies.
            this.separatorBeforeMobileApp.IsEnabled = isEnabled;
            this.separatorBeforeMobileApp.IsVisible = true;
            this.viewAppForMobileApp.IsEnabled = isEnabled;
            this.viewAppForMobileApp.IsVisible = true;
        }

        private bool HybridProfileExists()
        {
            var project = this.projectManager.Project;
            if (project == null)
            {
                return false;
            }

            // Only web profiles whose kind reports IsHybrid count here; native profiles are
            // checked separately.
            return project.GetNavigation().WebProfiles.Any(profile => profile.Kind.IsHybrid());
        }

        private bool NativeProfileExists()
        {
            var project = this.projectManager.Project;
            if (project == null)
            {
                return false;
            }

            return project.GetNavigation().NativeProfiles.Any();
        }

        private ProjectEnabledMenuItemViewModel CreateViewModelForProfile(ProfileKind profile, Keys keys, int menuItemPosition, bool isVisible)
        {
            // The caption is the profile kind's caption in title case. The lambda captures this
            // kind, so each item opens the browser for its own profile.
            return new ProjectEnabledMenuItemViewModel(
                this.projectManager,
                TopLevelMenu.Run, menuItemPosition, profile.GetCaption().TitleCase(), () => this.OpenBrowser(profile), keys)
            {
                Image = GetImage(profile),
                IsVisible = isVisible
            };
        }

        private static Image GetImage(ProfileKind kind)
        {
            switch (kind)
            {
                case ProfileKind.Responsive:
                    return ViewAppMenuItemsProvider.desktopIcon;
                case ProfileKind.ResponsiveOffline:
                    return ViewAppMenuItemsProvider.desktopOfflineIcon;
                case ProfileKind.Tablet:
                    return ViewAppMenuItemsProvider.tabletIcon;
                case ProfileKind.TabletOffline:
                    return ViewAppMenuItemsProvider.tabletOfflineIcon;
                case ProfileKind.Phone:
                    return ViewAppMenuItemsProvider.phoneIcon;
                case ProfileKind.PhoneOffline:
                    return ViewAppMenuItemsProvider.phoneOfflineIcon;
                // Offline hybrid kinds reuse the online hybrid icons, and any kind not listed
                // falls back to the hybrid mobile icon.
                case ProfileKind.HybridTablet:
                case ProfileKind.HybridTabletOffline:
                    return ViewAppMenuItemsProvider.hybridTabletIcon;
                case ProfileKind.HybridPhone:
                case ProfileKind.HybridPhoneOffline:
                    return ViewAppMenuItemsProvider.hybridPhoneIcon;
                default:
                    return ViewAppMenuItemsProvider.hybridMobileIcon;
            }
        }

        private void OpenBrowser(ProfileKind profile)
        {
            var project = this.projectManager.Project;
            if (project == null)
            {
                return;
            }

            // Local mode points the browser at the run profile manager's AppUrl and honours the
            // project's SSO setting. Any other mode uses the active configuration's
            // ApplicationRootUrl with SSO off.
            bool runningLocally = this.runProfileManager.ActiveRunMode == ProjectRunMode.Local;
            bool ssoEnabled = runningLocally && project.Security.IsSsoEnabled;
            var applicationRootUrl = runningLocally
                    ? this.runProfileManager.AppUrl
                    : project.Settings.ConfigurationSettings.ActiveConfiguration.ApplicationRootUrl;

            // The result of OpenBrowser only decides whether the analytics event records success
            // or failure.
            bool canOpenBrowser = this.browserOpener.OpenBrowser(project.GetNavigation(), applicationRootUrl, ssoEnabled, profile);

            // The event is passed as a factory, and the profile name is formatted with the G
            // specifier, so Tablet gives "Tablet".
            this.analyticsEventManager.SendEvent(() => new ViewAppAnalyticsEvent(profile.ToString("G"), canOpenBrowser ? OperationResult.Successful: OperationResult.Failed));
        }

        private void Init()
        {
            this.projectManager.ProjectOpened += this.OnProjectManagerOnProjectOpened;
            this.projectManager.ProjectClosed += this.OnProjectManagerOnProjectClosed;
            // The new run mode is discarded; like every subscribed event here, it only triggers a
            // refresh.
            this.runProfileManager.RunModeChanged += mode => this.UpdateUI();

            this.localRunner.RuntimeLaunching += this.UpdateUI;
            this.localRunner.RuntimeStarted += this.UpdateUI;
            this.localRunner.RuntimeStopped += this.UpdateUI;

            this.localRunner.NativePackagerLaunching += this.UpdateUI;
            this.localRunner.NativePackagerStarted += this.UpdateUI;
            this.localRunner.NativePackagerStopped += this.UpdateUI;
            // Changes in the debugger connection also refresh the items, in addition to the
            // project, run-mode and runner events.
            this.debuggerController.IsConnectedChanged += this.UpdateUI;
        }

        private void OnProjectManagerOnProjectOpened(IProject project, bool isNewProject)
        {
            this.UpdateUI();
        }

        private void OnProjectManagerOnProjectClosed(IProject project, bool applicationIsClosing)
        {
            this.UpdateUI();
        }

        /// <summary>
        /// Public, so other code can force a refresh. The open-project check runs on the caller's
        /// thread, and only the writes to the items are marshalled to the GUI thread.
        /// </summary>
        public void UpdateUI()
        {
            var projectItemsEnabled = this.projectManager.Project != null;

            this.guiThreadExecutor.Execute(() =>
            {
                this.SetViewAppAsEnabled(projectItemsEnabled);
            });
        }

        /// <summary>
        /// Only the three fixed items are toggled here; the per-profile and mobile-app items are
        /// changed by their own update methods.
        /// </summary>
        private void SetViewAppAsEnabled(bool isEnabled)
        {
            this.viewAppForResponsive.IsEnabled = isEnabled;
            this.viewAppForTablet.IsEnabled = isEnabled;
            this.viewAppForPhone.IsEnabled = isEnabled;
        }

        /// <summary>
        /// The fixed items, the separators and the mobile-app item come first. They are followed by
        /// whatever per-profile items the dictionary holds when the sequence is enumerated.
        /// </summary>
        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            yield return this.viewAppForResponsive;
            yield return this.viewAppForTablet;
            yield return this.viewAppForPhone;
            yield return this.separatorBeforeOfflineItems;
            yield return this.separatorBeforeHybridItems;
            yield return this.separatorBeforeMobileApp;
            yield return this.viewAppForMobileApp;

            foreach (var profileViewModel in this.profileViewModelsByKind.Values)
            {
                yield return profileViewModel;
            }
        }
    }
}
