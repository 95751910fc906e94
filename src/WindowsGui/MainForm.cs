/*
 * Builds the main window and routes everything that happens in it. The constructor stores the
 * injected services, creates the tool-window controls and places them in their dock panels, and
 * wires menus, saved layout, sign-in and project events before handing the form to the GUI object.
 * SandDock events pass through the activation, closing and context-menu handlers, which track the
 * active editor tab and report changes to the GUI object. Bulk panel operations go through
 * ForEachDock, which mutes those reports while it runs. Layout strings are saved when a project
 * closes, restored when a project changes and kept aside for distraction-free mode. Form closing
 * is cancelled once, the project is closed and analytics flushed, and then Close runs again
 * without the handler.
 */
using Zenranix.Common;
using Zenranix.Common.Gui;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Analytics;
using Zenranix.Modeler.Analytics.Events;
using Zenranix.Modeler.Analytics.Utilities;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.ModelDlls;
using Zenranix.Modeler.Core.Objects;
using Zenranix.Modeler.Core.ProjectReferences;
using Zenranix.Modeler.Core.VersionControl.TeamServer;
using Zenranix.Modeler.Core.View;
using Zenranix.Modeler.Core.View.AppStore;
using Zenranix.Modeler.Core.View.Editors;
using Zenranix.Modeler.Core.View.Properties;
using Zenranix.Modeler.Core.View.StatusBars;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Integration.View;
using Zenranix.Modeler.Loaders;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Microflows.Debugger;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.UIFramework.Fidelity;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;
using Zenranix.Modeler.Utility.Settings;
using Zenranix.Modeler.VersionControl;
using Zenranix.Modeler.VersionControl.Status;
using Zenranix.Modeler.VersionControl.View;
using Zenranix.Modeler.VersionControl.View.Conflicts;
using Zenranix.Modeler.WebUI.WebPageEditors;
using Zenranix.Modeler.WindowsGui.AppStore;
using Zenranix.Modeler.WindowsGui.Dashboard;
using Zenranix.Modeler.WindowsGui.DockControls;
using Zenranix.Modeler.WindowsGui.Editors;
using Zenranix.Modeler.WindowsGui.Properties;
using Zenranix.Modeler.WindowsGui.StatusBar;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using TD.SandDock;
using TD.SandDock.Rendering;
using ToolTip = System.Windows.Forms.ToolTip;
using MxAssist.Common;
using Zenranix.Modeler.Core.View.Mock;
using Zenranix.Modeler.Common.TimeTracking;
using Zenranix.Modeler.Analytics.Events.Types;
using Zenranix.Modeler.Tooling.Common.Infrastructure.InAppFeedback;
using Zenranix.Modeler.Tooling.Common.Infrastructure.Feedback;
using Zenranix.Modeler.WindowsGui.FeedbackCenter;
using Zenranix.Modeler.FocusJump;
using Zenranix.Modeler.Core.PropertyPath;
using System.Windows.Resources;
using Zenranix.Modeler.Utility.EtoExtensions;
using Zenranix.Modeler.DockControls.FeedbackCenter;
using Zenranix.Modeler.Microflows;
using Zenranix.Modeler.Core.Objects.View;
using Zenranix.Modeler.Microflows.View.XPath;
using Zenranix.Modeler.Microflows.View;
using Zenranix.Modeler.Microflows.Editor.Drawing;
using Zenranix.Modeler.WindowsGui.NavigationBrowserHost;
using Zenranix.Modeler.MxAssist.LogicBot;
using Zenranix.Modeler.MxAssist.LogicBot.AssistSwitch;
using Zenranix.Modeler.Tooling.Recommendations.Services.TelemetryInstrumentation;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.NavigationBrowser.Entities;
using Zenranix.Modeler.NavigationBrowser.ViewModel;

namespace Zenranix.Modeler.WindowsGui
{
  [Service]
  internal partial class MainForm : Form, IMainForm, IDispatcher, IDockControlContainer
  {
    /// <summary>
    /// Kept as the concrete ModelerGui, because the constructor casts the injected interface. Any
    /// other implementation of that interface would make the constructor throw.
    /// </summary>
    private readonly ModelerGui modelerGui;
    private readonly IGuiPluginManager guiPluginManager;
    private readonly IModelerSettingsManager modelerSettingsManager;
    private readonly IDashboardManager dashboardManager;
    private readonly ISignInManager signInManager;
    private readonly IApplicationManager applicationManager;
    private readonly IUrlOpener urlOpener;
    private readonly IAppStoreDataManagerFactory appStoreDataManagerFactory;
    private readonly IAppStoreAppImporter appStoreAppImporter;
    private readonly IOptionProvider optionProvider;
    private readonly ISessionAnalyticsEventManager sessionAnalyticsEventManager;
    private readonly IAnalyticsEventManager analyticsEventManager;
    private readonly IEditorTabClosingBehaviorFactory editorTabClosingBehaviorFactory;
    private readonly ISaveChangesDialogProvider saveChangesDialogProvider;
    private readonly IAppStoreAppImporterUI appStoreAppImporterUI;
    private readonly IMarketRestrictions marketRestrictions;
    private readonly IAssistSwitch assistSwitch;
    /// <summary>
    /// Tool-window controls built by the factory in the constructor rather than by
    /// InitializeComponent. jsConsoleControl and staticAssistCrossPlatformControl stay null unless
    /// their options are specified.
    /// </summary>
    private readonly ModelerDockControl toolboxControl;
    private readonly ModelerDockControl jsConsoleControl;
    private readonly ModelerDockControl staticAssistCrossPlatformControl;
    private readonly ModelerDockControl revStatusControl;
    private readonly StatusBarHost statusBarHost;
    /// <summary>
    /// The last TabbedDocument reported as activated. It is cleared when that tab closes, so it is
    /// null whenever no editor tab is known to be active.
    /// </summary>
    private IEditorTab activeEditorTab;
    /// <summary>
    /// The dock control from the previous activation event. It lets the activation handler tell a
    /// return from the properties panel apart from a real tab switch.
    /// </summary>
    private DockControl previousDockControl;
    /// <summary>
    /// The layout string captured in InitDockLayout after the secondary panels are closed.
    /// ResetLayout applies it, and it seeds the settings when no layout has been saved yet.
    /// </summary>
    private string defaultDockLayout;
    private DashboardTab dashboardTab;
    private AppStoreTab appStoreTab;
    /// <summary>
    /// Non-null exactly while distraction-free mode is on. It holds the layout to restore and the
    /// one to persist in its place.
    /// </summary>
    private string preDistractionFreeModeLayout;
    /// <summary>
    /// The window state, border style and bounds captured on entering full screen. Null means the
    /// form is not in full screen.
    /// </summary>
    private (FormWindowState, System.Windows.Forms.FormBorderStyle, Rectangle)? preFullScreenState;
    private System.ComponentModel.IContainer components;
    private TD.SandDock.SandDockManager sandDockManager;
    private ModelerDock propertiesDock;
    private Zenranix.Modeler.DockControls.PropertiesControl propertiesControl;
    private TD.SandDock.DockableWindow connectorDock;
    private TD.SandDock.DockContainer dockContainer3;
    private ModelerDock projectExplorerDock;
    private TD.SandDock.DockableWindow errorsDock;
    private Zenranix.Modeler.Common.ErrorListControl errorListControl;
    private TD.SandDock.DockableWindow staticAssistDock;
    private TD.SandDock.DockableWindow findResults1Dock;
    private Zenranix.Modeler.Common.FindResultsControl findResults1Control;
    private TD.SandDock.DockableWindow documentationDock;
    private Zenranix.Modeler.DockControls.DocumentationControl documentationControl;
    private TD.SandDock.DockableWindow consoleDock;
    private Zenranix.Modeler.Runners.ConsoleControl consoleControl;
    private TD.SandDock.DockableWindow jsConsoleDock;
    private System.Windows.Forms.ToolTip toolTip1;
    private TD.SandDock.DockContainer dockContainer2;
    private TD.SandDock.DockableWindow toolboxDock;
    private TD.SandDock.DockableWindow breakPointsDock;
    private Zenranix.Modeler.DockControls.BreakpointsControl breakpointsControl;
    private TD.SandDock.DockableWindow findResults2Dock;
    private Zenranix.Modeler.Common.FindResultsControl findResults2Control;
    private TD.SandDock.DockableWindow changesDock;
    private TD.SandDock.DockableWindow dataHubDock;
    private TD.SandDock.DockableWindow storiesDock;
    private Zenranix.Modeler.Sprintr.StoriesControl storiesControl;
    private TD.SandDock.DockableWindow debuggerDock;
    private TD.SandDock.DockableWindow variablesDock;
    private Zenranix.Modeler.Microflows.Debugger.VariablesControl variablesControl;
    private MenuBarControl mainMenuBar;
    private TD.SandDock.DockContainer dockContainer1;

    /// <summary>
    /// Raised on every handled activation with whatever selected-object provider the activated
    /// control exposes, which may be null.
    /// </summary>
    public event Action<ISelectedObjectProvider> ActiveControlChanged;

    public MainForm(
      IModelerGui _modelerGui,
      IGuiPluginManager guiPluginManager,
      IModelerSettingsManager modelerSettingsManager,
      IDashboardManager dashboardManager,
      ISignInManager signInManager,
      IApplicationManager applicationManager,
      IUrlOpener urlOpener,
      IAppStoreDataManagerFactory appStoreDataManagerFactory,
      IAppStoreAppImporter appStoreAppImporter,
      IProjectExplorerManager projectExplorerManager,
      IOptionProvider optionProvider,
      IEnumerable<IToolWindowProvider> _toolWindowProviders,
      ISessionAnalyticsEventManager sessionAnalyticsEventManager,
      IAnalyticsEventManager analyticsEventManager,
      IStatusBarFactory statusBarFactory,
      IToolWindowControlFactory toolWindowControlFactory,
      IDebuggerHostControlFactory debuggerHostControlFactory,
      IEditorTabClosingBehaviorFactory editorTabClosingBehaviorFactory,
      ISaveChangesDialogProvider saveChangesDialogProvider,
      IAppStoreAppImporterUI appStoreAppImporterUI,
      IMarketRestrictions marketRestrictions,
      IAssistSwitch assistSwitch)
    {
      // The cast throws InvalidCastException if the injected GUI is not a ModelerGui.
      this.modelerGui = (ModelerGui) _modelerGui;
      this.guiPluginManager = guiPluginManager;
      this.modelerSettingsManager = modelerSettingsManager;
      this.dashboardManager = dashboardManager;
      this.signInManager = signInManager;
      this.applicationManager = applicationManager;
      this.urlOpener = urlOpener;
      this.appStoreDataManagerFactory = appStoreDataManagerFactory;
      this.appStoreAppImporter = appStoreAppImporter;
      this.optionProvider = optionProvider;
      this.sessionAnalyticsEventManager = sessionAnalyticsEventManager;
      this.analyticsEventManager = analyticsEventManager;
      this.editorTabClosingBehaviorFactory = editorTabClosingBehaviorFactory;
      this.saveChangesDialogProvider = saveChangesDialogProvider;
      this.appStoreAppImporterUI = appStoreAppImporterUI;
      this.marketRestrictions = marketRestrictions;
      this.assistSwitch = assistSwitch;
      // Only providers whose IsEnabled is true are initialised, and this happens before any
      // control is created. Disabled providers are never touched.
      foreach (IToolWindowProvider toolWindowProvider in _toolWindowProviders
                 .ToList()
                 .Where(p => p.IsEnabled))
      {
        toolWindowProvider.Init();
      }

      // The status bar host has to exist before InitializeComponent, which suspends it, docks it
      // at the bottom and adds it to the form.
      statusBarHost = new StatusBarHost(statusBarFactory);
      statusBarHost.TabStop = false;
      // InitializeComponent reads marketRestrictions and optionProvider to decide which panels to
      // add. Both fields must therefore be assigned before this call.
      InitializeComponent();
      // The settings flag and a panel name go to the factory. The resulting control is added to
      // its designer-created panel.
      revStatusControl = toolWindowControlFactory.Create<RevStatusControl>(
        modelerSettingsManager.Settings.EnableNewChangesDock,
        "Status");
      changesDock.Controls.Add(revStatusControl);
      ProjectExplorerControl = toolWindowControlFactory
        .Create<Zenranix.Modeler.Projects.ProjectExplorers.ProjectExplorerControl>(modelerSettingsManager.Settings.EnableNewProjectExplorer,
          "ProjectExplorer");
      projectExplorerDock.Controls.Add(ProjectExplorerControl);
      // The legacy project explorer needs the manager initialised with the concrete control. This
      // cast throws if the factory returned some other type.
      if (!modelerSettingsManager.Settings.EnableNewProjectExplorer)
      {
        projectExplorerManager.InitLegacy((Zenranix.Modeler.Projects.ProjectExplorers.ProjectExplorerControl) ProjectExplorerControl);
      }

      DebuggerControl = debuggerHostControlFactory.Create();
      DebuggerControl.Dock = DockStyle.Fill;
      debuggerDock.Controls.Add(DebuggerControl);
      toolboxControl = toolWindowControlFactory.Create<ToolboxControl>(modelerSettingsManager.Settings.EnableNewToolbox, "Toolbox");
      toolboxDock.Controls.Add(toolboxControl);

      ConnectorControl = toolWindowControlFactory.Create("Connector");
      if (!marketRestrictions.AppStoreAccessDenied)
      {
        connectorDock.Controls.Add(ConnectorControl);
      }
      // The JavaScript console control is created only under this option. Everywhere else
      // jsConsoleControl is touched behind the same check, because otherwise it is null.
      if (optionProvider.Options.IsOptionSpecified<PageEditorDeveloperViewMode>())
      {
        jsConsoleControl = toolWindowControlFactory.Create("JsConsole");
        jsConsoleDock.Controls.Add(jsConsoleControl);
      }
      // The local stays null when the data hub is disabled, which is why its Init below uses ?.
      ModelerDockControl dataHubControl = null;
      if (!marketRestrictions.DataHubDisabled)
      {
        dataHubControl = toolWindowControlFactory.Create("DataHub");
        dataHubDock.Controls.Add(dataHubControl);
      }
      // The GUI object receives the form once every panel control exists, so it can reach them
      // through the public properties, and before the menu bar's Init, whose Edit and Find menus
      // register their handlers on this form through it.
      modelerGui.Init(this);
      // Menu items are added before the menu bar's own Init. The lambdas capture this, so they
      // read the control fields when clicked, not now.
      InitMenuItems();
      mainMenuBar.Init(this);
      mainMenuBar.MenuStrip.BackColor = Color.Empty;
      mainMenuBar.MenuStrip.Renderer = new ZenranixToolStripRenderer();
      MainMenuStrip = mainMenuBar.MenuStrip;
      // LoadIcon can return null, in which case the form keeps its default icon.
      Icon = LoadIcon();
      RaiseTabChangedEvents = true;
      guiPluginManager.Init();
      sandDockManager.Renderer = new ZenranixSandDockRenderer();

      // This has to follow the control setup so that the default layout snapshot includes every
      // panel placed above.
      InitDockLayout();
      // Signing in or out stores the current window geometry and then writes the settings. Both
      // handlers do the same two steps in the same order.
      signInManager.UserSignedIn += () =>
      {
        SaveSettings();
        modelerSettingsManager.Save();
      };
      signInManager.UserSignedOut += () =>
      {
        SaveSettings();
        modelerSettingsManager.Save();
      };

      // Each panel control gets this form as its container. The optional controls below are
      // initialised only when they were created.
      breakpointsControl.Init(this);
      ConnectorControl.Init(this);
      consoleControl.Init(this);
      dataHubControl?.Init(this);
      DebuggerControl.Init(this);
      documentationControl.Init(this);
      errorListControl.Init(this);
      findResults1Control.Init(this);
      findResults2Control.Init(this);
      ProjectExplorerControl.Init(this);
      propertiesControl.Init(this);
      toolboxControl.Init(this);
      revStatusControl.Init(this);
      storiesControl.Init(this);
      variablesControl.Init(this);
      if (optionProvider.Options.IsOptionSpecified<PageEditorDeveloperViewMode>())
      {
        jsConsoleControl.Init(this);
      }

      if (optionProvider.Options.IsOptionSpecified<Zenranix.Modeler.MxAssist.StaticAssist.StaticCodeAnalysis.View.FeatureFlags.StaticPerformanceAssistOption>())
      {
        staticAssistCrossPlatformControl = toolWindowControlFactory.Create("StaticPerformanceAssist");
        staticAssistCrossPlatformControl.Init(this);
        staticAssistDock.Controls.Add(staticAssistCrossPlatformControl);
      }

      // Window geometry is applied after the layout so that the saved size and position are the
      // last word before the form is shown.
      LoadWindowCoordinates();
      // On project close the layout is saved. The stashed pre-distraction-free layout is
      // preferred, so collapsed panels are not persisted as the user's layout. When the modeler
      // itself is not closing, distraction-free mode is dropped and the GUI is reset to the
      // dashboard.
      modelerGui.ProjectClosed += (project, modelerIsClosing) =>
      {
        ModelerGui.Instance.Settings.DockLayout = preDistractionFreeModeLayout ?? sandDockManager.GetLayout();
        if (!modelerIsClosing)
        {
          preDistractionFreeModeLayout = null;
          InitGUI();
        }
      };
      // A project change closes all tabs and then applies the saved layout. The data hub is shown
      // once on request, and the flag is cleared only when the panel was actually shown, so a
      // disabled data hub leaves the request pending.
      modelerGui.ProjectChanged += project =>
      {
        CloseAllTabs();
        sandDockManager.SetLayout(ModelerGui.Instance.Settings.DockLayout);
       
        if (ModelerGui.Instance.Settings.InitiallyShowDataHubToolWindow)
        {
          if (!marketRestrictions.DataHubDisabled)
          {
            ActivateDataHubDock(true);
            ModelerGui.Instance.Settings.InitiallyShowDataHubToolWindow = false;
          }
        }

        modelerGui.UpdateTabs();
      };
      InitMenuStripPlugins();
      InitGUI();
      sandDockManager.DockSystemContainer.BackColor = Color.White;
      // The 2x background image is used when DpiAware(1) yields at least 2. Otherwise the 1x image
      // is used.
      sandDockManager.DockSystemContainer.BackgroundImage = (Zenranix.Modeler.Theming.DpiUtil.DpiAware(1) >= 2
        ? Zenranix.Modeler.Properties.Resources.DockControlBackground_2x
        : Zenranix.Modeler.Properties.Resources.DockControlBackground_1x);
      sandDockManager.DockSystemContainer.BackgroundImageLayout = ImageLayout.Zoom;
      // Replaces the value of the single static non-public Image field of DockControl with the
      // ExpandTab icon. Single throws if that type has zero or more than one such field, which
      // would stop the constructor. The target argument is ignored for a static field.
      Type dockControlType = typeof(DockControl);
      dockControlType.GetFields(
          System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
        .Single(info => info.FieldType == typeof(Image))
        .SetValue(dockControlType, Zenranix.Modeler.Theming.Icons.ExpandTab);
      // The window title follows the application manager. Flash and Close requests from it act on
      // this form.
      applicationManager.TitleChanged += (title =>
      {
        Text = title;
      });
      applicationManager.RequestFlashWindow += Flash;
      applicationManager.RequestClose += Close;
      // The View menu's Full Screen, Distraction Free Mode and Reset Layout and the flash requests
      // (raised from any thread) go through the main window manager.
      var mainWindowManager = ServiceLocator.Resolve<IMainWindowManager>();
      mainWindowManager.FullScreenChanged += () => FullScreen = mainWindowManager.IsFullScreen;
      mainWindowManager.DistractionFreeModeChanged += () => DistractionFreeMode = mainWindowManager.DistractionFreeMode;
      mainWindowManager.LayoutReset += ResetLayout;
      mainWindowManager.RequestFlashWindow += () => BeginInvoke(new Action(Flash));
    }

    /// <summary>
    /// Reports the outer form size on every resize, including while maximized or minimized.
    /// SaveSettings, by contrast, stores the restore bounds.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      applicationManager.Width = Size.Width;
      applicationManager.Height = Size.Height;
    }

    /// <summary>
    /// The session start is registered once the form loads, which pairs with RegisterSessionEnd in
    /// the closing handler.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      sessionAnalyticsEventManager.RegisterSessionStart();
    }

    /// <summary>
    /// View menu positions are offsets from fixed bases, and optionalItemCount counts the optional items added so
    /// far, so each enabled optional item pushes later ones down by one. With everything enabled
    /// the positions come out as Changes 0, Data Hub 3, Error List 5, JavaScript Console 7,
    /// Performance Bot 9, Stories 12 and Toolbox 13. With all optional items off they are Changes
    /// 0, Error List 4 and Toolbox 9.
    /// </summary>
    private void InitMenuItems()
    {
      int optionalItemCount = 0;
      mainMenuBar.AddMenuItem(TopLevelMenu.View, optionalItemCount, "C&hanges", Keys.None, null, () => ActivateDock(revStatusControl));
      if (!marketRestrictions.DataHubDisabled)
      {
        mainMenuBar.AddMenuItem(TopLevelMenu.View, (optionalItemCount + 3), "Data Hu&b", Keys.None, null, () => ActivateDataHubDock());
        optionalItemCount++;
      }
      mainMenuBar.AddMenuItem(TopLevelMenu.View, (optionalItemCount + 4), "&Error List", Keys.None, null, () => ActivateDock(errorListControl));
      if (optionProvider.Options.IsOptionSpecified<PageEditorDeveloperViewMode>())
      {
        mainMenuBar.AddMenuItem(TopLevelMenu.View, (optionalItemCount + 6), "&Javascript Console", Keys.None, null, () => ActivateDock(jsConsoleControl));
        optionalItemCount++;
      }
      if (optionProvider.Options.IsOptionSpecified<Zenranix.Modeler.MxAssist.StaticAssist.StaticCodeAnalysis.View.FeatureFlags.StaticPerformanceAssistOption>() && !marketRestrictions.ZenranixAssistDisabled)
      {
        mainMenuBar.AddMenuItem(TopLevelMenu.View, (optionalItemCount + 7), "&MxAssist Performance Bot", Keys.None, null, () => ActivateStaticAssistDock());
        optionalItemCount++;
      }
      if (!marketRestrictions.StoriesApiDisabled) { 
      mainMenuBar.AddMenuItem(TopLevelMenu.View, (optionalItemCount + 9), "Storie&s", Keys.None, null, () => ActivateDock(storiesControl));
      optionalItemCount++;
      }
      mainMenuBar.AddMenuItem(TopLevelMenu.View, (optionalItemCount + 9), "&Toolbox", Keys.None, null, () => ActivateDock(toolboxControl));

      // The Edit menu items sit at fixed positions 6 and 7. They step through the error list with
      // F8 and Shift+F8.
      mainMenuBar.AddMenuItem(TopLevelMenu.Edit, 6, "Next Error", Keys.F8, null, () =>
      {
        errorListControl.NextError();
      });
      mainMenuBar.AddMenuItem(TopLevelMenu.Edit, 7, "Previous Error", Keys.F8 | Keys.Shift, null, () =>
      {
        errorListControl.PreviousError();
      });
    }

    /// <summary>
    /// The icon is read from a WPF pack URI resource. When the stream info comes back null, no icon
    /// is returned.
    /// </summary>
    private static Icon LoadIcon()
    {
      StreamResourceInfo resourceStream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/studiopro;component/Resources/Zenranix.ico"));
      if (resourceStream != null)
      {
        return new Icon(resourceStream.Stream);
      }
      return null;
    }

    /// <summary>
    /// Plugins add their own entries to the finished menu strip, after the built-in items exist.
    /// </summary>
    private void InitMenuStripPlugins()
    {
      guiPluginManager.InitUI(mainMenuBar.MenuStrip);
    }

    /// <summary>
    /// Closes the panels that should start hidden, then records the result as the default layout.
    /// The first run, when no saved layout exists, therefore starts from this default.
    /// </summary>
    private void InitDockLayout()
    {
      documentationDock.Close();
      findResults1Dock.Close();
      findResults2Dock.Close();
      consoleDock.Close();
      breakPointsDock.Close();
      debuggerDock.Close();
      variablesDock.Close();

      if (optionProvider.Options.IsOptionSpecified<PageEditorDeveloperViewMode>())
      { 
        jsConsoleDock.Close();
      }
      if (optionProvider.Options.IsOptionSpecified<Zenranix.Modeler.MxAssist.StaticAssist.StaticCodeAnalysis.View.FeatureFlags.StaticPerformanceAssistOption>())
      {   
        staticAssistDock.Close();
      }
      defaultDockLayout = sandDockManager.GetLayout();
      if (string.IsNullOrEmpty(ModelerGui.Instance.Settings.DockLayout))
      {
        ModelerGui.Instance.Settings.DockLayout = defaultDockLayout;
      }
    }

    /// <summary>
    /// The saved size is always applied. The saved top-left corner is used only if a DPI-scaled
    /// 20x20 square there lies fully inside some screen's working area. For example, a window saved
    /// at Left -3000 on a monitor that is now disconnected fits no working area, so it moves to the
    /// default position. The maximized flag is applied last.
    /// </summary>
    private void LoadWindowCoordinates()
    {
      WindowGeometry mainWindowGeometry = modelerSettingsManager.Settings.MainWindowGeometry;
      Size = new Size(mainWindowGeometry.Width, mainWindowGeometry.Height);
      Point location = new Point(mainWindowGeometry.Left, mainWindowGeometry.Top);
      bool isOnScreen = Screen.AllScreens.Any(
        screen => screen.WorkingArea.Contains(new Rectangle(location, new Size(Modeler.Theming.DpiUtil.DpiAware(20), Modeler.Theming.DpiUtil.DpiAware(20)))));
      Point defaultLocation = new Point(Modeler.Theming.DpiUtil.DpiAware(ModelerSettings.DefaultMainWindowLeft), Modeler.Theming.DpiUtil.DpiAware(ModelerSettings.DefaultMainWindowTop));
      Location = isOnScreen ? location : defaultLocation;
      WindowState = mainWindowGeometry.IsMaximized ? FormWindowState.Maximized : FormWindowState.Normal;
    }

    /// <summary>
    /// Startup listeners are told the application has started only once the form is first shown.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      applicationManager.RaiseStarted();
    }

    public PropertiesControl PropertiesControl
    {
      get
      {
        return propertiesControl;
      }
    }

    public DocumentationControl DocumentationControl
    {
      get
      {
        return documentationControl;
      }
    }

    public ConsoleControl ConsoleControl
    {
      get
      {
        return consoleControl;
      }
    }

    public IFindResultsControl FindResults1Control
    {
      get
      {
        return findResults1Control;
      }
    }

    public IFindResultsControl FindResults2Control
    {
      get
      {
        return findResults2Control;
      }
    }

    public ModelerDockControl DebuggerControl { get; }

    public ModelerDockControl ProjectExplorerControl { get; }

    public ModelerDockControl ConnectorControl { get; }

    public BreakpointsControl BreakpointsControl
    {
      get
      {
        return breakpointsControl;
      }
    }

    /// <summary>
    /// The cast throws if the factory's control does not implement IRevStatusControl.
    /// </summary>
    public IRevStatusControl RevStatusControl
    {
      get
      {
        return (IRevStatusControl) revStatusControl;
      }
    }

    public IVariablesControl VariablesControl
    {
      get
      {
        return variablesControl;
      }
    }

    /// <summary>
    /// Closes every panel with tab-change events muted, shows the dashboard, refreshes tabs and
    /// restores the title. It runs at startup and after a project closes while the modeler keeps
    /// running.
    /// </summary>
    private void InitGUI()
    {
      ForEachDock(d => d.Close());
      ShowDashboard();
      modelerGui.UpdateTabs();
      Text = applicationManager.Title;
    }

    /// <summary>
    /// Runs the action synchronously on the form's UI thread through Control.Invoke.
    /// </summary>
    public void Invoke(Action action)
    {
      base.Invoke(action);
    }

    /// <summary>
    /// Layout is suspended while all panels are closed and the default layout applied, so the
    /// container lays out once, not once per panel.
    /// </summary>
    public void ResetLayout()
    {
      sandDockManager.DockSystemContainer.SuspendLayout();
      ForEachDock(d => d.Close());
      sandDockManager.SetLayout(defaultDockLayout);
      sandDockManager.DockSystemContainer.ResumeLayout();
    }

    private IEnumerable<IEditorTab> GetEditorTabs()
    {
      return sandDockManager.GetDockControls(DockSituation.Document).OfType<IEditorTab>();
    }

    public bool RaiseTabChangedEvents { get; set; }

    /// <summary>
    /// Ignored while ForEachDock has muted events. Only a TabbedDocument updates activeEditorTab,
    /// so activating a tool panel keeps the last editor as active.
    /// </summary>
    private void sandDockManager_DockControlActivated(object sender, DockControlEventArgs e)
    {
      if (!RaiseTabChangedEvents)
      {
        return;
      }
      IEditorTab previousActiveEditorTab = activeEditorTab;
      if (e.DockControl is TabbedDocument)
      {
        activeEditorTab = e.DockControl as IEditorTab;
      }

      if (e.DockControl is UserTabbedDocument)
      {
        // The update is forced unless the user came back from the properties panel to the same
        // tab. For example, clicking Properties and then the same editor again passes false.
        // Switching editors passes true and also raises the active-tab change.
        modelerGui.UpdateForActiveTab(previousDockControl != propertiesDock || previousActiveEditorTab != activeEditorTab);
        if (previousActiveEditorTab != activeEditorTab)
        {
          modelerGui.RaiseActiveEditorTabChanged(GetActiveTabbedEditorControl());
        }
      }
      else
      {
        modelerGui.UpdateForActiveTab(false);
      }
      previousDockControl = e.DockControl;
      // The provider defaults to the first child control, which assumes the dock control has at
      // least one child. Eto wrapper tabs use their editor instead, and hosted panels use their
      // content control.
      ISelectedObjectProvider selectedObjectProvider = e.DockControl.Controls[0] as ISelectedObjectProvider;
      EtoWrapperEditorTab etoWrapperEditorTab = e.DockControl as EtoWrapperEditorTab;
      if (etoWrapperEditorTab != null)
      {
        selectedObjectProvider = etoWrapperEditorTab.Editor;
      }
      else
      {
        ModelerDockHostControl modelerDockHostControl = e.DockControl.ActiveControl as ModelerDockHostControl;
        if (modelerDockHostControl != null)
        {
          selectedObjectProvider = modelerDockHostControl.ContentControl as ISelectedObjectProvider;
        }
      }
      ActiveControlChanged?.Invoke(selectedObjectProvider);
    }

    /// <summary>
    /// A tool window may veto its own close through its content or dock control. When it does, the
    /// close is cancelled before any editor-tab logic runs.
    /// </summary>
    private void sandDockManager_DockControlClosing(object sender, DockControlClosingEventArgs e)
    {
      // Try cast to a modeler dock:
      var modelerDockControl = (e.DockControl as DockableWindow)
        ?.Controls.OfType<ModelerDockControl>()
        .FirstOrDefault();
      if (modelerDockControl != null)
      {
        var args = new System.ComponentModel.CancelEventArgs();
        if (modelerDockControl is ModelerDockHostControl ctrl) ctrl.ContentControl.OnToolWindowClosing(args);
        else modelerDockControl.RaiseDockClosing(args);
        if (!args.Cancel && modelerDockControl is ModelerDockHostControl) modelerDockControl.RaiseDockClosing(args);
        e.Cancel = args.Cancel;
        if (args.Cancel) return;
      }

      // Try cast to an editor tab:
      var editorTab = e.DockControl as IEditorTab;
      if (editorTab == null) return;

      // Execute the closing behavior where it applies (and check if we should actually close).
      if (editorTab.ClosingBehavior.CanExecute(editorTab.Editor) && !editorTab.ClosingBehavior.Execute(editorTab.Editor))
      {
        // Cancel the close.
        e.Cancel = true;
        return;
      }

      // Tab will be closed, so we know it's no longer the active editor tab.
      if (editorTab == activeEditorTab)
      {
        activeEditorTab = null;
      }

      e.DockControl.Focus();
    }

    /// <summary>
    /// No menu is shown when CreateContextMenuStrip returns null, which happens for controls that
    /// are neither tabs nor dockable windows.
    /// </summary>
    private void sandDockManager_ShowControlContextMenu(
      object sender,
      ShowControlContextMenuEventArgs e)
    {
      ContextMenuStrip contextMenuStrip = CreateContextMenuStrip(e.DockControl);
      contextMenuStrip?.Show(e.DockControl, e.Position);
    }

    private void WindowsGUI_Shown(object sender, EventArgs e)
    {
      Activate();
    }

    /// <summary>
    /// Closing is cancelled at once, because the async handler resumes after await, when it can no
    /// longer cancel. If CloseProject returns false, the form simply stays open. The handler is
    /// removed before the final Close so that the second close is not intercepted. The analytics
    /// flush gets at most 0.7 seconds.
    /// </summary>
    private async void MainGUI_FormClosing(
      object sender,
      FormClosingEventArgs e)
    {
      e.Cancel = true;
      if (!modelerGui.CloseProject(true))
      {
        return;
      }
      SaveSettings();
      modelerSettingsManager.Save();
      FormClosing -= MainGUI_FormClosing;
      sessionAnalyticsEventManager.RegisterSessionEnd();
      await Task.WhenAny(analyticsEventManager.FlushEventsAsync(), Task.Delay(TimeSpan.FromSeconds(0.7)));
      Close();
    }

    /// <summary>
    /// Opens the panel, or activates it if it is already open.
    /// </summary>
    private static void ActivateDock(DockControl dock)
    {
      dock.Open(WindowOpenMethod.ActivateIfOpen);
    }

    public void ActivatePropertiesDock()
    {
      ActivateDock(propertiesDock);
    }

    public void ActivateConsoleDock()
    {
      ActivateDock(consoleDock);
    }

    /// <summary>
    /// The variables panel is activated first and the debugger second, so the debugger is the one
    /// activated last.
    /// </summary>
    public void ActivateDebuggerDock()
    {
      ActivateDock(variablesDock);
      ActivateDock(debuggerDock);
    }

    private void ActivateDataHubDock(bool insert = false)
    {
      InsertOrActivateDock(insert, dataHubDock, ContainerDockLocation.Right);
    }

    private void ActivateStaticAssistDock(bool insert = false)
    {
      InsertOrActivateDock(insert, staticAssistDock, ContainerDockLocation.Bottom);
    }

    /// <summary>
    /// With insert set, the panel is put first in the control layout system of the container found
    /// at the given location. If no container exists there, the panel is only activated. Passing
    /// null throws ArgumentNullException.
    /// </summary>
    private void InsertOrActivateDock(
      bool insert,
      [NotNull]
      DockControl dockableWindow,
      ContainerDockLocation containerDockLocation)
    {
      if (dockableWindow == null)
      {
        throw new ArgumentNullException("dockableWindow");
      }
      if (insert)
      {
        var dockContainer = sandDockManager.FindDockContainer(containerDockLocation);
        if (dockContainer != null)
        {
          dockContainer.SuspendLayout();
          TD.SandDock.LayoutUtilities.FindControlLayoutSystem(dockContainer).Controls.Insert(0, dockableWindow);
          dockContainer.ResumeLayout();
        }
      }
      ActivateDock(dockableWindow);
    }

    /// <summary>
    /// A modified editor gets " ●" after its title, so "Home" becomes "Home ●". Text is assigned
    /// only when it differs, which avoids needless tab redraws.
    /// </summary>
    public void UpdateTabTitles()
    {
      foreach (var editorTab in GetEditorTabs())
      {
        string title = editorTab.Editor.Title + (editorTab.Editor.IsModified ? " ●" : "");
        if (editorTab.Text != title)
        {
          editorTab.Text = title;
        }
      }
    }

    /// <summary>
    /// Editor tabs (ModelerTab) are checked before dockable windows, so a control that is both gets
    /// the tab menu.
    /// </summary>
    private ContextMenuStrip CreateContextMenuStrip(DockControl dockControl)
    {
      var modelerTab = dockControl as ModelerTab;
      if (modelerTab != null)
      {
        return CreateTabMenuStrip(modelerTab);
      }
      var modelerDock = dockControl as DockableWindow;
      if (modelerDock != null)
      {
        return CreateDockMenuStrip(modelerDock);
      }
      return null;
    }


    /// <summary>
    /// Each placement item is checked to match the panel's current situation. Auto Hide collapses
    /// the panel and Close closes it.
    /// </summary>
    private static System.Windows.Forms.ContextMenuStrip CreateDockMenuStrip(DockableWindow modelerDock)
    {
      var contextMenuStrip = new SingleUseContextMenuStrip();
      var floatingMenu = new ToolStripMenuItem("Floating", null, ((s, a) => modelerDock.OpenFloating()));
      floatingMenu.Checked = modelerDock.DockSituation == DockSituation.Floating;
      contextMenuStrip.Items.Add(floatingMenu);
      var dockableMenu = new ToolStripMenuItem("Dockable", null, ((s, a) => modelerDock.OpenDocked()));
      dockableMenu.Checked = modelerDock.DockSituation == DockSituation.Docked;
      contextMenuStrip.Items.Add(dockableMenu);
      var tabbedMenu = new ToolStripMenuItem("Tabbed Document", null, (s, a) => modelerDock.OpenDocument(WindowOpenMethod.ActivateIfOpen));
      tabbedMenu.Checked = modelerDock.DockSituation == DockSituation.Document;
      contextMenuStrip.Items.Add(tabbedMenu);
      contextMenuStrip.Items.Add(new ToolStripSeparator());
      contextMenuStrip.Items.Add("Auto Hide", null, (s, a) => modelerDock.Collapsed = true);
      contextMenuStrip.Items.Add("Close", null, (s, a) => modelerDock.Close());
      return contextMenuStrip;
    }

    /// <summary>
    /// The Save item appears for editor tabs. It is disabled
    /// while the editor is unmodified. Close All passes null, so no tab is kept.
    /// </summary>
    private ContextMenuStrip CreateTabMenuStrip(ModelerTab modelerTab)
    {
      SingleUseContextMenuStrip contextMenuStrip = new SingleUseContextMenuStrip();
      var editorTab = modelerTab as IEditorTab;
      ITabbedEditor editorControl = editorTab?.Editor;
      if (editorControl != null)
      {
        contextMenuStrip.Items.Add(
          new ToolStripMenuItem(
            "Save " + editorControl.Title,
            null,
            ((sender, args) => editorControl.Save()))
          {
            Enabled = editorControl.IsModified });
      }
      contextMenuStrip.Items.Add(new ToolStripMenuItem("Close", null, (sender, args) => modelerTab.Close()));
      contextMenuStrip.Items.Add(new ToolStripMenuItem("Close All But This", null, (sender, args) => CloseAllTabsBut(modelerTab)));
      contextMenuStrip.Items.Add(new ToolStripMenuItem("Close All", null, (sender, args) => CloseAllTabsBut(null)));
      return contextMenuStrip;
    }

    /// <summary>
    /// Turning the mode on stores the current layout, collapses docked panels that allow collapsing
    /// and closes floating panels that allow closing. Other panels are left as they are. Turning it
    /// off re-applies the stored layout and clears it.
    /// </summary>
    public bool DistractionFreeMode
    {
      get
      {
        return preDistractionFreeModeLayout != null;
      }
      set
      {
        if (value)
        {
          preDistractionFreeModeLayout = sandDockManager.GetLayout();
          ForEachDock(d =>
          {
            if (d.AllowCollapse && d.DockSituation == DockSituation.Docked)
            {
              d.Collapsed = true;
            }
            else if (d.AllowClose && d.DockSituation == DockSituation.Floating)
            {
              d.Close();
            }
          });
        }
        else
        {
          sandDockManager.SetLayout(preDistractionFreeModeLayout);
          preDistractionFreeModeLayout = null;
        }
      }
    }

    /// <summary>
    /// The setter does nothing when the requested state equals the current one, judged by whether
    /// preFullScreenState is set. Leaving full screen restores the stored state, border and bounds
    /// in that order.
    /// </summary>
    public bool FullScreen
    {
      get
      {
        return FormBorderStyle == System.Windows.Forms.FormBorderStyle.None;
      }
      set
      {
        bool isFullScreen = preFullScreenState != null;
        if (value == isFullScreen)
        {
          return;
        }
        if (value)
        {
          preFullScreenState = (WindowState, FormBorderStyle, Bounds);
          WindowState = FormWindowState.Maximized;
          FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
          Zenranix.Modeler.WindowsGui.FullScreen.SetFullScreen(Handle, Screen.FromControl(this));
        }
        else
        {
          var (windowState, formBorderstyle, bounds) = preFullScreenState.Value;
          preFullScreenState = null;
          WindowState = windowState;
          FormBorderStyle = formBorderstyle;
          Bounds = bounds;
        }
      }
    }

    /// <summary>
    /// The fixed set of every dockable panel that bulk operations visit, whichever of them were
    /// added to a container.
    /// </summary>
    private IEnumerable<DockableWindow> AllDocks =>
      new[]
      {
        projectExplorerDock, storiesDock,
        changesDock,
        dataHubDock,
        errorsDock, staticAssistDock,
        documentationDock,
        findResults1Dock, findResults2Dock,
        consoleDock, jsConsoleDock,
        breakPointsDock,
        debuggerDock, variablesDock,
        propertiesDock,
        connectorDock, toolboxDock
      };

    /// <summary>
    /// Tab-change events are muted for the whole pass. The finally block sets them back to true
    /// even if the action throws, whatever they were before.
    /// </summary>
    private void ForEachDock(System.Action<DockableWindow> action)
    {
      try
      {
        RaiseTabChangedEvents = false;
        AllDocks.ForEach(action);
      }
      finally
      {
        RaiseTabChangedEvents = true;
      }
    }

    public List<ITabbedEditor> GetTabbedEditorControls()
    {
      return GetEditorTabs().Select(tab => tab.Editor).ToList();
    }

    public ITabbedEditor GetActiveTabbedEditorControl()
    {
      return activeEditorTab?.Editor;
    }

    /// <summary>
    /// In the normal state the live bounds are stored. Otherwise RestoreBounds is used, so a
    /// maximized window reopens at its restored size with IsMaximized set.
    /// </summary>
    private void SaveSettings()
    {
      if (WindowState == FormWindowState.Normal)
      {
        ModelerGui.Instance.Settings.MainWindowGeometry.Left = Location.X;
        ModelerGui.Instance.Settings.MainWindowGeometry.Top = Location.Y;
        ModelerGui.Instance.Settings.MainWindowGeometry.Width = Size.Width;
        ModelerGui.Instance.Settings.MainWindowGeometry.Height = Size.Height;
      }
      else
      {
        ModelerGui.Instance.Settings.MainWindowGeometry.Left = RestoreBounds.Location.X;
        ModelerGui.Instance.Settings.MainWindowGeometry.Top = RestoreBounds.Location.Y;
        ModelerGui.Instance.Settings.MainWindowGeometry.Width = RestoreBounds.Size.Width;
        ModelerGui.Instance.Settings.MainWindowGeometry.Height = RestoreBounds.Size.Height;
      }
      modelerSettingsManager.Settings.MainWindowGeometry.IsMaximized = WindowState == FormWindowState.Maximized;
    }

    public bool CloseAllTabs()
    {
      return CloseAllTabsBut(null);
    }

    /// <summary>
    /// Every modified editor except the kept one is saved or discarded first. If that step returns
    /// false, nothing is closed. A tab whose own closing behavior cancels stays open, yet the
    /// method still returns true.
    /// </summary>
    private bool CloseAllTabsBut(ModelerTab tabToKeepOpen)
    {
      if (!saveChangesDialogProvider.SaveOrDiscardAllModifiedEditorsExcept((tabToKeepOpen as IEditorTab)?.Editor))
      {
        return false;
      }

      var docsToClose = sandDockManager.GetDockControls(DockSituation.Document);
      // ReSharper disable once LoopCanBeConvertedToQuery - no, it cannot be converted due to closing the docs.
      foreach (var doc in docsToClose)
      {
        if (doc != tabToKeepOpen)
        {
          doc.Close();
        }
      }

      return true;
    }

    /// <summary>
    /// Returns true when no tab holds the editor. Otherwise it returns the tab's own Close result.
    /// </summary>
    public bool CloseTab(ITabbedEditor editorControl)
    {
      return FindTab(editorControl)?.Close() ?? true;
    }

    public void ActivateTab(ITabbedEditor tabbedEditor)
    {
      FindTab(tabbedEditor)?.Activate();
    }

    /// <summary>
    /// Matches tabs by reference equality on their editor and returns the first match among the
    /// document tabs.
    /// </summary>
    private IEditorTab FindTab(ITabbedEditor tabbedEditor)
    {
      return sandDockManager.GetDockControls(DockSituation.Document)
        .OfType<IEditorTab>()
        .FirstOrDefault(tab => tab.Editor == tabbedEditor);
    }

    /// <summary>
    /// Every editor gets an Eto wrapper tab. The closing behavior and
    /// the merge flag come from the factory. Manager must be set before Open so the tab opens
    /// inside this dock system.
    /// </summary>
    public void OpenTab(
      ITabbedEditor editorControl)
    {
      bool isForMergingDocument;
      IEditorTabClosingBehavior editorTabClosingBehavior = editorTabClosingBehaviorFactory.Create(editorControl, out isForMergingDocument);
      ModelerTab modelerTab = new EtoWrapperEditorTab(editorControl, editorTabClosingBehavior);
      modelerTab.Manager = sandDockManager;
      modelerTab.IsForMergingDocument = isForMergingDocument;
      modelerTab.Open();
    }

    /// <summary>
    /// Lists the open documents with their icons. The active editor tab is shown in bold, and
    /// clicking an entry activates it.
    /// </summary>
    private void sandDockManager_ShowActiveFilesList(object sender, ActiveFilesListEventArgs e)
    {
      SingleUseContextMenuStrip menu = new SingleUseContextMenuStrip();
      Array.ForEach(
        e.Windows,
        w =>
        {
          var menuItem = (ToolStripMenuItem) menu.Items.Add(
            w.TabText,
            MainForm.GetDocumentImageFromDockControl(w),
            (s, e2) => ActivateDock(w));
          if (activeEditorTab == w)
          {
            // Active window
            menuItem.Font = new Font(menuItem.Font, FontStyle.Bold);
          }
        });
      menu.Show(e.Control, e.Position);
    }

    /// <summary>
    /// Editor tabs take the icon registered for their document, and the marketplace tab uses the
    /// cart icon. Other tabs get no image.
    /// </summary>
    private static Image GetDocumentImageFromDockControl(DockControl dockControl)
    {
      IEditorTab editorTab = dockControl as IEditorTab;
      if (editorTab != null)
      {
        return ImageRegistry.Get(editorTab.Editor.Document);
      }
      if (dockControl is AppStoreTab)
      {
        return Zenranix.Modeler.Theming.Icons.Cart;
      }
      return null;
    }

    /// <summary>
    /// The panel control's parent must be a DockControl, or the cast throws.
    /// </summary>
    public void ActivateDock(ModelerDockControl dockControl)
    {
      ActivateDock((DockControl) dockControl.Parent);
    }

    /// <summary>
    /// TabText is saved and put back, so changing the panel title leaves the tab label as it was.
    /// </summary>
    public void SetDockTitle(ModelerDockControl dockControl, string title)
    {
      DockControl parent = (DockControl) dockControl.Parent;
      string tabText = parent.TabText;
      parent.Text = title;
      parent.TabText = tabText;
    }

    /// <summary>
    /// Does nothing when the control is not hosted directly in a DockControl.
    /// </summary>
    public void SetDockTabText(ModelerDockControl dockControl, string tabText)
    {
      DockControl parent = dockControl.Parent as DockControl;
      if (parent == null)
      {
        return;
      }

      parent.TabText = tabText;
    }

    /// <summary>
    /// Both this method and ShowAppStoreApp do nothing if sign-in fails. Otherwise they navigate
    /// the opened marketplace tab.
    /// </summary>
    public void ShowAppStore(MxSubcategory subCategory, PrivacyType privacyType)
    {
      if (!OpenAppStoreTab())
      {
        return;
      }
      appStoreTab.OpenSubCategory(subCategory);
      appStoreTab.SetPrivacyType(privacyType);
    }

    public void ShowAppStoreApp(string appId)
    {
      if (!OpenAppStoreTab())
      {
        return;
      }
      appStoreTab.OpenApp(appId);
    }

    /// <summary>
    /// Flashes the taskbar entry only while the application lacks focus.
    /// </summary>
    private void Flash()
    {
      if (!ApplicationUtil.ApplicationHasFocus)
      {
        FlashWindow.Flash(this);
      }
    }

    /// <summary>
    /// Sign-in is attempted (asking the user if needed), and failure returns false. The marketplace
    /// tab is created once and created again only after it has been disposed, for example by
    /// closing it.
    /// </summary>
    private bool OpenAppStoreTab()
    {
      if (!signInManager.SignIn())
      {
        return false;
      }
      if (appStoreTab == null || appStoreTab.IsDisposed)
      {
        appStoreTab = new AppStoreTab(appStoreAppImporter, appStoreDataManagerFactory, signInManager, appStoreAppImporterUI);
        appStoreTab.Manager = sandDockManager;
      }
      appStoreTab.Open();
      return true;
    }
    /// <summary>
    /// Disposes the designer component container, which owns the tooltip, before the base form
    /// disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null) components.Dispose();
      base.Dispose(disposing);
    }
    /// <summary>
    /// Creates the panels and the three dock containers: bottom, left and right. Which panels join
    /// a container depends on the restrictions and options, so those must be set first. The first
    /// list entry is the selected panel. The bottom list inserts optional panels by index, so the
    /// JavaScript console lands before Console when Stories and the Performance Bot are present,
    /// but before Debugger when both are absent. Controls are added bottom, left, right, status
    /// bar, menu, so by WinForms reverse docking order the menu takes the top edge first.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      sandDockManager = new TD.SandDock.SandDockManager();
      propertiesDock = new Zenranix.Modeler.WindowsGui.ModelerDock();
      propertiesControl = new Zenranix.Modeler.DockControls.PropertiesControl();
      toolboxDock = new TD.SandDock.DockableWindow();
      connectorDock = new TD.SandDock.DockableWindow();
      variablesDock = new TD.SandDock.DockableWindow();
      variablesControl = new Zenranix.Modeler.Microflows.Debugger.VariablesControl();
      errorsDock = new TD.SandDock.DockableWindow();
      errorListControl = new Zenranix.Modeler.Common.ErrorListControl();
      staticAssistDock = new TD.SandDock.DockableWindow();
      findResults1Dock = new TD.SandDock.DockableWindow();
      findResults1Control = new Zenranix.Modeler.Common.FindResultsControl();
      documentationDock = new TD.SandDock.DockableWindow();
      documentationControl = new Zenranix.Modeler.DockControls.DocumentationControl();
      consoleDock = new TD.SandDock.DockableWindow();
      consoleControl = new Zenranix.Modeler.Runners.ConsoleControl();
      jsConsoleDock = new TD.SandDock.DockableWindow();
      toolTip1 = new System.Windows.Forms.ToolTip(components);
      dockContainer2 = new TD.SandDock.DockContainer();
      storiesDock = new TD.SandDock.DockableWindow();
      storiesControl = new Zenranix.Modeler.Sprintr.StoriesControl();
      changesDock = new TD.SandDock.DockableWindow();
      dataHubDock = new TD.SandDock.DockableWindow();
      findResults2Dock = new TD.SandDock.DockableWindow();
      findResults2Control = new Zenranix.Modeler.Common.FindResultsControl();
      breakPointsDock = new TD.SandDock.DockableWindow();
      breakpointsControl = new Zenranix.Modeler.DockControls.BreakpointsControl();
      debuggerDock = new TD.SandDock.DockableWindow();
      dockContainer3 = new TD.SandDock.DockContainer();
      projectExplorerDock = new Zenranix.Modeler.WindowsGui.ModelerDock();
      mainMenuBar = new Zenranix.Modeler.WindowsGui.MenuBarControl();
      dockContainer1 = new TD.SandDock.DockContainer();
      propertiesDock.SuspendLayout();
      toolboxDock.SuspendLayout();
      connectorDock.SuspendLayout();
      variablesDock.SuspendLayout();
      errorsDock.SuspendLayout();
      staticAssistDock.SuspendLayout();
      findResults1Dock.SuspendLayout();
      documentationDock.SuspendLayout();
      consoleDock.SuspendLayout();
      jsConsoleDock.SuspendLayout();
      statusBarHost.SuspendLayout();
      dockContainer2.SuspendLayout();
      storiesDock.SuspendLayout();
      changesDock.SuspendLayout();
      dataHubDock.SuspendLayout();
      findResults2Dock.SuspendLayout();
      breakPointsDock.SuspendLayout();
      debuggerDock.SuspendLayout();
      dockContainer3.SuspendLayout();
      projectExplorerDock.SuspendLayout();
      dockContainer1.SuspendLayout();
      SuspendLayout();
      sandDockManager.BorderStyle = TD.SandDock.Rendering.BorderStyle.None;
      sandDockManager.DockSystemContainer = this;
      sandDockManager.DocumentOverflow = TD.SandDock.DocumentOverflowMode.Popup;
      sandDockManager.IntegralClose = true;
      sandDockManager.MaximumDockContainerSize = 65535;
      sandDockManager.OwnerForm = this;
      sandDockManager.ShowControlContextMenu += new TD.SandDock.ShowControlContextMenuEventHandler(sandDockManager_ShowControlContextMenu);
      sandDockManager.DockControlActivated += new TD.SandDock.DockControlEventHandler(sandDockManager_DockControlActivated);
      sandDockManager.DockControlClosing += new TD.SandDock.DockControlClosingEventHandler(sandDockManager_DockControlClosing);
      sandDockManager.ShowActiveFilesList += new TD.SandDock.ActiveFilesListEventHandler(sandDockManager_ShowActiveFilesList);
      propertiesDock.Controls.Add(propertiesControl);
      propertiesDock.Guid = new System.Guid("c7110121-09a0-4277-9d3c-9cf12c21a190");
      propertiesDock.Location = new System.Drawing.Point(4, 23);
      propertiesDock.Margin = new System.Windows.Forms.Padding(4);
      propertiesDock.Name = "propertiesDock";
      propertiesDock.Size = new System.Drawing.Size(262, 557);
      propertiesDock.TabImage = (System.Drawing.Image)resources.GetObject("propertiesDock.TabImage");
      propertiesDock.TabIndex = 1;
      propertiesDock.Text = "Properties";
      propertiesControl.Dock = System.Windows.Forms.DockStyle.Fill;
      propertiesControl.Font = new System.Drawing.Font("Segoe UI", 9F);
      propertiesControl.Location = new System.Drawing.Point(0, 0);
      propertiesControl.Margin = new System.Windows.Forms.Padding(4);
      propertiesControl.Name = "propertiesControl";
      propertiesControl.Size = new System.Drawing.Size(262, 557);
      propertiesControl.TabIndex = 0;
      toolboxDock.Guid = new System.Guid("d7b22b43-65c7-47f3-b4d1-e1a39e54195c");
      toolboxDock.Location = new System.Drawing.Point(0, 0);
      toolboxDock.Name = "toolboxDock";
      toolboxDock.Size = new System.Drawing.Size(181, 548);
      toolboxDock.TabImage = (System.Drawing.Image)resources.GetObject("toolboxDock.TabImage");
      toolboxDock.TabIndex = 2;
      toolboxDock.Text = "Toolbox";
      connectorDock.Guid = new System.Guid("1a147574-13ba-47a1-a628-220142d2e6ee");
      connectorDock.Location = new System.Drawing.Point(0, 0);
      connectorDock.Name = "connectorDock";
      connectorDock.Size = new System.Drawing.Size(271, 548);
      connectorDock.TabImage = (System.Drawing.Image)resources.GetObject("connectorDock.TabImage");
      connectorDock.TabIndex = 3;
      connectorDock.Text = "Connector";
      dataHubDock.Guid = new System.Guid("460C37FF-AC41-4206-B511-6963D2032D23");
      dataHubDock.Location = new System.Drawing.Point(0, 0);
      dataHubDock.Name = "dataHubDock";
      dataHubDock.Size = new System.Drawing.Size(271, 548);
      dataHubDock.TabIndex = 0;
      dataHubDock.Text = "Data Hub";
      variablesDock.Controls.Add(variablesControl);
      variablesDock.Guid = new System.Guid("504511ba-8082-4560-ad89-6eefffa5bc31");
      variablesDock.Location = new System.Drawing.Point(0, 0);
      variablesDock.Name = "variablesDock";
      variablesDock.Size = new System.Drawing.Size(609, 139);
      variablesDock.TabImage = (System.Drawing.Image)resources.GetObject("variablesDock.TabImage");
      variablesDock.TabIndex = 6;
      variablesDock.Text = "Variables";
      variablesControl.Dock = System.Windows.Forms.DockStyle.Fill;
      variablesControl.Location = new System.Drawing.Point(0, 0);
      variablesControl.Margin = new System.Windows.Forms.Padding(4);
      variablesControl.Name = "variablesControl";
      variablesControl.Size = new System.Drawing.Size(609, 139);
      variablesControl.TabIndex = 0;
      errorsDock.Controls.Add(errorListControl);
      errorsDock.Guid = new System.Guid("53d976e0-8879-49f7-8070-e83d979f3be7");
      errorsDock.Location = new System.Drawing.Point(0, 0);
      errorsDock.Name = "errorsDock";
      errorsDock.Size = new System.Drawing.Size(609, 139);
      errorsDock.TabImage = (System.Drawing.Image)resources.GetObject("errorsDock.TabImage");
      errorsDock.TabIndex = 5;
      errorsDock.Text = "Errors";
      errorListControl.Dock = System.Windows.Forms.DockStyle.Fill;
      errorListControl.Location = new System.Drawing.Point(0, 0);
      errorListControl.Margin = new System.Windows.Forms.Padding(4);
      errorListControl.Name = "errorListControl";
      errorListControl.Size = new System.Drawing.Size(609, 139);
      errorListControl.TabIndex = 0;
      staticAssistDock.Guid = new System.Guid("4801f09c-18c0-4090-a95d-9483e888b184");
      staticAssistDock.Location = new System.Drawing.Point(0, 0);
      staticAssistDock.Name = "staticAssistDock";
      staticAssistDock.Size = new System.Drawing.Size(609, 139);
      staticAssistDock.TabImage = (System.Drawing.Image)resources.GetObject("errorsDock.TabImage");
      staticAssistDock.TabIndex = 5;
      staticAssistDock.Text = "MxAssist Performance Bot";
      findResults1Dock.Controls.Add(findResults1Control);
      findResults1Dock.Guid = new System.Guid("e6ffb38a-5eb0-4677-a2f5-7e482a93a45f");
      findResults1Dock.Location = new System.Drawing.Point(0, 0);
      findResults1Dock.Name = "findResults1Dock";
      findResults1Dock.Size = new System.Drawing.Size(609, 139);
      findResults1Dock.TabImage = (System.Drawing.Image)resources.GetObject("findResults1Dock.TabImage");
      findResults1Dock.TabIndex = 5;
      findResults1Dock.Text = "Find Results 1";
      findResults1Dock.Visible = false;
      findResults1Control.Dock = System.Windows.Forms.DockStyle.Fill;
      findResults1Control.Location = new System.Drawing.Point(0, 0);
      findResults1Control.Margin = new System.Windows.Forms.Padding(4);
      findResults1Control.Name = "findResults1Control";
      findResults1Control.Size = new System.Drawing.Size(609, 139);
      findResults1Control.TabIndex = 0;
      documentationDock.Controls.Add(documentationControl);
      documentationDock.Guid = new System.Guid("7d68f774-8729-40ae-979c-c705a8c2941d");
      documentationDock.Location = new System.Drawing.Point(0, 0);
      documentationDock.Name = "documentationDock";
      documentationDock.Size = new System.Drawing.Size(609, 139);
      documentationDock.TabImage = (System.Drawing.Image)resources.GetObject("documentationDock.TabImage");
      documentationDock.TabIndex = 5;
      documentationDock.Text = "Documentation";
      documentationControl.Dock = System.Windows.Forms.DockStyle.Fill;
      documentationControl.Location = new System.Drawing.Point(0, 0);
      documentationControl.Margin = new System.Windows.Forms.Padding(4);
      documentationControl.Name = "documentationControl";
      documentationControl.Size = new System.Drawing.Size(609, 139);
      documentationControl.TabIndex = 0;
      consoleDock.Controls.Add(consoleControl);
      consoleDock.Guid = new System.Guid("60612ce5-c705-4368-ae7b-d5275a803ae6");
      consoleDock.Location = new System.Drawing.Point(0, 0);
      consoleDock.Name = "consoleDock";
      consoleDock.Size = new System.Drawing.Size(609, 139);
      consoleDock.TabImage = (System.Drawing.Image)resources.GetObject("consoleDock.TabImage");
      consoleDock.TabIndex = 5;
      consoleDock.Text = "Console";
      consoleDock.Visible = false;
      consoleControl.Dock = System.Windows.Forms.DockStyle.Fill;
      consoleControl.Location = new System.Drawing.Point(0, 0);
      consoleControl.Margin = new System.Windows.Forms.Padding(4);
      consoleControl.Name = "consoleControl";
      consoleControl.Size = new System.Drawing.Size(609, 139);
      consoleControl.TabIndex = 0;
      jsConsoleDock.Guid = new System.Guid("f96da592-849a-46eb-8d46-59373c0d1ee8");
      jsConsoleDock.Location = new System.Drawing.Point(0, 0);
      jsConsoleDock.Name = "jsConsoleDock";
      jsConsoleDock.Size = new System.Drawing.Size(609, 139);
      jsConsoleDock.TabImage = (System.Drawing.Image)resources.GetObject("jsConsoleDock.TabImage");
      jsConsoleDock.TabIndex = 5;
      jsConsoleDock.Text = "Javascript Console";
      statusBarHost.Dock = DockStyle.Bottom;
      statusBarHost.Size = new System.Drawing.Size(1150, 28);
      dockContainer2.ContentSize = 184;
      if (!marketRestrictions.StoriesApiDisabled)
      {
        dockContainer2.Controls.Add(storiesDock);
      }
      dockContainer2.Controls.Add(changesDock);
      dockContainer2.Controls.Add(errorsDock);
      if (optionProvider.Options.IsOptionSpecified<Zenranix.Modeler.MxAssist.StaticAssist.StaticCodeAnalysis.View.FeatureFlags.StaticPerformanceAssistOption>() && !marketRestrictions.ZenranixAssistDisabled)
      {
        dockContainer2.Controls.Add(staticAssistDock);
      }
      dockContainer2.Controls.Add(documentationDock);
      dockContainer2.Controls.Add(findResults1Dock);
      dockContainer2.Controls.Add(findResults2Dock);
      dockContainer2.Controls.Add(consoleDock);
      if (optionProvider.Options.IsOptionSpecified<PageEditorDeveloperViewMode>())
      {
        dockContainer2.Controls.Add(jsConsoleDock);
      }
      dockContainer2.Controls.Add(breakPointsDock);
      dockContainer2.Controls.Add(debuggerDock);
      dockContainer2.Controls.Add(variablesDock);
      dockContainer2.Dock = System.Windows.Forms.DockStyle.Bottom;
      List<DockControl> modelerDocks = new List<DockControl>() {changesDock, errorsDock, documentationDock, findResults1Dock, findResults2Dock, consoleDock,breakPointsDock, debuggerDock, variablesDock };
      if (optionProvider.Options.IsOptionSpecified<Zenranix.Modeler.MxAssist.StaticAssist.StaticCodeAnalysis.View.FeatureFlags.StaticPerformanceAssistOption>() && !marketRestrictions.ZenranixAssistDisabled)
      {
        modelerDocks.Insert(2, staticAssistDock);
      }
      if (!marketRestrictions.StoriesApiDisabled)
      {
        modelerDocks.Insert(0, storiesDock);
      }
      if (optionProvider.Options.IsOptionSpecified<PageEditorDeveloperViewMode>())
      {
        modelerDocks.Insert(7, jsConsoleDock);
      }
      dockContainer2.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Vertical, new TD.SandDock.LayoutSystemBase[] {
                        new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(622F, 184F), modelerDocks.ToArray(), modelerDocks.First())});
      dockContainer2.Location = new System.Drawing.Point(275, 454);
      dockContainer2.Manager = sandDockManager;
      dockContainer2.Name = "dockContainer2";
      dockContainer2.Size = new System.Drawing.Size(609, 188);
      dockContainer2.TabIndex = 16;
      storiesDock.Controls.Add(storiesControl);
      storiesDock.Guid = new System.Guid("e701c198-9799-4cda-aae7-909ad5b158a3");
      storiesDock.Location = new System.Drawing.Point(0, 27);
      storiesDock.Name = "storiesDock";
      storiesDock.Size = new System.Drawing.Size(609, 135);
      storiesDock.TabImage = (System.Drawing.Image)resources.GetObject("storiesDock.TabImage");
      storiesDock.TabIndex = 6;
      storiesDock.Text = "Stories";
      storiesControl.Dock = System.Windows.Forms.DockStyle.Fill;
      storiesControl.Location = new System.Drawing.Point(0, 0);
      storiesControl.Margin = new System.Windows.Forms.Padding(4);
      storiesControl.Name = "storiesControl";
      storiesControl.Size = new System.Drawing.Size(609, 135);
      storiesControl.TabIndex = 0;
      changesDock.Guid = new System.Guid("05e9562d-c481-45fb-ade9-4d7f3beef307");
      changesDock.Location = new System.Drawing.Point(0, 0);
      changesDock.Name = "changesDock";
      changesDock.Size = new System.Drawing.Size(609, 139);
      changesDock.TabImage = (System.Drawing.Image)resources.GetObject("changesDock.TabImage");
      changesDock.TabIndex = 6;
      changesDock.Text = "Changes";
      findResults2Dock.Controls.Add(findResults2Control);
      findResults2Dock.Guid = new System.Guid("f78a4291-33a8-4edd-af36-5cc705739a3b");
      findResults2Dock.Location = new System.Drawing.Point(0, 0);
      findResults2Dock.Name = "findResults2Dock";
      findResults2Dock.Size = new System.Drawing.Size(609, 139);
      findResults2Dock.TabImage = (System.Drawing.Image)resources.GetObject("findResults2Dock.TabImage");
      findResults2Dock.TabIndex = 6;
      findResults2Dock.Text = "Find Results 2";
      findResults2Dock.Visible = false;
      findResults2Control.Dock = System.Windows.Forms.DockStyle.Fill;
      findResults2Control.Location = new System.Drawing.Point(0, 0);
      findResults2Control.Margin = new System.Windows.Forms.Padding(4);
      findResults2Control.Name = "findResults2Control";
      findResults2Control.Size = new System.Drawing.Size(609, 139);
      findResults2Control.TabIndex = 0;
      breakPointsDock.Controls.Add(breakpointsControl);
      breakPointsDock.Guid = new System.Guid("b462efd3-d444-41f0-bfac-e281ab70c06d");
      breakPointsDock.Location = new System.Drawing.Point(0, 0);
      breakPointsDock.Name = "breakPointsDock";
      breakPointsDock.Size = new System.Drawing.Size(609, 139);
      breakPointsDock.TabImage = (System.Drawing.Image)resources.GetObject("breakPointsDock.TabImage");
      breakPointsDock.TabIndex = 6;
      breakPointsDock.Text = "Breakpoints";
      breakPointsDock.Visible = false;
      breakpointsControl.Dock = System.Windows.Forms.DockStyle.Fill;
      breakpointsControl.Location = new System.Drawing.Point(0, 0);
      breakpointsControl.Margin = new System.Windows.Forms.Padding(4);
      breakpointsControl.Name = "breakpointsControl";
      breakpointsControl.Size = new System.Drawing.Size(609, 139);
      breakpointsControl.TabIndex = 0;
      debuggerDock.Guid = new System.Guid("8ab20f38-d1ce-4176-90a3-2c704f020a3a");
      debuggerDock.Location = new System.Drawing.Point(0, 0);
      debuggerDock.Name = "debuggerDock";
      debuggerDock.Size = new System.Drawing.Size(609, 139);
      debuggerDock.TabImage = (System.Drawing.Image)resources.GetObject("debuggerDock.TabImage");
      debuggerDock.TabIndex = 6;
      debuggerDock.Text = "Debugger";
      dockContainer3.ContentSize = 271;
      dockContainer3.Controls.Add(projectExplorerDock);
      dockContainer3.Dock = System.Windows.Forms.DockStyle.Left;
      dockContainer3.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[] {
                        new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 400F), new TD.SandDock.DockControl[] {
                                projectExplorerDock}, projectExplorerDock)});
      dockContainer3.Location = new System.Drawing.Point(0, 36);
      dockContainer3.Manager = sandDockManager;
      dockContainer3.Name = "dockContainer3";
      dockContainer3.Size = new System.Drawing.Size(275, 606);
      dockContainer3.TabIndex = 15;
      projectExplorerDock.Guid = new System.Guid("59952664-a970-4b52-b49b-e9c7c83191ea");
      projectExplorerDock.Location = new System.Drawing.Point(0, 23);
      projectExplorerDock.Margin = new System.Windows.Forms.Padding(4);
      projectExplorerDock.Name = "projectExplorerDock";
      projectExplorerDock.Size = new System.Drawing.Size(271, 264);
      projectExplorerDock.TabImage = (System.Drawing.Image)resources.GetObject("projectExplorerDock.TabImage");
      projectExplorerDock.TabIndex = 5;
      projectExplorerDock.Text = "Project Explorer";
      mainMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
      mainMenuBar.Location = new System.Drawing.Point(0, 0);
      mainMenuBar.Margin = new System.Windows.Forms.Padding(4);
      mainMenuBar.Name = "mainMenuBar";
      mainMenuBar.Size = new System.Drawing.Size(1150, 36);
      mainMenuBar.TabIndex = 17;
      dockContainer1.ContentSize = 262;
      if (!marketRestrictions.DataHubDisabled)
      {
        dockContainer1.Controls.Add(dataHubDock);
      }
      dockContainer1.Controls.Add(propertiesDock);
      dockContainer1.Controls.Add(toolboxDock);
      if (!marketRestrictions.AppStoreAccessDenied)
      {
        dockContainer1.Controls.Add(connectorDock);
      }
      List<DockControl> rightDocks = new List<DockControl>() { propertiesDock, toolboxDock };
      if (!marketRestrictions.DataHubDisabled)
      {
        rightDocks.Insert(0, dataHubDock);
      }
      if (!marketRestrictions.AppStoreAccessDenied)
      {
        rightDocks.Add(connectorDock);
      }
      dockContainer1.Dock = System.Windows.Forms.DockStyle.Right;
      dockContainer1.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[] {
                        new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 400F), rightDocks.ToArray(), rightDocks[0])});
      dockContainer1.Location = new System.Drawing.Point(884, 36);
      dockContainer1.Manager = sandDockManager;
      dockContainer1.Name = "dockContainer1";
      dockContainer1.Size = new System.Drawing.Size(266, 606);
      dockContainer1.TabIndex = 18;
      AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      AutoScaleMode = AutoScaleMode.Dpi;
      BackColor = System.Drawing.SystemColors.AppWorkspace;
      ClientSize = new System.Drawing.Size(1150, 664);
      Controls.Add(dockContainer2);
      Controls.Add(dockContainer3);
      Controls.Add(dockContainer1);
      Controls.Add(statusBarHost);
      Controls.Add(mainMenuBar);
      Name = "MainForm";
      StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      Text = "Title is set in constructor";
      WindowState = System.Windows.Forms.FormWindowState.Maximized;
      FormClosing += new System.Windows.Forms.FormClosingEventHandler(MainGUI_FormClosing);
      Shown += new System.EventHandler(WindowsGUI_Shown);
      propertiesDock.ResumeLayout(false);
      toolboxDock.ResumeLayout(false);
      connectorDock.ResumeLayout(false);
      variablesDock.ResumeLayout(false);
      errorsDock.ResumeLayout(false);
      staticAssistDock.ResumeLayout(false);
      findResults1Dock.ResumeLayout(false);
      documentationDock.ResumeLayout(false);
      consoleDock.ResumeLayout(false);
      jsConsoleDock.ResumeLayout(false);
      statusBarHost.ResumeLayout(false);
      dockContainer2.ResumeLayout(false);
      storiesDock.ResumeLayout(false);
      changesDock.ResumeLayout(false);
      dataHubDock.ResumeLayout(false);
      findResults2Dock.ResumeLayout(false);
      breakPointsDock.ResumeLayout(false);
      debuggerDock.ResumeLayout(false);
      dockContainer3.ResumeLayout(false);
      projectExplorerDock.ResumeLayout(false);
      dockContainer1.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
