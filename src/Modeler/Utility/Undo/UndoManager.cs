using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zenranix.Modeler.Utility.Undo
{
	/// <summary>
	/// The undoable changes of one document; it is modified while its changes differ from the saved state.
	/// </summary>
	public class UndoManager
	{
		readonly Stack<Change> undoStack = new Stack<Change>();
		readonly Stack<Change> redoStack = new Stack<Change>();
		Change savedChange;

		/// <summary>The description of the global transaction that runs, if any: its changes are one step per document, named after it.</summary>
		internal static object CurrentTransaction { get; set; }

		public event Action IsModifiedChanged;
		public event Action Changed;

		public bool IsModified => (undoStack.Count == 0 ? null : undoStack.Peek()) != savedChange;
		public bool CanUndo => undoStack.Count > 0;
		public bool CanRedo => redoStack.Count > 0;
		public string UndoDescription => CanUndo ? undoStack.Peek().Description : "";
		public string RedoDescription => CanRedo ? redoStack.Peek().Description : "";

		public void Do(string description, Action apply, Action revert)
		{
			Update(() =>
			{
				apply();
				var last = undoStack.Count == 0 ? null : undoStack.Peek();
				if (CurrentTransaction != null && last?.Transaction == CurrentTransaction && last != savedChange)
				{
					var (previousApply, previousRevert) = (last.Apply, last.Revert);
					last.Apply = () => { previousApply(); apply(); };
					last.Revert = () => { revert(); previousRevert(); };
				}
				else
					undoStack.Push(new Change { Description = CurrentTransaction?.ToString() ?? description, Apply = apply, Revert = revert, Transaction = CurrentTransaction });
				redoStack.Clear();
			});
		}

		/// <summary>Makes what the action changes in the document one undoable change, by the document's state before and after it.</summary>
		public static void Do(Core.IDocument document, string description, Action action)
		{
			var before = JsonConvert.SerializeObject(document, snapshotSettings);
			action();
			var after = JsonConvert.SerializeObject(document, snapshotSettings);
			if (before != after)
				document.UndoManager.Do(description, () => JsonConvert.PopulateObject(after, document, snapshotSettings), () => JsonConvert.PopulateObject(before, document, snapshotSettings));
		}

		static readonly JsonSerializerSettings snapshotSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, ObjectCreationHandling = ObjectCreationHandling.Replace };

		public void Undo()
		{
			if (CanUndo) Update(() =>
			{
				var change = undoStack.Pop();
				change.Revert();
				redoStack.Push(change);
			});
		}

		public void Redo()
		{
			if (CanRedo) Update(() =>
			{
				var change = redoStack.Pop();
				change.Apply();
				undoStack.Push(change);
			});
		}

		public void MarkSaved() => Update(() => savedChange = undoStack.Count == 0 ? null : undoStack.Peek());

		void Update(Action action)
		{
			var wasModified = IsModified;
			action();
			Changed?.Invoke();
			if (wasModified != IsModified) IsModifiedChanged?.Invoke();
		}

		class Change
		{
			public string Description;
			public Action Apply;
			public Action Revert;
			public object Transaction;
		}
	}
}
