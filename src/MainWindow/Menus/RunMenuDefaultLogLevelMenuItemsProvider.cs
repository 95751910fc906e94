/*
 * Adds a Run menu "Default Log Level" entry with one check item per log level, with the runner's
 * current auto-subscribe level checked at start. Clicking an item updates the check marks of its
 * siblings. Once an item reports itself checked, its level is stored as the runner's new default.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Utility;
using Zenranix.Common;
using Zenranix.Modeler.M2EEConnector;

namespace Zenranix.Modeler.MainWindow.Menus
{
	[Service]
	internal class RunMenuDefaultLogLevelMenuItemsProvider : IMenuItemsProvider
	{
		private readonly ILocalRunner localRunner;
		private readonly IMenuItemViewModel defaultLogLevelMenuItem;
		private List<CheckMenuItemViewModel> childLogLevelMenuItems;

		public RunMenuDefaultLogLevelMenuItemsProvider(IProjectManager projectManager, ILocalRunner _localRunner)
		{
			localRunner = _localRunner;
			defaultLogLevelMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Run, 4, "Default &Log Level", () => { });
			AddLogLevels();
		}

		public IEnumerable<IMenuItemViewModel> GetMenuItems()
		{
			yield return defaultLogLevelMenuItem;
		}

		private void AddLogLevels()
		{
			if (defaultLogLevelMenuItem == null) return;

			childLogLevelMenuItems = new List<CheckMenuItemViewModel>();

			var count = 1;
			foreach (var level in EnumUtil.GetValues<LogLevel>())
			{
				// Items follow enum value order at positions 1, 2, and so on; the leading & makes
				// the first letter of each level name its access key.
				var logLevelMenuItem = new CheckMenuItemViewModel(TopLevelMenu.Project, count++, $"&{level}", SetLogLevelCheckedItem, level, LogMenuItemCheckedChanged, level == localRunner.AutoSubscribeLogLevel);
				childLogLevelMenuItems.Add(logLevelMenuItem);
			}
			defaultLogLevelMenuItem.ChildMenuItems = childLogLevelMenuItems;
		}

		private void SetLogLevelCheckedItem(object sender, System.EventArgs e)
		{
			if (sender is Eto.Forms.CheckCommand command)
			{
				foreach (var currentMenuItem in childLogLevelMenuItems)
				{
					// Clears the check from every item whose tag differs from the clicked
					// command's tag and sets it on the matching item.
					currentMenuItem.IsChecked = command.Tag == currentMenuItem.Tag;
				}
			}
		}

		private void LogMenuItemCheckedChanged(object sender, System.EventArgs e)
		{
			// Uncheck notifications are ignored; only the newly checked item updates the runner.
			if (sender is Eto.Forms.CheckMenuItem menuItem && menuItem.Checked)
			{
				localRunner.AutoSubscribeLogLevel = (LogLevel)(menuItem.Tag);
			}
		}
	}
}
