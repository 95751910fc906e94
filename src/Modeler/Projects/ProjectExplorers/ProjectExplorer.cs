/*
 * Backs the App Explorer tool window and the New Document command. The view model lists each
 * module of the open app with its documents sorted by name. It rebuilds the whole tree on the GUI
 * thread whenever an app opens or closes, the structure changes or a document's contents change.
 * Double-clicking a document row opens its editor. Adding a document asks for its kind, name and
 * module, creates it from the kind table, adds it to the app and opens its editor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Enumerations;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.JavaScriptActions;
using Zenranix.Modeler.Microflows;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using Zenranix.Modeler.Workflows.Model;

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
	public interface IExplorerOperations
	{
		/// <summary>Asks the kind, name and module of a new document, adds it and opens its editor.</summary>
		void AddDocument();
	}

	[Service]
	class ExplorerOperations : IExplorerOperations
	{
		/// <summary>The kinds of document that can be added, by caption.</summary>
		public static readonly IReadOnlyDictionary<string, Func<Document>> DocumentKinds = new Dictionary<string, Func<Document>>
		{
			["Page"] = () => new Page(),
			["Layout"] = () => new WebUI.Forms.Documents.Bases.Layout(),
			["Microflow"] = () => new Microflow(),
			["Nanoflow"] = () => new Nanoflow(),
			["Rule"] = () => new Rule(),
			["Java action"] = () => new JavaAction(),
			["JavaScript action"] = () => new JavaScriptAction(),
			["Enumeration"] = () => new Enumeration(),
			["Workflow"] = () => new Workflow()
		};

		readonly IProjectManager projectManager;
		readonly ITabbedEditorManager tabbedEditorManager;

		public ExplorerOperations(IProjectManager projectManager, ITabbedEditorManager tabbedEditorManager)
		{
			this.projectManager = projectManager;
			this.tabbedEditorManager = tabbedEditorManager;
		}

		public void AddDocument()
		{
			var project = projectManager.Project;
			// Both drop-downs start on their first entry. Module names are listed in the app's
			// module order, which lets SelectedIndex pick the same module below.
			var kinds = new DropDown { DataStore = DocumentKinds.Keys, SelectedIndex = 0 };
			var name = new TextBox { Width = 250 };
			var modules = new DropDown { DataStore = project.GetModules().Select(m => m.Name).ToList(), SelectedIndex = 0 };
			using (var dialog = new Dialog<bool> { Title = "New Document", Padding = 10 })
			{
				var ok = new Button { Text = "OK" };
				// A blank name closes the dialog with false, so nothing is added; closing the
				// window also gives false.
				ok.Click += (s, e) => dialog.Close(!string.IsNullOrWhiteSpace(name.Text));
				dialog.DefaultButton = ok;
				dialog.Content = new TableLayout
				{
					Spacing = new Eto.Drawing.Size(6, 6),
					Rows = { new TableRow("Kind", kinds), new TableRow("Name", name), new TableRow("Module", modules), new TableRow(null, ok) }
				};
				if (!dialog.ShowModal(Application.Instance.MainForm)) return;
				AddDocument(project.GetModules().ElementAt(modules.SelectedIndex), (string)kinds.SelectedValue, name.Text.Trim());
			}
		}

		public IDocument AddDocument(IModule module, string kind, string name)
		{
			// An unknown kind throws KeyNotFoundException. Each call builds a fresh document with
			// its own new ID.
			var document = DocumentKinds[kind]();
			document.Name = name;
			projectManager.Project.AddDocument(module, document);
			tabbedEditorManager.EditDocument(document);
			return document;
		}
	}

	/// <summary>
	/// The App Explorer tool window: the open app's modules and their documents; double-clicking one opens its editor.
	/// </summary>
	[Service]
	public class ProjectExplorerProvider : IToolWindowProvider
	{
		readonly Lazy<ProjectExplorerViewModel> contentViewModel;

		public ProjectExplorerProvider(IProjectManager projectManager, Lazy<ITabbedEditorManager> tabbedEditorManager, IGuiThreadExecutor guiThreadExecutor)
		{
			// The view model, and the editor manager with it, is created on first use of
			// ContentViewModel or Init.
			contentViewModel = new Lazy<ProjectExplorerViewModel>(() => new ProjectExplorerViewModel(projectManager, tabbedEditorManager.Value, guiThreadExecutor));
		}

		public string Id => "ProjectExplorer";
		public bool IsEnabled => true;
		public DynamicallyAddedMenuKind DynamicallyAddedMenu => DynamicallyAddedMenuKind.CannotBeAdded;
		public int MenuItemPosition => 1;
		public string MenuItemTitle => "App &Explorer";
		public IEnumerable<IMenuItemViewModel> GetExtraMenuItems() => Enumerable.Empty<IMenuItemViewModel>();
		public ToolWindowContentViewModel ContentViewModel => contentViewModel.Value;
		/// <summary>
		/// Forces the view model into being, so it subscribes to the app events and fills the tree
		/// now.
		/// </summary>
		public void Init() => _ = contentViewModel.Value;
	}

	public class ProjectExplorerViewModel : ToolWindowContentViewModel
	{
		readonly IProjectManager projectManager;
		readonly TreeGridView tree = new TreeGridView { ShowHeader = false, ID = "ProjectExplorer" };

		internal ProjectExplorerViewModel(IProjectManager projectManager, ITabbedEditorManager tabbedEditorManager, IGuiThreadExecutor guiThreadExecutor)
		{
			this.projectManager = projectManager;
			// One text column, showing each item's first value: the name passed to TreeGridItem.
			tree.Columns.Add(new GridColumn { DataCell = new TextBoxCell(0) });
			tree.CellDoubleClick += (s, e) =>
			{
				// Module rows have no Tag, so only document rows open an editor.
				if ((e.Item as TreeGridItem)?.Tag is IDocument document) tabbedEditorManager.EditDocument(document);
			};
			// Each refresh is queued on the GUI thread through the executor, and every event
			// rebuilds the whole tree.
			projectManager.ProjectOpened += (p, n) => guiThreadExecutor.ExecuteAsync(Refresh);
			projectManager.ProjectClosed += (p, c) => guiThreadExecutor.ExecuteAsync(Refresh);
			projectManager.ProjectStructureChanged += () => guiThreadExecutor.ExecuteAsync(Refresh);
			projectManager.ProjectDocumentContentsChanged += (d, v) => guiThreadExecutor.ExecuteAsync(Refresh);
			// Fills the tree at once, so an app that is already open when the view model is made
			// is shown.
			Refresh();
		}

		ToolWindowControl content;

		/// <summary>
		/// Created once, on first access.
		/// </summary>
		public override Control Content => content ??= new ToolWindowControl { Content = tree };

		/// <summary>Selects the document's item.</summary>
		public void SelectDocument(IDocument document) =>
			tree.SelectedItem = (tree.DataStore as TreeGridItemCollection)?.Cast<TreeGridItem>().SelectMany(m => m.Children.Cast<TreeGridItem>()).FirstOrDefault(d => d.Tag == document);

		void Refresh()
		{
			var items = new TreeGridItemCollection();
			// With no app open, the tree is emptied.
			foreach (var module in projectManager.Project?.GetModules() ?? Enumerable.Empty<IModule>())
			{
				var moduleItem = new TreeGridItem(module.Name) { Expanded = true };
				// Sorting by name places the domain model among the other documents rather than
				// first.
				foreach (var document in module.GetDocuments().OrderBy(d => d.Name))
					moduleItem.Children.Add(new TreeGridItem(document.Name) { Tag = document });
				items.Add(moduleItem);
			}
			// Module rows are created expanded on every rebuild.
			tree.DataStore = items;
		}
	}
}
