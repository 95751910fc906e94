/*
 * Creates updaters that record document changes as apply and revert pairs and play them back on
 * Commit, inside one global transaction under the given description.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Undo;

namespace Zenranix.Modeler.Operations
{
	/// <summary>
	/// Makes the updaters that change many documents of an app at once.
	/// </summary>
	public interface IUpdaterFactory
	{
		IUpdater Create(string description);
	}

	/// <summary>
	/// Collects changes of documents and applies them as one undo step per document.
	/// </summary>
	public interface IUpdater
	{
		void Change(IDocument document, Action apply, Action revert);
		void Commit();
	}

	[Service]
	class UpdaterFactory : IUpdaterFactory
	{
		readonly IGlobalTransactionManager globalTransactionManager;

		public UpdaterFactory(IGlobalTransactionManager globalTransactionManager)
		{
			this.globalTransactionManager = globalTransactionManager;
		}

		public IUpdater Create(string description) => new Updater(globalTransactionManager, description);

		class Updater : IUpdater
		{
			readonly IGlobalTransactionManager globalTransactionManager;
			readonly string description;
			readonly List<(IDocument document, Action apply, Action revert)> changes = new List<(IDocument, Action, Action)>();

			public Updater(IGlobalTransactionManager globalTransactionManager, string description)
			{
				this.globalTransactionManager = globalTransactionManager;
				this.description = description;
			}

			/// <summary>
			/// Only records the change; nothing runs until Commit, and a document given twice gets
			/// two entries.
			/// </summary>
			public void Change(IDocument document, Action apply, Action revert) => changes.Add((document, apply, revert));

			public void Commit()
			{
				// With nothing recorded, no global transaction is opened.
				if (changes.Count == 0) return;
				globalTransactionManager.Do(description, () =>
				{
					// Changes run in the order they were recorded, each through its own document's
					// undo manager under the same description.
					foreach (var (document, apply, revert) in changes)
						document.UndoManager.Do(description, apply, revert);
				});
				// Clearing afterwards makes a second Commit do nothing unless new changes are
				// recorded.
				changes.Clear();
			}
		}
	}
}
