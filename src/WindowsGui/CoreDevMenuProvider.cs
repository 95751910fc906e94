/*
 * Adds a "Core" submenu of developer tools to the modeler's dev menu. Most entries hand a click to
 * a dialog, a shared helper or a small local method. The longest path is the ConsoleLog item. It
 * checks that a project is open and its Runtime is stopped, then builds a launch config from the
 * active configuration and starts an M2EE server. It pings that server until it answers, launches
 * a separate console executable configured through environment variables, and then blocks until
 * the server stops answering.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Deployment.Local;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Microflows;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.UIFramework.Progress;
using Zenranix.Modeler.UIFramework.Test;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Processes;
using Zenranix.Modeler.UserManagement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Zenranix.Common;
using Zenranix.Modeler.Common;
using Thread = System.Threading.Thread;

namespace Zenranix.Modeler.WindowsGui
{
    /// <summary>
    /// The attribute names IDevMenuProvider as the service type this class is registered under.
    /// </summary>
    [ServiceAttribute(typeof(Zenranix.Modeler.Main.IDevMenuProvider))]
    class CoreDevMenuProvider : IDevMenuProvider
    {
        private readonly ISignInManager signInManager;
        private readonly IProcessRunner processRunner;
        private readonly IModelerVersionProvider modelerVersionProvider;
        private readonly IRuntimeLauncher runtimeLauncher;
        private readonly ILaunchConfigFactory launchConfigFactory;
        private readonly IJavaLocationProvider javaLocationProvider;
        private readonly IProjectManager projectManager;
        private readonly ILocalRunner localRunner;
        private readonly IDialogManager dialogManager;
        private readonly IDialogs dialogs;
        private readonly IUrlResolver urlResolver;

        /// <summary>
        /// Only stores the dependencies, with no null checks, so a missing dependency shows up only
        /// when the menu item that uses it is clicked.
        /// </summary>
        public CoreDevMenuProvider(ISignInManager signInManager, IProcessRunner processRunner, IModelerVersionProvider modelerVersionProvider,
            IRuntimeLauncher runtimeLauncher, ILaunchConfigFactory launchConfigFactory, IJavaLocationProvider javaLocationProvider,
            IProjectManager projectManager, ILocalRunner localRunner, IDialogManager dialogManager, IDialogs dialogs, IUrlResolver urlResolver)
        {
            this.signInManager = signInManager;
            this.processRunner = processRunner;
            this.modelerVersionProvider = modelerVersionProvider;
            this.runtimeLauncher = runtimeLauncher;
            this.launchConfigFactory = launchConfigFactory;
            this.javaLocationProvider = javaLocationProvider;
            this.projectManager = projectManager;
            this.localRunner = localRunner;
            this.dialogManager = dialogManager;
            this.dialogs = dialogs;
            this.urlResolver = urlResolver;
        }

        /// <summary>
        /// The sub items are materialised with ToArray when this single "Core" item is built, so
        /// every entry is created up front rather than lazily.
        /// </summary>
        public IEnumerable<ToolStripItem> CreateItems()
        {
            yield return new ToolStripMenuItem("Core", null, CreateSubItems().ToArray());
        }

        /// <summary>
        /// The order of the yields is the order of the entries in the submenu.
        /// </summary>
        private IEnumerable<ToolStripItem> CreateSubItems()
        {
			// Each click constructs a fresh dialog instance, so no dialog state carries over
			// between openings.
			yield return DevMenuPlugin.CreateItem("UIFramework Demo", Keys.None, () => dialogManager.ShowEtoDialog(new UIFrameworkDialogsDemo(dialogManager, dialogs, urlResolver)));
			yield return DevMenuPlugin.CreateItem("DataHubServiceDropDown with UIFramework", Keys.None, () => dialogManager.ShowEtoDialog(new DataHubServiceDropDownTestDialog()));
			yield return DevMenuPlugin.CreateItem("Save metamodel in JSON", Keys.None, DevMenuItemsProvider.SaveJsonMetamodel);
            yield return DevMenuPlugin.CreateItem("Reference Size™", Keys.None, ReferenceSize);
            yield return DevMenuPlugin.CreateItem("Show settings dir", Keys.None, () => DevMenuItemsProvider.ShowSettingsDir(processRunner));
            // Passed as a method group, so a click forces a full collection with default settings.
            yield return DevMenuPlugin.CreateItem("Garbage collect", Keys.None, System.GC.Collect);
            // Lets an unhandled exception be raised on demand from a menu click.
            yield return DevMenuPlugin.CreateItem("Throw exception", Keys.None, () => { throw new InvalidOperationException("Oh noes!"); });
            yield return DevMenuPlugin.CreateItem("Feedback", Keys.None, () => DevMenuItemsProvider.ShowFeedbackForm(signInManager, modelerVersionProvider));
            // The toggle starts unchecked whatever the current value of Profiling.Enabled is.
            yield return DevMenuPlugin.CreateToggleableItem("Toggle profiling", ToggleProfiling, false);
            yield return DevMenuPlugin.CreateItem("Report profiling", Keys.None, DevMenuItemsProvider.ShowProfilingReport);
            yield return DevMenuPlugin.CreateItem("Show display scaling settings", Keys.None, DevMenuItemsProvider.ShowDisplayScalingSettings);
            yield return DevMenuPlugin.CreateItem("Run ConsoleLog application", Keys.None, RunConsoleLogApplication);
            // The cast selects the ShowDialog defined on IFormSpec; projectManager.Project is read
            // at click time, not when the menu is built.
            yield return DevMenuPlugin.CreateItem("Find element by ID", Keys.None, () => ((IFormSpec)new FindByIdDialog(projectManager.Project)).ShowDialog());
        }

        /// <summary>
        /// Switches to the normal window state before resizing, so the new size is applied to a
        /// restored window and not to a maximized one.
        /// </summary>
        private static void ReferenceSize()
        {
            Form form = (Form)ModelerGui.Instance.MainForm;
            form.WindowState = FormWindowState.Normal;
            form.Size = new Size(1280.DpiAware(), 768.DpiAware());
        }

        /// <summary>
        /// Copies the item's checked state into Profiling.Enabled. Reset runs only when profiling
        /// turns on, so turning it off leaves the gathered data in place for "Report profiling".
        /// </summary>
        private static void ToggleProfiling(ToolStripMenuItem item)
        {
            Profiling.Enabled = item.Checked;
            if (item.Checked)
            {
                Profiling.Reset();
            }
        }

        /// <summary>
        /// Runs synchronously from the click and returns only after the Runtime it started has
        /// stopped answering pings, holding the UI behind two progress steps.
        /// </summary>
        private void RunConsoleLogApplication()
        {
            // Both guards return after an info dialog, without starting anything.
            if (projectManager.Project == null)
            {
                Dialogs.Info("A project needs to be opened before running the ConsoleLog application.");
                return;
            }

            // Any status other than Stopped is refused, because this method starts its own Runtime
            // from the same project configuration.
            if (localRunner.RuntimeStatus != ServiceStatus.Stopped)
            {
                Dialogs.Info("The project needs to be stopped before running the ConsoleLog application.");
                return;
            }

            // This configuration feeds both the launch config and the port settings that are later
            // passed to the console application.
            IConfiguration configuration = projectManager.Project.Settings.ConfigurationSettings.ActiveConfiguration;
            LaunchConfig launchConfig = launchConfigFactory.CreateLaunchConfig(configuration, javaLocationProvider.JavaExePath);
            // The password is set before the client is built, so M2EEClient receives the same
            // value that the server is launched with.
            launchConfig.ServerPassword = "1".ToSecureString();

            string serverUrl = $"http://127.0.0.1:{launchConfig.ServerPort}/";
            var m2eeClient = new M2EEClient(serverUrl, launchConfig.ServerPassword);
            string javaLogPath = Path.Combine(launchConfig.M2EELogDir, "m2ee_log.txt");

            // Launch Runtime
            using var runtime = runtimeLauncher.StartM2EEServer(launchConfig, javaLogPath);

            // Wait for Runtime to start up
            ProgressUtil.Do("Waiting for the Runtime to start...", () =>
            {
                // Each ping waits up to 5000 ms; a Runtime that exits before answering ends the wait
                // with an error.
                while (!m2eeClient.Ping(5000))
                {
                    if (runtime.HasExited)
                        throw new M2EEException("The runtime stopped while starting.");
                    // A short pause between attempts. The wait has no overall limit, so it ends
                    // only when a ping succeeds or the process exits.
                    Thread.Sleep(100);
                }
            });

            // Launch ConsoleLog application
            var basePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "";
            // The executable is resolved next to the running assembly. UseShellExecute must be
            // false for the Environment entries below to reach the child process.
            var consoleLogApp = new ProcessStartInfo() { FileName = Path.Combine(basePath, "ZenranixConsoleLog.exe"), UseShellExecute = false };
            // This is the same admin URL that the M2EE client polls.
            consoleLogApp.Environment.Add("MXCONSOLE_SERVER_URL", $"http://127.0.0.1:{launchConfig.ServerPort}/");
            // Both paths are converted with ToUnixStyle before being handed to the console
            // application.
            consoleLogApp.Environment.Add("MXCONSOLE_RUNTIME_PATH", Path.Combine(Locations.ZenranixInstallDir, "runtime").ToUnixStyle());
            consoleLogApp.Environment.Add("MXCONSOLE_BASE_PATH", projectManager.Project.DeploymentDir.ToUnixStyle());
            // RuntimePortNumber is the application port from the configuration, separate from the
            // admin ServerPort used in the URL above.
            consoleLogApp.Environment.Add("MXCONSOLE_RUNTIME_PORT", configuration.RuntimePortNumber.ToString());

            // When the port is local-only the listen-addresses variable is left unset rather than
            // set to a loopback value.
            if (!configuration.RuntimePortOnlyLocal)
            {
                consoleLogApp.Environment.Add("MXCONSOLE_RUNTIME_LISTEN_ADDRESSES", "*");
            }

            // Disposing the Process object on return releases only the handle; it does not end the
            // console application.
            using var consoleLog = new Process { StartInfo = consoleLogApp };
            consoleLog.Start();

            // Wait until the Runtime is shut down.
            ProgressUtil.Do("Waiting for the Runtime to shut down...", () =>
            {
                // This loop has no HasExited check; it ends on the first failed ping, after which
                // the using declarations dispose the runtime handle.
                while (m2eeClient.Ping(5000))
                {
                    Thread.Sleep(100);
                }
            });
        }
    }
}
