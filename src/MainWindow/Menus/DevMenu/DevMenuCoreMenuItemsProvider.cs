/*
 * Adds a "Core" submenu under the Dev top-level menu with developer tools: demo dialogs, window
 * sizing, the settings folder, forced garbage collection, a deliberate exception, profiling
 * control, the scaling factor, taskbar flashing, and a console-log run against a locally started
 * runtime. GetMenuItems yields one parent item, and its children are built by GetChildMenuItems
 * each time it is enumerated. The profiling check item is kept in a field because both its click
 * lambda and ToggleProfiling read its IsChecked. RunConsoleLogApplication starts its own server,
 * launches an external executable next to this assembly, and blocks until that server stops
 * answering pings.
 */
using Eto.Forms;
using Zenranix.Common;
using Zenranix.Modeler.Controls.Dialogs;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Controls.Search;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Core.View.Notifications;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Deployment.Local;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.UIFramework.CustomControls;
using Zenranix.Modeler.UIFramework.Progress;
using Zenranix.Modeler.UIFramework.Test;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Processes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Timers;

namespace Zenranix.Modeler.MainWindow.Menus.DevMenu
{
    [Service]
    internal class DevMenuCoreMenuItemsProvider : IMenuItemsProvider
    {
        private readonly IRuntimeLauncher runtimeLauncher;
        private readonly ILaunchConfigFactory launchConfigFactory;
        private readonly IJavaLocationProvider javaLocationProvider;
        private readonly IProjectManager projectManager;
        private readonly IProcessRunner processRunner;
        private readonly ILocalRunner localRunner;
        private readonly IDialogManager dialogManager;
        private readonly IDialogs dialogs;
        private readonly IUrlResolver urlResolver;
        private readonly IMainWindowManager mainWindowManager;
        private readonly INotificationManager notificationManager;
        private CheckMenuItemViewModel toggleProfilingMenuItem;

        public DevMenuCoreMenuItemsProvider(
            IProcessRunner processRunner,
            IRuntimeLauncher runtimeLauncher,
            ILaunchConfigFactory launchConfigFactory,
            IJavaLocationProvider javaLocationProvider,
            IProjectManager projectManager,
            ILocalRunner localRunner,
            IDialogManager dialogManager,
            IDialogs dialogs,
            IUrlResolver urlResolver,
            IMainWindowManager mainWindowManager,
            INotificationManager notificationManager)
        {
            this.processRunner = processRunner;
            this.localRunner = localRunner;
            this.dialogManager = dialogManager;
            this.dialogs = dialogs;
            this.urlResolver = urlResolver;
            this.mainWindowManager = mainWindowManager;
            this.notificationManager = notificationManager;
            this.projectManager = projectManager;
            this.javaLocationProvider = javaLocationProvider;
            this.launchConfigFactory = launchConfigFactory;
            this.runtimeLauncher = runtimeLauncher;
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            // The parent is placed at order 5 and does nothing when clicked itself. The child list
            // is built here, so toggleProfilingMenuItem is reassigned on every enumeration.
            yield return new MenuItemViewModel(TopLevelMenu.Dev, 5, "Core", () => { }, GetChildMenuItems(), true);
        }

        private IEnumerable<IMenuItemViewModel> GetChildMenuItems()
        {
            var items = new List<IMenuItemViewModel>();

            // The post-increment gives the children orders 0 through 11 in the order they are
            // added. The last item uses childOrder without incrementing, because nothing follows
            // it.
            var childOrder = 0;
            items.Add(new MenuItemViewModel(TopLevelMenu.Dev, childOrder++, "UIFramework demo", () =>
            {
                dialogManager.ShowEtoDialog(new UIFrameworkDialogsDemo(dialogManager, dialogs, urlResolver));
            }));

            items.Add(
                new MenuItemViewModel(TopLevelMenu.Dev, childOrder++, "Notification popup demo", () =>
                {
                    dialogManager.ShowEtoDialog(new NotificationDemoDialog(notificationManager, dialogs));
                }));

            items.Add(
                new MenuItemViewModel(TopLevelMenu.Dev, childOrder++, "SearchBar demo", () =>
                {
                    dialogManager.ShowEtoDialog(new SearchBarDemoDialog(dialogs));
                }));

            items.Add(new MenuItemViewModel(TopLevelMenu.Dev, childOrder++, "Jorin Size™", JorinSize));

            items.Add(new MenuItemViewModel(TopLevelMenu.Dev, childOrder++, "Show settings dir",
                () => ShowSettingsDir(processRunner)));

            items.Add(new MenuItemViewModel(TopLevelMenu.Dev, childOrder++, "Garbage collect", GC.Collect));

            // The action throws when clicked, so the exception reaches whatever code invokes menu
            // actions.
            items.Add(new MenuItemViewModel(TopLevelMenu.Dev, childOrder++, "Throw exception",
                () => throw new InvalidOperationException("Oh noes!")));

            // The click lambda first sets IsChecked to the inverse of Profiling.Enabled, and then
            // ToggleProfiling copies IsChecked back into Profiling.Enabled. Each click therefore
            // flips profiling. For example, if Enabled is false, IsChecked becomes true, Enabled
            // becomes true, and the timings are reset. The lambda can use the field because the
            // field is assigned before any click. The initial check mark mirrors Profiling.Enabled
            // at build time.
            toggleProfilingMenuItem = new CheckMenuItemViewModel(TopLevelMenu.Dev, childOrder++, "Toggle profiling", (s, e) => { toggleProfilingMenuItem.IsChecked = !Profiling.Enabled; ToggleProfiling(s, e); }, isChecked: Profiling.Enabled);
            items.Add(toggleProfilingMenuItem);
            items.Add(new MenuItemViewModel(TopLevelMenu.Dev, childOrder++, "Report profiling", ShowProfilingReport));

            items.Add(new MenuItemViewModel(TopLevelMenu.Dev, childOrder++, "Show display scaling settings", ShowDisplayScalingSettings));
            items.Add(new MenuItemViewModel(TopLevelMenu.Dev, childOrder++, "Flash taskbar icon", () => FlashTaskbarIcon(mainWindowManager)));

            items.Add(new MenuItemViewModel(TopLevelMenu.Dev, childOrder, "Run ConsoleLog application", RunConsoleLogApplication));

            return items;
        }

        private void ToggleProfiling(object sender, EventArgs e)
        {
            Profiling.Enabled = toggleProfilingMenuItem.IsChecked;
            // Timings are reset only when profiling is switched on, so a later report covers just
            // the new period. Switching profiling off keeps the collected timings for "Report
            // profiling".
            if (toggleProfilingMenuItem.IsChecked)
            {
                Profiling.Reset();
            }
        }

        private void RunConsoleLogApplication()
        {
            // The launch settings come from the open project's active configuration, so an open
            // project is required.
            if (projectManager.Project == null)
            {
                Dialogs.Info("A project needs to be opened before running the ConsoleLog application.");
                return;
            }

            // The method starts its own server from the active configuration, so it refuses to run
            // while the local runtime is in any state other than Inactive.
            if (localRunner.RuntimeStatus != ServiceStatus.Inactive)
            {
                Dialogs.Info("The project needs to be stopped before running the ConsoleLog application.");
                return;
            }

            var configuration = projectManager.Project.Settings.ConfigurationSettings.ActiveConfiguration;
            var launchConfig = launchConfigFactory.CreateLaunchConfig(configuration, javaLocationProvider.JavaExePath);
            // The same password object is then handed to the client below, so the client and the
            // started server share it.
            launchConfig.ServerPassword = "1".ToSecureString();

            // The client talks to the loopback address on the launch config's server port, which
            // is the same URL the console process receives in MXCONSOLE_SERVER_URL.
            var client = new M2EEClient($"http://127.0.0.1:{launchConfig.ServerPort}/", launchConfig.ServerPassword);

            var logFile = Path.Combine(launchConfig.M2EELogDir, "m2ee_log.txt");

            // The runtime handle is disposed when the method returns, which is after the shutdown
            // wait at the end.
            using var runtime = runtimeLauncher.StartM2EEServer(launchConfig, logFile);
            ProgressUtil.Do("Waiting for the Runtime to start...", () =>
            {
                // The loop polls until a ping succeeds, sleeping 100 ms between attempts. If the
                // runtime process has exited first, it throws M2EEException instead of looping
                // forever.
                while (true)
                {
                    if (client.Ping(5000))
                        break;
                    if (runtime.HasExited)
                        throw new M2EEException("The runtime stopped while starting.");
                    Thread.Sleep(100);
                }
            });

            // The executable is expected in the directory of the running assembly. If no directory
            // is found, the empty fallback makes the path relative.
            var dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "";
            var processStartInfo = new ProcessStartInfo()
            {
                FileName = Path.Combine(dir, "ZenranixConsoleLog.exe"),
                UseShellExecute = false,
            };
            // Environment entries on ProcessStartInfo are applied only when UseShellExecute is
            // false, which is why that flag is set above.
            processStartInfo.Environment.Add("MXCONSOLE_SERVER_URL", $"http://127.0.0.1:{launchConfig.ServerPort}/");
            processStartInfo.Environment.Add("MXCONSOLE_RUNTIME_PATH", Path.Combine(Locations.ZenranixInstallDir, "runtime").ToUnixStyle());
            processStartInfo.Environment.Add("MXCONSOLE_BASE_PATH", projectManager.Project.DeploymentDir.ToUnixStyle());
            processStartInfo.Environment.Add("MXCONSOLE_RUNTIME_PORT", configuration.RuntimePortNumber.ToString());
            // The "*" listen-address entry is added only when the configuration does not limit the
            // runtime port to local access. Otherwise the variable is left unset.
            if (!configuration.RuntimePortOnlyLocal)
            {
                processStartInfo.Environment.Add("MXCONSOLE_RUNTIME_LISTEN_ADDRESSES", "*");
            }
            using var process = new Process
            {
                StartInfo = processStartInfo,
            };
            process.Start();

            // The method waits for the server to stop answering, not for the console process to
            // exit. The first failed ping ends the wait, after which both the process object and
            // the runtime handle are disposed.
            ProgressUtil.Do("Waiting for the Runtime to shut down...", () =>
            {
                while (true)
                {
                    if (!client.Ping(5000))
                        break;
                    Thread.Sleep(100);
                }
            });
        }

        private static void JorinSize()
        {
            var form = Application.Instance.MainForm;
            // The window state is set to Normal first, so the fixed 1280x768 size applies to a
            // restored window rather than a maximized or minimized one.
            form.WindowState = WindowState.Normal;
            form.Size = new Eto.Drawing.Size(1280, 768);
        }

        private static void ShowSettingsDir(IProcessRunner processRunner)
        {
            var settingsDir = ModelerSettingsManager.SettingsDirectory;
            processRunner.OpenFolderInWindowsExplorer(settingsDir);
        }

        private static void ShowProfilingReport()
        {
            var report = Profiling.ReportTimings();
            // A null or empty report shows "Nothing to report." instead of an empty report dialog.
            if (string.IsNullOrEmpty(report))
            {
                Dialogs.Info("Nothing to report.");
                return;
            }
            Dialogs.Info("Profiling report:", report);
        }

        private static void ShowDisplayScalingSettings()
        {
            // Passing a base of 100 makes the returned value read directly as a percentage.
            var scalingFactor = DpiUtil.DpiAware(100);
            Dialogs.Info($"The current display scaling factor is: {scalingFactor}%");
        }

        private static void FlashTaskbarIcon(IMainWindowManager mainWindowManager)
        {
            StringBuilder message = new();

            message.Append("Studio Pro may flash its taskbar icon to attract attention when the main window does not have the focus.");
            message.AppendLine();
            message.AppendLine();
            message.Append("To test this feature, minimize the main window, or make a different window active, within 2 seconds after closing this dialog.");
            message.AppendLine();
            message.AppendLine();
            message.Append("If you keep Studio Pro's main window active, nothing should happen.");

            // Info is called before the timer is created, so the 2-second countdown starts only
            // once this call returns.
            Dialogs.Info(message.ToString());

            // With AutoReset false the timer fires once. A System.Timers.Timer without a
            // synchronizing object raises Elapsed on a thread-pool thread, so FlashMainWindow is
            // called from there.
            System.Timers.Timer timer = new();
            timer.Interval = 2000;
            timer.AutoReset = false;
            timer.Elapsed += (object s, ElapsedEventArgs e) =>
            {
                mainWindowManager.FlashMainWindow();
            };
            timer.Enabled = true;
        }
    }
}
