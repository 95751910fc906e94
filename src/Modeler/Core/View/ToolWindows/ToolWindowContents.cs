using System;
using System.Collections.Generic;
using Eto.Forms;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.M2EEGui;
using Zenranix.Modeler.Microflows;

namespace Zenranix.Modeler.Core.View.ToolWindows.Console
{
	/// <summary>
	/// The Console tool window: the log of the running app.
	/// </summary>
	public class ConsoleViewModel : ToolWindowContentViewModel
	{
		readonly TextArea log = new TextArea { ReadOnly = true };

		public override Control Content => log;

		public IRuntimeControlContext RuntimeControlContext { get; private set; }

		public IRuntimeController RuntimeController { get; private set; }

		public void InitConsoleDock(IRuntimeControlContext runtimeControlContext, IRuntimeController localRunnerRuntimeController)
		{
			RuntimeControlContext = runtimeControlContext;
			RuntimeController = localRunnerRuntimeController;
			log.Text = "";
		}
	}
}

namespace Zenranix.Modeler.Core.View.ToolWindows
{
	/// <summary>
	/// The Properties tool window: the properties of the selected element.
	/// </summary>
	public class PropertiesViewModel : ToolWindowContentViewModel
	{
		readonly PropertyGrid grid = new PropertyGrid();

		public override Control Content => grid;

		public object SelectedObject
		{
			get => grid.SelectedObject;
			set => grid.SelectedObject = value;
		}

		public void SendKey(char keyChar) => grid.Focus();

		public void Refresh() => grid.SelectedObject = grid.SelectedObject;
	}

	/// <summary>
	/// The Breakpoints tool window: the breakpoints set in microflows, by id.
	/// </summary>
	public class BreakpointsViewModel : ToolWindowContentViewModel
	{
		readonly ListBox list = new ListBox();

		public override Control Content => list;

		public Dictionary<Guid, IMicroflowObject> Breakpoints { get; } = new Dictionary<Guid, IMicroflowObject>();

		public IMicroflowObject GetMicroflowObjectFromBreakpointID(Guid containerID) => Breakpoints.TryGetValue(containerID, out var o) ? o : null;
	}
}
