/*
 * Starts the desktop application. It registers a logging renderer, creates the Eto application,
 * installs platform exception handling, styles and automation ids, then runs the message loop on a
 * splash screen. Once the splash screen is shown, a background task builds the dependency
 * container, platform handlers, modeler core and main window factory; after the await, the main
 * window is created and the splash screen is closed. Closing unhooks the splash screen's handlers
 * and disposes it asynchronously. Any start-up failure goes to the exception handler and quits the
 * application.
 */
using Eto;
using Eto.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.InfoWindow;
using Zenranix.Modeler.ExceptionHandling;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MainWindow.Logging;
using Zenranix.Modeler.Plugins;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.UIFramework.Windows;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.DIContainer;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Logging;
using Zenranix.Modeler.Utility.Undo;
using NLog.LayoutRenderers;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Application = Eto.Forms.Application;

namespace Zenranix.Modeler.MainWindow
{
    static class Program
    {
        static ILogger logger;
        static Application application;
        static MainWindowAssemblySource mainWindowAssemblySource;
        static readonly Stopwatch stopWatch = new Stopwatch();
        static Form splashScreen;

        private static ILogger Logger
        {
            get
            {
                // Fetched on first access and cached in the field.
                logger = logger ?? LogManager.GetCurrentClassLogger();
                return logger;
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Registered before the first log call, so layouts using modeler-version can render
            // from the start.
            RegisterLoggingExtensions();
            LoggerUtil.Info(Logger, $"Starting Zenranix Studio Pro {ModelerVersion.GetVersionText()}.");
            // Measures start-up time until the main window is shown.
            stopWatch.Start();
            application = new Application();
            InitExceptionHandling();
            // Must precede InitStyling and the container setup, which both read
            // mainWindowAssemblySource.
            InitAssemblySource();
            InitStyling();
            InitAutomationFramework();
            splashScreen = InfoWindowProvider.Create(new SplashScreenViewModel());
            // Starting from Shown keeps the splash screen visible while the background work runs.
            splashScreen.Shown += InitApplicationAsync;
            splashScreen.Closed += DisposeSplashScreen;
            application.Run(splashScreen);
            LoggerUtil.Info(Logger, $"Stopped Zenranix Studio Pro {ModelerVersion.GetVersionText()}.");

        }

        private static void RegisterLoggingExtensions()
        {
            LayoutRenderer.Register<ModelerVersionLayoutRenderer>("modeler-version");
        }

        private static void InitExceptionHandling()
        {
            var platform = Eto.Platform.Detect;

            // Handlers are registered before PlatformExceptionHandler is constructed below.
            // Windows and macOS each get their own handler, and other platforms get none here.
            if (Eto.EtoEnvironment.Platform.IsWindows)
            {
                platform.Add<PlatformExceptionHandler.IHandler>(() => new Core.View.Windows.ExceptionHandling.PlatformExceptionHandler());
            }
            else if (Eto.EtoEnvironment.Platform.IsMac)
            {
                platform.Add<PlatformExceptionHandler.IHandler>(() => new Core.View.MacOS.ExceptionHandling.PlatformExceptionHandler());
            }

            new PlatformExceptionHandler().Init();

            application.UnhandledException += (s, e) =>
            {
                // A handled exception lets the application keep running. Anything else quits it.
                var exceptionHandled = ExceptionHandler.HandleUnhandledException(e.ExceptionObject as Exception);
                if (exceptionHandled)
                {
                    return;
                }

                // Exception cannot be handled, so application has no option but to close. This is what an unhandled exception normally does in a .NET application.
                application.Quit();
            };
        }

        internal static void InitAssemblySource()
        {
            mainWindowAssemblySource = new MainWindowAssemblySource();
        }

        private static void InitStyling()
        {
            // Only under GTK are tab controls styled "ToolWindows" made scrollable.
            if (application.Platform.IsGtk)
                Eto.Style.Add<Eto.GtkSharp.Forms.Controls.TabControlHandler>("ToolWindows", handler => handler.Control.Scrollable = true);
            // Only abstract classes that are not generic definitions and carry
            // StylesInitializerAttribute qualify.
            Type[] stylesInitializerTypes = mainWindowAssemblySource.AllAssemblyTypes
                .Where(type => type.IsClass && type.IsAbstract && !type.IsGenericTypeDefinition && type.HasAttribute<StylesInitializerAttribute>(false))
                .ToArray();
            foreach (Type stylesInitializerType in stylesInitializerTypes)
            {
                StylesInitializerAttribute.Initialize(stylesInitializerType);
            }
        }

        private static void InitAutomationFramework()
        {
            if (EtoEnvironment.Platform.IsWindows)
            {
                AutomationIdProvider.Init();
            }
        }

        private static async void InitApplicationAsync(object sender, EventArgs eventArgs)
        {
            // Container, platform handlers and core are set up off the UI thread. This order
            // matters, because the handlers and the core resolve services from the container.
            var mainWindowFactoryTask = Task.Run(() =>
            {
                IContainer container = InitContainer();
                InitPlatformHandlers(container);
                InitModelerCore(container);

                return CreateMainWindowFactory(container);
            });

            try
            {
                // Exceptions from the task are rethrown by this await inside the try, so container
                // or core failures also reach the catch.
                ShowMainWindow(await mainWindowFactoryTask);
                stopWatch.Stop();
                LoggerUtil.Debug(Logger, $"Startup time was: {stopWatch.ElapsedMilliseconds} milliseconds.");
                LoggerUtil.Info(Logger, "Zenranix Studio Pro has successfully started.");
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleUnhandledException(e);
                application.Quit();
            }
        }

        private static void InitPlatformHandlers(IContainer container)
        {
            // Every class carrying PlatformHandlerAttribute has its attribute's Initialize called
            // with the type and the container.
            Type[] platformHandlerTypes = mainWindowAssemblySource.AllAssemblyTypes.Where(type => type.IsClass && type.HasAttribute<PlatformHandlerAttribute>(false)).ToArray();
            foreach (Type platformHandlerType in platformHandlerTypes)
            {
                platformHandlerType.GetCustomAttribute<PlatformHandlerAttribute>().Initialize(platformHandlerType, container);
            }
        }

        internal static IContainer InitContainer()
        {
            var containerFactory = new ContainerFactory(new AssemblyTypesProvider(mainWindowAssemblySource));
            IContainer container = containerFactory.CreateContainer();
            // Global service lookups go through ServiceLocator and work only from this point.
            ServiceLocator.Initialize(container);

            return container;
        }

        internal static void InitModelerCore(IContainer container)
        {
            ModelerCore.Create(
                container.Resolve<IProjectManager>(), 
                container.Resolve<IFileSystem>(), 
                container.Resolve<IPluginManager>(), 
                container.ResolveAll<IStorageTypeConvertersProvider>(), 
                container.Resolve<IGlobalTransactionManager>());
            // Set after Create because HasGui is read from the instance Create makes.
            ModelerCore.Instance.HasGui = true;
        }

        internal static IMainWindowFactory CreateMainWindowFactory(IContainer container)
        {
            return container.Resolve<IMainWindowFactory>();
        }

        private static void ShowMainWindow(IMainWindowFactory mainWindowFactory)
        {
            Core.View.MainWindow.MainWindow mainWindow = mainWindowFactory.Create();
            // MainForm is assigned before Init, and the splash screen is closed last.
            application.MainForm = mainWindow;
            mainWindow.Init();
            // The null-conditional guards against DisposeSplashScreen having already set the field
            // to null.
            splashScreen?.Close();
        }

        private static void DisposeSplashScreen(object sender, EventArgs eventArgs)
        {
            // Unhooking both handlers lets the splash screen be released once disposed.
            splashScreen.Shown -= InitApplicationAsync;
            splashScreen.Closed -= DisposeSplashScreen;
            // GTK still uses the window after Closed, so it is disposed once that is done.
            application.AsyncInvoke(splashScreen.Dispose);
            // Cleared so later code sees no splash screen.
            splashScreen = null;
        }
    }
}
