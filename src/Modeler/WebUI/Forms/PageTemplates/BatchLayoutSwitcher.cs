/*
 * Moves every page from one layout to another as one batch change. Run offers the app's layouts in
 * two drop-downs and reports how many pages Switch changed. Switch runs all page edits in one
 * global transaction, and each edit goes through the snapshot-based UndoManager.Do, so each
 * changed page gets one undo step named after the batch.
 */
using System;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Undo;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using Layout = Zenranix.Modeler.WebUI.Forms.Documents.Bases.Layout;

namespace Zenranix.Modeler.WebUI.Forms.PageTemplates
{
	/// <summary>
	/// Batch update layouts: every page in one layout is moved to another.
	/// </summary>
	public interface IBatchLayoutSwitcher
	{
		void Run();
	}

	[Service]
	class BatchLayoutSwitcher : IBatchLayoutSwitcher
	{
		const string Description = "Batch update layouts";

		readonly IProjectManager projectManager;
		readonly IGlobalTransactionManager globalTransactionManager;
		readonly IDialogs dialogs;

		public BatchLayoutSwitcher(IProjectManager projectManager, IGlobalTransactionManager globalTransactionManager, IDialogs dialogs)
		{
			this.projectManager = projectManager;
			this.globalTransactionManager = globalTransactionManager;
			this.dialogs = dialogs;
		}

		public void Run()
		{
			var project = projectManager.Project;
			var layouts = project.GetModules().SelectMany(m => m.GetDocuments()).OfType<Layout>().ToList();
			// The target drop-down starts on the second item, so at least two layouts are needed.
			if (layouts.Count < 2)
			{
				dialogs.Info("The app needs at least two layouts to move pages from one to the other.");
				return;
			}
			DropDown Choice()
			{
				var dropDown = new DropDown();
				// The key is the layout ID as text, parsed back to a Guid after the dialog closes.
				// The text includes the module, so layouts with the same name in different modules
				// can be told apart.
				foreach (var layout in layouts) dropDown.Items.Add(new ListItem { Text = layout.Module.Name + "." + layout.Name, Key = layout.ID.ToString() });
				dropDown.SelectedIndex = 0;
				return dropDown;
			}
			var current = Choice();
			var next = Choice();
			// The target starts on another layout so the default choice is not a no-op.
			next.SelectedIndex = 1;
			var ok = new Button { Text = "OK" };
			var cancel = new Button { Text = "Cancel" };
			Guid from, to;
			using (var dialog = new Dialog<bool> { Title = "Batch Update Layouts", Padding = 10, DefaultButton = ok, AbortButton = cancel })
			{
				ok.Click += (s, e) => dialog.Close(true);
				cancel.Click += (s, e) => dialog.Close(false);
				dialog.Content = new StackLayout
				{
					Spacing = 6,
					HorizontalContentAlignment = HorizontalAlignment.Stretch,
					Items = { "Pages with the layout:", current, "get the layout:", next, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { ok, cancel } } }
				};
				if (!dialog.ShowModal(Application.Instance.MainForm)) return;
				(from, to) = (Guid.Parse(current.SelectedKey), Guid.Parse(next.SelectedKey));
			}
			dialogs.Info($"The layout of {Switch(project, from, to)} page(s) was updated.");
		}

		/// <summary>Gives the pages with the old layout the new one, in one global transaction; the number of pages changed.</summary>
		internal int Switch(IProject project, Guid oldLayoutId, Guid newLayoutId)
		{
			// Choosing the same layout twice changes nothing and reports zero pages.
			if (oldLayoutId == newLayoutId) return 0;
			// The list is built before any edit, so setting LayoutId inside the loop cannot change
			// which pages are visited.
			var pages = project.GetModules().SelectMany(m => m.GetDocuments()).OfType<Page>().Where(p => p.LayoutId == oldLayoutId).ToList();
			globalTransactionManager.Do(Description, () =>
			{
				foreach (var page in pages) UndoManager.Do(page, Description, () => page.LayoutId = newLayoutId);
			});
			return pages.Count;
		}
	}
}
