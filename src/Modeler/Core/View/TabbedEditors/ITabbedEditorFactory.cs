using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.Core.View.TabbedEditors
{
	/// <summary>
	/// Makes the editor tab of the documents of its kind; null for others.
	/// </summary>
	public interface ITabbedEditorFactory
	{
		ITabbedEditor Create(IDocument document);
	}
}
