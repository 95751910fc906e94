using System.IO;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WebUI.Deployment.Native
{
	public interface INativeDeploymentWorker
	{
		/// <summary>The folder that the app's native deployment is written to.</summary>
		string GetDeploymentDir(IProject project);
	}

	/// <summary>
	/// Native deployments go to "native" in the app's deployment folder.
	/// </summary>
	[Service]
	class NativeDeploymentWorker : INativeDeploymentWorker
	{
		public string GetDeploymentDir(IProject project) => Path.Combine(project.DeploymentDir, "native");
	}
}
