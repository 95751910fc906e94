/*
 * Adds two separators and a "Debug" parent entry to the Run menu; GetDebugMenuChildMenuItems
 * supplies the Debug children. Project open/close and debugger connection events keep Connect
 * enabled only while a project is open and the debugger is disconnected, and keep Disconnect
 * enabled only while a project is open and the debugger is connected. The stepping and continue
 * items are enabled only while a paused microflow is selected.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Microflows.Debugger;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MainWindow.Menus
{
	[Service]
	internal partial class RunMenuDebugMenuItemsProvider : IMenuItemsProvider
	{
		private readonly IMenuItemViewModel separatorThreeMenuItem;
		private readonly IMenuItemViewModel separatorFourMenuItem;
		private readonly IMenuItemViewModel debugMenuItem;

		private IMenuItemViewModel connectDebuggerMenuItem;
		private IMenuItemViewModel disconnectDebuggerMenuItem;
		private IMenuItemViewModel stepIntoMenuItem;
		private IMenuItemViewModel stepOverMenuItem;
		private IMenuItemViewModel stepOutMenuItem;
		private IMenuItemViewModel continueMenuItem;

		private readonly IProjectManager projectManager;
		private readonly IGuiThreadExecutor guiThreadExecutor;
		private readonly IDebuggerController debuggerController;
		private readonly IDebuggerUI debuggerUI;

		public RunMenuDebugMenuItemsProvider(
			IProjectManager projectManager,
			IGuiThreadExecutor guiThreadExecutor,
			IDebuggerController debuggerController,
			IDebuggerUI debuggerUI)
		{
			this.debuggerController = debuggerController;
			this.projectManager = projectManager;
			this.guiThreadExecutor = guiThreadExecutor;
			this.debuggerUI = debuggerUI;

			// Positions 10, 11 and 12 place the Debug entry between its two separators in the Run
			// menu.
			separatorThreeMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Run, 10);
			debugMenuItem = new MenuItemViewModel(TopLevelMenu.Run, 11, "&Debug", () => { }, GetDebugMenuChildMenuItems(), true);
			separatorFourMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Run, 12);
			Init();
		}

		private void Init()
		{
			projectManager.ProjectOpened += OnProjectManagerOnProjectOpened;
			projectManager.ProjectClosed += OnProjectManagerOnProjectClosed;
			debuggerController.IsConnectedChanged += UpdateUI;
			debuggerUI.OnSelectedPausedMicroflowChanged += OnSelectedPausedMicroflowChanged;
		}

		private void OnProjectManagerOnProjectOpened(IProject project, bool isNewProject)
		{
			UpdateUI();
		}

		private void OnProjectManagerOnProjectClosed(IProject project, bool applicationIsClosing)
		{
			UpdateUI();
		}

		private void UpdateUI()
		{
			// The project check runs on the calling thread; only the enable-state changes are
			// marshalled to the GUI thread.
			var projectItemsEnabled = projectManager.Project != null;
			guiThreadExecutor.Execute(() =>
			{
				connectDebuggerMenuItem.IsEnabled = projectItemsEnabled && !debuggerController.IsConnected;
				disconnectDebuggerMenuItem.IsEnabled = projectItemsEnabled && debuggerController.IsConnected;
			});
		}

		private void OnSelectedPausedMicroflowChanged(PausedMicroflow microflow)
		{
			// A null microflow disables all four stepping and continue items at once.
			stepIntoMenuItem.IsEnabled = stepOverMenuItem.IsEnabled = stepOutMenuItem.IsEnabled = continueMenuItem.IsEnabled = microflow != null;
		}

		public IEnumerable<IMenuItemViewModel> GetMenuItems()
		{
			yield return separatorThreeMenuItem;
			yield return separatorFourMenuItem;
			yield return debugMenuItem;
		}

		/// <summary>
		/// Each of these methods forwards one debugger command to the debugger UI.
		/// </summary>
		private void StepInto()
		{
			debuggerUI.ExecuteCommand(DebuggerCommand.StepInto);
		}

		private void StepOver()
		{
			debuggerUI.ExecuteCommand(DebuggerCommand.StepOver);
		}

		private void StepOut()
		{
			debuggerUI.ExecuteCommand(DebuggerCommand.StepOut);
		}

		private void Continue()
		{
			debuggerUI.ExecuteCommand(DebuggerCommand.Continue);
		}
	}
}
