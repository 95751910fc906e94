/*
 * Starts the desktop GUI. A WPF Application hosts startup, but the main window is a WinForms form
 * that runs in the WinForms message loop. OnStartup runs fixed steps in order: logging, Eto
 * handler registration, styling, automation ids, WPF settings, WinForms setup, and finally main
 * form creation from the DI container while a splash screen shows. When the WinForms loop ends, or
 * the main form can't be built, the WPF application is shut down explicitly. Unhandled exceptions
 * from both UI stacks go to ExceptionHandler.
 */
using Zenranix.Modeler.Controls.Buttons.HyperlinkLabel;
using Zenranix.Modeler.Controls.Buttons.SplitButton;
using Zenranix.Modeler.Controls.Buttons.TemplateButton;
using Zenranix.Modeler.Controls.Containers.FlatExpander;
using Zenranix.Modeler.Controls.Containers.WrapPanel;
using Zenranix.Modeler.Controls.DropDowns.DataHubServiceDropDown;
using Zenranix.Modeler.Controls.DropDowns.FlatDropDown;
using Zenranix.Modeler.Controls.Menus.Menu;
using Zenranix.Modeler.Controls.Menus.ToggleMenuItem;
using Zenranix.Modeler.Controls.Tree.CustomTreeColumnPanel;
using Zenranix.Modeler.Controls.Tree.DefaultTreeColumn;
using Zenranix.Modeler.Controls.Tree.SelectableTreeColumnPanel;
using Zenranix.Modeler.Controls.Tree.TreeControlBase;
using Zenranix.Modeler.Controls.Windows.Buttons;
using Zenranix.Modeler.Controls.Windows.Containers;
using Zenranix.Modeler.Controls.Windows.DropDowns;
using Zenranix.Modeler.Controls.Windows.Grids;
using Zenranix.Modeler.Controls.Windows.Tree;
using Zenranix.Modeler.Core.View;
using Zenranix.Modeler.Core.View.InfoWindow;
using Zenranix.Modeler.Core.View.Windows;
using Zenranix.Modeler.ExceptionHandling;
using Zenranix.Modeler.Integration.View.Windows;
using Zenranix.Modeler.Integration.View.Windows.DataHub;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.Theming.Windows;
using Zenranix.Modeler.UIFramework.Windows;
using Zenranix.Modeler.UserManagement.Views;
using Zenranix.Modeler.UserManagement.Windows.SignIn;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.DIContainer;
using Zenranix.Modeler.Utility.Logging;
using Zenranix.Modeler.WindowsGui;
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Zenranix.Modeler.WindowsGui;
public partial class App : Application
{
    #region Constants and Private Fields

    /// <summary>
    /// Set by InitLogger at the start of OnStartup and read by every later log call, including
    /// OnExit.
    /// </summary>
    private static ILogger logger;

    /// <summary>
    /// Holds the splash screen only between ShowSplashScreen and HideSplashScreen; it is null at
    /// all other times.
    /// </summary>
    private Eto.Forms.Form splashScreen;

    #endregion Constants and Private Fields

    #region Protected methods

    /// <summary>
    /// Each step relies on the ones before it, so the order matters. Eto handlers must be
    /// registered and styles loaded before CreateMainForm builds any control. The call blocks in
    /// the WinForms message loop until the main form closes.
    /// </summary>
    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        // The logger comes first so that later steps can log, including failures reported during
        // startup.
        InitLogger();
        LoggerUtil.Info(logger, "Starting Zenranix Studio Pro " + Zenranix.Modeler.Main.ModelerVersion.GetVersionText() + ".");
        InitEtoForms();
        InitStyling();
        InitAutomationFramework();
        InitApplication();
        InitWindowsForms();
        // CreateMainForm reports its own failures and returns null, so on a failed start the
        // message loop is skipped and shutdown follows at once.
        var mainForm = CreateMainForm();
        if (mainForm != null)
        {
            LoggerUtil.Info(logger, "Zenranix Studio Pro has successfully started.");
            System.Windows.Forms.Application.Run(mainForm);
        }

        // This shutdown is required because InitApplication sets ShutdownMode to
        // OnExplicitShutdown; without it the WPF application would keep running after the main
        // form closes.
        Current.Shutdown();
    }

    private static void InitLogger()
    {
        // Items from this assembly are registered with NLog before any logger is created, so a
        // logging configuration can name them.
        NLog.Config.ConfigurationItemFactory.Default.RegisterItemsFromAssembly(Assembly.GetExecutingAssembly());

        logger = LogManager.GetCurrentClassLogger();
    }

    protected override void OnExit(ExitEventArgs e)
    {
        LoggerUtil.Info(logger, "Stopped Zenranix Studio Pro " + Zenranix.Modeler.Main.ModelerVersion.GetVersionText() + ".");
        base.OnExit(e);
    }

    #endregion Protected methods

    #region Private methods

    private static void InitApplication()
    {
        // The resolve handler is registered before the container is built, since the container
        // loads types from assemblies.
        AssemblyResolver.RegisterAssemblyResolveHandler();
        Current.DispatcherUnhandledException += HandleWpfException;
        // The UI thread gets a fixed culture, so formatting and parsing don't depend on the
        // machine's regional settings.
        Current.Dispatcher.Thread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
        Current.Dispatcher.Thread.CurrentUICulture = CultureInfo.CreateSpecificCulture("en-US");
        // Closing WPF windows such as the splash screen or dialogs therefore never ends the
        // application; only the Shutdown call in OnStartup does.
        Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
    }

    private static void InitWindowsForms()
    {
        System.Windows.Forms.Application.EnableVisualStyles();
        // WinForms thread exceptions go to the same handler as WPF dispatcher exceptions.
        System.Windows.Forms.Application.ThreadException += HandleWindowsFormsException;
        // The grid colours come from the shared colour table before any grid or runtime control is
        // built.
        Zenranix.Modeler.Utility.Grids.Grid.InitColors(CustomProfessionalColors.Instance);
        Zenranix.Modeler.M2EEGui.M2EERuntimeControl.InitColors(CustomProfessionalColors.Instance);
    }

    /// <summary>
    /// Shows the splash screen and resolves IMainForm from a new container. The result is cast to a
    /// WinForms Form and handed to both dialog helpers as their owner. Any exception, including a
    /// failed cast, goes to ExceptionHandler and null is returned. The finally block hides the
    /// splash screen on both paths.
    /// </summary>
    private System.Windows.Forms.Form CreateMainForm()
    {
        try
        {
            TD.SandDock.SandDockManager.ActivateProduct(
                "YOUR_SANDDOCK_LICENSE_KEY");
            ShowSplashScreen();
            var mainForm = (System.Windows.Forms.Form)CreateContainer().Resolve<IMainForm>();
            Zenranix.Modeler.UIFramework.Dialogs.Init(mainForm);
            WpfDialogUtils.Init(mainForm);
            return mainForm;
        }
        catch (Exception e)
        {
            ExceptionHandler.HandleUnhandledException(e);
        }
        finally
        {
            // The splash screen is hidden whether startup succeeded or threw.
            HideSplashScreen();
        }
        return null;
    }

    private void ShowSplashScreen()
    {
        splashScreen = LegacySplashScreenProvider.Show(new SplashScreenViewModel());
    }

    private void HideSplashScreen()
    {
        // The null checks cover a failure inside ShowSplashScreen, which leaves the field null.
        splashScreen?.Close();
        splashScreen?.Dispose();
        // Clearing the field makes a second hide a no-op.
        splashScreen = null;
    }

    /// <summary>
    /// Builds the container from the types of the default assembly source. It then hands the
    /// container to ServiceLocator before the core singleton is created from resolved services. The
    /// core is marked as running with a GUI.
    /// </summary>
    private static IContainer CreateContainer()
    {
        var container = new ContainerFactory(
            new AssemblyTypesProvider(
                new DefaultAssemblySource()
            )
        ).CreateContainer();
        ServiceLocator.Initialize(container);
        Core.ModelerCore.Create(container.Resolve<Core.IProjectManager>(), container.Resolve<IFileSystem>(), container.Resolve<Plugins.IPluginManager>(),
            container.ResolveAll<Core.IStorageTypeConvertersProvider>(), container.Resolve<Utility.Undo.IGlobalTransactionManager>());
        Core.ModelerCore.Instance.HasGui = true;
        return container;
    }

    private static void InitEtoForms()
    {
        // An Eto application is created, its handler is initialized, and it is attached to the WPF
        // application that is already running instead of starting a loop of its own.
        Eto.Forms.Application wpfApplication = new Eto.Forms.Application();
        ((Eto.Widget.IHandler)wpfApplication.Handler).Initialize();
        wpfApplication.Attach(null);
        // Each Add registers a factory for the detected platform, so every later control of that
        // handler type uses these implementations. This must happen before any such control is
        // created.
        var etoPlatform = Eto.Platform.Detect;
        HandlerUtil.RegisterDialogHandlers();
        etoPlatform.Add<IMenuHandler>(() => new MenuHandler());
        etoPlatform.Add<IHandler>(() => new ToggleMenuItemHandler());
        etoPlatform.Add<ITreeControlBaseHandler>(() => new TreeControlBaseHandler());
        etoPlatform.Add<ICustomTreeColumnPanelHandler>(() => new CustomTreeColumnPanelHandler());
        etoPlatform.Add<ISelectableTreeColumnPanelHandler>(() => new SelectableTreeColumnPanelHandler());
        etoPlatform.Add<IDefaultTreeColumnHandler>(() => new DefaultTreeColumnHandler());
        // The standard Eto TextBox and GridView handlers are replaced here, not just added.
        etoPlatform.Add<Eto.Forms.TextBox.IHandler>(() => new WatermarkTextBoxHandler());
        etoPlatform.Add<IFlatDropDownHandler>(() => new FlatDropDownHandler());
        etoPlatform.Add<IFlatExpanderHandler>(() => new FlatExpanderHandler());
        etoPlatform.Add<Eto.Forms.GridView.IHandler>(() => new EtoGridHandler());
        etoPlatform.Add<IWrapPanelHandler>(() => new WrapPanelHandler());
        etoPlatform.Add<ISplitButtonHandler>(() => new SplitButtonHandler());
        etoPlatform.Add<ITemplateButtonHandler>(() => new TemplateButtonHandler());
        // The key is the concrete handler class from the controls namespace; the factory returns
        // the same-named class from the integration namespace.
        etoPlatform.Add<Zenranix.Modeler.Controls.DropDowns.DataHubServiceDropDown.DataHubServiceDropDownHandler>(() => new Zenranix.Modeler.Integration.View.Windows.DataHub.DataHubServiceDropDownHandler());
        etoPlatform.Add<IHyperlinkLabelHandler>(() => new HyperlinkLabelHandler());
    }

    private static void InitStyling()
    {
        // The legacy flag is set before all of the Init calls that follow.
        Zenranix.Modeler.Theming.Styling.UseLegacyStyles = true;
        Zenranix.Modeler.Theming.Styling.Init();
        Core.View.Styling.Init();
        Theming.Windows.Styling.Init();
        Integration.View.Windows.Styling.Init();
        Zenranix.Modeler.UIFramework.Windows.Styling.Init();
        ButtonStyling.Init();
        UserManagement.Views.SignInStyling.Init();
        UserManagement.Windows.SignIn.SignInStyling.Init();
    }

    private static void InitAutomationFramework()
    {
        AutomationIdProvider.Init();
    }

    private static void HandleWindowsFormsException(object sender, ThreadExceptionEventArgs e)
    {
        ExceptionHandler.HandleUnhandledException(e.Exception);
    }

    private static void HandleWpfException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        ExceptionHandler.HandleUnhandledException(e.Exception);
        // Setting Handled keeps the WPF dispatcher from ending the process after the exception is
        // reported.
        e.Handled = true;
    }

    #endregion Private methods
}
