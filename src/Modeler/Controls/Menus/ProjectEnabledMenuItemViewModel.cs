using System;
using System.Collections.Generic;
using Eto.Forms;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Controls.Menus
{
	/// <summary>
	/// A menu item that is enabled only while an app is open.
	/// </summary>
	public class ProjectEnabledMenuItemViewModel : MenuItemViewModel
	{
		public ProjectEnabledMenuItemViewModel(IProjectManager projectManager, TopLevelMenu topLevelMenu, int position, string text, Action action, Keys shortcutKey = Keys.None)
			: base(topLevelMenu, position, text, action, projectManager.Project != null, shortcutKey)
		{
			projectManager.ProjectOpened += (project, isNew) => IsEnabled = true;
			projectManager.ProjectClosed += (project, applicationIsClosing) => IsEnabled = false;
		}

		/// <summary>A submenu of the child items.</summary>
		public ProjectEnabledMenuItemViewModel(IProjectManager projectManager, TopLevelMenu topLevelMenu, int position, string text, Action action, IEnumerable<IMenuItemViewModel> childMenuItems)
			: this(projectManager, topLevelMenu, position, text, action)
		{
			ChildMenuItems = childMenuItems;
		}
	}
}
