/*
 * Offers a Run menu "Configuration" entry whose children are check items, one per project
 * configuration, with the active one checked. The children are rebuilt on the GUI thread when a
 * project opens, closes or changes structure, or when its settings document is edited. Selecting a
 * child saves that configuration's ID in the modeler settings under the project file path and
 * raises a structure change, which triggers the rebuild.
 */
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MainWindow.Menus
{
	[Service]
	internal class RunMenuConfigurationMenuItemsProvider : IMenuItemsProvider
	{
		private readonly IMenuItemViewModel configurationMenuItem;
		private readonly IProjectManager projectManager;
		private readonly IModelerSettingsManager settingsManager;
		private readonly IGuiThreadExecutor guiThreadExecutor;

		public RunMenuConfigurationMenuItemsProvider(
			IProjectManager _projectManager,
			IModelerSettingsManager _settingsManager,
			IGuiThreadExecutor _guiThreadExecutor)
		{
			projectManager = _projectManager;
			settingsManager = _settingsManager;
			guiThreadExecutor = _guiThreadExecutor;

			configurationMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Run, 3, "&Configuration", () => { });

			projectManager.ProjectOpened += (_1, _2) => UpdateLocalRunConfigurations();
			projectManager.ProjectClosed += (_1, _2) => UpdateLocalRunConfigurations();
			projectManager.ProjectStructureChanged += UpdateLocalRunConfigurations;
			// Only edits to the project settings document can change the configuration list; other
			// document changes are ignored.
			projectManager.ProjectDocumentContentsChanged += (document, _) =>
			{
				if (document is IProjectSettings)
				{
					UpdateLocalRunConfigurations();
				}
			};
		}

		public IEnumerable<IMenuItemViewModel> GetMenuItems()
		{
			yield return configurationMenuItem;
		}

		private void UpdateLocalRunConfigurations()
		{
			guiThreadExecutor.Execute(() =>
			{
				// Closing a project also arrives here; with no project open, the previous children
				// are left unchanged.
				if (configurationMenuItem == null || projectManager.Project == null) return;

				var project = projectManager.Project;
				var childMenuItems = new List<IMenuItemViewModel>();
				var activeConfiguration = GetActiveConfiguration(project);

				// Children are numbered 1, 2, 3 in sorted configuration order. The loop's local
				// variable shadows the field, which is why the assignment below uses this.
				int counter = 1;
				foreach (var configuration in project.Settings.ConfigurationSettings.ConfigurationsSorted)
				{
					var configurationMenuItem = new CheckMenuItemViewModel(TopLevelMenu.Project, counter++, configuration.Name, SelectConfiguration, configuration);

					childMenuItems.Add(configurationMenuItem);
					if (activeConfiguration.ID == configuration.ID)
					{
						configurationMenuItem.IsChecked = true;
					}
				}

				// The resolved configuration is written back so the project agrees with the
				// checked item. With no configurations the lookup returns null, the loop never
				// runs, and null is stored.
				project.Settings.ConfigurationSettings.ActiveConfiguration = activeConfiguration;
				this.configurationMenuItem.ChildMenuItems = childMenuItems;
			});
		}

		private void SelectConfiguration(object sender, System.EventArgs e)
		{
			if (sender is CheckCommand cc && cc.Tag is Configuration configuration)
			{
				foreach (var currentMenuItem in configurationMenuItem.ChildMenuItems.OfType<CheckMenuItemViewModel>())
				{
					// Comparing tags by reference unchecks every sibling except the clicked one,
					// which gives radio-button behaviour.
					currentMenuItem.IsChecked = cc.Tag == currentMenuItem.Tag;
				}

				settingsManager.Settings.SetActiveConfigurationID(configuration.GetProject().FilePath, configuration.ID.ToString());
				configuration.GetProject().RaiseStructureChanged();
			}
		}

		private IConfiguration GetActiveConfiguration(IProject project)
		{
			var configurations = project.Settings.ConfigurationSettings.Configurations;
			var activeId = settingsManager.Settings.GetActiveConfigurationID(project.FilePath);

			// Falls back to the first configuration when no ID is saved for this project or when
			// the saved ID matches none of them.
			return configurations.FirstOrDefault(c => c.ID.ToString() == activeId) ?? configurations.FirstOrDefault();
		}
	}
}
