/*
 * Builds the status bar: a label stretched across that shows the main window manager's status
 * text, and a 100-wide indeterminate progress bar shown only while it is busy.
 */
using Eto.Forms;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.StatusBars
{
	public interface IStatusBarFactory
	{
		Control Create();
	}

	/// <summary>
	/// The status bar: the main window manager's status text, and a busy indicator.
	/// </summary>
	[Service]
	class StatusBarFactory : IStatusBarFactory
	{
		readonly IMainWindowManager mainWindowManager;
		readonly IGuiThreadExecutor guiThreadExecutor;

		public StatusBarFactory(IMainWindowManager mainWindowManager, IGuiThreadExecutor guiThreadExecutor)
		{
			this.mainWindowManager = mainWindowManager;
			this.guiThreadExecutor = guiThreadExecutor;
		}

		public Control Create()
		{
			var text = new Label { ID = "StatusText" };
			var busy = new ProgressBar { Indeterminate = true, Width = 100 };
			void Update()
			{
				text.Text = mainWindowManager.StatusText ?? "";
				busy.Visible = mainWindowManager.IsBusy;
			}
			// Filled once now. Later changes come through StatusChanged and are run through the
			// GUI thread executor.
			Update();
			mainWindowManager.StatusChanged += () => guiThreadExecutor.ExecuteAsync(Update);
			return new TableLayout { Padding = new Eto.Drawing.Padding(6, 2), Rows = { new TableRow(new TableCell(text, true), busy) } };
		}
	}
}
