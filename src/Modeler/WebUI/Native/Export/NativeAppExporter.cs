using System;
using System.IO;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Projects.Export;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Deployment.Native;

namespace Zenranix.Modeler.WebUI.Native.Export
{
	/// <summary>
	/// The native app's source is the app's model as last saved, written to "source" in the native deployment folder.
	/// </summary>
	[Service]
	class NativeAppExporter : INativeAppExporter
	{
		readonly INativeDeploymentWorker nativeDeploymentWorker;

		public NativeAppExporter(INativeDeploymentWorker nativeDeploymentWorker)
		{
			this.nativeDeploymentWorker = nativeDeploymentWorker;
		}

		public string Export(IProject project)
		{
			if (project == null) throw new InvalidOperationException("Open an app to bundle its native app.");
			var sourceDir = Path.Combine(nativeDeploymentWorker.GetDeploymentDir(project), "source");
			Directory.CreateDirectory(sourceDir);
			File.Copy(project.FilePath, Path.Combine(sourceDir, "app.json"), true);
			return sourceDir;
		}
	}
}
