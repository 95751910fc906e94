/*
 * Holds the single open app and relays its changes. Opening loads the file, closes any app already
 * open, restores the language last chosen for that file from the modeler settings, and forwards
 * the app's structure and document events through this service's own events before raising
 * ProjectOpened. Closing clears Project before raising ProjectClosed, so handlers already see no
 * app open.
 */
using System;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects
{
	[Service]
	class ProjectManager : IProjectManager
	{
		readonly IModelerSettingsManager modelerSettingsManager;

		public ProjectManager(IModelerSettingsManager modelerSettingsManager)
		{
			this.modelerSettingsManager = modelerSettingsManager;
		}

		public IProject Project { get; private set; }

		public event Action<IProject, bool> ProjectOpened;
		public event Action<IProject, bool> ProjectClosed;
		public event Action ProjectStructureChanged;
		public event Action<IDocument, bool> ProjectDocumentContentsChanged;

		public void OpenProject(string filePath, bool isNewProject)
		{
			// Loading comes before closing, so if Load throws, the app already open is never
			// closed.
			var project = Projects.Project.Load(filePath);
			if (Project != null) CloseProject(false);
			Project = project;
			modelerSettingsManager.Settings.CurrentLanguageCodes.TryGetValue(project.FilePath, out var languageCode);
			project.Settings.LanguageSettings.ActiveLanguageCode = languageCode;
			project.StructureChanged += () => ProjectStructureChanged?.Invoke();
			project.DocumentContentsChanged += (document, onlyVisualChanges) => ProjectDocumentContentsChanged?.Invoke(document, onlyVisualChanges);
			ProjectOpened?.Invoke(project, isNewProject);
		}

		public void CloseProject(bool applicationIsClosing)
		{
			var project = Project;
			if (project == null) return;
			Project = null;
			ProjectClosed?.Invoke(project, applicationIsClosing);
		}
	}
}
