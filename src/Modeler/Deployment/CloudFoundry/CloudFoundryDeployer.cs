/*
 * Deploys an app to Cloud Foundry and keeps the user's Cloud Foundry settings. The deployer reads
 * the space from those settings, builds the portal URL from it and hands the upload to
 * CloudDeployer.UploadPackage. A WebException or IOException becomes a failed result, and every
 * result is raised through DeploymentFinished before it is returned. The settings manager edits
 * four string fields in a modal dialog and saves them only when the user confirms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Eto.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Deployment.Cloud;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment.CloudFoundry
{
	/// <summary>
	/// How a deployment to Cloud Foundry ended: the app's URL, or the problem.
	/// </summary>
	public class CloudFoundryDeploymentResult : CloudDeploymentResult
	{
	}

	public interface ICloudFoundryDeployer
	{
		event Action<CloudFoundryDeploymentResult> DeploymentFinished;
		/// <summary>Deploys the app and tells the user where it runs, or what went wrong.</summary>
		void DeployToCloudFoundry(IProject project);
		/// <summary>
		/// Returns the result as well as raising DeploymentFinished, so callers can use either.
		/// </summary>
		CloudFoundryDeploymentResult Deploy(IProject project);
	}

	/// <summary>
	/// Deploys an app to the Cloud Foundry space of the user's settings, through the portal.
	/// </summary>
	[Service]
	class CloudFoundryDeployer : ICloudFoundryDeployer
	{
		readonly IDeployAndRunUtil deployAndRunUtil;
		readonly IConfigurationProvider configurationProvider;
		readonly IModelerSettingsManager settingsManager;
		readonly IDialogs dialogs;

		public CloudFoundryDeployer(IDeployAndRunUtil deployAndRunUtil, IConfigurationProvider configurationProvider, IModelerSettingsManager settingsManager, IDialogs dialogs)
		{
			this.deployAndRunUtil = deployAndRunUtil;
			this.configurationProvider = configurationProvider;
			this.settingsManager = settingsManager;
			this.dialogs = dialogs;
		}

		public event Action<CloudFoundryDeploymentResult> DeploymentFinished;

		public void DeployToCloudFoundry(IProject project)
		{
			var result = Deploy(project);
			if (result.Succeeded) dialogs.Info("Your app is deployed to " + result.Url);
			else dialogs.Error(result.Message);
		}

		public CloudFoundryDeploymentResult Deploy(IProject project)
		{
			// A missing space leaves the variable null, and the next line sends it as an empty
			// value.
			settingsManager.Settings.CloudFoundrySettings.TryGetValue(CloudFoundrySettingsGuiManager.Space, out var space);
			// Built before the try, so a failure here propagates instead of becoming a failed
			// result. Example: portal setting "P/", app "My App", space "dev" gives
			// "P/cloudfoundry/deploy?app=My%20App&space=dev".
			var url = configurationProvider.GetSetting("Portal") + "cloudfoundry/deploy?app=" + Uri.EscapeDataString(project.Name) + "&space=" + Uri.EscapeDataString(space ?? "");
			CloudFoundryDeploymentResult result;
			try
			{
				// The URL comes from the "url" field of the portal's JSON answer, and the
				// temporary package is deleted whether or not the upload succeeds.
				result = new CloudFoundryDeploymentResult { Succeeded = true, Url = CloudDeployer.UploadPackage(deployAndRunUtil, project, url) };
			}
			catch (Exception e) when (e is WebException || e is IOException)
			{
				// Only WebException and IOException are turned into a failed result; any other
				// exception leaves the method without raising DeploymentFinished.
				result = new CloudFoundryDeploymentResult { Message = "The app could not be deployed to Cloud Foundry: " + e.Message };
			}
			// Raised for successes and for caught failures alike, before the caller sees the
			// result.
			DeploymentFinished?.Invoke(result);
			return result;
		}
	}

	public interface ICloudFoundrySettingsGuiManager
	{
		/// <summary>True when the Cloud Foundry settings are complete, after letting the user complete them if they were not.</summary>
		bool EnsureSettingsComplete();
		void EditSettings();
	}

	/// <summary>
	/// The user's Cloud Foundry settings (API URL, organization, space, user name), edited in a dialog and kept in <see cref="ModelerSettings.CloudFoundrySettings"/>.
	/// </summary>
	[Service]
	class CloudFoundrySettingsGuiManager : ICloudFoundrySettingsGuiManager
	{
		internal const string ApiUrl = "ApiUrl";
		internal const string Organization = "Organization";
		internal const string Space = "Space";
		internal const string UserName = "UserName";
		/// <summary>
		/// The order of this array sets both the dialog's row order and the checks in AreComplete;
		/// the boxes in EditSettings are matched to it by index.
		/// </summary>
		static readonly (string key, string label)[] fields = { (ApiUrl, "API URL"), (Organization, "Organization"), (Space, "Space"), (UserName, "User name") };

		readonly IModelerSettingsManager settingsManager;

		public CloudFoundrySettingsGuiManager(IModelerSettingsManager settingsManager)
		{
			this.settingsManager = settingsManager;
		}

		/// <summary>
		/// Read through the settings manager on each use, so the dialog and the completeness check
		/// work on the same live dictionary.
		/// </summary>
		Dictionary<string, string> Settings => settingsManager.Settings.CloudFoundrySettings;

		/// <summary>Whether all four settings have a value.</summary>
		internal static bool AreComplete(IDictionary<string, string> settings) =>
			fields.All(f => settings.TryGetValue(f.key, out var value) && !string.IsNullOrWhiteSpace(value));

		/// <summary>
		/// Opens the dialog at most once. A cancel leaves the settings unchanged, so the second
		/// check still returns false.
		/// </summary>
		public bool EnsureSettingsComplete()
		{
			if (AreComplete(Settings)) return true;
			EditSettings();
			return AreComplete(Settings);
		}

		public void EditSettings()
		{
			// Pre-fills each box with its stored value, or an empty string when the key is absent.
			var boxes = fields.Select(f => new TextBox { Text = Settings.TryGetValue(f.key, out var value) ? value : "", Width = 300 }).ToArray();
			var ok = new Button { Text = "OK" };
			var cancel = new Button { Text = "Cancel" };
			// The using disposes the dialog on every path out of the block, including the early
			// return on cancel.
			using (var dialog = new Dialog<bool> { Title = "Cloud Foundry Settings", Padding = 10, DefaultButton = ok, AbortButton = cancel })
			{
				ok.Click += (s, e) => dialog.Close(true);
				cancel.Click += (s, e) => dialog.Close(false);
				var layout = new TableLayout { Spacing = new Eto.Drawing.Size(6, 6) };
				// One row per field, a label string beside the box with the same index.
				for (var i = 0; i < fields.Length; i++) layout.Rows.Add(new TableRow(fields[i].label, boxes[i]));
				layout.Rows.Add(new TableRow(null, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { ok, cancel } }));
				dialog.Content = layout;
				// Cancel, or closing the window, returns before anything is written or saved.
				if (!dialog.ShowModal(Application.Instance.MainForm)) return;
				// Values are trimmed, so an entry of only spaces is stored as an empty string,
				// which AreComplete treats as missing.
				for (var i = 0; i < fields.Length; i++) Settings[fields[i].key] = boxes[i].Text.Trim();
			}
			// Reached only after OK, so the settings are saved only when the user confirmed them.
			settingsManager.Save();
		}
	}
}
