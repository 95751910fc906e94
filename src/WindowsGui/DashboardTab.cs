/*
 * The dashboard in a dockable WPF tab: My Apps, the template chooser and a template's details. The
 * main form binds its control to the dashboard manager and handles the control's events.
 */
using Zenranix.Modeler.WindowsGui.Dashboard;

namespace Zenranix.Modeler.WindowsGui
{
	internal class DashboardTab : WpfModelerTab
	{
		public DashboardTab()
		{
			Name = "DashboardTab";
			Text = "Dashboard";
			// Closing the tab only hides it, so the same dashboard can be shown again.
			CloseAction = TD.SandDock.DockControlCloseAction.HideOnly;
			DashboardControl = new DashboardControl();
			SetTabContent(DashboardControl);
		}

		public DashboardControl DashboardControl { get; }
	}
}
