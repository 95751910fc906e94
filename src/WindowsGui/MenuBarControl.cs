using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core.View.InfoWindow;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
	/// <summary>
	/// The menu bar of the Windows program: the shared menus (File, Edit, View, App, Run, Language, Help) as a WinForms
	/// menu strip, with the items the main form adds.
	/// </summary>
	[Service]
	public class MenuBarControl : UserControl, IMenuBarControl
	{
		public MenuBarControl()
		{
			MenuStrip = new MenuStrip { Dock = DockStyle.Fill };
			Controls.Add(MenuStrip);
		}

		public MenuStrip MenuStrip { get; }

		/// <summary>The items added before Init go in among the shared ones by their position.</summary>
		public void Init(IMainForm _mainForm = null)
		{
			var added = MenuStrip.Items.Count;
			var viewModel = ServiceLocator.Resolve<IMainMenuViewModel>();
			viewModel.Init();
			// The About window is the legacy one, owned by the main form's window.
			var about = new AboutWindowViewModel(ServiceLocator.Resolve<IModelerVersionProvider>(), ServiceLocator.Resolve<IUrlOpener>(), ServiceLocator.Resolve<IDialogs>());
			WinFormsMainMenu.Fill(MenuStrip, viewModel, () => LegacyAboutWindowProvider.ShowModal(about));
			// The menus that AddMenuItem made go after the shared ones, except those the shared model also has.
			for (int i = added - 1; i >= 0; i--)
			{
				var own = (ToolStripMenuItem)MenuStrip.Items[i];
				MenuStrip.Items.RemoveAt(i);
				var menu = WinFormsMainMenu.GetMenu(MenuStrip, (TopLevelMenu)Enum.Parse(typeof(TopLevelMenu), (string)own.Tag));
				while (own.DropDownItems.Count > 0)
				{
					var item = own.DropDownItems[0];
					WinFormsMainMenu.Insert(menu, (int)item.Tag, item);
				}
			}
		}

		public void AddMenuItem(TopLevelMenu topLevelMenu, int position, string text, Keys keys, Image image, Action action)
		{
			var item = new ToolStripMenuItem(text, image, (s, e) => action()) { ShortcutKeys = keys };
			WinFormsMainMenu.Insert(WinFormsMainMenu.GetMenu(MenuStrip, topLevelMenu), position, item);
		}

		public UIElement GetElement() => new WindowsFormsHost { Child = this };
	}
}
