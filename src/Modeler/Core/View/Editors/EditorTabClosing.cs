/*
 * Decides what happens when an editor tab closes. One behavior asks to save or discard a modified
 * editor. Another asks the conflict resolver before closing a document that is being merged.
 * SaveChangesDialogProvider asks the save question for one editor, or for all modified editors but
 * one, and reports a cancel as false.
 */
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl.Status;
using Zenranix.Modeler.VersionControl.Status.Conflicts;

namespace Zenranix.Modeler.Core.View.Editors
{
	/// <summary>A modified editor asks to save or discard its changes.</summary>
	public class DefaultEditorTabClosingBehavior : IEditorTabClosingBehavior
	{
		readonly ISaveChangesDialogProvider saveChangesDialogProvider;

		public DefaultEditorTabClosingBehavior(ISaveChangesDialogProvider saveChangesDialogProvider)
		{
			this.saveChangesDialogProvider = saveChangesDialogProvider;
		}

		/// <summary>
		/// Applies only to editors with unsaved changes.
		/// </summary>
		public bool CanExecute(ITabbedEditor editor) => editor.IsModified;

		public bool Execute(ITabbedEditor editor) => saveChangesDialogProvider.SaveOrDiscard(editor);
	}

	/// <summary>The editor of a document being merged asks before it closes.</summary>
	public class MergingDocumentEditorTabClosingBehavior : IEditorTabClosingBehavior
	{
		readonly IConflictResolverUI conflictResolverUI;
		readonly IMergingDocumentsManager mergingDocumentsManager;

		public MergingDocumentEditorTabClosingBehavior(IConflictResolverUI conflictResolverUI, IMergingDocumentsManager mergingDocumentsManager)
		{
			this.conflictResolverUI = conflictResolverUI;
			this.mergingDocumentsManager = mergingDocumentsManager;
		}

		/// <summary>
		/// Applies when the editor's document ID is being merged.
		/// </summary>
		public bool CanExecute(ITabbedEditor editor) => mergingDocumentsManager.IsDocumentMerging(editor.Document.ID);

		public bool Execute(ITabbedEditor editor) => conflictResolverUI.ConfirmCloseMergingDocument(editor);
	}

	/// <summary>Asks whether changes of open editors are saved or discarded; false when the user cancels.</summary>
	public interface ISaveChangesDialogProvider
	{
		bool SaveOrDiscard(ITabbedEditor editor);
		bool SaveOrDiscardAllModifiedEditorsExcept(ITabbedEditor editorToKeep);
	}

	[Service]
	class SaveChangesDialogProvider : ISaveChangesDialogProvider
	{
		readonly IDialogs dialogs;
		readonly IProjectManager projectManager;
		readonly System.Lazy<ITabbedEditorManager> tabbedEditorManager;

		public SaveChangesDialogProvider(IDialogs dialogs, IProjectManager projectManager, System.Lazy<ITabbedEditorManager> tabbedEditorManager)
		{
			this.dialogs = dialogs;
			this.projectManager = projectManager;
			this.tabbedEditorManager = tabbedEditorManager;
		}

		public bool SaveOrDiscard(ITabbedEditor editor)
		{
			var undoManager = editor.Document.UndoManager;
			// An unmodified document closes without a question.
			if (!undoManager.IsModified) return true;
			var save = dialogs.AskYesNoCancel($"Do you want to save the changes to '{editor.Document.Name}'?");
			if (save == null) return false;
			// Yes saves only this document. No undoes step by step until the document is no longer
			// modified or nothing is left to undo, which drops the changes in memory.
			if (save == true) projectManager.Project.Save(new[] { editor.Document });
			else while (undoManager.IsModified && undoManager.CanUndo) undoManager.Undo();
			return true;
		}

		/// <summary>
		/// The editors are copied first. All stops at the first cancel, so later editors are not
		/// asked, while earlier ones have already been saved or discarded.
		/// </summary>
		public bool SaveOrDiscardAllModifiedEditorsExcept(ITabbedEditor editorToKeep) =>
			tabbedEditorManager.Value.GetAllModifiedEditors().Where(e => e != editorToKeep).ToList().All(SaveOrDiscard);
	}
}
