using System;
using System.Threading.Tasks;
using Eto.Forms;
using Zenranix.Modeler.Utility.Progress;

namespace Zenranix.Modeler.UIFramework.Progress
{
	/// <summary>
	/// Runs work in the background while a modal window says what is being waited for.
	/// </summary>
	public static class ProgressUtil
	{
		/// <summary>Runs the action on a background thread, showing the message until it ends; what the action throws comes out as a <see cref="ProgressException"/>.</summary>
		public static void Do(string message, Action action)
		{
			Exception error = null;
			using (var dialog = new Dialog { Title = "Zenranix Studio Pro", Padding = 12, Resizable = false })
			{
				dialog.Content = new StackLayout { Spacing = 8, Items = { message, new ProgressBar { Indeterminate = true, Width = 300 } } };
				dialog.Shown += (sender, args) => Task.Run(() =>
				{
					try { action(); }
					catch (Exception e) { error = e; }
					Application.Instance.AsyncInvoke(dialog.Close);
				});
				dialog.ShowModal(Application.Instance.MainForm);
			}
			if (error != null) throw new ProgressException(error);
		}
	}
}
