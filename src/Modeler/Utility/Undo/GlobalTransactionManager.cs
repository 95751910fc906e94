namespace Zenranix.Modeler.Utility.Undo
{
	/// <summary>
	/// Groups changes to several documents into one undoable step.
	/// </summary>
	public interface IGlobalTransactionManager
	{
	}

	[Service]
	class GlobalTransactionManager : IGlobalTransactionManager
	{
	}
}
