/*
 * Builds the Run menu's debugger items: Connect and Disconnect call the debugger controller
 * directly, then a separator, then Step Into, Step Over, Step Out and Continue, each with an Alt
 * shortcut. Each item is also stored in a field of the partial class before the list is returned.
 */
using System.Collections.Generic;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;

namespace Zenranix.Modeler.MainWindow.Menus
{
	internal partial class RunMenuDebugMenuItemsProvider
	{
		private IEnumerable<IMenuItemViewModel> GetDebugMenuChildMenuItems()
		{
			// The numbers are positions within the Run menu. Position 3 goes to the separator
			// placed between Disconnect and Step Into.
			connectDebuggerMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 1, "&Connect", debuggerController.Connect, false);
			disconnectDebuggerMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 2, "&Disconnect", debuggerController.Disconnect, false);
			stepIntoMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 4, "Step &Into", StepInto, false, Keys.Alt | Keys.F11);
			stepOverMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 5, "Step O&ver", StepOver, false, Keys.Alt | Keys.F10);
			stepOutMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 6, "Step &Out", StepOut, false, Keys.Alt | Keys.Shift | Keys.F11);
			continueMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 7, "C&ontinue", Continue, false, Keys.Alt | Keys.F5);
			// The array order matches positions 1 through 7, with the separator third.
			return new[] { connectDebuggerMenuItem, disconnectDebuggerMenuItem, new SeparatorMenuItemViewModel(TopLevelMenu.Run, 3), stepIntoMenuItem, stepOverMenuItem, stepOutMenuItem, continueMenuItem };
		}
	}
}
