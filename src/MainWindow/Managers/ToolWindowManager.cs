/*
 * Gives typed access to dockable tool windows through the dock control view model. It looks each
 * window up by a fixed string ID: "Console", "Properties", "Debugger" and "Breakpoints". Some
 * members cast a window's content view model to its concrete type to call members found only
 * there, such as console initialization, sending key presses and refreshing properties, or
 * resolving breakpoints. Others only change the window's active, visible or selected flags.
 */
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Core.View.ToolWindows.Console;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.M2EEGui;
using Zenranix.Modeler.Microflows;
using Zenranix.Modeler.Utility;
using System;

namespace Zenranix.Modeler.MainWindow.Managers
{
	[Service]
	internal class ToolWindowManager : IToolWindowManager
	{
		readonly IDockControlViewModel dockControlViewModel;

		public ToolWindowManager(IDockControlViewModel dockControlViewModel)
		{
			this.dockControlViewModel = dockControlViewModel;
		}

		public TToolWindowContentViewModel GetToolWindowViewModel<TToolWindowContentViewModel>()
		{
			return dockControlViewModel.GetToolWindowContent<TToolWindowContentViewModel>();
		}

		public void ActivateToolWindow(string id)
		{
			// Activation is done by setting the window's IsActive flag. The ID must match a tool
			// window that the dock control knows.
			dockControlViewModel.GetToolWindow(id).IsActive = true;
		}

		public void HideAllToolWindows()
		{
			dockControlViewModel.HideAllToolWindows();
		}

		public void ActivateConsoleDock()
		{
			ActivateToolWindow("Console");
		}

		public void InitConsoleDock(IRuntimeControlContext runtimeControlContext, IRuntimeController localRunnerRuntimeController)
		{
			// The direct cast requires the Console window's content to be a ConsoleViewModel. Any
			// other type throws InvalidCastException.
			var vm = (ConsoleViewModel)dockControlViewModel.GetToolWindow("Console").ContentViewModel;
			vm.InitConsoleDock(runtimeControlContext, localRunnerRuntimeController);
		}

		public void ActivatePropertiesDock()
		{
			ActivateToolWindow("Properties");
		}

		public void SelectPropertiesDock()
		{
			var propertiesToolWindow = dockControlViewModel.GetToolWindow("Properties");
			// The window is made visible first, so selecting it also works when it was hidden.
			propertiesToolWindow.IsVisible = true;
			propertiesToolWindow.IsSelected = true;
		}

		public void SendKeyToPropertiesControl(char keyChar)
		{
			var propertiesToolWindow = dockControlViewModel.GetToolWindow("Properties");
			// Same direct-cast rule as for the console: the Properties content must be a
			// PropertiesViewModel.
			var propertiesViewModel = (Core.View.ToolWindows.PropertiesViewModel)propertiesToolWindow.ContentViewModel;
			propertiesViewModel.SendKey(keyChar);
		}

		public void RefreshPropertiesControl()
		{
			var propertiesToolWindow = dockControlViewModel.GetToolWindow("Properties");
			var propertiesViewModel = (Core.View.ToolWindows.PropertiesViewModel)propertiesToolWindow.ContentViewModel;
			propertiesViewModel.Refresh();
		}

		public void ActivateDebuggerDock()
		{
			ActivateToolWindow("Debugger");
		}

		public IMicroflowObject GetMicroflowObjectFromBreakpointID(Guid containerID)
		{
			var breakpointsToolWindow = dockControlViewModel.GetToolWindow("Breakpoints");
			var breakpointsViewModel = (Core.View.ToolWindows.BreakpointsViewModel)breakpointsToolWindow.ContentViewModel;

			// The containerID argument is passed unchanged to the Breakpoints view model, which
			// resolves it to the matching microflow object.
			return breakpointsViewModel.GetMicroflowObjectFromBreakpointID(containerID);
		}
	}
}
