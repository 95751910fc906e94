/*
 * Builds the application's main form: the menu bar, a row of MxDock buttons, the dock area and the
 * status bar, stacked in a table. Init must run after construction; it builds the controls,
 * restores position, size and tool window layout from IMainWindowManager, and hooks events before
 * calling Show. Title, flash and full-screen requests from the view models are carried out on the
 * GUI thread through IGuiThreadExecutor. When the window closes it stores its bounds and layout
 * back into the manager, and closing is cancelled if the project isn't closed.
 */
using Eto.Drawing;
using Eto.Forms;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.AppStore;
using Zenranix.Modeler.Core.View.CrossPlatform.Dashboard;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Core.View.StatusBars;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Undo;
using Zenranix.Modeler.VersionControl.Status;

namespace Zenranix.Modeler.Core.View.MainWindow
{
	/// <summary>
	/// The main window: the menu bar, the MxDock buttons, the dock area and the status bar.
	/// </summary>
	public class MainWindow : Form
	{
		readonly IDockControlViewModel dockControlViewModel;
		readonly IMainWindowViewModel mainWindowViewModel;
		readonly IMainMenuFactory mainMenuFactory;
		readonly IWindowFlasher windowFlasher;
		readonly IStatusBarFactory statusBarFactory;
		readonly IMainWindowManager mainWindowManager;
		readonly IApplicationManager applicationManager;
		readonly IGuiThreadExecutor guiThreadExecutor;
		WindowState stateBeforeFullScreen;

		public MainWindow(IDockControlViewModel dockControlViewModel, IMainWindowViewModel mainWindowViewModel, IMainMenuFactory mainMenuFactory,
			IWindowFlasher windowFlasher, IStatusBarFactory statusBarFactory, IMainWindowManager mainWindowManager, IApplicationManager applicationManager,
			IGlobalTransactionManager globalTransactionManager, IProjectManager projectManager, IUpdaterFactory updaterFactory,
			IMergingDocumentsManager mergingDocumentsManager, IGuiThreadExecutor guiThreadExecutor, IDashboardManager dashboardManager, IAppStoreManager appStoreManager)
		{
			this.dockControlViewModel = dockControlViewModel;
			this.mainWindowViewModel = mainWindowViewModel;
			this.mainMenuFactory = mainMenuFactory;
			this.windowFlasher = windowFlasher;
			this.statusBarFactory = statusBarFactory;
			this.mainWindowManager = mainWindowManager;
			this.applicationManager = applicationManager;
			this.guiThreadExecutor = guiThreadExecutor;
			ID = "MainWindow";
		}

		public void Init()
		{
			Title = mainWindowViewModel.Title;
			Menu = mainMenuFactory.Create();
			// Only the dock row has ScaleHeight set, so it takes the height the button bar and
			// status bar leave over.
			Content = new TableLayout
			{
				Rows =
				{
					CreateDockButtons(),
					new TableRow(new DockContainer(dockControlViewModel)) { ScaleHeight = true },
					statusBarFactory.Create()
				}
			};

			// Bounds are applied before Show, so the window opens where it was last closed.
			Location = new Point(mainWindowManager.Left, mainWindowManager.Top);
			Size = new Size(mainWindowManager.Width, mainWindowManager.Height);
			if (mainWindowManager.IsMaximized) WindowState = WindowState.Maximized;
			// DockContainer was created above and is already listening to the dock view model, so
			// whatever layout this loads is drawn into the tab strips.
			mainWindowManager.LoadToolWindowsLayout();

			mainWindowViewModel.TitleChanged += () => guiThreadExecutor.ExecuteAsync(() => Title = mainWindowViewModel.Title);
			mainWindowManager.RequestFlashWindow += () => guiThreadExecutor.ExecuteAsync(() => windowFlasher.FlashWindow(this));
			mainWindowManager.FullScreenChanged += () => guiThreadExecutor.ExecuteAsync(ApplyFullScreen);
			GotFocus += (s, e) => mainWindowManager.RaiseActivated();
			// Once the window is on screen the stored size is applied again, and only then does
			// the application raise Started.
			Shown += (s, e) =>
			{
				Size = new Size(mainWindowManager.Width, mainWindowManager.Height);
				applicationManager.RaiseStarted();
			};
			Closing += (s, e) =>
			{
				// The bounds and layout are saved before the project is asked to close, so they
				// are stored even when the user cancels and the window stays open.
				SaveWindowState();
				e.Cancel = !ServiceLocator.Resolve<IProjectCloser>().CloseProject(true);
			};
			Closed += (s, e) => applicationManager.RaiseClosed();
			Show();
		}

		/// <summary>
		/// Makes one button per dock button view model, in the order GetDockButtons returns them;
		/// each button shows or hides whenever its view model raises PropertyChanged.
		/// </summary>
		Control CreateDockButtons()
		{
			var bar = new StackLayout { Orientation = Orientation.Horizontal, Spacing = 4, Padding = new Padding(4, 2), ID = "MxDock" };
			foreach (var button in mainWindowViewModel.GetDockButtons())
			{
				var control = new Button { Command = button.Command, Image = button.Icon, Text = button.ToolTip, ToolTip = button.ToolTip, Visible = button.IsVisible };
				button.PropertyChanged += (s, e) => guiThreadExecutor.ExecuteAsync(() => control.Visible = button.IsVisible);
				bar.Items.Add(control);
			}
			return bar;
		}

		void ApplyFullScreen()
		{
			// The window state is saved only on entering full screen, so leaving it puts back the
			// state from just before, for example Normal rather than Maximized.
			if (mainWindowManager.IsFullScreen) stateBeforeFullScreen = WindowState;
			WindowStyle = mainWindowManager.IsFullScreen ? WindowStyle.None : WindowStyle.Default;
			WindowState = mainWindowManager.IsFullScreen ? WindowState.Maximized : stateBeforeFullScreen;
		}

		void SaveWindowState()
		{
			mainWindowManager.IsMaximized = WindowState == WindowState.Maximized;
			// RestoreBounds is used so that a maximized window stores its normal position and
			// size, while IsMaximized records the maximized flag.
			var bounds = RestoreBounds;
			mainWindowManager.Left = bounds.X;
			mainWindowManager.Top = bounds.Y;
			mainWindowManager.Width = bounds.Width;
			mainWindowManager.Height = bounds.Height;
			mainWindowManager.SaveWindowCoordinates();
			mainWindowManager.SaveToolWindowsLayout();
		}
	}
}
