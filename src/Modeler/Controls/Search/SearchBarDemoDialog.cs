/*
 * A dev dialog with a list of ten words that narrows as the search text changes; pressing Enter
 * reports the search text and the match count.
 */
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Controls.Search
{
	/// <summary>
	/// A dev dialog with a search bar that filters a list as you type; Enter tells what was searched for.
	/// </summary>
	public class SearchBarDemoDialog : Dialog
	{
		/// <summary>
		/// The fixed source list: each filter starts again from all of it, not from the last
		/// result.
		/// </summary>
		static readonly string[] Words = { "Entity", "Attribute", "Association", "Microflow", "Nanoflow", "Page", "Layout", "Snippet", "Enumeration", "Constant" };

		public SearchBarDemoDialog(IDialogs dialogs)
		{
			Title = "SearchBar demo";
			Padding = 12;
			var search = new SearchBox { PlaceholderText = "Search" };
			var list = new ListBox { Height = 200, DataStore = Words };
			// A case-insensitive substring match: typing "FLOW" leaves Microflow and Nanoflow, and
			// empty or null text keeps all ten words.
			search.TextChanged += (s, e) => list.DataStore = Words.Where(w => w.IndexOf(search.Text ?? "", System.StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
			search.KeyDown += (s, e) =>
			{
				if (e.Key != Keys.Enter) return;
				// Marks Enter handled so the key goes no further.
				e.Handled = true;
				dialogs.Info($"You searched for \"{search.Text}\": {list.DataStore.Count()} match(es).");
			};
			var close = new Button { Text = "Close" };
			close.Click += (s, e) => Close();
			Content = new StackLayout { Spacing = 6, HorizontalContentAlignment = HorizontalAlignment.Stretch, Items = { search, list, close } };
			AbortButton = close;
		}
	}
}
