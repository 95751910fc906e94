/*
 * Tool window providers that pair an id, a View menu position and title with a factory for the
 * window's content view model. The shared base keeps the factory in a Lazy, so the content is
 * built once, either by Init or by the first read of ContentViewModel. Each concrete provider is a
 * service that passes its id, menu position (2, 3, 4, 7 or 8) and title to the base. The
 * Properties factory also wires the new view model to the editor manager's events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Core.View.ToolWindows.Console;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.ToolWindows
{
	/// <summary>
	/// A tool window with its View menu item; its content is made when it is first shown.
	/// </summary>
	abstract class ToolWindowProvider : IToolWindowProvider
	{
		/// <summary>
		/// Lazy's default thread-safe mode runs the factory at most once, even if Init and
		/// ContentViewModel race.
		/// </summary>
		readonly Lazy<ToolWindowContentViewModel> contentViewModel;

		protected ToolWindowProvider(string id, int menuItemPosition, string menuItemTitle, Func<ToolWindowContentViewModel> createContent)
		{
			Id = id;
			MenuItemPosition = menuItemPosition;
			MenuItemTitle = menuItemTitle;
			contentViewModel = new Lazy<ToolWindowContentViewModel>(createContent);
		}

		public string Id { get; }
		public bool IsEnabled => true;
		public DynamicallyAddedMenuKind DynamicallyAddedMenu => DynamicallyAddedMenuKind.CannotBeAdded;
		public int MenuItemPosition { get; }
		public string MenuItemTitle { get; }
		public IEnumerable<IMenuItemViewModel> GetExtraMenuItems() => Enumerable.Empty<IMenuItemViewModel>();
		public ToolWindowContentViewModel ContentViewModel => contentViewModel.Value;
		/// <summary>
		/// Reads Value only to force creation; the result is discarded.
		/// </summary>
		public void Init() => _ = contentViewModel.Value;
	}

	/// <summary>The properties of the active editor's selection.</summary>
	[Service]
	class PropertiesToolWindowProvider : ToolWindowProvider
	{
		/// <summary>
		/// The factory runs only when the content is first built, so the editor manager is resolved
		/// and its events subscribed then, and only once.
		/// </summary>
		public PropertiesToolWindowProvider(Lazy<ITabbedEditorManager> tabbedEditorManager) : base("Properties", 2, "&Properties", () =>
		{
			var properties = new PropertiesViewModel();
			// With no active editor the null-conditional yields null and the grid shows nothing.
			Action update = () => properties.SelectedObject = tabbedEditorManager.Value.ActiveEditor?.SelectedObject;
			tabbedEditorManager.Value.ActiveEditorChanged += editor => update();
			tabbedEditorManager.Value.SelectedObjectChanged += update;
			update();
			return properties;
		})
		{
		}
	}

	[Service]
	class ConsoleToolWindowProvider : ToolWindowProvider
	{
		public ConsoleToolWindowProvider() : base("Console", 3, "&Console", () => new ConsoleViewModel()) { }
	}

	[Service]
	class ErrorsToolWindowProvider : ToolWindowProvider
	{
		public ErrorsToolWindowProvider() : base("Errors", 4, "E&rrors", () => new ErrorsViewModel()) { }
	}

	[Service]
	class DebuggerToolWindowProvider : ToolWindowProvider
	{
		public DebuggerToolWindowProvider() : base("Debugger", 7, "&Debugger", () => new DebuggerViewModel()) { }
	}

	[Service]
	class BreakpointsToolWindowProvider : ToolWindowProvider
	{
		public BreakpointsToolWindowProvider(IProjectManager projectManager) : base("Breakpoints", 8, "&Breakpoints", () => new BreakpointsViewModel(projectManager)) { }
	}

	/// <summary>The Errors tool window: the app's consistency errors; this version checks none, so it stays empty.</summary>
	public class ErrorsViewModel : ToolWindowContentViewModel
	{
		/// <summary>
		/// Each row item supplies the message at index 0 and the document at index 1, matching the
		/// two TextBoxCell bindings.
		/// </summary>
		readonly GridView grid = new GridView { Columns = { new GridColumn { HeaderText = "Message", DataCell = new TextBoxCell(0) }, new GridColumn { HeaderText = "Document", DataCell = new TextBoxCell(1) } } };

		ToolWindowControl content;

		public override Control Content => content ??= new ToolWindowControl { Content = grid };
	}

	/// <summary>The Debugger tool window: the state of the debugged app.</summary>
	public class DebuggerViewModel : ToolWindowContentViewModel
	{
		/// <summary>
		/// This text stays until Show replaces it.
		/// </summary>
		readonly Label state = new Label { Text = "Not connected to a running app." };

		ToolWindowControl content;

		public override Control Content => content ??= new ToolWindowControl { Content = state };

		public void Show(string text) => state.Text = text;
	}
}
