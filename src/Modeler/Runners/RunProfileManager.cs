/*
 * Keeps the chosen run mode and hands the open app to the runner for that mode: Local goes to the
 * local runner, Sandbox to the cloud deployer, and any other mode to the Cloud Foundry deployer.
 * Setting the mode raises RunModeChanged only when the value actually changes. IsSandbox and
 * AppUrl are read fresh from the open app on each access.
 */
using System;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment.Cloud;
using Zenranix.Modeler.Deployment.CloudFoundry;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Runners
{
	public enum ProjectRunMode
	{
		Local,
		Sandbox,
		CloudFoundry
	}

	public interface IRunProfileManager
	{
		ProjectRunMode ActiveRunMode { get; set; }
		event Action<ProjectRunMode> RunModeChanged;
		/// <summary>Whether the app's cloud is the free sandbox of its Team Server app, rather than a licensed cloud node.</summary>
		bool IsSandbox { get; }
		/// <summary>The URL of the app running on this machine.</summary>
		string AppUrl { get; }
		/// <summary>Runs the open app where the active run mode says.</summary>
		void RunProject();
	}

	[Service]
	class RunProfileManager : IRunProfileManager
	{
		readonly IProjectManager projectManager;
		readonly ILocalRunner localRunner;
		readonly ICloudDeployer cloudDeployer;
		readonly ICloudFoundryDeployer cloudFoundryDeployer;
		readonly ISprintrConnector sprintrConnector;
		/// <summary>
		/// Starts at Local, the enum's first value.
		/// </summary>
		ProjectRunMode activeRunMode;

		public RunProfileManager(IProjectManager projectManager, ILocalRunner localRunner, ICloudDeployer cloudDeployer,
			ICloudFoundryDeployer cloudFoundryDeployer, ISprintrConnector sprintrConnector)
		{
			this.projectManager = projectManager;
			this.localRunner = localRunner;
			this.cloudDeployer = cloudDeployer;
			this.cloudFoundryDeployer = cloudFoundryDeployer;
			this.sprintrConnector = sprintrConnector;
		}

		public event Action<ProjectRunMode> RunModeChanged;

		public ProjectRunMode ActiveRunMode
		{
			get => activeRunMode;
			set
			{
				if (activeRunMode == value) return;
				activeRunMode = value;
				RunModeChanged?.Invoke(value);
			}
		}

		/// <summary>
		/// Reads the app file on each access. With no app open, the path passed is null,
		/// File.Exists(null) is false, and so this is false.
		/// </summary>
		public bool IsSandbox => sprintrConnector.GetSprintrProjectID(projectManager.Project?.FilePath) != null;

		public string AppUrl => $"http://127.0.0.1:{projectManager.Project?.Settings.ConfigurationSettings.ActiveConfiguration.RuntimePortNumber}/";

		public void RunProject()
		{
			var project = projectManager.Project;
			if (project == null) return;
			// Run's task is not awaited; LocalRunner itself reports local failures in a dialog.
			if (ActiveRunMode == ProjectRunMode.Local) localRunner.Run(project);
			else if (ActiveRunMode == ProjectRunMode.Sandbox) cloudDeployer.DeployToCloud(project);
			else cloudFoundryDeployer.DeployToCloudFoundry(project);
		}
	}
}
