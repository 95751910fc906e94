using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DockControls
{
	/// <summary>
	/// A panel of the main form that shows the content of a shared tool window (found by its id when the form inits the panel).
	/// </summary>
	public class HostedToolWindowControl : ModelerDockControl
	{
		readonly string toolWindowId;

		protected HostedToolWindowControl(string toolWindowId)
		{
			this.toolWindowId = toolWindowId;
		}

		public ToolWindowContentViewModel ContentViewModel { get; private set; }

		public override void Init(IDockControlContainer container)
		{
			base.Init(container);
			ContentViewModel = ServiceLocator.Resolve<IEnumerable<IToolWindowProvider>>().Single(p => p.Id == toolWindowId).ContentViewModel;
			ContentViewModel.LegacyModelerDockControl = this;
			Controls.Add(new ElementHost { Dock = System.Windows.Forms.DockStyle.Fill, Child = ContentViewModel.Content.ToNative(true) });
		}

		protected override void DockClosing(System.ComponentModel.CancelEventArgs eventArgs) => ((ToolWindowControl)ContentViewModel?.Content)?.OnToolWindowClosing(eventArgs);
	}

	public class PropertiesControl : HostedToolWindowControl
	{
		public PropertiesControl() : base("Properties") { }
	}

	public class BreakpointsControl : HostedToolWindowControl
	{
		public BreakpointsControl() : base("Breakpoints") { }
	}

	/// <summary>The documentation of the active editor's document; typing changes it.</summary>
	public class DocumentationControl : ModelerDockControl
	{
		readonly System.Windows.Forms.TextBox text = new System.Windows.Forms.TextBox { Multiline = true, Dock = System.Windows.Forms.DockStyle.Fill, Enabled = false };
		ITabbedEditor editor;

		public DocumentationControl()
		{
			Controls.Add(text);
			text.TextChanged += (s, e) =>
			{
				if (editor != null && editor.Document.Documentation != text.Text) editor.Document.Documentation = text.Text;
			};
		}

		protected override void ActiveEditorChanged(ITabbedEditor activeEditor)
		{
			editor = null;
			text.Text = activeEditor?.Document.Documentation ?? "";
			text.Enabled = activeEditor != null;
			editor = activeEditor;
		}
	}

	/// <summary>The toolbox of the first versions; no editor offers it items any more.</summary>
	[System.Obsolete]
	public class ToolboxControl : ModelerDockControl
	{
	}
}

namespace Zenranix.Modeler.Common
{
	/// <summary>The Errors tool window; Next and Previous Error select the next or previous error.</summary>
	public class ErrorListControl : DockControls.HostedToolWindowControl
	{
		public ErrorListControl() : base("Errors") { }

		public void NextError() => Step(1);

		public void PreviousError() => Step(-1);

		void Step(int step)
		{
			var grid = (GridView)((ToolWindowControl)ContentViewModel.Content).Content;
			var count = (grid.DataStore as System.Collections.IEnumerable)?.Cast<object>().Count() ?? 0;
			if (count == 0) return;
			grid.SelectedRow = ((grid.SelectedRow < 0 && step < 0 ? 0 : grid.SelectedRow) + step + count) % count;
			grid.ScrollToRow(grid.SelectedRow);
		}
	}

	public interface IFindResultsControl
	{
	}

	/// <summary>
	/// The Find Results tool window. The shared tool window keeps one list, so the first panel inited shows it and a second one stays empty.
	/// </summary>
	public class FindResultsControl : DockControls.HostedToolWindowControl, IFindResultsControl
	{
		public FindResultsControl() : base("FindResults") { }

		public override void Init(Core.Gui.IDockControlContainer container)
		{
			if (ServiceLocator.Resolve<IEnumerable<IToolWindowProvider>>().Single(p => p.Id == "FindResults").ContentViewModel.LegacyModelerDockControl == null) base.Init(container);
			else DockControlContainer = container;
		}
	}
}

namespace Zenranix.Modeler.Runners
{
	public class ConsoleControl : DockControls.HostedToolWindowControl
	{
		public ConsoleControl() : base("Console") { }
	}
}

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
	/// <summary>The App Explorer of the main form when the new one is off; it shows the shared App Explorer.</summary>
	public class ProjectExplorerControl : DockControls.HostedToolWindowControl
	{
		public ProjectExplorerControl() : base("ProjectExplorer") { }
	}
}
