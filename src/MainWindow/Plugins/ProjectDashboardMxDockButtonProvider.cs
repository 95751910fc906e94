/*
 * Contributes one dock button, at priority 1, that opens the project dashboard for the Sprintr
 * project ID linked to the open project's file.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MainWindow.Plugins
{
	[Service]
	class ProjectDashboardMxDockButtonProvider : IMxDockButtonProvider
	{
		private readonly ISprintrConnector sprintrConnector;
		private readonly IProjectManager projectManager;
		private readonly IUrlOpener urlOpener;

		public ProjectDashboardMxDockButtonProvider(ISprintrConnector sprintrConnector, IProjectManager projectManager, IUrlOpener urlOpener)
		{
			this.sprintrConnector = sprintrConnector;
			this.projectManager = projectManager;
			this.urlOpener = urlOpener;
		}

		public IEnumerable<(MxDockButtonViewModel button, int priority)> GetDockButtons()
		{
			// The ID is resolved on each click, not when the button is built; with no project
			// open, a null file path is passed to the connector.
			var command = new MxDockCommand(() =>
			{
				var sprintrProjectID = sprintrConnector.GetSprintrProjectID(projectManager.Project?.FilePath);
				urlOpener.OpenProjectDashboard(sprintrProjectID);
			});
			
			var button = new MxDockButtonViewModel
			{
				Command = command,
				Icon = EtoIcons.BuzzXP,
				ToolTip = "Project Dashboard",
				IsVisible = true
			};
			// Yields a single pair; the button is visible from the moment it is created.
			yield return (button, 1);
		}
	}
}
