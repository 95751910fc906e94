/*
 * Covers the App menu's directory items and its native mobile build item. They run against a blank
 * app or against one created from a packaged team-server app. Items are found by their exact menu
 * text, including the ampersand that marks the access key, across all registered menu item
 * providers. Because the lookup uses SingleOrDefault, a missing item yields null rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.JavaActions;
using Zenranix.Modeler.Main.FileSystems;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.MainWindow.Menus.ProjectMenu;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Processes;

namespace Zenranix.Modeler.Tests.MainWindow
{
	/// <summary>
	/// The App menu's directory items and Build Native Mobile App.
	/// </summary>
	public class AppMenuTests : AppTest
	{
		public AppMenuTests() => Portal.Start();

		IMenuItemViewModel Item(string text) => Get<IEnumerable<IMenuItemsProvider>>().SelectMany(p => p.GetMenuItems()).SingleOrDefault(i => i.Text == text);

		IProject Open(string path)
		{
			// The test requires the open to succeed, then reads the opened app back from the
			// project manager.
			Assert.True(Get<IProjectOpenerUI>().OpenProject(path, true));
			return Get<IProjectManager>().Project;
		}

		[Fact]
		public void SynchronizeAddsTheJavaActionsOfTheDirectoryAndAMissingDirectoryIsReported()
		{
			var project = OpenNewBlankApp();
			var actions = Directory.CreateDirectory(Path.Combine(project.ProjectDir, "javasource", "myfirstmodule", "actions")).FullName;
			File.WriteAllText(Path.Combine(actions, "SendMail.java"), "class SendMail {}");

			// Run twice so the assertion below can check that the second synchronization adds no
			// duplicate of the SendMail Java action.
			Item("Synchronize A&pp Directory").Execute();
			Item("Synchronize A&pp Directory").Execute();

			Assert.Single(project.GetModules().Single().GetDocuments().OfType<JavaAction>(), a => a.Name == "SendMail");
			var dialogs = new RecordingDialogs();
			// Deleting the app directory makes Show App Directory fail. A provider built with
			// recording dialogs captures the error text.
			Directory.Delete(project.ProjectDir, true);
			new ProjectMenuDirectoryMenuItemsProvider(Get<IProjectManager>(), Get<IFileSystemPluginRegistry>(), Get<IProcessRunner>(), dialogs)
				.GetMenuItems().Single(i => i.Text == "Show App Directory in &Explorer").Execute();
			Assert.Equal("Unable to show the app directory.", dialogs.Errors.Single());
		}

		[Fact]
		public void BuildNativeMobileAppIsEnabledForTeamServerAppsOfTheSignedInUserAndBuildsOnThePortal()
		{
			OpenNewBlankApp();
			// Disabled for a blank app with no one signed in. It becomes enabled after signing in
			// and opening an app created from the ts-orders package.
			Assert.False(Item("Build &Native Mobile App").IsEnabled);

			Get<ISignInManager>().SignIn("alice", "secret");
			var orders = Open(ProjectCreator.CreateFromDisk(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "packages", "ts-orders"), "Orders", folder));
			Assert.True(Item("Build &Native Mobile App").IsEnabled);

			var dialogs = new RecordingDialogs();
			new NativeAppBuilder(Get<IProjectManager>(), Get<ISignInManager>(), Get<ISprintrConnector>(), Get<IDeployAndRunUtil>(), Get<IConfigurationProvider>(), dialogs).Build(orders);
			// The message ends with the Portal setting followed by builds/<app name>/, here
			// builds/Orders/.
			Assert.Equal("The build of your native mobile app has started: " + System.Configuration.ConfigurationManager.AppSettings["Portal"] + "builds/Orders/", dialogs.Infos.Single());
		}
	}
}
