/*
 * Shows the dock view model as a splitter with two tab controls: the visible tool windows on the
 * left, 280 pixels wide at first, and the editor tabs on the right. Update rebuilds both strips
 * from the view model each time it raises Changed. Each tab page keeps its view model in Tag, and
 * user clicks on a tab are passed back to the view model through that Tag.
 */
using System.Linq;
using Eto.Forms;

namespace Zenranix.Modeler.Core.View.MainWindow
{
	/// <summary>
	/// The dock area: the visible tool windows on the left, the editor and other tabs beside them.
	/// </summary>
	public class DockContainer : Splitter
	{
		readonly IDockControlViewModel viewModel;
		readonly TabControl toolWindowTabs = new TabControl { ID = "ToolWindows", Style = "ToolWindows" };
		readonly TabControl documentTabs = new TabControl { ID = "Tabs" };
		/// <summary>
		/// True while Update rearranges pages, so the SelectedIndexChanged handlers ignore the
		/// selection changes Update causes instead of pushing them back into the view model.
		/// </summary>
		bool updating;

		public DockContainer(IDockControlViewModel viewModel)
		{
			this.viewModel = viewModel;
			Position = 280;
			Panel1 = toolWindowTabs;
			Panel2 = documentTabs;
			documentTabs.SelectedIndexChanged += (s, e) =>
			{
				if (!updating && documentTabs.SelectedPage?.Tag is IDockableWindowViewModel tab && tab != viewModel.ActiveTab)
					viewModel.ActivateTab(tab);
			};
			toolWindowTabs.SelectedIndexChanged += (s, e) =>
			{
				if (!updating && toolWindowTabs.SelectedPage?.Tag is ToolWindows.IToolWindowViewModel toolWindow) toolWindow.IsSelected = true;
			};
			// The rebuild is queued on the UI thread with AsyncInvoke rather than run inside the
			// event, and the first Update runs right away so the strips start filled.
			viewModel.Changed += () => Application.Instance.AsyncInvoke(Update);
			Update();
		}

		void Update()
		{
			updating = true;
			var toolWindows = viewModel.GetVisibleToolWindows().ToList();
			Sync(toolWindowTabs, toolWindows, t => t.Title, t => t.ContentViewModel.Content);
			// When no tool window reports IsSelected, the page that was already selected stays
			// selected; the left panel is hidden entirely when no tool window is visible.
			toolWindowTabs.SelectedPage = toolWindowTabs.Pages.FirstOrDefault(p => ((ToolWindows.IToolWindowViewModel)p.Tag).IsSelected) ?? toolWindowTabs.SelectedPage;
			Panel1.Visible = toolWindows.Count > 0;
			Sync(documentTabs, viewModel.GetTabs().ToList(), t => t.Title, t => t.Content);
			documentTabs.SelectedPage = documentTabs.Pages.FirstOrDefault(p => p.Tag == viewModel.ActiveTab);
			updating = false;
		}

		/// <summary>
		/// Makes the pages match items in order, reusing a page whose Tag is the same object so its
		/// content is built only once. For example, with pages [A, B] and items [B, A]: A and B
		/// both stay; at i=0, B sits at index 1, so it is removed and reinserted at 0, giving [B,
		/// A]; at i=1, A is already in place. Titles are refreshed on every call, and pages for
		/// items that are gone are removed first.
		/// </summary>
		static void Sync<T>(TabControl tabControl, System.Collections.Generic.IList<T> items, System.Func<T, string> title, System.Func<T, Control> content)
		{
			foreach (var page in tabControl.Pages.Where(p => !items.Contains((T)p.Tag)).ToList())
				tabControl.Pages.Remove(page);
			for (var i = 0; i < items.Count; i++)
			{
				var item = items[i];
				var page = tabControl.Pages.FirstOrDefault(p => ReferenceEquals(p.Tag, item));
				if (page != null && tabControl.Pages.IndexOf(page) != i)
					tabControl.Pages.Remove(page);
				if (page == null || !tabControl.Pages.Contains(page))
					tabControl.Pages.Insert(i, page ??= new TabPage { Tag = item, Content = content(item) });
				page.Text = title(item);
			}
		}
	}
}
