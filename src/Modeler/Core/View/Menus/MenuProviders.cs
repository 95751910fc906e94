/*
 * Declares the contracts the menu bar is built from: providers of menu items and of top-level
 * menus, the main menu view model and its factory. A top-level menu is described by a title, a
 * short caption and a position. DynamicallyAddedMenuStore lists the menus made at start that tool
 * windows add their items to; it holds a single fixed entry.
 */
using System;
using System.Collections.Generic;
using Zenranix.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.Menus
{
	public interface IMenuItemsProvider
	{
		IEnumerable<IMenuItemViewModel> GetMenuItems();
	}

	public interface ITopLevelMenuItemsProvider
	{
		/// <summary>Name, caption and position of each top-level menu.</summary>
		IEnumerable<(string title, string shortTitle, int position)> GetTopLevelMenuItems();
	}

	public interface IMainMenuViewModel
	{
		IList<IMenuItemViewModel> MenuItems { get; }
		IList<(string title, string shortTitle, int position)> TopLevelMenuItems { get; }
		void Init();
		void RegisterMenuItemViewModels(IEnumerable<IMenuItemViewModel> viewModels);
		void RegisterToolWindow(IToolWindowViewModel toolWindowViewModel, int menuItemPosition, string menuItemTitle, Func<IEnumerable<IMenuItemViewModel>> getExtraMenuItems);
	}

	public interface IMainMenuFactory
	{
		MainMenu Create();
	}

	/// <summary>
	/// Tells whether tool windows can put items into a dynamically added menu, and if so as a
	/// separator menu.
	/// </summary>
	public enum DynamicallyAddedMenuKind
	{
		CannotBeAdded,
		SeparatorMenu
	}

	/// <summary>
	/// A menu that is made at start, into which tool windows of its kind put their items.
	/// </summary>
	public class DynamicallyAddedMenu
	{
		public DynamicallyAddedMenuKind Kind { get; set; }
		public TopLevelMenu TopMenu { get; set; }
		public int PositionInTopMenu { get; set; }
		public string Text { get; set; }
		/// <summary>
		/// The view model is an Option, so a menu description can exist before its view model is
		/// set.
		/// </summary>
		public Option<IMenuItemViewModel> ViewModel { get; set; }
	}

	public interface IDynamicallyAddedMenuStore
	{
		IEnumerable<DynamicallyAddedMenu> GetMenus();
	}

	[Service]
	class DynamicallyAddedMenuStore : IDynamicallyAddedMenuStore
	{
		/// <summary>
		/// The one menu it holds is a separator menu in the View menu at position 19; GetMenus
		/// returns this list itself, not a copy.
		/// </summary>
		readonly List<DynamicallyAddedMenu> menus = new List<DynamicallyAddedMenu>
		{
			new DynamicallyAddedMenu { Kind = DynamicallyAddedMenuKind.SeparatorMenu, TopMenu = TopLevelMenu.View, PositionInTopMenu = 19 }
		};

		public IEnumerable<DynamicallyAddedMenu> GetMenus() => menus;
	}
}
