/*
 * Closes the open app in a fixed order: ask about unsaved changes, store which editors are open,
 * close every editor without further questions, then close the project.
 */
using System.Linq;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core
{
	public interface IProjectCloser
	{
		/// <summary>Closes the open app, asking to save modified documents; false when the user cancels.</summary>
		bool CloseProject(bool applicationIsClosing);
	}

	[Service]
	class ProjectCloser : IProjectCloser
	{
		readonly IProjectManager projectManager;
		readonly ITabbedEditorManager tabbedEditorManager;
		readonly IDocumentManager documentManager;
		readonly IDialogs dialogs;

		public ProjectCloser(IProjectManager projectManager, ITabbedEditorManager tabbedEditorManager, IDocumentManager documentManager, IDialogs dialogs)
		{
			this.projectManager = projectManager;
			this.tabbedEditorManager = tabbedEditorManager;
			this.documentManager = documentManager;
			this.dialogs = dialogs;
		}

		public bool CloseProject(bool applicationIsClosing)
		{
			var project = projectManager.Project;
			if (project == null) return true;
			if (documentManager.IsAnyDocumentModified())
			{
				var save = dialogs.AskYesNoCancel("Do you want to save the changes to the app?");
				// Cancel returns false before anything is closed; No closes the app with its
				// changes unsaved.
				if (save == null) return false;
				if (save == true) documentManager.SaveAllDocuments();
			}
			// Stored before the editors close, while the editor manager still holds them.
			tabbedEditorManager.SaveOpenEditors(project);
			// The editors are copied before closing starts; UnsafeCloseEditor is used because the
			// save question was already asked.
			foreach (var editor in tabbedEditorManager.GetAllEditors().ToList()) tabbedEditorManager.UnsafeCloseEditor(editor);
			projectManager.CloseProject(applicationIsClosing);
			return true;
		}
	}
}
