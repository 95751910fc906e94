using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Plugins.Gui
{
	public interface IGuiPluginManager
	{
		void Init();
		void InitUI(MenuStrip menuStrip);
	}

	/// <summary>
	/// Initialises the Windows program's GUI plug-ins when its main window is built, then lets them add to its menu strip.
	/// </summary>
	[Service]
	class GuiPluginManager : IGuiPluginManager
	{
		readonly IEnumerable<GuiPluginBase> plugins;

		public GuiPluginManager(IEnumerable<IPlugin> plugins)
		{
			this.plugins = plugins.OfType<GuiPluginBase>().ToList();
		}

		public void Init()
		{
			foreach (var plugin in plugins) plugin.Init();
		}

		public void InitUI(MenuStrip menuStrip)
		{
			foreach (var plugin in plugins) plugin.InitUI(menuStrip);
		}
	}
}
