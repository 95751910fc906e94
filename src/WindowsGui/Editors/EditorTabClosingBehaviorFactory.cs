/*
 * Chooses how an editor tab behaves when it closes. A tab whose document is currently being merged
 * gets the merging behavior, built on the conflict resolver UI and the merging documents manager.
 * Every other tab gets the default behavior, which uses the save-changes dialog provider.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.View.Editors;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.VersionControl.Status;
using Zenranix.Modeler.VersionControl.Status.Conflicts;

namespace Zenranix.Modeler.WindowsGui.Editors
{
	[Service]
	internal class EditorTabClosingBehaviorFactory : IEditorTabClosingBehaviorFactory
	{
		private readonly IMergingDocumentsManager mergingDocumentsManager;
		private readonly IConflictResolverUI conflictResolverUI;
		private readonly ISaveChangesDialogProvider saveChangesDialogProvider;

		public EditorTabClosingBehaviorFactory(IMergingDocumentsManager mergingDocumentsManager,
			IConflictResolverUI conflictResolverUI, ISaveChangesDialogProvider saveChangesDialogProvider)
		{
			this.mergingDocumentsManager = mergingDocumentsManager;
			this.conflictResolverUI = conflictResolverUI;
			this.saveChangesDialogProvider = saveChangesDialogProvider;
		}

		public IEditorTabClosingBehavior Create(ITabbedEditor editorControl, out bool isForMergingDocument)
		{
			// The out flag hands the same merge check to the caller, so it always matches the type
			// of behavior returned.
			isForMergingDocument = mergingDocumentsManager.IsDocumentMerging(editorControl.Document.ID);
			return isForMergingDocument
				? new MergingDocumentEditorTabClosingBehavior(conflictResolverUI, mergingDocumentsManager)
				: (IEditorTabClosingBehavior)new DefaultEditorTabClosingBehavior(saveChangesDialogProvider);
		}
	}
}
