using Zenranix.Modeler.Common;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.VersionControl.Status.Conflicts
{
	public interface IConflictResolverUI
	{
		/// <summary>Asks whether the editor of a document that is being merged may close; false keeps it open.</summary>
		bool ConfirmCloseMergingDocument(ITabbedEditor editor);
	}

	[Service]
	class ConflictResolverUI : IConflictResolverUI
	{
		readonly IDialogs dialogs;

		public ConflictResolverUI(IDialogs dialogs)
		{
			this.dialogs = dialogs;
		}

		public bool ConfirmCloseMergingDocument(ITabbedEditor editor) =>
			dialogs.AskWarning($"'{editor.Document.Name}' is being merged. Close it before the merge is resolved?");
	}
}
