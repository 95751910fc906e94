/*
 * Keeps the signed-in user's Team Server apps and finds the one an app file belongs to. Each
 * sign-in reloads the list from the portal, then raises ProjectsChanged and one
 * SprintrProjectUpdated per app. A lookup by file reads the file as JSON for its SprintrProjectId
 * and matches that id against the loaded list. Downloads go to the same portal address with the
 * current access token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Logging;

namespace Zenranix.Modeler.SprintrConnector
{
	/// <summary>
	/// An app on the Team Server.
	/// </summary>
	public interface ISprintrProject
	{
		string ID { get; }
		string Name { get; }
		bool CollaborationEnabled { get; }
		string Base64Image { get; }
	}

	public interface ISprintrConnector
	{
		/// <summary>The signed-in user's Team Server apps.</summary>
		IEnumerable<ISprintrProject> Projects { get; }
		event Action ProjectsChanged;
		ISprintrProject GetSprintrProject(string projectFilePath);

		/// <summary>The Team Server app an app file belongs to (its "SprintrProjectId"), or null.</summary>
		string GetSprintrProjectID(string projectFilePath);

		/// <summary>The Team Server app's package (.mpk).</summary>
		byte[] DownloadProject(string sprintrProjectId);
	}

	[Service]
	class SprintrConnector : ISprintrConnector, ISprintrProjectUpdater
	{
		static readonly ILogger logger = LogManager.GetCurrentClassLogger();
		readonly ISignInManager signInManager;
		readonly IConfigurationProvider configurationProvider;
		/// <summary>
		/// Replaced as a whole on each successful load, so readers holding the old list keep seeing
		/// the old apps.
		/// </summary>
		List<ISprintrProject> projects = new List<ISprintrProject>();

		public SprintrConnector(ISignInManager signInManager, IConfigurationProvider configurationProvider)
		{
			this.signInManager = signInManager;
			this.configurationProvider = configurationProvider;
			signInManager.UserSignedIn += LoadProjects;
		}

		public IEnumerable<ISprintrProject> Projects => projects;
		public event Action ProjectsChanged;
		public event Action<ISprintrProject> SprintrProjectUpdated;

		string Url => configurationProvider.GetSetting("Portal") + "teamserver/apps";
		string Token => signInManager.RetrieveAccessToken().Value;

		public ISprintrProject GetSprintrProject(string projectFilePath)
		{
			var id = GetSprintrProjectID(projectFilePath);
			// Null when the file has no id, or when that app is not in the loaded list, as before
			// any sign-in.
			return id == null ? null : projects.FirstOrDefault(p => p.ID == id);
		}

		public string GetSprintrProjectID(string projectFilePath) =>
			File.Exists(projectFilePath) ? (string)JObject.Parse(File.ReadAllText(projectFilePath))["SprintrProjectId"] : null;

		/// <summary>
		/// The id is escaped, so an id of "a b" becomes "a%20b" in the path.
		/// </summary>
		public byte[] DownloadProject(string sprintrProjectId) => PortalClient.Download(Url + "/" + Uri.EscapeDataString(sprintrProjectId) + "/package", Token);

		void LoadProjects()
		{
			try
			{
				// JSON properties are mapped by name onto SprintrProject.
				projects = PortalClient.Get(Url, Token).ToObject<List<SprintrProject>>().Cast<ISprintrProject>().ToList();
			}
			catch (WebException e)
			{
				LoggerUtil.Info(logger, "Could not load the Team Server apps: " + e.Message);
			}
			// The events fire even when loading failed, and then carry the previous list.
			ProjectsChanged?.Invoke();
			foreach (var project in projects) SprintrProjectUpdated?.Invoke(project);
		}

		class SprintrProject : ISprintrProject
		{
			public string ID { get; set; }
			public string Name { get; set; }
			public bool CollaborationEnabled { get; set; }
			public string Base64Image { get; set; }
		}
	}
}
