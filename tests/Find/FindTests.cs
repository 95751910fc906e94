/*
 * Exercises Find and Find Usages through a blank app's Home page and documents added via the
 * explorer. Find is called directly on the FindResults service with different options. After that,
 * the Next and Previous menu items walk the stored results and open each match's document in the
 * active editor. Find Usages is driven through its menu item and depends on an editor being open.
 * Each result is rendered as the document name followed by the element that matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Xunit;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using Zenranix.Modeler.WebUI.Forms.Widgets;
using Button = Zenranix.Modeler.WebUI.Forms.Widgets.Button;

namespace Zenranix.Modeler.Tests.Find
{
	public class FindTests : AppTest
	{
		readonly IProject project;

		public FindTests() => project = OpenNewBlankApp();

		/// <summary>
		/// Looks up the page named Home in the app's single module on every access.
		/// </summary>
		FormBase Home => (FormBase)project.GetModules().Single().GetDocuments().Single(d => d.Name == "Home");

		/// <summary>
		/// Picks the provider by its type name, so the lookup depends on the class being named
		/// FindMenuItemsProvider.
		/// </summary>
		IMenuItemViewModel MenuItem(string text) =>
			Get<IEnumerable<IMenuItemsProvider>>().Single(p => p.GetType().Name == "FindMenuItemsProvider").GetMenuItems().Single(i => i.Text == text);

		/// <summary>
		/// Runs on the UI thread because the explorer operation also opens the new document in an
		/// editor.
		/// </summary>
		IDocument AddDocument(string kind, string name) =>
			TestEnvironment.OnUi(() => ((ExplorerOperations)Get<IExplorerOperations>()).AddDocument(project.GetModules().Single(), kind, name));

		/// <summary>Searches as the Find dialogs do once their Find button is clicked.</summary>
		IEnumerable<string> Find(string text, FindOptions options) => Get<FindResults>().Find(text, options).Select(r => r.Document.Name + " " + r.Element);

		[Fact]
		public void FindListsMatchesAndNextAndPreviousOpenThem()
		{
			Home.Documentation = "The SHOP front";
			Home.Title.Translations["en_US"] = "Shop";
			Home.Widgets.Add(new Widget { Name = "banner", Class = "shopping-banner" });
			AddDocument("Microflow", "ShopCart");

			// WholeWords matches shop in the documentation and the title, but not inside
			// shopping-banner or ShopCart. MatchCase leaves only the upper-case SHOP.
			Assert.Equal(new[] { "Home Documentation", "Home Title (en_US)" }, Find("shop", new FindOptions { WholeWords = true }));
			Assert.Equal(new[] { "Home Documentation" }, Find("SHOP", new FindOptions { MatchCase = true }));
			Assert.Equal(new[] { "Home Documentation", "Home Title (en_US)", "Home banner class", "ShopCart Name" }, Find("shop", new FindOptions()));
			// There are six steps over four results: Home Documentation, Home Title, Home banner
			// and ShopCart Name. Four Next steps reach each result in turn. A fifth Next wraps to
			// the first result, Home. Previous then wraps back to the last result, ShopCart.
			var opened = new[] { "Next", "Next", "Next", "Next", "Next", "Previous" }.Select(step =>
			{
				MenuItem(step + " Find Result").Execute();
				return Get<ITabbedEditorManager>().ActiveEditor.Document.Name;
			}).ToList();

			Assert.Equal(new[] { "Home", "Home", "Home", "ShopCart", "Home", "ShopCart" }, opened);
			var results = Get<IEnumerable<IToolWindowProvider>>().Single(p => p.Id == "FindResults").ContentViewModel;
			// The results grid follows navigation: row 3 is ShopCart Name, the result reached by
			// the final Previous.
			Assert.Equal(3, TestEnvironment.OnUi(() => ((GridView)((Panel)results.Content).Content).SelectedRow));
		}

		[Fact]
		public void FindUsagesListsNavigationProfilesAndButtonsAndNeedsAnEditorSelection()
		{
			var findUsages = MenuItem("Find Usages");
			// Disabled until an editor is open, since there is no document yet to find usages of.
			Assert.False(findUsages.IsEnabled);
			var other = (FormBase)AddDocument("Page", "Other");
			other.Widgets.Add(new Button { Name = "goHome", Action = Home.ID });
			other.Widgets.Add(new Button { Name = "goNowhere" });
			TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(Home));

			Assert.True(findUsages.IsEnabled);
			TestEnvironment.OnUi(() => { findUsages.Execute(); return 0; });
			// Usages of Home are one result per navigation profile plus the goHome button. The
			// navigation results have no document, so their label falls back to Navigation.
			// goNowhere has no action and is not listed.
			Assert.Equal(new[] { "Navigation Responsive", "Navigation Tablet", "Navigation Phone", "Other goHome" },
				Get<FindResults>().Results.Select(r => (r.Document?.Name ?? "Navigation") + " " + r.Element));

			TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().TryCloseAllEditors());
			Assert.False(findUsages.IsEnabled);
		}
	}
}
