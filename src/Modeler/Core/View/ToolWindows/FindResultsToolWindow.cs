/*
 * Shows the shared find results in a three-column grid inside a tool window. The view model is
 * made once, on first use, and Init creates it early so it follows the results' Changed event from
 * the start. Each change reselects and scrolls to the current result, and a double-click asks the
 * results to show that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.ToolWindows
{
	/// <summary>
	/// The Find Results tool window: the results of the last Find, Find Advanced or Find Usages; double-clicking one opens its document.
	/// </summary>
	[Service]
	class FindResultsToolWindowProvider : IToolWindowProvider
	{
		readonly Lazy<FindResultsViewModel> contentViewModel;

		public FindResultsToolWindowProvider(FindResults results)
		{
			contentViewModel = new Lazy<FindResultsViewModel>(() => new FindResultsViewModel(results));
		}

		public string Id => FindResults.ToolWindowId;
		public bool IsEnabled => true;
		public DynamicallyAddedMenuKind DynamicallyAddedMenu => DynamicallyAddedMenuKind.CannotBeAdded;
		public int MenuItemPosition => 6;
		public string MenuItemTitle => "&Find Results";
		public IEnumerable<IMenuItemViewModel> GetExtraMenuItems() => Enumerable.Empty<IMenuItemViewModel>();
		public ToolWindowContentViewModel ContentViewModel => contentViewModel.Value;
		public void Init() => _ = contentViewModel.Value;
	}

	class FindResultsViewModel : ToolWindowContentViewModel
	{
		readonly FindResults results;
		readonly GridView grid = new GridView { ID = "FindResults" };
		IList<FindResult> shown;

		public FindResultsViewModel(FindResults results)
		{
			this.results = results;
			// A result without a document is shown as Navigation.
			AddColumn("Document", r => r.Document?.Name ?? "Navigation");
			AddColumn("Element", r => r.Element);
			AddColumn("Text", r => r.Text);
			grid.CellDoubleClick += (s, e) =>
			{
				// A row below 0 is not a result and is ignored.
				if (e.Row >= 0) results.ShowResult(e.Row);
			};
			results.Changed += Update;
			Update();
		}

		ToolWindowControl content;

		public override Control Content => content ??= new ToolWindowControl { Content = grid };

		void AddColumn(string header, Func<FindResult, string> text) =>
			grid.Columns.Add(new GridColumn { HeaderText = header, DataCell = new TextBoxCell { Binding = Binding.Delegate(text) } });

		void Update()
		{
			// The grid's data is replaced only when the results hold a different list object from
			// the one shown.
			if (shown != results.Results) grid.DataStore = shown = results.Results;
			// A current index below 0 means no current result, so the selection is left unchanged.
			if (results.Current < 0) return;
			grid.SelectedRow = results.Current;
			grid.ScrollToRow(results.Current);
		}
	}
}
