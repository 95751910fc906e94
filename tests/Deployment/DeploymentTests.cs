/*
 * Drives deployment end to end against a freshly opened blank app. The first test deploys with the
 * Eclipse files, archives the result and cleans it, checking the disk after each step. The second
 * runs the cloud and Cloud Foundry deployers over one shared DeployAndRunUtil and one set of
 * recording dialogs, then compares the URLs they report. The third checks when Cloud Foundry
 * settings count as complete. Portal.Start is called in the constructor, so it runs before every
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Deployment.Cloud;
using Zenranix.Modeler.Deployment.CloudFoundry;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Deployment
{
	/// <summary>
	/// Deploying an app to its folder and into a package, and to the cloud and Cloud Foundry through the portal stand-in.
	/// </summary>
	public class DeploymentTests : AppTest
	{
		public DeploymentTests() => Portal.Start();

		[Fact]
		public void DeployForEclipseThenArchiveThenClean()
		{
			var project = OpenNewBlankApp("Shop");
			var util = Get<IDeployAndRunUtil>();

			// The test expects passing true to also write the Eclipse files (.project, .classpath
			// and the javasource folder) into the project directory. The deployed model must be a
			// byte-for-byte copy of the project file.
			util.Deploy(project, true);
			Assert.Equal(File.ReadAllBytes(project.FilePath), File.ReadAllBytes(Path.Combine(project.DeploymentDir, "model", "Shop.mpr")));
			Assert.Contains("Shop", File.ReadAllText(Path.Combine(project.DeploymentDir, "web", "index.html")));
			Assert.True(File.Exists(Path.Combine(project.ProjectDir, ".project")));
			Assert.True(File.Exists(Path.Combine(project.ProjectDir, ".classpath")));
			Assert.True(Directory.Exists(Path.Combine(project.ProjectDir, "javasource")));

			var archive = util.CreateDeploymentArchive(project, Path.Combine(folder, "Shop.mda"));
			// Entry names are normalised to forward slashes before the check, so an archive
			// written with backslash separators still passes.
			using (var zip = ZipFile.OpenRead(archive))
				Assert.Contains("model/Shop.mpr", zip.Entries.Select(e => e.FullName.Replace('\\', '/')));

			// Clean is expected to empty the deployment directory but keep the directory itself.
			util.Clean(project);
			Assert.True(Directory.Exists(project.DeploymentDir));
			Assert.Empty(Directory.EnumerateFileSystemEntries(project.DeploymentDir));
		}

		[Fact]
		public void CloudAndCloudFoundryDeploymentsAnswerWithThePortalsUrl()
		{
			var project = OpenNewBlankApp("Orders");
			var dialogs = new RecordingDialogs();
			var util = new DeployAndRunUtil(dialogs);
			var cloudDeployer = new CloudDeployer(util, Get<IConfigurationProvider>(), dialogs);
			var cloudFoundryDeployer = new CloudFoundryDeployer(util, Get<IConfigurationProvider>(), Get<IModelerSettingsManager>(), dialogs);
			var finished = new List<string>();
			cloudDeployer.DeploymentFinished += r => finished.Add(r.Url);
			cloudFoundryDeployer.DeploymentFinished += r => finished.Add(r.Url);
			Get<IModelerSettingsManager>().Settings.CloudFoundrySettings["Space"] = "dev";

			cloudDeployer.DeployToCloud(project);
			var result = cloudFoundryDeployer.Deploy(project);

			// Both deployers are expected to report the same URL: the configured Portal base
			// followed by apps/<app name>/, here apps/Orders/. Only one info message is expected,
			// so the Cloud Foundry deployment reports through its result and its event rather than
			// through a dialog.
			var url = System.Configuration.ConfigurationManager.AppSettings["Portal"] + "apps/Orders/";
			Assert.Equal(new[] { "Your app is deployed to " + url }, dialogs.Infos);
			Assert.Empty(dialogs.Errors);
			Assert.True(result.Succeeded);
			Assert.Equal(url, result.Url);
			Assert.Equal(new[] { url, url }, finished);
		}

		[Fact]
		public void CloudFoundrySettingsAreCompleteOnlyWithAllFour()
		{
			var settings = new Dictionary<string, string> { ["ApiUrl"] = "https://api.example.test", ["Organization"] = "acme", ["Space"] = "dev" };

			// An empty dictionary fails, and so does the three-key set. A UserName of only
			// whitespace still counts as missing. The settings are complete only once a non-blank
			// UserName makes the fourth key.
			Assert.False(CloudFoundrySettingsGuiManager.AreComplete(new Dictionary<string, string>()));
			Assert.False(CloudFoundrySettingsGuiManager.AreComplete(settings));
			settings["UserName"] = " ";
			Assert.False(CloudFoundrySettingsGuiManager.AreComplete(settings));
			settings["UserName"] = "alice";
			Assert.True(CloudFoundrySettingsGuiManager.AreComplete(settings));
		}
	}
}
