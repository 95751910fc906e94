/*
 * Receives the fourteen services the main window needs through its constructor and stores them, so
 * that Create can pass them in the same order to the MainWindow constructor. Each Create call
 * builds a new MainWindow. All windows share the service instances held here, and no window work
 * happens before Create is called.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.AppStore;
using Zenranix.Modeler.Core.View.CrossPlatform.Dashboard;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Core.View.StatusBars;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Undo;
using Zenranix.Modeler.VersionControl.Status;

namespace Zenranix.Modeler.MainWindow
{
    [Service]
    class MainWindowFactory : IMainWindowFactory
    {
        /// <summary>
        /// Each field matches one MainWindow constructor parameter and is read only in Create.
        /// </summary>
        private readonly IDockControlViewModel dockControlViewModel;
        private readonly IMainWindowViewModel mainWindowViewModel;
        private readonly IMainMenuFactory mainMenuFactory;
        private readonly IWindowFlasher windowFlasher;
        private readonly IStatusBarFactory statusBarFactory;
        private readonly IMainWindowManager mainWindowManager;
        private readonly IApplicationManager applicationManager;
        private readonly IGlobalTransactionManager globalTransactionManager;
        private readonly IProjectManager projectManager;
        private readonly IUpdaterFactory updaterFactory;
        private readonly IMergingDocumentsManager mergingDocumentsManager;
        private readonly IGuiThreadExecutor guiThreadExecutor;
        private readonly IDashboardManager dashboardManager;
        private readonly IAppStoreManager appStoreManager;

        /// <summary>
        /// Only stores its arguments. Adding a dependency to MainWindow means adding a parameter
        /// and field here and passing it in Create.
        /// </summary>
        public MainWindowFactory(IDockControlViewModel dockControlViewModel,
            IMainWindowViewModel mainWindowViewModel,
            IMainMenuFactory mainMenuFactory,
            IWindowFlasher windowFlasher,
            IStatusBarFactory statusBarFactory,
            IMainWindowManager mainWindowManager,
            IApplicationManager applicationManager,
            IGlobalTransactionManager globalTransactionManager,
            IProjectManager projectManager,
            IUpdaterFactory updaterFactory,
            IMergingDocumentsManager mergingDocumentsManager,
            IGuiThreadExecutor guiThreadExecutor,
            IDashboardManager dashboardManager,
            IAppStoreManager appStoreManager)  
        {
            this.dockControlViewModel = dockControlViewModel;
            this.mainWindowViewModel = mainWindowViewModel;
            this.mainMenuFactory = mainMenuFactory;
            this.windowFlasher = windowFlasher;
            this.statusBarFactory = statusBarFactory;
            this.mainWindowManager = mainWindowManager;
            this.applicationManager = applicationManager;
            this.globalTransactionManager = globalTransactionManager;
            this.projectManager = projectManager;
            this.updaterFactory = updaterFactory;
            this.mergingDocumentsManager = mergingDocumentsManager;
            this.guiThreadExecutor = guiThreadExecutor;
            this.dashboardManager = dashboardManager;
            this.appStoreManager = appStoreManager;
        }

        /// <summary>
        /// Program calls this once, sets the result as the application's main form and calls Init
        /// on it before closing the splash screen.
        /// </summary>
        public Core.View.MainWindow.MainWindow Create()
        {
            return new Core.View.MainWindow.MainWindow(dockControlViewModel, mainWindowViewModel, mainMenuFactory, windowFlasher, statusBarFactory, mainWindowManager, applicationManager, globalTransactionManager, projectManager, updaterFactory, mergingDocumentsManager, guiThreadExecutor, dashboardManager, appStoreManager);
        }
    }
}
