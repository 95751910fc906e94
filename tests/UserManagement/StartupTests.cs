using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Eto.Forms;
using Xunit;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.CrossPlatform.Dashboard;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.MainWindow.Plugins;
using Zenranix.Modeler.ProjectHandling;
using Zenranix.Modeler.ProjectHandling.CommandLine;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;
using Zenranix.Modeler.Utility.Gui;

namespace Zenranix.Modeler.Tests.UserManagement
{
	/// <summary>
	/// Sign-in, the start of the program, its command line and the Marketplace and Team Server, against the portal stand-in.
	/// </summary>
	public class StartupTests : AppTest
	{
		public StartupTests() => Portal.Start();

		ModelerSettings Settings => Get<IModelerSettingsManager>().Settings;

		[Fact]
		public void SignInFormSignsInAndTheNextStartSignsInWithTheStoredToken()
		{
			var signedIn = 0;
			Get<ISignInManager>().UserSignedIn += () => signedIn++;
			var answer = Ui.Answer("Sign In", "Sign In", form =>
			{
				form.Children.OfType<TextBox>().Single().Text = "alice";
				form.Children.OfType<PasswordBox>().Single().Text = "secret";
			});
			TestEnvironment.OnUi(() => { Get<ISignInUI>().ShowSignInForm(); return 0; });
			answer.Wait();

			Assert.Equal(1, signedIn);
			Assert.Equal("alice", Get<ISignInManager>().RetrieveUserName().Value);
			Assert.False(Settings.IsFirstTimeUser);
			var nextStart = Program.InitContainer().Resolve<ISignInManager>();
			Assert.True(nextStart.SignInUsingStoredTokensAsync().Result);
			Assert.Equal("alice", nextStart.RetrieveUserName().Value);
		}

		[Fact]
		public void EmptyCredentialsAndForgedTokensDoNotSignIn()
		{
			var signInManager = Get<ISignInManager>();

			Assert.False(signInManager.SignIn("alice", ""));
			Assert.False(signInManager.SignIn("", "secret"));
			Settings.SignInToken = "YWxpY2U.0000";
			Assert.False(signInManager.SignInUsingStoredTokensAsync().Result);
			Assert.False(signInManager.IsUserSignedIn);
			Assert.True(Settings.IsFirstTimeUser);
		}

		[Theory]
		[InlineData(true, true)]
		[InlineData(false, false)]
		public void FirstTimeUserWhoDoesNotSignInClosesTheApp(bool isFirstTimeUser, bool closes)
		{
			Settings.IsFirstTimeUser = isFirstTimeUser;
			var application = new FakeApplicationManager();
			var commandLine = new FakeCommandLineHandler();
			new StartupPlugin(application, Get<IModelerSettingsManager>(), Get<ISignInManager>(), new NoSignInUI(Get<ISignInManager>()), Get<IOptionProvider>(),
				Get<IProjectSelectorUI>(), Get<IGuiThreadExecutor>(), commandLine, Get<IDashboardManager>());

			application.RaiseStarted();

			Assert.True(application.ClosedOrShown.WaitOne(10000));
			Assert.Equal(closes, application.IsClosed);
			Assert.Equal(!closes, commandLine.Handled.WaitOne(closes ? 300 : 10000));
		}

		[Theory]
		[InlineData("--bogus", "Problem: Unknown option --bogus.")]
		[InlineData("a.mpr b.mpr", "Problem: You can either specify a file name")]
		[InlineData("--appstore 12", "Problem: App Store app ID is not a valid Guid.")]
		[InlineData("--teamserver 12", "Problem: Team Server project ID is not a valid Guid.")]
		[InlineData("a.mpr --appstore 80b771c0-701e-484c-8262-e8d2d2b2d2d1", "Problem: You can either specify a file name")]
		[InlineData("--teamserver e9aded6c-6f0e-440d-bbcb-3a1102c45679", "You have to be signed in to open a Team Server project.")]
		public void CommandLineProblemsAreShownWithTheUsage(string arguments, string message)
		{
			var dialogs = new RecordingDialogs();

			CommandLine(dialogs, arguments.Split(' ')).HandleCommandLineOptions();

			Assert.StartsWith(message, dialogs.Infos.Single());
			Assert.Null(Get<IProjectManager>().Project);
		}

		[Theory]
		[InlineData("--appstore 80b771c0-701e-484c-8262-e8d2d2b2d2d1", "Kanban Board")]
		[InlineData("--teamserver e9aded6c-6f0e-440d-bbcb-3a1102c45679", "Order Management")]
		public void SignedInCommandLineMakesTheAppOfAMarketplaceOrTeamServerApp(string arguments, string name)
		{
			Assert.True(Get<ISignInManager>().SignIn("alice", "secret"));
			var answer = Ui.Answer("New App", "Create app", dialog => dialog.Children.OfType<TextBox>().Last().Text = folder);

			TestEnvironment.OnUi(() => { CommandLine(new RecordingDialogs(), arguments.Split(' ')).HandleCommandLineOptions(); return 0; });
			answer.Wait();

			Assert.Equal(Path.Combine(folder, name, name + ".mpr"), Get<IProjectManager>().Project.FilePath);
		}

		[Fact]
		public void AppPathOnTheCommandLineOpensTheApp()
		{
			var path = ProjectCreator.CreateFromBlank("Shop", folder);

			CommandLine(new RecordingDialogs(), path).HandleCommandLineOptions();

			Assert.Equal(path, Get<IProjectManager>().Project.FilePath);
		}

		[Fact]
		public void AppPackageOnTheCommandLineIsImportedAsANewApp()
		{
			var package = Path.Combine(folder, "Shop.mpk");
			Packages.ProjectPackager.Export(Path.GetDirectoryName(ProjectCreator.CreateFromBlank("Shop", folder)), package);
			var answer = Ui.Answer("Import App Package", "Create app", dialog => dialog.Children.OfType<TextBox>().Last().Text = Path.Combine(folder, "Imported"));

			TestEnvironment.OnUi(() => { CommandLine(new RecordingDialogs(), package).HandleCommandLineOptions(); return 0; });
			answer.Wait();

			Assert.Equal(Path.Combine(folder, "Imported", "Shop", "Shop.mpr"), Get<IProjectManager>().Project.FilePath);
		}

		[Fact]
		public void NewAppListsMarketplaceTemplatesWhenSignedInAndMakesTheAppOfOne()
		{
			Assert.True(Get<ISignInManager>().SignIn("alice", "secret"));
			var answers = Task.Run(() =>
			{
				Ui.Answer("New App", "Next", chooser =>
				{
					var templates = chooser.Children.OfType<ListBox>().Single();
					templates.SelectedIndex = templates.Items.Select(i => i.Text).ToList().IndexOf("Marketplace: Portal App");
				}).Wait();
				Ui.Answer("New App", "Create app", dialog => dialog.Children.OfType<TextBox>().Last().Text = folder).Wait();
			});

			TestEnvironment.OnUi(() => { Get<IDashboardManager>().ShowTemplateChooser(); return 0; });
			answers.Wait();

			var project = Get<IProjectManager>().Project;
			Assert.Equal(Path.Combine(folder, "Portal App", "Portal App.mpr"), project.FilePath);
			Assert.Contains("Dashboard", project.GetModules().SelectMany(m => m.GetDocuments()).Select(d => d.Name));
		}

		[Fact]
		public void OpenInStudioShowsOnlyForCollaborationAppsOfTheSignedInUser()
		{
			var button = Get<IEnumerable<IMxDockButtonProvider>>().OfType<WebModelerMxDockButtonProvider>().Single().GetDockButtons().Single().button;
			var orders = TeamServerApp("ts-orders", "Orders");

			Get<IProjectOpenerUI>().OpenProject(orders, false);
			Assert.False(button.IsVisible);
			Get<ISignInManager>().SignIn("alice", "secret");
			Assert.True(button.IsVisible);
			Get<IProjectOpenerUI>().OpenProject(TeamServerApp("ts-inventory", "Inventory"), false);
			Assert.False(button.IsVisible);
			Get<IProjectOpenerUI>().OpenProject(ProjectCreator.CreateFromBlank("Shop", folder), false);
			Assert.False(button.IsVisible);
		}

		/// <summary>A copy of the Team Server app's package as the portal stand-in serves it.</summary>
		string TeamServerApp(string package, string name) =>
			ProjectCreator.CreateFromDisk(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "packages", package), name, folder);

		CommandLineHandler CommandLine(IDialogs dialogs, params string[] arguments) =>
			new CommandLineHandler(Get<IProjectOpenerUI>(), dialogs, new OptionProvider(Get<IEnumerable<IOptionDefinition>>(), arguments),
				Get<ISignInManager>(), Get<IAppStoreProjectCreator>());

		class FakeApplicationManager : ApplicationManagerDouble
		{
			public readonly ManualResetEvent ClosedOrShown = new ManualResetEvent(false);
			public bool IsClosed;
			public override void Show() => ClosedOrShown.Set();
			public override void Close() { IsClosed = true; ClosedOrShown.Set(); }
		}

		class FakeCommandLineHandler : ICommandLineHandler
		{
			public readonly ManualResetEvent Handled = new ManualResetEvent(false);
			public void HandleCommandLineOptions() => Handled.Set();
		}

		/// <summary>A user who closes the sign-in form without signing in.</summary>
		class NoSignInUI : ISignInUI
		{
			readonly ISignInManager signInManager;
			public NoSignInUI(ISignInManager signInManager) => this.signInManager = signInManager;
			public void ShowSignInForm() { }
			public void ShowStartupSignInDialog() { }
			public Task<bool> SignInUsingStoredTokensAsync() => signInManager.SignInUsingStoredTokensAsync();
		}
	}
}
