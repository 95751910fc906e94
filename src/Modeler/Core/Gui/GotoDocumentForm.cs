/*
 * Lists the open app's documents whose name contains the filter text, ignoring case, sorted by
 * name and shown as module name, a dot and document name. The list rebuilds on every keystroke and
 * its first entry is preselected, so Enter or a double click opens it. Opening closes the dialog
 * and then queues the editor on the GUI thread.
 */
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.Gui
{
	/// <summary>
	/// Go to: lists the app's documents whose name holds the typed text; the chosen one opens in its editor.
	/// </summary>
	public class GotoDocumentForm : Dialog
	{
		readonly IProject project;
		readonly IGuiThreadExecutor guiThreadExecutor;
		readonly TextBox filter = new TextBox { PlaceholderText = "Type part of a name" };
		readonly ListBox documents = new ListBox { Height = 300, Width = 400 };

		public GotoDocumentForm(IProject project, IGuiThreadExecutor guiThreadExecutor)
		{
			this.project = project;
			this.guiThreadExecutor = guiThreadExecutor;
			Title = "Go to";
			Padding = 10;
			var open = new Button { Text = "Open" };
			open.Click += (s, e) => OpenSelected();
			documents.Activated += (s, e) => OpenSelected();
			DefaultButton = open;
			filter.TextChanged += (s, e) => Filter();
			Content = new StackLayout { Spacing = 6, HorizontalContentAlignment = HorizontalAlignment.Stretch, Items = { filter, documents, open } };
			// Fills the list before anything is typed; a null or empty filter matches every
			// document.
			Filter();
		}

		public void ShowDialog() => ShowModal(Application.Instance.MainForm);

		void Filter()
		{
			documents.Items.Clear();
			foreach (var document in project.GetModules().SelectMany(m => m.GetDocuments())
				.Where(d => d.Name.IndexOf(filter.Text ?? "", System.StringComparison.OrdinalIgnoreCase) >= 0).OrderBy(d => d.Name))
				documents.Items.Add(new ListItem { Text = document.Module.Name + "." + document.Name, Tag = document });
			documents.SelectedIndex = documents.Items.Count > 0 ? 0 : -1;
		}

		void OpenSelected()
		{
			if (!(documents.SelectedValue is ListItem item)) return;
			Close();
			// Runs asynchronously, so the editor opens after the modal dialog has returned.
			guiThreadExecutor.ExecuteAsync(() => ServiceLocator.Resolve<ITabbedEditorManager>().EditDocument((IDocument)item.Tag));
		}
	}
}
