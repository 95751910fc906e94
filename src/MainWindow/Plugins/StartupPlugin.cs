/*
 * Runs the startup sequence once the application raises Started. It first tries sign-in from
 * stored tokens and falls back to the sign-in form. An unsigned first-time user then closes the
 * application; anyone else gets the main window and has command-line options processed. An
 * optional project selector, enabled by an option read at construction, is shown before the main
 * window, and its new-app callback opens the template chooser.
 */
using System;
using System.Threading.Tasks;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.CrossPlatform.Dashboard;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.ProjectHandling;
using Zenranix.Modeler.ProjectHandling.CommandLine;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;
using Zenranix.Modeler.Utility.Gui;

namespace Zenranix.Modeler.MainWindow.Plugins
{
	[Service]
	class StartupPlugin : GuiPluginBase
	{
		private readonly IApplicationManager applicationManager;
		private readonly IModelerSettingsManager modelerSettingsManager;
		private readonly ISignInManager signInManager;
		private readonly ISignInUI signInUI;
	    private readonly IProjectSelectorUI projectSelectorUI;
		private readonly IGuiThreadExecutor guiThreadExecutor;
		private readonly ICommandLineHandler commandLineHandler;
	    private readonly IDashboardManager dashboardManager;
	    private readonly bool canShowProjectSelector;

		public StartupPlugin(
			IApplicationManager applicationManager, IModelerSettingsManager modelerSettingsManager,
			ISignInManager signInManager, ISignInUI signInUI, IOptionProvider optionProvider,
            IProjectSelectorUI projectSelectorUI, IGuiThreadExecutor guiThreadExecutor,
		    ICommandLineHandler commandLineHandler, IDashboardManager dashboardManager)
		{
			this.applicationManager = applicationManager;
			this.modelerSettingsManager = modelerSettingsManager;
			this.signInManager = signInManager;
			this.signInUI = signInUI;
			this.projectSelectorUI = projectSelectorUI;
			this.guiThreadExecutor = guiThreadExecutor;
			this.commandLineHandler = commandLineHandler;
		    this.dashboardManager = dashboardManager;
		    // Evaluated once at construction and reused when Started fires.
		    this.canShowProjectSelector = optionProvider.Options.IsOptionSpecified<EnableProjectSelector>();
        
			// All startup work waits until Started is raised.
			applicationManager.Started += async () => await OnModelerStartedAsync();
		}

			public override void Init() { }

		/// <summary>
		/// True only when no user is signed in and the settings still mark this as a first-time
		/// user; a returning user may continue without signing in.
		/// </summary>
		private bool FirstTimeUserIsNotSignedIn => !signInManager.IsUserSignedIn && modelerSettingsManager.Settings.IsFirstTimeUser;

		private async Task OnModelerStartedAsync()
		{
			// Wired here so that later sign-in requests show the form.
			this.signInManager.SignInRequested += () => this.signInUI.ShowSignInForm();

			// ConfigureAwait(false) lets the continuation run off the GUI thread, which is why the
			// UI steps that follow are handed to ExecuteAsync.
			bool isSignedInUsingToken = await this.signInUI.SignInUsingStoredTokensAsync().ConfigureAwait(false);

			this.guiThreadExecutor.ExecuteAsync(
				() =>
				{
					if (!isSignedInUsingToken)
					{
						this.signInUI.ShowSignInForm();
					}

					// Checked after the sign-in form call, so a first-time user still not signed
					// in at this point closes the application before the main window is shown.
					if (FirstTimeUserIsNotSignedIn)
					{
						this.applicationManager.Close();
						return;
					}

					// The selector opens before the main window is shown, and command-line options
					// are handled only after it is shown.
					if (this.canShowProjectSelector)
					{
						ShowProjectSelector();
					}
					this.applicationManager.Show();

					this.commandLineHandler.HandleCommandLineOptions();
				});
		}

		private void ShowProjectSelector()
		{
            // Choosing a new app shows the main window and the template chooser, then closes the
            // selector without exiting the application.
            this.projectSelectorUI.OnNewAppClicked = () =>
            {
                this.applicationManager.Show();
                this.dashboardManager.ShowTemplateChooser();
                this.projectSelectorUI.CloseWithoutExit();
            };
		    
			this.projectSelectorUI.ShowProjectSelectorForm();
		}
	}
}
