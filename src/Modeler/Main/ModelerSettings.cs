using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Main
{
	/// <summary>
	/// The user's settings, kept as one JSON file by <see cref="ModelerSettingsManager"/>.
	/// </summary>
	public class ModelerSettings
	{
		public const int DefaultMainWindowLeft = 100;
		public const int DefaultMainWindowTop = 100;
		public const int DefaultMainWindowWidth = 1280;
		public const int DefaultMainWindowHeight = 768;

		public WindowLayout MainWindowLayout { get; set; } = new WindowLayout();
		/// <summary>The Windows program's name for the main window's place and size, kept in <see cref="MainWindowLayout"/>.</summary>
		[JsonIgnore]
		public WindowGeometry MainWindowGeometry => MainWindowLayout;
		public bool IsFirstTimeUser { get; set; } = true;
		public bool DevModeEnabled { get; set; }
		public int? ImpersonatedVersion { get; set; }
		public Dictionary<string, Session> Sessions { get; set; } = new Dictionary<string, Session>();
		public List<string> RecentProjects { get; set; } = new List<string>();
		public string SignInToken { get; set; }
		public bool ShowWebModelerSyncMessage { get; set; } = true;
		/// <summary>Whether apps run with their service worker (a dev setting).</summary>
		public bool EnableServiceWorker { get; set; }
		/// <summary>Whether the Windows program shows the shared Toolbox and Connector tool windows rather than its older panels.</summary>
		public bool EnableNewToolbox { get; set; }
		public bool EnableNewConnector { get; set; }
		/// <summary>Whether the Windows program shows the shared App Explorer and Changes tool windows rather than its older panels.</summary>
		public bool EnableNewProjectExplorer { get; set; }
		public bool EnableNewChangesDock { get; set; }
		/// <summary>Whether the App Explorer selects the document of the active editor.</summary>
		public bool KeepActiveDocumentSelected { get; set; }
		public Dictionary<string, DateTime> NotificationsShown { get; set; } = new Dictionary<string, DateTime>();
		/// <summary>The Windows program's dock layout (its docking library's own format).</summary>
		public string DockLayout { get; set; }
		public bool InitiallyShowDataHubToolWindow { get; set; }

		public Dictionary<string, string> CurrentLanguageCodes { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, string> ActiveConfigurationIDs { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, string> CloudFoundrySettings { get; set; } = new Dictionary<string, string>();
		public Dictionary<string, Dictionary<string, string>> ProjectPluginSettings { get; set; } = new Dictionary<string, Dictionary<string, string>>();

		/// <summary>The settings that plug-ins keep for one app.</summary>
		public Dictionary<string, string> GetProjectSpecificPluginSettings(string projectFilePath) =>
			ProjectPluginSettings.TryGetValue(projectFilePath, out var settings) ? settings : ProjectPluginSettings[projectFilePath] = new Dictionary<string, string>();

		public string GetActiveConfigurationID(string projectFilePath) => ActiveConfigurationIDs.TryGetValue(projectFilePath, out var id) ? id : null;

		public void SetActiveConfigurationID(string projectFilePath, string id) => ActiveConfigurationIDs[projectFilePath] = id;

		public event Action RecentProjectsChanged;
		public event Action<string> RecentProjectAdded;
		public event Action<string> RecentProjectRemoved;
		public event Action RecentProjectsCleared;

		/// <summary>The code of the language the user now edits texts in.</summary>
		public event Action<string> CurrentLanguageCodeChanged;

		/// <summary>Makes the language current for the app, remembered per app; an unknown code gives the app's default language.</summary>
		public void SetCurrentLanguageCode(IProject project, string code)
		{
			var languageSettings = project.Settings.LanguageSettings;
			languageSettings.ActiveLanguageCode = code;
			CurrentLanguageCodes[project.FilePath] = languageSettings.ActiveLanguage?.Code;
			CurrentLanguageCodeChanged?.Invoke(languageSettings.ActiveLanguage?.Code);
		}

		public void SelectPreviousLanguage(IProject project) => SelectLanguage(project, -1);

		public void SelectNextLanguage(IProject project) => SelectLanguage(project, 1);

		void SelectLanguage(IProject project, int step)
		{
			var languageSettings = project.Settings.LanguageSettings;
			var count = languageSettings.Languages.Count;
			if (count == 0) return;
			var index = languageSettings.Languages.IndexOf(languageSettings.ActiveLanguage);
			SetCurrentLanguageCode(project, languageSettings.Languages[(index + step + count) % count].Code);
		}

		public IList<string> GetRecentProjects() => RecentProjects.ToList();

		/// <summary>Puts the app first in the recent apps, which keep the ten last opened.</summary>
		public void AddRecentProject(string projectFilePath)
		{
			RecentProjects.Remove(projectFilePath);
			RecentProjects.Insert(0, projectFilePath);
			RecentProjectAdded?.Invoke(projectFilePath);
			if (RecentProjects.Count > 10)
			{
				var removed = RecentProjects[10];
				RecentProjects.RemoveAt(10);
				RecentProjectRemoved?.Invoke(removed);
			}
			RecentProjectsChanged?.Invoke();
		}

		public void ClearRecentProjects()
		{
			RecentProjects.Clear();
			RecentProjectsCleared?.Invoke();
			RecentProjectsChanged?.Invoke();
		}

		public IEnumerable<string> GetSession(string projectFilePath, out string activeDocumentId)
		{
			Sessions.TryGetValue(projectFilePath ?? "", out var session);
			activeDocumentId = session?.ActiveDocumentId;
			return session?.DocumentIds ?? new List<string>();
		}

		public void SetSession(string projectFilePath, IEnumerable<string> documentIds, string activeDocumentId)
		{
			Sessions[projectFilePath ?? ""] = new Session { DocumentIds = documentIds.ToList(), ActiveDocumentId = activeDocumentId };
		}

		public class Session
		{
			public List<string> DocumentIds { get; set; }
			public string ActiveDocumentId { get; set; }
		}
	}

	public class WindowGeometry
	{
		public int Left { get; set; } = ModelerSettings.DefaultMainWindowLeft;
		public int Top { get; set; } = ModelerSettings.DefaultMainWindowTop;
		public int Width { get; set; } = ModelerSettings.DefaultMainWindowWidth;
		public int Height { get; set; } = ModelerSettings.DefaultMainWindowHeight;
		public bool IsMaximized { get; set; } = true;
	}

	public class WindowLayout : WindowGeometry
	{
		public string DockLayout { get; set; }
	}
}
