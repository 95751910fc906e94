using System;

namespace Zenranix.Modeler.Core.Gui
{
	/// <summary>The form that holds the docked panels.</summary>
	public interface IDockControlContainer
	{
	}

	/// <summary>Runs an action on the GUI thread.</summary>
	public interface IDispatcher
	{
		void Invoke(Action action);
	}
}
