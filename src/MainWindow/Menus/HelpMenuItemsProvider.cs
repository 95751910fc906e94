/*
 * Builds the Help menu items once in the constructor, each bound to its action, and GetMenuItems
 * yields those same instances. F1 opens a help page named by the active editor's selection,
 * another item opens the folder of the first NLog file target, and the About item shows a modal
 * window over the main form.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.InfoWindow;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Analytics.Events;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Help;
using Zenranix.Modeler.Utility.Menus;
using Zenranix.Modeler.Utility.Processes;
using NLog;
using NLog.Targets;

namespace Zenranix.Modeler.MainWindow.Menus
{
	[Service]
	internal class HelpMenuItemsProvider : IMenuItemsProvider
	{
		private readonly IMenuItemViewModel helpMenuItem;
		private readonly IMenuItemViewModel helpContentsMenuItem;
		private readonly IMenuItemViewModel askQuestionMenuItem;
		private readonly IMenuItemViewModel openLogFileDirectoryMenuItem;
		private readonly SpecialMenuItemViewModel aboutMenuItem;
		private readonly SeparatorMenuItemViewModel separator1MenuItem;
		private readonly SeparatorMenuItemViewModel separator2MenuItem;

		public HelpMenuItemsProvider(IModelerVersionProvider modelerVersionProvider, IUrlOpener urlOpener, IDialogs dialogs, IProcessRunner processRunner, IHelpPageOpener helpPageOpener, ITabbedEditorManager editorManager)
		{
			// counter++ hands out positions 0 to 5 in the order the items are built, so inserting
			// an item renumbers the ones after it without further edits.
			int counter = 0;
			this.helpMenuItem = new MenuItemViewModel(TopLevelMenu.Help, counter++, "&Help", () => this.OpenContextSensitiveHelpPage(editorManager, helpPageOpener), true, Keys.F1);
			this.helpContentsMenuItem = new MenuItemViewModel(TopLevelMenu.Help, counter++, "Help &Contents", () => helpPageOpener.OpenHelpPage("", null), true, Keys.None);
			this.separator1MenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Help, counter++);
			this.askQuestionMenuItem = new MenuItemViewModel(TopLevelMenu.Help, counter++, "Ask a &Question", () => urlOpener.OpenUrlWithModelerQuery("https://forum.example/", null), true, Keys.None);
			this.separator2MenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Help, counter++);
			this.openLogFileDirectoryMenuItem = new MenuItemViewModel(TopLevelMenu.Help, counter++, "Open &Log File Directory", () => this.OpenLogFileDirectory(processRunner), true, Keys.None);
			AboutWindowViewModel aboutWindowViewModel = new AboutWindowViewModel(modelerVersionProvider, urlOpener, dialogs);
			this.aboutMenuItem = new SpecialMenuItemViewModel("&About Zenranix Studio Pro", () => InfoWindowProvider.ShowModal(aboutWindowViewModel, Application.Instance.MainForm), Keys.None, SpecialMenuItem.About);
		}

		public void OpenContextSensitiveHelpPage(ITabbedEditorManager editorManager, IHelpPageOpener helpPageOpener)
		{
			// Returns without opening anything when an editor is active but not in neutral mode;
			// with no active editor the null-conditional yields null, which is not equal to false,
			// so the method goes on.
			if (editorManager.ActiveEditor?.IsInNeutralMode == false)
				return;
			var element = editorManager.ActiveEditor.Apply(tc => tc.Selection.GetSingle() as IHelpPageNameProvider);
			// When the selection gives no IHelpPageNameProvider, element is null and the empty
			// name is passed, the same as Help Contents.
			helpPageOpener.OpenHelpPage(element?.GetHelpPageName() ?? "", null);
		}

		private void OpenLogFileDirectory(IProcessRunner processRunner)
		{
			FileTarget logFileTarget = LogManager.Configuration.AllTargets.OfType<FileTarget>().FirstOrDefault();
			if (logFileTarget == null)
				return;
			// Only the first NLog file target is used; its FileName is a layout, so it is rendered
			// with a blank log event to get a path, and a null directory from GetDirectoryName
			// opens nothing.
			string directory = Path.GetDirectoryName(logFileTarget.FileName.Render(new LogEventInfo()));
			if (directory != null)
				processRunner.OpenFolderInWindowsExplorer(directory);
		}

		public IEnumerable<IMenuItemViewModel> GetMenuItems()
		{
			yield return helpMenuItem;
			yield return helpContentsMenuItem;
			yield return separator1MenuItem;
			yield return askQuestionMenuItem;
			yield return separator2MenuItem;
			yield return openLogFileDirectoryMenuItem;
			yield return aboutMenuItem;
		}
	}
}
