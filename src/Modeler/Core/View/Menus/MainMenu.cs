/*
 * Builds the Eto menu bar from IMainMenuViewModel. Each item is matched to its top-level menu by
 * name, and the Quit and About items are placed on the bar's QuitItem and AboutItem. CreateItem
 * makes one Eto item per view model and keeps it in step: text, enabled, visible and checked are
 * copied after each click and on every PropertyChanged, and submenus are rebuilt when
 * ChildMenuItems changes.
 */
using System.ComponentModel;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;

namespace Zenranix.Modeler.Core.View.Menus
{
	/// <summary>
	/// The menu bar: one menu per top-level menu that has items, its items ordered by position; each Eto item follows its view model.
	/// </summary>
	public class MainMenu : MenuBar
	{
		public MainMenu(IMainMenuViewModel viewModel)
		{
			// Menus appear in the order of TopLevelMenuItems; the position in each tuple is not
			// read here.
			foreach (var (title, shortTitle, _) in viewModel.TopLevelMenuItems)
			{
				// Items are matched by comparing their TopLevelMenu's string to the menu's title,
				// and a top-level menu with no items is skipped.
				var items = viewModel.MenuItems.Where(i => i.TopLevelMenu.ToString() == title && !i.IsQuitMenuItem && !i.IsAboutMenuItem).ToList();
				if (items.Count == 0) continue;
				var menu = new ButtonMenuItem { Text = shortTitle };
				AddItems(menu, items);
				Items.Add(menu);
			}

			// When several items are flagged as Quit or About, only the first one of each is used.
			var quitItem = viewModel.MenuItems.FirstOrDefault(i => i.IsQuitMenuItem);
			if (quitItem != null) QuitItem = CreateItem(quitItem);
			var aboutItem = viewModel.MenuItems.FirstOrDefault(i => i.IsAboutMenuItem);
			if (aboutItem != null) AboutItem = CreateItem(aboutItem);
		}

		static void AddItems(ButtonMenuItem menu, System.Collections.Generic.IEnumerable<IMenuItemViewModel> items)
		{
			// Clearing first lets the same method rebuild a submenu when its children change.
			menu.Items.Clear();
			foreach (var item in items.OrderBy(i => i.Position))
				menu.Items.Add(CreateItem(item));
		}

		static MenuItem CreateItem(IMenuItemViewModel viewModel)
		{
			if (viewModel is SeparatorMenuItemViewModel)
				return new SeparatorMenuItem();

			// Only a CheckMenuItemViewModel yields a CheckMenuItem; every other non-separator view
			// model yields a ButtonMenuItem.
			MenuItem item = viewModel is CheckMenuItemViewModel checkViewModel ? new CheckMenuItem { Tag = checkViewModel.Tag } : new ButtonMenuItem();
			if (item is CheckMenuItem checkItem) checkItem.CheckedChanged += (s, e) => ((CheckMenuItemViewModel)viewModel).RaiseCheckedChanged(checkItem);
			// Executing can change the view model, so the item is updated right after it runs.
			item.Click += (s, e) =>
			{
				viewModel.Execute();
				Update(item, viewModel);
			};
			if (viewModel.ShortcutKey != Keys.None) item.Shortcut = viewModel.ShortcutKey;
			if (item is ButtonMenuItem withImage && viewModel is MenuItemViewModel { Image: var image }) withImage.Image = image;
			Update(item, viewModel);
			if (viewModel is MenuItemViewModel hoverable)
			{
				// Eto has no hover events for menu items; GTK's menu items tell when they are selected and deselected.
				var native = item.ControlObject;
				native.GetType().GetEvent("Selected")?.AddEventHandler(native, new System.EventHandler((s, e) => hoverable.RaiseMouseEnter()));
				native.GetType().GetEvent("Deselected")?.AddEventHandler(native, new System.EventHandler((s, e) => hoverable.RaiseMouseLeave()));
			}
			// Only button items take children; a check item's ChildMenuItems are not shown.
			if (item is ButtonMenuItem button && viewModel.ChildMenuItems.Any())
				AddItems(button, viewModel.ChildMenuItems);

			// The refresh is queued on the UI thread, and only a ChildMenuItems change rebuilds
			// the submenu.
			viewModel.PropertyChanged += (s, e) => Application.Instance.AsyncInvoke(() =>
			{
				Update(item, viewModel);
				if (e.PropertyName == nameof(IMenuItemViewModel.ChildMenuItems) && item is ButtonMenuItem parent)
					AddItems(parent, viewModel.ChildMenuItems);
			});
			return item;
		}

		static void Update(MenuItem item, IMenuItemViewModel viewModel)
		{
			item.Text = viewModel.Text;
			item.Enabled = viewModel.IsEnabled;
			item.Visible = viewModel.IsVisible;
			// The cast holds because CreateItem makes a CheckMenuItem only for a
			// CheckMenuItemViewModel.
			if (item is CheckMenuItem check) check.Checked = ((CheckMenuItemViewModel)viewModel).IsChecked;
		}
	}
}
