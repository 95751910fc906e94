using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
	/// <summary>
	/// Gives items for the Dev menu of the Windows program's main menu.
	/// </summary>
	public interface IDevMenuProvider
	{
		IEnumerable<ToolStripItem> CreateItems();
	}

	/// <summary>
	/// In dev mode, adds the Dev menu to the Windows program's main menu strip with the items of every <see cref="IDevMenuProvider"/>.
	/// </summary>
	[Service]
	public class DevMenuPlugin : GuiPluginBase
	{
		readonly IDevSettingsProvider devSettingsProvider;
		readonly IEnumerable<IDevMenuProvider> devMenuProviders;

		public DevMenuPlugin(IDevSettingsProvider devSettingsProvider, IEnumerable<IDevMenuProvider> devMenuProviders)
		{
			this.devSettingsProvider = devSettingsProvider;
			this.devMenuProviders = devMenuProviders;
		}

		public override void Init()
		{
		}

		public override void InitUI(MenuStrip menuStrip)
		{
			if (!devSettingsProvider.IsDevModeEnabled) return;
			var devMenu = new ToolStripMenuItem("&Dev");
			foreach (var provider in devMenuProviders)
				devMenu.DropDownItems.AddRange(provider.CreateItems().ToArray());
			menuStrip.Items.Add(devMenu);
		}

		public static ToolStripMenuItem CreateItem(string text, Keys shortcutKeys, Action action) =>
			new ToolStripMenuItem(text, null, (s, e) => action(), shortcutKeys);

		/// <summary>An item that checks and unchecks when clicked, then calls the action with it.</summary>
		public static ToolStripMenuItem CreateToggleableItem(string text, Action<ToolStripMenuItem> toggled, bool isChecked)
		{
			var item = new ToolStripMenuItem(text) { CheckOnClick = true, Checked = isChecked };
			item.Click += (s, e) => toggled(item);
			return item;
		}
	}
}
