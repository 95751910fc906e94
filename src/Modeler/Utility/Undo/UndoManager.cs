using System;
using System.Collections.Generic;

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
				undoStack.Push(new Change { Description = description, Apply = apply, Revert = revert });
				redoStack.Clear();
			});
		}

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
		}
	}
}
