namespace Zenranix.Modeler.Common
{
	/// <summary>What closing an editor tab does first; Execute returning false keeps the tab open.</summary>
	public interface IEditorTabClosingBehavior
	{
		bool CanExecute(ITabbedEditor editor);
		bool Execute(ITabbedEditor editor);
	}
}
