using System;
using Eto.Forms;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.Gui
{
	public interface IGuiThreadExecutor
	{
		void Execute(Action action);
		void ExecuteAsync(Action action);
	}

	/// <summary>
	/// Runs actions on the Eto UI thread; without a running application (tests) it runs them at once.
	/// </summary>
	[Service]
	class GuiThreadExecutor : IGuiThreadExecutor
	{
		public void Execute(Action action)
		{
			if (Application.Instance == null) action();
			else Application.Instance.Invoke(action);
		}

		public void ExecuteAsync(Action action)
		{
			if (Application.Instance == null) action();
			else Application.Instance.AsyncInvoke(action);
		}
	}
}
