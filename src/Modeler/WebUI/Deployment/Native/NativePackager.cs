/*
 * Bundles native app source by running the packager program from the open app's packager folder,
 * passing the source folder and the bundle path as two quoted arguments. It throws before starting
 * when the program is missing, and after the run on a nonzero exit code, with the program's
 * standard error in the message.
 */
using System;
using System.Diagnostics;
using System.IO;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment.Native;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WebUI.Deployment.Native
{
	public interface INativePackager
	{
		/// <summary>Bundles the native app source in the folder into "index.bundle" beside it; returns the bundle's path.</summary>
		string Bundle(string sourceDir);
	}

	/// <summary>
	/// Runs the native packager program (ZenranixNativePackager.exe) of the open app's packager folder.
	/// </summary>
	[Service]
	class NativePackager : INativePackager
	{
		const string PackagerProgram = "ZenranixNativePackager.exe";
		readonly IProjectManager projectManager;
		readonly INativePackagerManager nativePackagerManager;

		public NativePackager(IProjectManager projectManager, INativePackagerManager nativePackagerManager)
		{
			this.projectManager = projectManager;
			this.nativePackagerManager = nativePackagerManager;
		}

		public string Bundle(string sourceDir)
		{
			var packagerDir = nativePackagerManager.GetPackagerDir(projectManager.Project);
			var program = Path.Combine(packagerDir, PackagerProgram);
			if (!File.Exists(program)) throw new InvalidOperationException("There is no native packager in " + packagerDir + ".");
			// The bundle is written beside the source folder: a source of C:\work\src yields
			// C:\work\index.bundle.
			var bundle = Path.Combine(Path.GetDirectoryName(sourceDir), "index.bundle");
			var startInfo = new ProcessStartInfo(program, $"\"{sourceDir}\" \"{bundle}\"") { UseShellExecute = false, CreateNoWindow = true, RedirectStandardError = true };
			using (var process = Process.Start(startInfo))
			{
				// Standard error is read to its end before WaitForExit, so a full error pipe
				// cannot block the packager while this waits.
				var error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0) throw new InvalidOperationException("The native packager failed: " + error);
			}
			return bundle;
		}
	}
}
