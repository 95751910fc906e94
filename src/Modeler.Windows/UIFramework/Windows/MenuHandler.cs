/*
 * Backs the Eto Menu control on WPF: each Eto control added is converted to its native WPF element
 * and appended to the WPF menu's items.
 */
using System.Windows;
using System.Windows.Controls;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.Menus.Menu;
using EtoControl = Eto.Forms.Control;
using WpfHelpers = Eto.Forms.WpfHelpers;
using WpfMenu = System.Windows.Controls.Menu;

namespace Zenranix.Modeler.UIFramework.Windows
{
	/// <summary>
	/// The WPF Menu: a WPF menu that stacks its items vertically.
	/// </summary>
	public class MenuHandler : WpfControlHandler<WpfMenu, Controls.Menus.Menu.Menu, EtoControl.ICallback>, IMenuHandler
	{
		public MenuHandler()
		{
			// A StackPanel template replaces the menu's own items panel, so added items lie one
			// under another.
			Control = new WpfMenu { ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(StackPanel))) };
		}

		public void Add(EtoControl item) => Control.Items.Add(WpfHelpers.ToNative(item, true));
	}
}
