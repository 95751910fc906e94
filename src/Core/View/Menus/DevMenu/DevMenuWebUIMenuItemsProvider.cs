/*
 * Builds a Development submenu of developer tools. It holds a check item that flips and saves the
 * stored service worker setting, a test notification, and two entries that open the hybrid mobile
 * app dialog against a stubbed run profile in local or sandbox mode. A final command reports which
 * associations the active microflow follows. All entries are created once in the constructor, and
 * GetMenuItems hands them out under a single parent item. The services that the click handlers
 * need later are kept in fields, while the dialogs and notification manager are used only inside
 * the constructor's lambdas.
 */
using Eto.Forms;
using Zenranix.Common.Util;
using Zenranix.Modeler.Analytics.Events;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Notifications;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Help;
using Zenranix.Modeler.WebUI;
using Zenranix.Modeler.WebUI.MicroflowAnalysis;
using Zenranix.Modeler.WebUI.PhoneGap;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.Core.View.Menus.DevMenu
{
    [Service]
    class DevMenuWebUIMenuItemsProvider : IMenuItemsProvider
    {
        private readonly IMenuItemViewModel webUIMenuItem;
        private readonly CheckMenuItemViewModel toggleServiceWorkerCheckMenuItem;

        private readonly IProjectManager projectManager;
        private readonly IGuiThreadExecutor guiThreadExecutor;

        private readonly IModelerSettingsManager modelerSettingsManager;
        private readonly IDocumentManager documentManager;
        private readonly IMicroflowAnalyzer microflowAnalyzer;
        private readonly IHelpPageOpener helpPageOpener;
        private readonly IAnalyticsEventManager analyticsEventManager;

        public DevMenuWebUIMenuItemsProvider(IModelerSettingsManager _modelerSettingsManager, IProjectManager _projectManager, IGuiThreadExecutor _guiThreadExecutor,
            IDialogs dialogs, IDocumentManager _documentManager, IMicroflowAnalyzer _microflowAnalyzer,
            IHelpPageOpener _helpPageOpener, IAnalyticsEventManager _analyticsEventManager, INotificationManager notificationManager)
        {
            projectManager = _projectManager;
            guiThreadExecutor = _guiThreadExecutor;

            modelerSettingsManager = _modelerSettingsManager;
            analyticsEventManager = _analyticsEventManager;
            helpPageOpener = _helpPageOpener;
            microflowAnalyzer = _microflowAnalyzer;
            documentManager = _documentManager;

            // On click, the check state is set to the opposite of the stored setting, not of the
            // item's previous state, and then copied back and saved. For example, a stored true
            // gives IsChecked false, and false is saved. The lambda reads the field being assigned
            // here, which is fine because it only runs on a later click.
            toggleServiceWorkerCheckMenuItem = new CheckMenuItemViewModel(TopLevelMenu.Development, 1, "Toggle service worker",
                (s, e) => { toggleServiceWorkerCheckMenuItem.IsChecked = !modelerSettingsManager.Settings.EnableServiceWorker; ToggleServiceWorkerCheckedItem(s, e); }, isChecked: modelerSettingsManager.Settings.EnableServiceWorker);

            var menuItems = new List<IMenuItemViewModel>()
            {
                this.toggleServiceWorkerCheckMenuItem,
                new MenuItemViewModel(TopLevelMenu.Development, 2, "Test notification window", () =>
                {
                    // Shows fixed text and a fixed link, independent of any project state.
                    notificationManager.Show("Test notification", "This is a test notification.", null, "Read more", new Uri("https://www.example.com/"), NotificationExternalLinkSubject.Feature, 0);
                }),
                new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Development, 3, "Show Hybrid Mobile App dialog (local)", () =>
                {
                    ShowHybridMobileAppDialog(false);
                }),
                 new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Development, 4, "Show Hybrid Mobile App dialog (sandbox)", () =>
                {
                    ShowHybridMobileAppDialog(true);
                }),
                 new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Development, 5, "Statically analyze current microflow", () =>
                {
                    StaticallyAnalyzeCurrentMicroflow();
                })
            };

            this.webUIMenuItem = new MenuItemViewModel(TopLevelMenu.Development, 4, "WebUI", () => { }, menuItems, true);
        }

        /// <summary>
        /// Must run after IsChecked has been updated, because it copies that value into the
        /// settings and then persists them with Save.
        /// </summary>
        private void ToggleServiceWorkerCheckedItem(object sender, EventArgs e)
        {
            modelerSettingsManager.Settings.EnableServiceWorker = toggleServiceWorkerCheckMenuItem.IsChecked;
            modelerSettingsManager.Save();
        }

        private void ShowHybridMobileAppDialog(bool isSandbox)
        {
            // Auto sign-in settings come from the plugin settings stored under the open project's
            // file path.
            var autoSignInSettingsProvider = new AutoSignInSettingsProvider(modelerSettingsManager.Settings.GetProjectSpecificPluginSettings(projectManager.Project.FilePath));
            // The dialog gets a FakeRunProfileManager instead of a real one, so local or sandbox
            // mode comes only from the isSandbox argument.
            DialogUtils.ShowDialog(new Dialog { Title = "Hybrid Mobile App", Padding = 10, Content = new TabControl { Pages = { new HybridMobileAppDialog(new FakeRunProfileManager(isSandbox), projectManager.Project, autoSignInSettingsProvider, guiThreadExecutor, helpPageOpener, analyticsEventManager) } } });
        }

        private void StaticallyAnalyzeCurrentMicroflow()
        {
            // The cast uses "as", so no active document or any non-microflow document yields null
            // and takes the message branch.
            var microflow = this.documentManager.GetActiveDocument() as Microflows.Microflow;
            if (microflow == null)
            {
                Eto.Forms.MessageBox.Show("There is no microflow to analyze! Please open a microflow document.", "Static analysis", Eto.Forms.MessageBoxType.Information);
                return;
            }
            var result = microflowAnalyzer.Analyze(microflow);
            // Picks the result entry whose MicroflowId matches this microflow. No match gives
            // null, and more than one match makes SingleOrDefault throw.
            var usage = result.SingleOrDefault(f => f.MicroflowId == microflow.ID);
            // Each followed association becomes "association name (from entity name)". A null
            // usage or null FollowedAssociations leaves the array null through the
            // null-conditional operators.
            var usedAssociations = usage?.FollowedAssociations
                ?.Select(directedAssociation => directedAssociation.AssociationId.FullName + " (from " + directedAssociation.FromEntityId.FullName + ")")
                .ToArray();
            // A null array is reported as {unknown}. Otherwise the names are joined with newlines,
            // and WithDefault supplies {none} as the fallback text.
            var info = $"The following associations are used: {(usedAssociations == null ? "{unknown}" : usedAssociations.Separated("\n").WithDefault("{none}"))}.";
            Eto.Forms.MessageBox.Show(info, "Static analysis", Eto.Forms.MessageBoxType.Information);
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            yield return this.webUIMenuItem;
        }

        /// <summary>
        /// Stub run profile manager for the dialog. It derives Sandbox or Local from the
        /// constructor flag, ignores assignments to ActiveRunMode, never raises RunModeChanged and
        /// returns a fixed app URL. Init and RunProject do nothing.
        /// </summary>
        class FakeRunProfileManager : IRunProfileManager
        {
            public FakeRunProfileManager(bool isSandbox)
            {
                IsSandbox = isSandbox;
            }

            public void Init()
            {
            }

            public event Action<ProjectRunMode> RunModeChanged;

            public ProjectRunMode ActiveRunMode { get => IsSandbox ? ProjectRunMode.Sandbox : ProjectRunMode.Local; set { } }

            public bool IsSandbox { get; }

            public string AppUrl { get => "https://mysandbox.example"; }

            public void RunProject() { }
        }
    }
}
