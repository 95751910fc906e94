using System.Collections.Generic;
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
	/// Initialises every registered plug-in once the core exists.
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
			foreach (var plugin in plugins) plugin.Init();
		}
	}
}
