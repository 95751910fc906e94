using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Controls.Menus;
using WinForms = System.Windows.Forms;

namespace Zenranix.Modeler.Core.View.Menus
{
	/// <summary>
	/// The menu bar of the Windows program: the shared menu view models as a WinForms menu strip, built as MainMenu builds the Eto one.
	/// </summary>
	public static class WinFormsMainMenu
	{
		/// <summary>showAbout, when given, is what the About item does on this platform.</summary>
		public static void Fill(WinForms.MenuStrip menuStrip, IMainMenuViewModel viewModel, Action showAbout = null)
		{
			foreach (var (title, shortTitle, _) in viewModel.TopLevelMenuItems)
			{
				var items = viewModel.MenuItems.Where(i => i.TopLevelMenu.ToString() == title && !i.IsQuitMenuItem && !i.IsAboutMenuItem).ToList();
				if (items.Count == 0) continue;
				var menu = new WinForms.ToolStripMenuItem(shortTitle) { Tag = title };
				AddItems(menu, items);
				menuStrip.Items.Add(menu);
			}
			// Windows has no application menu: Quit goes last in the File menu, About in the Help menu.
			AddLast(menuStrip, TopLevelMenu.File, viewModel.MenuItems.FirstOrDefault(i => i.IsQuitMenuItem));
			var about = viewModel.MenuItems.FirstOrDefault(i => i.IsAboutMenuItem);
			AddLast(menuStrip, TopLevelMenu.Help, about != null && showAbout != null ? new MenuItemViewModel(about.Text, showAbout, about.ShortcutKey) : about);
		}

		/// <summary>The top-level menu of the strip, made at the end if it has none yet.</summary>
		public static WinForms.ToolStripMenuItem GetMenu(WinForms.MenuStrip menuStrip, TopLevelMenu topLevelMenu)
		{
			var menu = menuStrip.Items.OfType<WinForms.ToolStripMenuItem>().FirstOrDefault(m => (string)m.Tag == topLevelMenu.ToString());
			if (menu == null)
				menuStrip.Items.Add(menu = new WinForms.ToolStripMenuItem(topLevelMenu.ToString()) { Tag = topLevelMenu.ToString() });
			return menu;
		}

		/// <summary>Puts an item among the menu's items after those of lower or equal position.</summary>
		public static void Insert(WinForms.ToolStripMenuItem menu, int position, WinForms.ToolStripItem item)
		{
			var index = menu.DropDownItems.Cast<WinForms.ToolStripItem>().TakeWhile(i => !(i.Tag is int p) || p <= position).Count();
			item.Tag = position;
			menu.DropDownItems.Insert(index, item);
		}

		static void AddLast(WinForms.MenuStrip menuStrip, TopLevelMenu topLevelMenu, IMenuItemViewModel item)
		{
			if (item != null)
				GetMenu(menuStrip, topLevelMenu).DropDownItems.Add(CreateItem(item));
		}

		static void AddItems(WinForms.ToolStripMenuItem menu, IEnumerable<IMenuItemViewModel> items)
		{
			menu.DropDownItems.Clear();
			foreach (var item in items.OrderBy(i => i.Position))
				menu.DropDownItems.Add(CreateItem(item));
		}

		static WinForms.ToolStripItem CreateItem(IMenuItemViewModel viewModel)
		{
			if (viewModel is SeparatorMenuItemViewModel)
				return new WinForms.ToolStripSeparator { Tag = viewModel.Position };

			var item = new WinForms.ToolStripMenuItem { Tag = viewModel.Position };
			var checkViewModel = viewModel as CheckMenuItemViewModel;
			if (checkViewModel != null) item.CheckedChanged += (s, e) => checkViewModel.RaiseCheckedChanged(item);
			item.Click += (s, e) =>
			{
				viewModel.Execute();
				Update(item, viewModel);
			};
			var keys = ToWinFormsKeys(viewModel.ShortcutKey);
			if (WinForms.ToolStripManager.IsValidShortcut(keys)) item.ShortcutKeys = keys;
			if (viewModel is MenuItemViewModel hoverable)
			{
				item.MouseEnter += (s, e) => hoverable.RaiseMouseEnter();
				item.MouseLeave += (s, e) => hoverable.RaiseMouseLeave();
			}
			Update(item, viewModel);
			if (viewModel.ChildMenuItems.Any())
				AddItems(item, viewModel.ChildMenuItems);
			viewModel.PropertyChanged += (s, e) =>
			{
				void Apply()
				{
					Update(item, viewModel);
					if (e.PropertyName == nameof(IMenuItemViewModel.ChildMenuItems))
						AddItems(item, viewModel.ChildMenuItems);
				}
				if (item.Owner != null && item.Owner.InvokeRequired) item.Owner.BeginInvoke((Action)Apply);
				else Apply();
			};
			return item;
		}

		static void Update(WinForms.ToolStripMenuItem item, IMenuItemViewModel viewModel)
		{
			item.Text = viewModel.Text;
			item.Enabled = viewModel.IsEnabled;
			item.Visible = viewModel.IsVisible;
			if (viewModel is CheckMenuItemViewModel check) item.Checked = check.IsChecked;
		}

		/// <summary>An Eto shortcut as WinForms keys: its modifiers and the key of the same name.</summary>
		static WinForms.Keys ToWinFormsKeys(Eto.Forms.Keys keys)
		{
			Enum.TryParse((keys & Eto.Forms.Keys.KeyMask).ToString(), out WinForms.Keys key);
			if (keys.HasFlag(Eto.Forms.Keys.Shift)) key |= WinForms.Keys.Shift;
			if (keys.HasFlag(Eto.Forms.Keys.Control)) key |= WinForms.Keys.Control;
			if (keys.HasFlag(Eto.Forms.Keys.Alt)) key |= WinForms.Keys.Alt;
			return key;
		}
	}
}
