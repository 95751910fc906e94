/*
 * The dashboard tab of the main form: created once, bound to the dashboard manager, and shown with
 * My Apps at start and whenever an app closes. Its links and apps act through the program's services.
 */
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsGui.Dashboard;
using CrossPlatformDashboardManager = Zenranix.Modeler.Core.View.CrossPlatform.Dashboard.IDashboardManager;

namespace Zenranix.Modeler.WindowsGui
{
  internal partial class MainForm
  {
    private void ShowDashboard()
    {
      if (dashboardTab == null)
      {
        dashboardTab = new DashboardTab();
        dashboardTab.Manager = sandDockManager;
        DashboardControl dashboardControl = dashboardTab.DashboardControl;
        dashboardManager.Initialize(dashboardControl);
        dashboardControl.AppStoreClicked += () => ShowAppStore(null, PrivacyType.Experimental);
        dashboardControl.DeveloperPortalClicked += () =>
          urlOpener.OpenUrlWithModelerQuery(ServiceLocator.Resolve<IUrlResolver>().ResolveMyAppsUrl(), null);
        dashboardControl.OpenAppClicked += () => ServiceLocator.Resolve<IProjectOpenerUI>().SelectAndOpenProject();
        dashboardControl.SignInClicked += () => signInManager.SignIn();
        dashboardControl.AppHovered += app => ServiceLocator.Resolve<IMainWindowManager>().StatusText = app?.ProjectFilePath ?? "";
        dashboardControl.AppActivated += OpenApp;
        dashboardControl.ProjectDashboardActivated += urlOpener.OpenProjectDashboard;
        dashboardControl.AppTemplateActivated += template => ServiceLocator.Resolve<CrossPlatformDashboardManager>().CreateApp(template);
      }
      dashboardManager.SwitchToMyApps();
      dashboardTab.Open();
    }

    /// <summary>
    /// A recent app opens from its file; a Team Server app is made into a new app first.
    /// </summary>
    private static void OpenApp(AppDescription app)
    {
      IProjectOpenerUI projectOpenerUI = ServiceLocator.Resolve<IProjectOpenerUI>();
      if (app.ProjectFilePath != null)
      {
        projectOpenerUI.OpenRecentProject(app.ProjectFilePath);
      }
      else
      {
        projectOpenerUI.OpenSprintrProject(app.SprintrProjectId);
      }
    }
  }
}
