using System;

namespace Zenranix.Modeler.Utility.Undo
{
	/// <summary>
	/// Runs a change that spans several documents; each document's part of it is undone as one step named after the change.
	/// </summary>
	public interface IGlobalTransactionManager
	{
		void Do(string description, Action action);
	}

	[Service]
	class GlobalTransactionManager : IGlobalTransactionManager
	{
		public void Do(string description, Action action)
		{
			UndoManager.CurrentTransaction = new Transaction(description);
			try
			{
				action();
			}
			finally
			{
				UndoManager.CurrentTransaction = null;
			}
		}

		class Transaction
		{
			readonly string description;

			public Transaction(string description)
			{
				this.description = description;
			}

			public override string ToString() => description;
		}
	}
}
