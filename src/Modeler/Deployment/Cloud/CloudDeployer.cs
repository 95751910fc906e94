using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment.Cloud
{
	/// <summary>
	/// How a deployment to the cloud ended: the app's URL, or the problem.
	/// </summary>
	public class CloudDeploymentResult
	{
		public bool Succeeded { get; set; }
		public string Url { get; set; }
		public string Message { get; set; }
	}

	public interface ICloudDeployer
	{
		event Action<CloudDeploymentResult> DeploymentFinished;
		/// <summary>Deploys the app and tells the user where it runs, or what went wrong.</summary>
		void DeployToCloud(IProject project);
		CloudDeploymentResult Deploy(IProject project);
	}

	/// <summary>
	/// Deploys an app to the licensed cloud node: posts its deployment package to the portal, which answers with the app's URL.
	/// </summary>
	[Service]
	class CloudDeployer : ICloudDeployer
	{
		readonly IDeployAndRunUtil deployAndRunUtil;
		readonly IConfigurationProvider configurationProvider;
		readonly IDialogs dialogs;

		public CloudDeployer(IDeployAndRunUtil deployAndRunUtil, IConfigurationProvider configurationProvider, IDialogs dialogs)
		{
			this.deployAndRunUtil = deployAndRunUtil;
			this.configurationProvider = configurationProvider;
			this.dialogs = dialogs;
		}

		public event Action<CloudDeploymentResult> DeploymentFinished;

		public void DeployToCloud(IProject project)
		{
			var result = Deploy(project);
			if (result.Succeeded) dialogs.Info("Your app is deployed to " + result.Url);
			else dialogs.Error(result.Message);
		}

		public CloudDeploymentResult Deploy(IProject project)
		{
			CloudDeploymentResult result;
			try
			{
				var url = UploadPackage(deployAndRunUtil, project, configurationProvider.GetSetting("Portal") + "cloud/deploy?app=" + Uri.EscapeDataString(project.Name));
				result = new CloudDeploymentResult { Succeeded = true, Url = url };
			}
			catch (Exception e) when (e is WebException || e is IOException)
			{
				result = new CloudDeploymentResult { Message = "The app could not be deployed: " + e.Message };
			}
			DeploymentFinished?.Invoke(result);
			return result;
		}

		/// <summary>Makes the app's deployment package and posts it to the portal URL; returns the URL the portal answers with.</summary>
		internal static string UploadPackage(IDeployAndRunUtil deployAndRunUtil, IProject project, string url)
		{
			var archivePath = Path.Combine(Path.GetTempPath(), "zenranix-" + Guid.NewGuid().ToString("N") + ".mda");
			try
			{
				deployAndRunUtil.CreateDeploymentArchive(project, archivePath);
				using (var client = new WebClient())
				{
					client.Headers[HttpRequestHeader.ContentType] = "application/octet-stream";
					var answer = client.UploadData(url, File.ReadAllBytes(archivePath));
					return (string)JToken.Parse(Encoding.UTF8.GetString(answer))["url"];
				}
			}
			finally
			{
				File.Delete(archivePath);
			}
		}
	}
}
