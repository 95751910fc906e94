/*
 * At application start, tries a sign-in from stored tokens on a background task; if that fails it
 * shows the startup sign-in dialog, and closes the application when a first-time user is still
 * signed out. Otherwise it passes the command-line options on to be handled on the GUI thread.
 */
using System.Threading.Tasks;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.ProjectHandling.CommandLine;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.UserManagement.Views;
using Zenranix.Modeler.Utility.Threading;

namespace Zenranix.Modeler.WindowsGui
{
	[Service]
	internal class MainGuiPlugin : GuiPluginBase
	{
		private readonly IApplicationManager applicationManager;
		private readonly IModelerSettingsManager modelerSettingsManager;
		private readonly ISignInUI signInUI;
		private readonly ICommandLineHandler commandLineHandler;
		private readonly ISignInManager signInManager;
		private readonly IGuiThreadExecutor guiThreadExecutor;


		public MainGuiPlugin(IApplicationManager applicationManager, IModelerSettingsManager modelerSettingsManager, ISignInUI signInUI, ICommandLineHandler commandLineHandler, ISignInManager signInManager, IGuiThreadExecutor guiThreadExecutor)
		{
			this.applicationManager = applicationManager;
			this.modelerSettingsManager = modelerSettingsManager;
			this.signInUI = signInUI;
			this.commandLineHandler = commandLineHandler;
			this.signInManager = signInManager;
			this.guiThreadExecutor = guiThreadExecutor;
			// A sign-in asked for later (Dashboard, App Store) shows the sign-in form, as in the Eto program's StartupPlugin.
			signInManager.SignInRequested += signInUI.ShowSignInForm;

			// Task.Run moves the startup work off the thread raising Started, and the handler
			// returns without awaiting it.
			applicationManager.Started += () => TaskUtil.FireAndForget(Task.Run(OnModelerStartedAsync));
		}

		public override void Init()
		{
		}

		private async Task OnModelerStartedAsync()
		{
			// With ConfigureAwait(false) the code after this await may continue on a pool thread.
			if (!await this.signInManager.SignInUsingStoredTokensAsync().ConfigureAwait(continueOnCapturedContext: false))
			{
				signInUI.ShowStartupSignInDialog();
				// A returning user who stays signed out is not stopped and still reaches
				// command-line handling.
				if (!signInManager.IsUserSignedIn && modelerSettingsManager.Settings.IsFirstTimeUser)
				{
					applicationManager.Close();
					return;
				}
			}

			// Runs through the executor so the handler runs on the GUI thread.
			guiThreadExecutor.Execute(commandLineHandler.HandleCommandLineOptions);
		}
	}
}
