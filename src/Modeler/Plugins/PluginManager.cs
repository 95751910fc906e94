using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Plugins
{
	public interface IPlugin
	{
		void Init();
	}

	public interface IPluginManager
	{
		void Init();
	}

	/// <summary>
	/// Initialises the registered plug-ins once the core exists; the GUI plug-ins are initialised by
	/// <see cref="Gui.IGuiPluginManager"/> when the Windows program's main window is built.
	/// </summary>
	[Service]
	class PluginManager : IPluginManager
	{
		readonly IEnumerable<IPlugin> plugins;

		public PluginManager(IEnumerable<IPlugin> plugins)
		{
			this.plugins = plugins;
		}

		public void Init()
		{
			foreach (var plugin in plugins.Where(p => !(p is Gui.GuiPluginBase))) plugin.Init();
		}
	}
}
