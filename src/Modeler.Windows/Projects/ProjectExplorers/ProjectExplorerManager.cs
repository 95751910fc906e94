/*
 * Keeps the App Explorer in step with the editor tabs. After InitLegacy, each change of active
 * editor selects that editor's document in the shared App Explorer view model, but only while the
 * KeepActiveDocumentSelected setting is on.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Projects.ProjectExplorers
{
	public interface IProjectExplorerManager
	{
		/// <summary>Lets the main form's older App Explorer panel keep the active editor's document selected, when the settings ask for it.</summary>
		void InitLegacy(ProjectExplorerControl projectExplorerControl);

		/// <summary>Selects the document in the App Explorer.</summary>
		void SetActiveDocument(IDocument document);
	}

	[Service]
	class ProjectExplorerManager : IProjectExplorerManager
	{
		readonly ProjectExplorerProvider projectExplorerProvider;
		readonly ITabbedEditorManager tabbedEditorManager;
		readonly IModelerSettingsManager modelerSettingsManager;

		public ProjectExplorerManager(ProjectExplorerProvider projectExplorerProvider, ITabbedEditorManager tabbedEditorManager, IModelerSettingsManager modelerSettingsManager)
		{
			this.projectExplorerProvider = projectExplorerProvider;
			this.tabbedEditorManager = tabbedEditorManager;
			this.modelerSettingsManager = modelerSettingsManager;
		}

		/// <summary>
		/// Each call adds another subscription, so calling this twice selects the document twice
		/// per editor change.
		/// </summary>
		public void InitLegacy(ProjectExplorerControl projectExplorerControl)
		{
			tabbedEditorManager.ActiveEditorChanged += editor =>
			{
				// The setting is read at every change, so turning it on or off takes effect at
				// once. With no active editor the document passed is null.
				if (modelerSettingsManager.Settings.KeepActiveDocumentSelected) SetActiveDocument(editor?.Document);
			};
		}

		/// <summary>
		/// The cast requires the provider's content view model to be a ProjectExplorerViewModel.
		/// Any other type throws InvalidCastException.
		/// </summary>
		public void SetActiveDocument(IDocument document) => ((ProjectExplorerViewModel)projectExplorerProvider.ContentViewModel).SelectDocument(document);
	}
}
