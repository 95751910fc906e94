/*
 * Three tool window view models for the running app's log, the selected element's properties and
 * the breakpoint list. Each builds its Eto control when the view model is made and wraps it in a
 * ToolWindowControl only on the first read of Content. The console follows the log events of one
 * runtime controller at a time. The breakpoint list rebuilds its microflow names whenever the
 * project opens or its structure changes.
 */
using System;
using System.Collections.Generic;
using Eto.Forms;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.M2EEGui;
using System.Linq;
using Zenranix.Modeler.Microflows;

namespace Zenranix.Modeler.Core.View.ToolWindows.Console
{
	/// <summary>
	/// The Console tool window: the log of the running app.
	/// </summary>
	public class ConsoleViewModel : ToolWindowContentViewModel
	{
		readonly TextArea log = new TextArea { ReadOnly = true };

		ToolWindowControl content;

		/// <summary>
		/// Made on the first read and then reused, so every caller gets the same wrapper around the
		/// same text area.
		/// </summary>
		public override Control Content => content ??= new ToolWindowControl { Content = log };

		public IRuntimeControlContext RuntimeControlContext { get; private set; }

		public IRuntimeController RuntimeController { get; private set; }

		public void InitConsoleDock(IRuntimeControlContext runtimeControlContext, IRuntimeController localRunnerRuntimeController)
		{
			// Unsubscribes from the previous controller first, so a second call does not append
			// each log line twice or keep the old runtime's lines coming.
			if (RuntimeController != null) RuntimeController.LogMessageReceived -= Append;
			RuntimeControlContext = runtimeControlContext;
			RuntimeController = localRunnerRuntimeController;
			RuntimeController.LogMessageReceived += Append;
			// Clears the previous run's lines after the new subscription is in place.
			log.Text = "";
		}

		/// <summary>
		/// AsyncInvoke runs the append on the UI thread, whatever thread raised the event; the true
		/// argument scrolls the area to the new last line.
		/// </summary>
		void Append(string line) => Application.Instance.AsyncInvoke(() => log.Append(line + Environment.NewLine, true));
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

		ToolWindowControl content;

		public override Control Content => content ??= new ToolWindowControl { Content = grid };

		public object SelectedObject
		{
			get => grid.SelectedObject;
			set => grid.SelectedObject = value;
		}

		public void SendKey(char keyChar) => grid.Focus();

		/// <summary>
		/// Assigns the shown object to itself, so the grid is handed its current values again.
		/// </summary>
		public void Refresh() => grid.SelectedObject = grid.SelectedObject;
	}

	/// <summary>
	/// The Breakpoints tool window: the app's microflows, checked where the debugger stops.
	/// </summary>
	public class BreakpointsViewModel : ToolWindowContentViewModel
	{
		readonly CheckBoxList list = new CheckBoxList { Orientation = Orientation.Vertical };

		public BreakpointsViewModel(IProjectManager projectManager)
		{
			// Lists the names of the Microflow documents of every module; with no open project the
			// null-conditional gives a null data store and the list shows nothing.
			Action refresh = () => Application.Instance.AsyncInvoke(() =>
				list.DataStore = projectManager.Project?.GetModules().SelectMany(m => m.GetDocuments()).OfType<Microflow>().Select(m => m.Name).ToList());
			projectManager.ProjectOpened += (p, n) => refresh();
			projectManager.ProjectStructureChanged += refresh;
			// Any check or uncheck raises BreakpointsChanged, with no arguments, so listeners read
			// BreakpointMicroflows again.
			list.SelectedValuesChanged += (s, e) => BreakpointsChanged?.Invoke();
			refresh();
		}

		ToolWindowControl content;

		public override Control Content => content ??= new ToolWindowControl { Content = list };

		/// <summary>The microflows with a breakpoint.</summary>
		public IEnumerable<string> BreakpointMicroflows => list.SelectedValues?.Cast<string>().ToList() ?? new List<string>();

		public event Action BreakpointsChanged;

		public Dictionary<Guid, IMicroflowObject> Breakpoints { get; } = new Dictionary<Guid, IMicroflowObject>();

		/// <summary>
		/// Returns null for an id that has no entry instead of throwing.
		/// </summary>
		public IMicroflowObject GetMicroflowObjectFromBreakpointID(Guid containerID) => Breakpoints.TryGetValue(containerID, out var o) ? o : null;
	}
}
