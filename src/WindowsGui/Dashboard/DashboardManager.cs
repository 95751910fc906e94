using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	/// <summary>
	/// The Windows program's dashboard; the apps it makes are made by the shared
	/// <see cref="Core.View.CrossPlatform.Dashboard.IDashboardManager.CreateApp"/>.
	/// </summary>
	[Service]
	class DashboardManager : IDashboardManager
	{
		private readonly DashboardViewModel viewModel;

		public DashboardManager(DashboardViewModel viewModel)
		{
			this.viewModel = viewModel;
		}

		public void Initialize(DashboardControl dashboardControl)
		{
			dashboardControl.DataContext = viewModel;
		}

		public void SwitchToMyApps() => viewModel.SwitchToMyApps();

		public void SwitchToTemplateChooser() => viewModel.SwitchToTemplateChooser();
	}
}
