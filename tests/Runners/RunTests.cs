using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Eto.Forms;
using Xunit;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Core.View.ToolWindows.Console;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Deployment.Local;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.Microflows;
using Zenranix.Modeler.Microflows.Debugger;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Tests.Runners
{
	/// <summary>
	/// The Run menu against the runtime stand-in: run, the Console, the app's pages per profile, the debugger, stop; configuration and log level.
	/// </summary>
	public class RunTests : AppTest
	{
		public RunTests() => OpenNewBlankApp();

		public override void Dispose()
		{
			Get<ILocalRunner>().Stop();
			base.Dispose();
		}

		IEnumerable<IMenuItemViewModel> Items => Get<IEnumerable<IMenuItemsProvider>>().SelectMany(p => p.GetMenuItems());

		IMenuItemViewModel Item(string text) => Items.Concat(Items.SelectMany(i => i.ChildMenuItems)).First(i => i.Text == text);

		static void WaitFor(Func<bool> condition)
		{
			for (var i = 0; i < 300 && !condition(); i++) Thread.Sleep(100);
			Assert.True(condition());
		}

		[Fact]
		public void RunLocallyShowsTheLogServesTheProfilePagesDebugsAndStops()
		{
			var project = Get<IProjectManager>().Project;
			project.AddDocument(project.GetModules().Single(), new Microflow { Name = "Checkout" });
			var runner = Get<ILocalRunner>();

			Item("Run &Locally").Execute();
			WaitFor(() => runner.RuntimeStatus == LocalRuntimeStatus.Running);
			Assert.True(Item("&Stop").IsEnabled);
			var console = (TextArea)((Panel)Get<IToolWindowManager>().GetToolWindowViewModel<ConsoleViewModel>().Content).Content;
			WaitFor(() => TestEnvironment.OnUi(() => console.Text).Contains("Started app Shop"));
			var page = new WebClient().DownloadString(BrowserOpener.GetUrl(Get<IRunProfileManager>().AppUrl, false, WebUI.Navigation.ProfileKind.Phone));
			Assert.Contains("<h1>Shop</h1><p>Profile: Phone</p>", page);

			Item("&Connect").Execute();
			Assert.True(Get<IDebuggerController>().IsConnected);
			var breakpoints = (CheckBoxList)((Panel)Get<IToolWindowManager>().GetToolWindowViewModel<BreakpointsViewModel>().Content).Content;
			TestEnvironment.OnUi(() => breakpoints.SelectedValues = new[] { "Checkout" });
			new WebClient().DownloadString(Get<IRunProfileManager>().AppUrl + "microflow/Checkout");
			WaitFor(() => Item("Step &Into").IsEnabled);
			Item("C&ontinue").Execute();
			WaitFor(() => !Item("Step &Into").IsEnabled);

			Item("&Stop").Execute();
			Assert.Equal(LocalRuntimeStatus.NotRunning, runner.RuntimeStatus);
			WaitFor(() => !Get<IDebuggerController>().IsConnected);
			Assert.False(Item("&Stop").IsEnabled);
		}

		[Fact]
		public void AFailedRunLocallyReportsItsErrorLeavesNoRuntimeAndRunsAgainOnceThePortIsFree()
		{
			var project = Get<IProjectManager>().Project;
			var configuration = project.Settings.ConfigurationSettings.ActiveConfiguration;
			var dialogs = new RecordingDialogs();
			var runner = new LocalRunner(Get<IDeployAndRunUtil>(), Get<ILaunchConfigFactory>(), Get<IRuntimeLauncher>(),
				new Lazy<IToolWindowManager>(Get<IToolWindowManager>), Get<IGuiThreadExecutor>(), dialogs, Get<IApplicationManager>());
			var appPortHolder = new TcpListener(IPAddress.Loopback, configuration.RuntimePortNumber);
			appPortHolder.Start();
			runner.Run(project).Wait();
			appPortHolder.Stop();
			WaitFor(() => dialogs.Errors.Count == 1);
			Assert.StartsWith("The app could not be run: ", dialogs.Errors.Single());
			var adminPort = new TcpListener(IPAddress.Loopback, configuration.AdminPortNumber);
			adminPort.Start();
			adminPort.Stop();

			runner.Run(project).Wait();
			Assert.Equal(LocalRuntimeStatus.Running, runner.RuntimeStatus);
			runner.Stop();
		}

		[Fact]
		public void ChosenConfigurationSticksAfterReopeningAndLogLevelFollowsTheCheckedItem()
		{
			var project = Get<IProjectManager>().Project;
			project.Settings.ConfigurationSettings.Configurations.Add(new Configuration { Name = "Acceptance", Project = project });
			project.RaiseStructureChanged();

			project.Save(new[] { project.Settings });
			Item("Acceptance").Execute();
			Assert.True(Get<IProjectOpenerUI>().OpenProject(project.FilePath, false));
			Assert.Equal("Acceptance", Get<IProjectManager>().Project.Settings.ConfigurationSettings.ActiveConfiguration.Name);
			TestEnvironment.OnUi(() =>
			{
				var menu = Get<IMainMenuFactory>().Create();
				IEnumerable<MenuItem> All(IEnumerable<MenuItem> items) => items.SelectMany(i => new[] { i }.Concat(All((i as ButtonMenuItem)?.Items ?? Enumerable.Empty<MenuItem>())));
				All(menu.Items).OfType<CheckMenuItem>().First(i => Equals(i.Tag, LogLevel.Debug)).Checked = true;
				return 0;
			});
			Assert.Equal(LogLevel.Debug, Get<ILocalRunner>().AutoSubscribeLogLevel);
		}
	}
}
