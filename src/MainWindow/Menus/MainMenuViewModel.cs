/*
 * Builds the main menu's flat list of item view models from several sources and keeps the ordered
 * list of top-level menus. Init must run once after construction: it sorts the top-level menus by
 * position and adds the items from every menu item provider. It then adds one View-menu entry,
 * plus extras, for each enabled tool window provider. Finally it creates the dynamically added
 * parent menus and nests the matching tool-window entries under them. Tool windows and item view
 * models that appear later are added through the two Register methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Controls.ViewModels;

namespace Zenranix.Modeler.MainWindow.Menus
{
	[Service]
	internal class MainMenuViewModel : ViewModel, IMainMenuViewModel
	{
		private readonly IEnumerable<IMenuItemsProvider> menuItemsProviders;
		private readonly IDockControlViewModel dockControlViewModel;
		private readonly IEnumerable<IToolWindowProvider> toolWindowProviders;
		private readonly IProjectManager projectManager;
		private readonly IDynamicallyAddedMenuStore dynamicallyAddedMenuStore;
		private readonly IEnumerable<ITopLevelMenuItemsProvider> topLevelMenuItemsProviders;

		/// <summary>
		/// Flat list of items across all top-level menus; each item view model receives its own top
		/// menu and position when it is created.
		/// </summary>
		public IList<IMenuItemViewModel> MenuItems { get; } = new List<IMenuItemViewModel>();
		public IList<(string title, string shortTitle, int position)> TopLevelMenuItems { get; } = new List<(string, string, int)>();

		public MainMenuViewModel(
			IEnumerable<IMenuItemsProvider> menuItemsProviders,
			IDockControlViewModel dockControlViewModel,
			IEnumerable<IToolWindowProvider> toolWindowProviders,
			IProjectManager projectManager,
			IDynamicallyAddedMenuStore dynamicallyAddedMenuStore,
			IEnumerable<ITopLevelMenuItemsProvider> topLevelMenuItemsProviders)
		{
			this.menuItemsProviders = menuItemsProviders;
			this.dockControlViewModel = dockControlViewModel;
			this.toolWindowProviders = toolWindowProviders;
			this.projectManager = projectManager;
			this.dynamicallyAddedMenuStore = dynamicallyAddedMenuStore;
			this.topLevelMenuItemsProviders = topLevelMenuItemsProviders;
		}

		public void Init()
		{
			// Top-level menus from all providers are sorted by ascending position; OrderBy is
			// stable, so menus with equal positions keep provider order.
			TopLevelMenuItems.AddRange(topLevelMenuItemsProviders.SelectMany(p => p.GetTopLevelMenuItems()).OrderBy(p => p.position));
			MenuItems.AddRange(menuItemsProviders.SelectMany(provider => provider.GetMenuItems()));
			AddMenuItems();
			AddDynamicallyAddedMenuItems();
		}

		public void RegisterMenuItemViewModels(IEnumerable<IMenuItemViewModel> viewModels)
		{
			MenuItems.AddRange(viewModels);
		}

		public void RegisterToolWindow(IToolWindowViewModel toolWindowViewModel, int menuItemPosition, string menuItemTitle, Func<IEnumerable<IMenuItemViewModel>> getExtraMenuItems)
		{
			foreach (var menuItem in CreateMenuItemViewModels(toolWindowViewModel, menuItemPosition, menuItemTitle, getExtraMenuItems)) {
				MenuItems.Add(menuItem);
			}
		}

		private void AddMenuItems()
		{
			// Only enabled providers whose menu kind is CannotBeAdded get a direct entry here. The
			// other enabled providers are handled in AddDynamicallyAddedMenuItems, so each enabled
			// provider goes through exactly one of the two paths.
			foreach (var provider in toolWindowProviders.Where(p => p.IsEnabled && p.DynamicallyAddedMenu == DynamicallyAddedMenuKind.CannotBeAdded)) {
				var toolWindow = dockControlViewModel.GetToolWindow(provider.Id);

				foreach (var menuItem in CreateMenuItemViewModels(provider, toolWindow)) {
					MenuItems.Add(menuItem);
				}
			}
		}

		private void AddDynamicallyAddedMenuItems()
		{
			// Materialized once so that the DynamicallyAddedMenu objects that receive a ViewModel
			// in CreateDynamicallyAddedMenus are the same objects searched below.
			var dynamicallyAddedMenus = dynamicallyAddedMenuStore.GetMenus().ToList();
			CreateDynamicallyAddedMenus(dynamicallyAddedMenus);

			toolWindowProviders
				.Where(p => p.IsEnabled && p.DynamicallyAddedMenu != DynamicallyAddedMenuKind.CannotBeAdded)
				.ToList()
				.ForEach(provider =>
				{
					// Single throws unless exactly one menu in the list has the provider's kind,
					// so every kind used by an enabled provider must appear once in the store.
					// Value depends on CreateDynamicallyAddedMenus having already set ViewModel.
					var dynamicallyAddedMenu = dynamicallyAddedMenus.Single(d => d.Kind == provider.DynamicallyAddedMenu);
					var submenus = CreateMenuItemViewModels(provider, dockControlViewModel.GetToolWindow(provider.Id));
					var menuViewModel = dynamicallyAddedMenu.ViewModel.Value;
					// Appends rather than replaces, so several providers of the same kind build up
					// as children of one menu.
					menuViewModel.ChildMenuItems = menuViewModel.ChildMenuItems.Concat(submenus);
				});
		}
		
		private void CreateDynamicallyAddedMenus(List<DynamicallyAddedMenu> dynamicallyAddedMenus)
		{
			foreach (var dynamicallyAddedMenu in dynamicallyAddedMenus.Where(d => d.Kind != DynamicallyAddedMenuKind.CannotBeAdded)) {
				var menuViewModel = CreateViewModelForDynamicallyAddedMenu(dynamicallyAddedMenu);
				dynamicallyAddedMenu.ViewModel = Option.Some(menuViewModel);
				MenuItems.Add(menuViewModel);
			}
		}

		private IMenuItemViewModel CreateViewModelForDynamicallyAddedMenu(DynamicallyAddedMenu dynamicallyAddedMenu)
		{
			// The separator kind becomes a plain separator; every other kind becomes a
			// project-enabled item with a no-op action that serves only as a parent for
			// tool-window children.
			if (dynamicallyAddedMenu.Kind == DynamicallyAddedMenuKind.SeparatorMenu) {
				return new SeparatorMenuItemViewModel(dynamicallyAddedMenu.TopMenu, dynamicallyAddedMenu.PositionInTopMenu);
			}

			return new ProjectEnabledMenuItemViewModel(
				projectManager,
				dynamicallyAddedMenu.TopMenu,
				dynamicallyAddedMenu.PositionInTopMenu,
				dynamicallyAddedMenu.Text,
				() => { });
		}
		
		private IEnumerable<IMenuItemViewModel> CreateMenuItemViewModels(IToolWindowProvider toolWindowProvider, IToolWindowViewModel toolWindowViewModel)
		{
			return CreateMenuItemViewModels(
				toolWindowViewModel,
				toolWindowProvider.MenuItemPosition,
				toolWindowProvider.MenuItemTitle,
				toolWindowProvider.GetExtraMenuItems);
		}

		/// <summary>
		/// Builds the View-menu entry that activates the tool window, stores it back on the tool
		/// window view model, and returns it followed by the extra items. The tool window manager
		/// is resolved only when the entry is clicked, and getExtraMenuItems is invoked once per
		/// call.
		/// </summary>
		private IEnumerable<IMenuItemViewModel> CreateMenuItemViewModels(IToolWindowViewModel toolWindowViewModel, int menuItemPosition, string menuItemTitle, Func<IEnumerable<IMenuItemViewModel>> getExtraMenuItems)
		{
			var viewModel = new ProjectEnabledMenuItemViewModel(
				projectManager,
				TopLevelMenu.View,
				menuItemPosition,
				menuItemTitle,
				() => ServiceLocator.Resolve<IToolWindowManager>().ActivateToolWindow(toolWindowViewModel.Id)
			);

			toolWindowViewModel.MenuItemViewModel = viewModel;
			var extraMenuItems = getExtraMenuItems();

			return new ProjectEnabledMenuItemViewModel[] { viewModel }.Concat(extraMenuItems);
		}
	}
}
