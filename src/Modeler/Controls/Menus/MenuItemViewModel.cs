/*
 * View models that describe menu items: each names its top-level menu, position, text, shortcut
 * and action. They raise PropertyChanged when text, enabled, visible or child items change, so a
 * bound view can follow. Check items send Execute to a click handler with their Command as sender
 * instead of running an action. Separators are items with text "-" and no action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Controls.ViewModels;

namespace Zenranix.Modeler.Controls.Menus
{
	public interface IMenuItemViewModel : INotifyPropertyChanged
	{
		TopLevelMenu TopLevelMenu { get; }
		int Position { get; }
		string Text { get; }
		Keys ShortcutKey { get; }
		bool IsEnabled { get; set; }
		bool IsVisible { get; set; }
		bool IsQuitMenuItem { get; }
		bool IsAboutMenuItem { get; }
		IEnumerable<IMenuItemViewModel> ChildMenuItems { get; set; }
		void Execute();
	}

	public class MenuItemViewModel : ViewModel, IMenuItemViewModel
	{
		/// <summary>
		/// This may be null, as for check items and separators, and Execute then does nothing.
		/// </summary>
		readonly Action action;
		string text;
		bool isEnabled;
		bool isVisible = true;
		/// <summary>
		/// This starts empty rather than null, so an item without a submenu can be enumerated as
		/// having no children.
		/// </summary>
		IEnumerable<IMenuItemViewModel> childMenuItems = Enumerable.Empty<IMenuItemViewModel>();

		public MenuItemViewModel(TopLevelMenu topLevelMenu, int position, string text, Action action, bool isEnabled = true, Keys shortcutKey = Keys.None)
		{
			TopLevelMenu = topLevelMenu;
			Position = position;
			this.text = text;
			this.action = action;
			this.isEnabled = isEnabled;
			ShortcutKey = shortcutKey;
		}

		/// <summary>
		/// Keeps the item enabled while giving it a shortcut.
		/// </summary>
		public MenuItemViewModel(TopLevelMenu topLevelMenu, int position, string text, Action action, Keys shortcutKey)
			: this(topLevelMenu, position, text, action, true, shortcutKey)
		{
		}

		/// <summary>A submenu of the child items.</summary>
		public MenuItemViewModel(TopLevelMenu topLevelMenu, int position, string text, Action action, IEnumerable<IMenuItemViewModel> childMenuItems, bool isEnabled)
			: this(topLevelMenu, position, text, action, isEnabled)
		{
			// Set directly on the field, so no PropertyChanged is raised during construction.
			this.childMenuItems = childMenuItems;
		}

		/// <summary>
		/// An item that the platform places itself, such as Quit.
		/// </summary>
		public MenuItemViewModel(string text, Action action, Keys shortcutKey)
			: this(TopLevelMenu.File, int.MaxValue, text, action, true, shortcutKey)
		{
		}

		public TopLevelMenu TopLevelMenu { get; }
		public int Position { get; }
		public Keys ShortcutKey { get; }
		/// <summary>
		/// Only subclasses can set these, and every constructor here leaves them false.
		/// </summary>
		public bool IsQuitMenuItem { get; protected set; }
		public bool IsAboutMenuItem { get; protected set; }

		public string Text
		{
			get => text;
			// SetField raises PropertyChanged only when the new text differs from the old.
			set => SetField(ref text, value);
		}

		public bool IsEnabled
		{
			get => isEnabled;
			set => SetField(ref isEnabled, value);
		}

		public bool IsVisible
		{
			get => isVisible;
			set => SetField(ref isVisible, value);
		}

		public Eto.Drawing.Image Image { get; set; }

		public IEnumerable<IMenuItemViewModel> ChildMenuItems
		{
			get => childMenuItems;
			set => SetField(ref childMenuItems, value);
		}

		public virtual void Execute() => action?.Invoke();

		public event EventHandler MouseEnter;
		public event EventHandler MouseLeave;

		public void RaiseMouseEnter() => MouseEnter?.Invoke(this, EventArgs.Empty);

		public void RaiseMouseLeave() => MouseLeave?.Invoke(this, EventArgs.Empty);
	}

	public class CheckMenuItemViewModel : MenuItemViewModel
	{
		readonly EventHandler<EventArgs> clickHandler;
		readonly EventHandler<EventArgs> checkedChanged;
		/// <summary>
		/// Its setter only notifies bindings; the checked-changed handler runs only through
		/// RaiseCheckedChanged.
		/// </summary>
		bool isChecked;

		public CheckMenuItemViewModel(TopLevelMenu topLevelMenu, int position, string text, EventHandler<EventArgs> clickHandler, object tag = null,
			EventHandler<EventArgs> checkedChanged = null, bool isChecked = false, bool isEnabled = true, Keys shortcutKey = Keys.None)
			: base(topLevelMenu, position, text, null, isEnabled, shortcutKey)
		{
			this.clickHandler = clickHandler;
			this.checkedChanged = checkedChanged;
			this.isChecked = isChecked;
			Tag = tag;
			// The command carries the same tag, so the click handler can read it from its sender.
			Command = new CheckCommand { Tag = tag };
		}

		public object Tag { get; }

		/// <summary>What the click handler gets as its sender.</summary>
		public CheckCommand Command { get; }

		public bool IsChecked
		{
			get => isChecked;
			set => SetField(ref isChecked, value);
		}

		/// <summary>
		/// Replaces the base action, which is null for check items; the sender is Command, not this
		/// view model.
		/// </summary>
		public override void Execute() => clickHandler?.Invoke(Command, EventArgs.Empty);

		/// <summary>Tells the checked-changed handler that the menu item (its sender) was checked or unchecked.</summary>
		public void RaiseCheckedChanged(object menuItem) => checkedChanged?.Invoke(menuItem, EventArgs.Empty);
	}

	/// <summary>
	/// Its text is "-" and it has no action, so Execute does nothing.
	/// </summary>
	public class SeparatorMenuItemViewModel : MenuItemViewModel
	{
		public SeparatorMenuItemViewModel(TopLevelMenu topLevelMenu, int position)
			: base(topLevelMenu, position, "-", null)
		{
		}
	}
}
