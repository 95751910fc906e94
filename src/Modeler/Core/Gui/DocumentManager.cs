/*
 * Saves the open app's documents through the project's Save and chooses them by their undo
 * managers' modified flag. The active editor's document is saved alone. Saving all collects every
 * module document plus the app settings and keeps only the modified ones.
 */
using System.Linq;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.Gui
{
	public interface IDocumentManager
	{
		void SaveActiveDocument();
		void SaveAllDocuments();
		bool IsActiveDocumentModified();
		bool IsAnyDocumentModified();
		/// <summary>The document of the active editor, or null.</summary>
		IDocument GetActiveDocument();
	}

	/// <summary>
	/// Saves the open app's documents: the one of the active editor, or every modified one.
	/// </summary>
	[Service]
	class DocumentManager : IDocumentManager
	{
		readonly IProjectManager projectManager;
		readonly ITabbedEditorManager tabbedEditorManager;

		public DocumentManager(IProjectManager projectManager, ITabbedEditorManager tabbedEditorManager)
		{
			this.projectManager = projectManager;
			this.tabbedEditorManager = tabbedEditorManager;
		}

		public void SaveActiveDocument()
		{
			// Nothing happens unless the active document is modified, and only that one document
			// is passed, so other modified documents stay unsaved.
			if (IsActiveDocumentModified()) projectManager.Project.Save(new[] { tabbedEditorManager.ActiveEditor.Document });
		}

		public void SaveAllDocuments()
		{
			if (IsAnyDocumentModified()) projectManager.Project.Save(ModifiedDocuments().ToList());
		}

		public IDocument GetActiveDocument() => tabbedEditorManager.ActiveEditor?.Document;

		public bool IsActiveDocumentModified() => tabbedEditorManager.ActiveEditor?.Document.UndoManager.IsModified == true;

		public bool IsAnyDocumentModified() => ModifiedDocuments().Any();

		/// <summary>
		/// With no open app the ?. chain makes the whole expression null and the ?? gives an empty
		/// sequence, so IsAnyDocumentModified returns false and SaveAllDocuments does nothing.
		/// </summary>
		System.Collections.Generic.IEnumerable<IDocument> ModifiedDocuments() =>
			projectManager.Project?.GetModules().SelectMany(m => m.GetDocuments()).Append(projectManager.Project.Settings).Where(d => d.UndoManager.IsModified) ?? Enumerable.Empty<IDocument>();
	}
}
