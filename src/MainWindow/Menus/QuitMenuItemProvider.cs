/*
 * Supplies the main menu's single quit entry, which closes the application through the application
 * manager.
 */
using System.Collections.Generic;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Menus;
using Zenranix.Modeler.Utility.Platform;

namespace Zenranix.Modeler.MainWindow.Menus
{
	[Service]
	internal class QuitMenuItemProvider : IMenuItemsProvider
	{
		private readonly IApplicationManager applicationManager;
		private readonly IPlatformProvider platformProvider;

		public QuitMenuItemProvider(IApplicationManager applicationManager, IPlatformProvider platformProvider)
		{
			this.applicationManager = applicationManager;
			this.platformProvider = platformProvider;
		}

		public IEnumerable<IMenuItemViewModel> GetMenuItems()
		{
			var exitCommand = new System.Action(applicationManager.Close);

			// On Windows the entry reads "Exit" and has no shortcut. Elsewhere it reads "Quit" and
			// uses Eto's common modifier plus Q, which is Ctrl or Command depending on the
			// platform. Both forms are tagged as the special quit item.
			if (platformProvider.IsWindows)
			{
				yield return new SpecialMenuItemViewModel(label: "E&xit", action: exitCommand, specialMenuItem: SpecialMenuItem.Quit);
			}
			else
			{
				yield return new SpecialMenuItemViewModel(label: "&Quit", action: exitCommand, shortcut: Application.Instance.CommonModifier | Keys.Q, specialMenuItem: SpecialMenuItem.Quit);
			}
		}
	}
}
