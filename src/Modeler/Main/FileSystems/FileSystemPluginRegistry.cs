using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main.FileSystems
{
	/// <summary>
	/// Reads one folder of the app directory again and brings the app up to date with it.
	/// </summary>
	public interface IFileSystemPlugin
	{
		void Synchronize(IProject project);
	}

	public interface IFileSystemPluginRegistry
	{
		/// <summary>Synchronizes the app with its directory: every plug-in reads its folder again.</summary>
		void LaunchSynchronizeProcess(IProject project);
	}

	[Service]
	class FileSystemPluginRegistry : IFileSystemPluginRegistry
	{
		readonly IEnumerable<IFileSystemPlugin> plugins;

		public FileSystemPluginRegistry(IEnumerable<IFileSystemPlugin> plugins)
		{
			this.plugins = plugins;
		}

		public void LaunchSynchronizeProcess(IProject project)
		{
			foreach (var plugin in plugins) plugin.Synchronize(project);
		}
	}

	/// <summary>
	/// The Java actions of javasource/&lt;module&gt;/actions/&lt;Name&gt;.java: a Java action document is added for each one the app lacks.
	/// </summary>
	[Service]
	class JavaSourcePlugin : IFileSystemPlugin
	{
		public void Synchronize(IProject project)
		{
			foreach (var module in project.GetModules())
			{
				var actions = Path.Combine(project.ProjectDir, "javasource", module.Name.ToLowerInvariant(), "actions");
				if (!Directory.Exists(actions)) continue;
				foreach (var name in Directory.GetFiles(actions, "*.java").Select(Path.GetFileNameWithoutExtension))
					if (!module.GetDocuments().Any(d => d is JavaAction && d.Name == name))
						project.AddDocument(module, new JavaAction { Name = name });
			}
		}
	}
}
