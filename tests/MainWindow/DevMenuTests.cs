/*
 * Tests the Dev top-level menu, without an open app where possible. Each test builds a container
 * as the program does. It then creates a MainMenuViewModel from the container's menu item
 * providers and one top-level provider, and finds items by submenu and text. The menu keeps what
 * it built, so the first test turns dev mode off again right after CreateMenu and still finds Dev.
 * The nested WithAnApp class uses the AppTest fixture for the one item that needs an open app.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.MainWindow.Menus;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Platform;

namespace Zenranix.Modeler.Tests.MainWindow
{
	/// <summary>
	/// The Dev menu: present in dev mode only, holding the Core, NativeUI and WebUI items; its toggles follow what they switch;
	/// Run ConsoleLog reports a runtime that stops while starting.
	/// </summary>
	public class DevMenuTests
	{
		[Fact]
		public void DevMenuShowsOnlyInDevModeWithTheItemsOfAllThreeProviders()
		{
			var container = CreateContainer();
			var settings = container.Resolve<IModelerSettingsManager>().Settings;

			Assert.DoesNotContain("Dev", CreateMenu(container).TopLevelMenuItems.Select(m => m.title));

			settings.DevModeEnabled = true;
			var menu = CreateMenu(container);
			settings.DevModeEnabled = false;

			Assert.Contains(menu.TopLevelMenuItems, m => m.title == "Dev" && m.shortTitle == "&Dev");
			var devItems = menu.MenuItems.Where(i => i.TopLevelMenu.ToString() == "Dev").ToList();
			// Sorted before comparing, so the order in which the three providers contribute their
			// items does not matter.
			Assert.Equal(new[] { "Core", "NativeUI", "WebUI" }, devItems.Select(i => i.Text).OrderBy(t => t));
			var children = devItems.SelectMany(i => i.ChildMenuItems).Select(i => i.Text).ToList();
			Assert.Contains("Run ConsoleLog application", children);
			Assert.Contains("Native packager settings", children);
			Assert.Contains("Statically analyze current microflow", children);
		}

		[Fact]
		public void ToggleProfilingChecksAsProfilingRunsAndTheReportHoldsTheTimings()
		{
			var toggle = (CheckMenuItemViewModel)DevItem(CreateContainer(), "Core", "Toggle profiling");
			Assert.False(toggle.IsChecked);

			toggle.Execute();
			// An empty profiling scope records a timing, and the report names it after the calling
			// test method.
			using (Profiling.Start()) { }

			Assert.True(Profiling.Enabled);
			Assert.True(toggle.IsChecked);
			Assert.Contains(nameof(ToggleProfilingChecksAsProfilingRunsAndTheReportHoldsTheTimings) + ": ", Profiling.ReportTimings());

			// Profiling is static state shared across tests. This second toggle turns it off
			// again, and the check mark follows.
			toggle.Execute();

			Assert.False(Profiling.Enabled);
			Assert.False(toggle.IsChecked);
		}

		[Fact]
		public void ToggleServiceWorkerSwitchesTheSettingAndItsCheckMark()
		{
			var container = CreateContainer();
			var settings = container.Resolve<IModelerSettingsManager>().Settings;
			var toggle = (CheckMenuItemViewModel)DevItem(container, "WebUI", "Toggle service worker");

			toggle.Execute();
			Assert.True(settings.EnableServiceWorker);
			Assert.True(toggle.IsChecked);

			toggle.Execute();
			Assert.False(settings.EnableServiceWorker);
			Assert.False(toggle.IsChecked);
		}

		static IContainer CreateContainer()
		{
			Program.InitAssemblySource();
			var container = Program.InitContainer();
			Program.InitModelerCore(container);
			return container;
		}

		static MainMenuViewModel CreateMenu(IContainer container)
		{
			// Null is passed as the second argument, and only this provider supplies the top-level
			// menus.
			var topLevel = new TopLevelMenuItemsProvider(container.Resolve<IDevSettingsProvider>(), container.Resolve<IPlatformProvider>());
			var menu = new MainMenuViewModel(container.ResolveAll<IMenuItemsProvider>(), null, Enumerable.Empty<Core.View.ToolWindows.IToolWindowProvider>(),
				container.Resolve<IProjectManager>(), new NoDynamicMenus(), new[] { topLevel });
			menu.Init();
			return menu;
		}

		static IMenuItemViewModel DevItem(IContainer container, string submenu, string text) =>
			CreateMenu(container).MenuItems.Single(i => i.TopLevelMenu == TopLevelMenu.Dev && i.Text == submenu).ChildMenuItems.Single(i => i.Text == text);

		/// <summary>The Dev menu's items that need an open app.</summary>
		public class WithAnApp : AppTest
		{
			[Fact]
			public void RunConsoleLogReportsARuntimeThatStopsWhileStarting()
			{
				// Holds a listener on the active configuration's admin port for the whole run. The
				// test expects the Run item then to report that the runtime stopped while
				// starting.
				var adminPort = new TcpListener(IPAddress.Loopback, OpenNewBlankApp().Settings.ConfigurationSettings.ActiveConfiguration.AdminPortNumber);
				adminPort.Start();
				try
				{
					// Runs the item on the UI thread inside a background task so the wait below
					// can time out. Record.Exception turns a thrown exception into the task's
					// result, which is null when nothing is thrown.
					var run = Task.Run(() => TestEnvironment.OnUi(() => Record.Exception(DevItem(container, "Core", "Run ConsoleLog application").Execute)));

					// Waits at most 60 seconds. If nothing was thrown, the null-conditional
					// Message yields null and the equality fails.
					Assert.True(run.Wait(60000), "Still waiting for the runtime to start.");
					Assert.Equal("The runtime stopped while starting.", run.Result?.Message);
				}
				finally
				{
					// Stopped in finally so the port is released even when an assertion fails.
					adminPort.Stop();
				}
			}
		}

		/// <summary>
		/// Supplies no dynamic menus, so only the providers' items appear in the built menu.
		/// </summary>
		class NoDynamicMenus : IDynamicallyAddedMenuStore
		{
			public IEnumerable<DynamicallyAddedMenu> GetMenus() => Enumerable.Empty<DynamicallyAddedMenu>();
		}
	}
}
