using System;
using Zenranix.Modeler.Core.Gui;

namespace Zenranix.Modeler.EditActions
{
	public enum EditAction
	{
		Undo,
		Redo,
		Cut,
		Copy,
		Paste,
		Delete
	}

	/// <summary>
	/// A control that performs the Edit menu's actions.
	/// </summary>
	public interface IEditActionHandler : ISelectedObjectProvider
	{
		bool CanHandleEditAction(EditAction action);
		void HandleEditAction(EditAction action);
		string GetUndoDescription();
		string GetRedoDescription();
	}
}
