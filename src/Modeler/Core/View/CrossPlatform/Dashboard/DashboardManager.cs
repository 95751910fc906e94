using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.CrossPlatform.Dashboard
{
	/// <summary>
	/// Shows the dashboard: the template chooser for new apps.
	/// </summary>
	public interface IDashboardManager
	{
	}

	[Service]
	class DashboardManager : IDashboardManager
	{
	}
}
