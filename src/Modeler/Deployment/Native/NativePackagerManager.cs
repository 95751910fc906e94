using System.IO;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment.Native
{
	public interface INativePackagerManager
	{
		/// <summary>The packager that comes with Studio Pro.</summary>
		string DefaultPackagerDir { get; }

		/// <summary>The packager the app's native deployments use: the folder in the app's settings, else the default one.</summary>
		string GetPackagerDir(IProject project);
	}

	/// <summary>
	/// Which native packager bundles an app's native mobile code; the folder is kept in the app's plug-in settings under <see cref="PackagerDirKey"/>.
	/// </summary>
	[Service]
	public class NativePackagerManager : INativePackagerManager
	{
		public const string PackagerDirKey = "NativePackagerDir";
		readonly IModelerSettingsManager modelerSettingsManager;

		public NativePackagerManager(IModelerSettingsManager modelerSettingsManager)
		{
			this.modelerSettingsManager = modelerSettingsManager;
		}

		public string DefaultPackagerDir => Path.Combine(Locations.ZenranixInstallDir, "native-packager");

		public string GetPackagerDir(IProject project) =>
			modelerSettingsManager.Settings.GetProjectSpecificPluginSettings(project.FilePath).TryGetValue(PackagerDirKey, out var dir) && dir != "" ? dir : DefaultPackagerDir;
	}
}
