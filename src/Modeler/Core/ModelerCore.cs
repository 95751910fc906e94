using System.Collections.Generic;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.Core
{
	/// <summary>
	/// The core services that code outside the container reaches.
	/// </summary>
	public class ModelerCore
	{
		readonly IProjectManager projectManager;

		ModelerCore(IProjectManager projectManager)
		{
			this.projectManager = projectManager;
		}

		public static ModelerCore Instance { get; private set; }

		public static IGlobalTransactionManager GlobalTransactionManager { get; private set; }

		public bool HasGui { get; set; }

		public IProject Project => projectManager.Project;

		public static void Create(IProjectManager projectManager, IFileSystem fileSystem, IPluginManager pluginManager,
			IEnumerable<IStorageTypeConvertersProvider> storageTypeConvertersProviders, IGlobalTransactionManager globalTransactionManager)
		{
			GlobalTransactionManager = globalTransactionManager;
			Instance = new ModelerCore(projectManager);
			pluginManager.Init();
		}
	}

	/// <summary>
	/// Converters that storage uses for types from other assemblies.
	/// </summary>
	public interface IStorageTypeConvertersProvider
	{
	}
}
