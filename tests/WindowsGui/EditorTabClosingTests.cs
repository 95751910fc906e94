/*
 * Tests closing behaviour for editor tabs. With the Home page modified through its undo manager,
 * the default closing behaviour can execute. Saving or discarding every modified editor except
 * Home's own leaves Home modified, while doing it for all editors clears the modified state.
 * Afterwards the default behaviour no longer applies, and the merging-document behaviour does not
 * apply to an ordinary page.
 */
using System;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Editors;
using Zenranix.Modeler.VersionControl.Status;
using Zenranix.Modeler.VersionControl.Status.Conflicts;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;

namespace Zenranix.Modeler.Tests.WindowsGui
{
	/// <summary>Closing editor tabs of the Windows program: which editors ask, and which are saved or discarded.</summary>
	public class EditorTabClosingTests : AppTest
	{
		[Fact]
		public void ModifiedEditorsAreDiscardedExceptTheKeptOneAndOnlyMergingDocumentsAskTheResolver()
		{
			OpenNewBlankApp();
			var home = (FormBase)Get<IProjectManager>().Project.GetModules().Single().GetDocuments().Single(d => d.Name == "Home");
			var editor = TestEnvironment.OnUi(() => Get<ITabbedEditorManager>().EditDocument(home));
			var widget = new WebUI.Forms.Widgets.Button { Name = "save" };
			home.UndoManager.Do("Add button", () => home.Widgets.Add(widget), () => home.Widgets.Remove(widget));
			var provider = new SaveChangesDialogProvider(new RecordingDialogs(), Get<IProjectManager>(), new Lazy<ITabbedEditorManager>(Get<ITabbedEditorManager>));
			var closing = new DefaultEditorTabClosingBehavior(provider);

			Assert.True(closing.CanExecute(editor));
			// Home's editor is the excluded one here, so its document stays modified.
			Assert.True(provider.SaveOrDiscardAllModifiedEditorsExcept(editor));
			Assert.True(home.UndoManager.IsModified);
			// Null excludes no editor, so Home's editor is handled too; this call runs on the UI
			// thread.
			Assert.True(TestEnvironment.OnUi(() => provider.SaveOrDiscardAllModifiedEditorsExcept(null)));
			Assert.False(home.UndoManager.IsModified);
			// With nothing modified, the default behaviour no longer offers to execute.
			Assert.False(closing.CanExecute(editor));
			Assert.False(new MergingDocumentEditorTabClosingBehavior(Get<IConflictResolverUI>(), Get<IMergingDocumentsManager>()).CanExecute(editor));
		}
	}
}
