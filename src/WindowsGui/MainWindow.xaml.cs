/*
 * Hosts the WPF main window: a menu bar at the top, a status bar at the bottom and a dock
 * container filling the rest. The constructor validates its dependencies, builds the layout in a
 * fixed order and wires up the application manager's events. Those events cover window flashing,
 * close requests, startup notification and veto of closing. When the window closes, its geometry
 * is copied from the view model to the application manager and saved.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zenranix.Common;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsGui.TabbedWindows;
using DockContainer = Zenranix.Modeler.WindowsGui.TabbedWindows.DockContainer;

namespace Zenranix.Modeler.WindowsGui
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly IApplicationManager applicationManager;
        private readonly IWindowFlasher windowFlasher;
        private readonly IMainWindowViewModel mainWindowViewModel;
        private readonly IDockControlViewModel dockControlViewModel;
        private readonly IStatusBarControl statusBarControl;
        private readonly IMenuBarControl menuBarControl;
        /// <summary>
        /// Follows the Activated and Deactivated events so that flash requests can be ignored while
        /// the window has focus.
        /// </summary>
        private bool isActive;

        public MainWindow(
            [NotNull] IApplicationManager applicationManager,
            [NotNull] IWindowFlasher windowFlasher,
            [NotNull] IMainWindowViewModel mainWindowViewModel,
            [NotNull] IDevSettingsProvider devSettingsProvider,
            [NotNull] IDockControlViewModel dockControlViewModel,
            [NotNull] IStatusBarControl statusBarControl,
            [NotNull] IModelerGui modelerGui,
            [NotNull] IMenuBarControl menuBarControl,
            [NotNull] IGuiPluginManager guiPluginManager)
        {
            this.applicationManager = applicationManager ?? throw new ArgumentNullException(nameof(applicationManager));
            this.windowFlasher = windowFlasher ?? throw new ArgumentNullException(nameof(windowFlasher));
            this.mainWindowViewModel = mainWindowViewModel ?? throw new ArgumentNullException(nameof(mainWindowViewModel));
            // These four dependencies are checked but not stored; they are used only during
            // construction or not at all.
            if (devSettingsProvider == null) throw new ArgumentNullException(nameof(devSettingsProvider));
            this.dockControlViewModel = dockControlViewModel ?? throw new ArgumentNullException(nameof(dockControlViewModel));
            this.statusBarControl = statusBarControl ?? throw new ArgumentNullException(nameof(statusBarControl));
            if (modelerGui == null) throw new ArgumentNullException(nameof(modelerGui));
            this.menuBarControl = menuBarControl ?? throw new ArgumentNullException(nameof(menuBarControl));
            if (guiPluginManager == null) throw new ArgumentNullException(nameof(guiPluginManager));

            // Must run first, because AddControls fills the DockPanel element that the XAML
            // creates.
            InitializeComponent();
            dockControlViewModel.ResetLayout();
            // The menu bar is initialised before the plugins so that InitUI can add items to an
            // existing MenuStrip.
            menuBarControl.Init(null);
            guiPluginManager.Init();
            guiPluginManager.InitUI(menuBarControl.MenuStrip);
            AddControls();

            Activated += (s, e) => isActive = true;
            Deactivated += (s, e) => isActive = false;
            applicationManager.RequestFlashWindow += OnRequestFlashWindow;
            // A close request goes through Close, which raises Closing, where the application
            // manager can still cancel it.
            applicationManager.RequestClose += Close;
            // RaiseStarted fires once the window content has first rendered, not when construction
            // finishes.
            ContentRendered += (s, e) => applicationManager.RaiseStarted();
            // Closing is cancelled whenever OnMainWindowClosing returns false.
            Closing += (s, e) => e.Cancel = !applicationManager.OnMainWindowClosing();

            this.DataContext = mainWindowViewModel;
        }

        private void AddControls()
        {
            var menu = menuBarControl.GetElement();
            DockPanel.SetDock(menu, Dock.Top);
            DockPanel.Children.Add(menu);

            var statusBar = statusBarControl.GetElement();
            DockPanel.SetDock(statusBar, Dock.Bottom);
            DockPanel.Children.Add(statusBar);

            // Added last, after the docked top and bottom elements, so it takes the remaining
            // space under the DockPanel's default last-child fill.
            var dockContainer = new DockContainer(dockControlViewModel);
            DockPanel.Children.Add(dockContainer);
        }

        private void OnRequestFlashWindow()
        {
            if (!isActive)
            {
                // The flash is dispatched to the UI thread, so the request can come from another
                // thread; isActive is read on the calling thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    windowFlasher.FlashWindow(this);
                });
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // The view model's geometry is copied before SaveWindowCoordinates; maximized is
            // recorded as a flag alongside the last Left, Top, Width and Height values.
            applicationManager.Left = mainWindowViewModel.Left;
            applicationManager.Top = mainWindowViewModel.Top;
            applicationManager.Width = mainWindowViewModel.Width;
            applicationManager.Height = mainWindowViewModel.Height;
            applicationManager.IsMaximized = mainWindowViewModel.WindowState == WindowState.Maximized;
            applicationManager.SaveWindowCoordinates();
            base.OnClosed(e);
        }
    }
}
