/*
 * Opens apps for the user from a file dialog, the recent list, a path that may be an app package,
 * or a download through the connector. Every route ends in OpenProject. OpenProject checks that
 * the file exists, closes the open app, has the project manager open the new one, adds it to the
 * recent list and reopens its editors. Failures in these steps are shown as error dialogs rather
 * than thrown. Downloads are first written to a temporary package and made into a new app in a
 * folder the user picks, then opened as new.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Packages;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Logging;

namespace Zenranix.Modeler.ProjectHandling.Openers
{
	public interface IProjectOpenerUI
	{
		void SelectAndOpenProject();
		void OpenRecentProject(string projectFilePath);
		/// <summary>Opens an app file, or imports an app package.</summary>
		void OpenOrImportProject(string path);
		/// <summary>Closes the open app, opens this one and reopens its editors; false when it is not opened.</summary>
		bool OpenProject(string projectFilePath, bool isNewProject);
		/// <summary>Asks the new app's name and folder, makes it from the downloaded app package and opens it.</summary>
		void OpenDownloadedProject(string name, Func<byte[]> downloadPackage);
		/// <summary>Makes a new app of the signed-in user's Team Server app and opens it.</summary>
		void OpenSprintrProject(string sprintrProjectId);
	}

	[Service]
	class ProjectOpenerUI : IProjectOpenerUI
	{
		static readonly ILogger logger = LogManager.GetCurrentClassLogger();
		readonly IProjectManager projectManager;
		readonly IProjectCloser projectCloser;
		readonly IModelerSettingsManager modelerSettingsManager;
		readonly ITabbedEditorManager tabbedEditorManager;
		/// <summary>
		/// Resolved only on first import, because the importer itself takes this opener in its
		/// constructor.
		/// </summary>
		readonly Lazy<IProjectPackageImporterUI> projectPackageImporterUI;
		readonly IDialogs dialogs;
		readonly ISprintrConnector sprintrConnector;

		public ProjectOpenerUI(IProjectManager projectManager, IProjectCloser projectCloser, IModelerSettingsManager modelerSettingsManager,
			ITabbedEditorManager tabbedEditorManager, Lazy<IProjectPackageImporterUI> projectPackageImporterUI, IDialogs dialogs, ISprintrConnector sprintrConnector)
		{
			this.sprintrConnector = sprintrConnector;
			this.projectManager = projectManager;
			this.projectCloser = projectCloser;
			this.modelerSettingsManager = modelerSettingsManager;
			this.tabbedEditorManager = tabbedEditorManager;
			this.projectPackageImporterUI = projectPackageImporterUI;
			this.dialogs = dialogs;
		}

		public void SelectAndOpenProject()
		{
			// A null path means the dialog was cancelled, so nothing is opened.
			var path = Dialogs.OpenFile("Open App", "Zenranix Apps (*.mpr)|*.mpr", null);
			if (path != null) OpenProject(path, false);
		}

		public void OpenRecentProject(string projectFilePath) => OpenProject(projectFilePath, false);

		public void OpenOrImportProject(string path)
		{
			// Only the .mpk extension, in any letter case, goes to the importer, with the file
			// name as the suggested app name; any other path is tried as an app file.
			if (string.Equals(Path.GetExtension(path), ".mpk", StringComparison.OrdinalIgnoreCase))
				projectPackageImporterUI.Value.Import(path, Path.GetFileNameWithoutExtension(path), false, "Import App Package");
			else
				OpenProject(path, false);
		}

		public void OpenSprintrProject(string sprintrProjectId)
		{
			// The ID must be among the connector's listed apps. The download is passed as a
			// delegate, so it runs only after the user has chosen a name and folder.
			var sprintrProject = sprintrConnector.Projects.FirstOrDefault(p => p.ID == sprintrProjectId);
			if (sprintrProject == null) dialogs.Error($"The Team Server app {sprintrProjectId} is not one of your apps.");
			else OpenDownloadedProject(sprintrProject.Name, () => sprintrConnector.DownloadProject(sprintrProjectId));
		}

		public void OpenDownloadedProject(string name, Func<byte[]> downloadPackage)
		{
			var target = NewAppDialog.Ask("New App", name);
			if (target == null) return;
			// The app is made from a package on disk, so the download goes to a temporary file
			// first. The finally block deletes that file whether the download, creation or open
			// succeeds, fails or throws an exception the filter does not catch.
			var package = Path.GetTempFileName();
			try
			{
				File.WriteAllBytes(package, downloadPackage());
				OpenProject(ProjectCreator.CreateFromDisk(package, target.Value.name, target.Value.parentDir), true);
			}
			catch (Exception e) when (e is WebException || e is IOException || e is InvalidDataException || e is ArgumentException || e is UnauthorizedAccessException)
			{
				dialogs.Error($"The app could not be made: {e.Message}");
			}
			finally
			{
				File.Delete(package);
			}
		}

		public bool OpenProject(string projectFilePath, bool isNewProject)
		{
			if (!File.Exists(projectFilePath))
			{
				dialogs.Error($"The app '{projectFilePath}' does not exist.");
				return false;
			}
			// If closing the open app is refused, nothing changes. Because the close comes before
			// the open, a failed open below leaves no app open.
			if (!projectCloser.CloseProject(false)) return false;
			try
			{
				projectManager.OpenProject(projectFilePath, isNewProject);
			}
			catch (Exception e) when (e is IOException || e is Newtonsoft.Json.JsonException || e is UnauthorizedAccessException)
			{
				LoggerUtil.Error(logger, "Could not open " + projectFilePath, e);
				dialogs.Error($"The app '{projectFilePath}' could not be opened: {e.Message}");
				return false;
			}
			// Reached only after a successful open, so only apps that opened are added to the
			// recent list.
			modelerSettingsManager.Settings.AddRecentProject(projectManager.Project.FilePath);
			tabbedEditorManager.LoadOpenEditors(projectManager.Project);
			return true;
		}
	}
}
