/*
 * Backs the Eto ToggleMenuItem on WPF with a checkable MenuItem, passing its header text and
 * checked state straight through and reporting each change of the checked state to the widget's
 * callback.
 */
using System;
using System.Windows.Controls;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.Menus.ToggleMenuItem;
using IToggleMenuItemHandler = Zenranix.Modeler.Controls.Menus.ToggleMenuItem.IHandler;

namespace Zenranix.Modeler.UIFramework.Windows
{
	/// <summary>
	/// The WPF ToggleMenuItem: a checkable menu item.
	/// </summary>
	public class ToggleMenuItemHandler : WpfControlHandler<MenuItem, ToggleMenuItem, ToggleMenuItem.ICallback>, IToggleMenuItemHandler
	{
		public ToggleMenuItemHandler()
		{
			Control = new MenuItem { IsCheckable = true };
			// Both WPF events map to one callback, which fires for user clicks and for changes
			// made through Checked alike.
			Control.Checked += (s, e) => Callback.OnCheckedChanged(Widget, EventArgs.Empty);
			Control.Unchecked += (s, e) => Callback.OnCheckedChanged(Widget, EventArgs.Empty);
		}

		public string Text
		{
			get => Control.Header as string;
			set => Control.Header = value;
		}

		public bool Checked
		{
			get => Control.IsChecked;
			set => Control.IsChecked = value;
		}
	}
}
