/*
 * Checks the program's start-up wiring and the top-level menu without an open app. A container
 * built as the program does must resolve the main window factory and a menu holding a quit item.
 * The list of top-level menus depends only on the platform and dev-mode flags, which are supplied
 * through small test doubles. The quit item is checked against a fake application manager that
 * records Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Xunit;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.MainWindow.Menus;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Platform;

namespace Zenranix.Modeler.Tests.MainWindow
{
	public class StartTests
	{
		[Fact]
		public void ContainerBuiltAsProgramDoesResolvesMainWindowFactoryAndMenu()
		{
			Program.InitAssemblySource();
			var container = Program.InitContainer();

			Assert.NotNull(Program.CreateMainWindowFactory(container));
			var menu = container.Resolve<IMainMenuViewModel>();
			menu.Init();
			Assert.Contains(menu.MenuItems, item => item.IsQuitMenuItem);
			Assert.Equal("File", menu.TopLevelMenuItems.First().title);
		}

		/// <summary>
		/// On Windows the Window menu is left out, and dev mode adds Dev just before Help.
		/// </summary>
		[Theory]
		[InlineData(false, false, "File Edit View ProjectMenu Run Language Navigate Project Window Help")]
		[InlineData(true, false, "File Edit View ProjectMenu Run Language Navigate Project Help")]
		[InlineData(false, true, "File Edit View ProjectMenu Run Language Navigate Project Window Dev Help")]
		public void TopLevelMenusFollowPlatformAndDevMode(bool isWindows, bool isDevMode, string expected)
		{
			var provider = new TopLevelMenuItemsProvider(new DevSettings { IsDevModeEnabled = isDevMode }, new Platform { IsWindows = isWindows });
			// Only the top-level provider is supplied. No menu item providers, tool windows or
			// project manager are needed to produce the titles.
			var viewModel = new MainMenuViewModel(Enumerable.Empty<IMenuItemsProvider>(), null, Enumerable.Empty<Core.View.ToolWindows.IToolWindowProvider>(), null,
				new NoDynamicMenus(), new[] { provider });

			viewModel.Init();

			Assert.Equal(expected, string.Join(" ", viewModel.TopLevelMenuItems.Select(m => m.title)));
			Assert.Equal("&File", viewModel.TopLevelMenuItems.First().shortTitle);
		}

		[Fact]
		public void QuitClosesTheApplication()
		{
			var applicationManager = new FakeApplicationManager();
			var quit = new QuitMenuItemProvider(applicationManager, new Platform()).GetMenuItems().Single();

			quit.Execute();

			Assert.True(quit.IsQuitMenuItem);
			Assert.Equal("&Quit", quit.Text);
			// The shortcut is the platform's common modifier plus Q.
			Assert.Equal(Application.Instance.CommonModifier | Keys.Q, quit.ShortcutKey);
			Assert.True(applicationManager.IsClosed);
		}

		class DevSettings : IDevSettingsProvider
		{
			public bool IsDevModeEnabled { get; set; }
			public int? ImpersonatedVersion => null;
		}

		class Platform : IPlatformProvider
		{
			public bool IsWindows { get; set; }
		}

		class NoDynamicMenus : IDynamicallyAddedMenuStore
		{
			public IEnumerable<DynamicallyAddedMenu> GetMenus() => Enumerable.Empty<DynamicallyAddedMenu>();
		}

		class FakeApplicationManager : ApplicationManagerDouble
		{
			public bool IsClosed;
			/// <summary>
			/// Show does nothing and Close only sets IsClosed, so the quit can be observed by the
			/// test.
			/// </summary>
			public override void Show() { }
			public override void Close() => IsClosed = true;
		}
	}
}
