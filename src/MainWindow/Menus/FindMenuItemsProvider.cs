/*
 * Supplies five Edit-menu search items at positions 8 to 12, and keeps Find Usages enabled only
 * while the active editor's selection resolves to an IIdentifiable document object.
 * ActiveControlChanged moves the SelectedObjectChanged subscription to the newly active provider,
 * and each change re-runs SetFindUsagesState. FindUsages unwraps the selection the same way before
 * handing it to the usage finder.
 */
using System.Collections.Generic;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Utility;
using Eto.Forms;

namespace Zenranix.Modeler.MainWindow.Menus
{
	[Service]
	class FindMenuItemsProvider : IMenuItemsProvider
	{
		private readonly IUsageFinder usageFinder;
		private readonly MenuItemViewModel find;
		private readonly MenuItemViewModel findAdvanced;
		private readonly MenuItemViewModel findUsages;
		private readonly MenuItemViewModel nextResult;
		private readonly MenuItemViewModel previousResult;
		private ISelectedObjectProvider activeProvider;

		public FindMenuItemsProvider(IFindAdvancedDialogManager findAdvancedDialogManager, IFindDialogManager findDialogManager, IProjectManager projectManager, ISearchProviderFactory searchProviderFactory, ITabbedEditorManager tabbedEditorManager, IUsageFinder usageFinder)
		{
			this.usageFinder = usageFinder;
			find = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Edit, 8, "&Find...", () => findDialogManager.Show(), Keys.Control | Keys.F);
			findAdvanced = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Edit, 9, "Find &Advanced...", () => findAdvancedDialogManager.ShowDialog(null), Keys.Control | Keys.Shift | Keys.F);
			findUsages = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Edit, 10, "Find Usages", FindUsages, Keys.Control | Keys.Alt | Keys.F);
			// The state is set straight after creation, while activeProvider is still null, so
			// Find Usages starts disabled.
			SetFindUsagesState();
			// The search provider is looked up from the factory on each click rather than captured
			// at construction.
			nextResult = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Edit, 11, "Next Find Result", () => searchProviderFactory.SearchProvider.ShowNextResult(), Keys.F3);
			previousResult = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Edit, 12, "Previous Find Result", () => searchProviderFactory.SearchProvider.ShowPreviousResult(), Keys.Shift | Keys.F3);
			tabbedEditorManager.RegisterActiveControlChangedHandler(ActiveControlChanged);
		}

		public IEnumerable<IMenuItemViewModel> GetMenuItems()
		{
			yield return find;
			yield return findAdvanced;
			yield return findUsages;
			yield return nextResult;
			yield return previousResult;
		}

		private void ActiveControlChanged(ISelectedObjectProvider selectedObjectProvider)
		{
			var oldProvider = activeProvider;
			var newProvider = selectedObjectProvider;
			// Unsubscribing the previous provider first keeps a single selection source driving
			// the state.
			if (oldProvider != null)
				oldProvider.SelectedObjectChanged -= SetFindUsagesState;
			if (newProvider != null)
				newProvider.SelectedObjectChanged += SetFindUsagesState;
			activeProvider = newProvider;
			SetFindUsagesState();
		}

		private void SetFindUsagesState()
		{
			// A null provider or a null selection resolves to null, which fails the type test and
			// disables the item.
			findUsages.IsEnabled = GetDocumentObject(activeProvider?.SelectedObject) is IIdentifiable;
		}

		private static IDocumentObject GetDocumentObject(object selection)
		{
			// A view is unwrapped to its underlying element; any other selection is used only if
			// it is itself a document object.
			var view = selection as IDocumentObjectView;
			return view != null ? view.UntypedElement : selection as IDocumentObject;
		}

		private void FindUsages()
		{
			// The direct cast relies on the item being enabled only when this same lookup yields
			// an IIdentifiable.
			var identifiable = (IIdentifiable)GetDocumentObject(activeProvider.SelectedObject);
			usageFinder.FindUsages(identifiable);
		}
	}
}
