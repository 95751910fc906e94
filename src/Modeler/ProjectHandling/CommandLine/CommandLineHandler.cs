/*
 * Acts on the parsed command-line options. A parse error shows usage text in a dialog, and so does
 * giving more than one of a file path, an App Store ID and a Team Server ID. Otherwise a single
 * path is opened or imported. Either ID must parse as a Guid, and the user must be signed in,
 * before the App Store project is created or the Team Server project is opened. With no path and
 * no ID, nothing happens.
 */
using System.IO;
using System.Linq;

using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.ProjectHandling.CommandLine
{
	[Service]
	class CommandLineHandler : ICommandLineHandler
	{
		private readonly IProjectOpenerUI projectOpenerUI;
		private readonly IDialogs dialogs;
		private readonly IOptionProvider optionProvider;
		private readonly ISignInManager signInManager;
		private readonly IAppStoreProjectCreator appStoreProjectCreator;

		public CommandLineHandler(IProjectOpenerUI projectOpenerUI, IDialogs dialogs, IOptionProvider optionProvider, ISignInManager signInManager, IAppStoreProjectCreator appStoreProjectCreator)
		{
			this.projectOpenerUI = projectOpenerUI;
			this.dialogs = dialogs;
			this.optionProvider = optionProvider;
			this.signInManager = signInManager;
			this.appStoreProjectCreator = appStoreProjectCreator;
		}

		public void HandleCommandLineOptions()
		{
			if (optionProvider.Exception != null)
			{
				ShowUsage(optionProvider.Exception.Message);
				return;
			}

			var options = optionProvider.Options;
			var appstore = options.GetOptionValue<AppStoreOption>();
			var teamserver = options.GetOptionValue<TeamServerOption>();

			// Extra holds the bare arguments, so two paths fail the first test. One path plus
			// --appstore makes two true entries in the array, which also shows usage.
			if (options.Extra.Count > 1 || new[] { options.Extra.Count == 1, !string.IsNullOrEmpty(appstore), !string.IsNullOrEmpty(teamserver) }.Count(b => b) > 1)
			{
				ShowUsage("You can either specify a file name or an App Store app ID or a Team Server project ID.");
			}
			else if (options.Extra.Count == 1)
			{
				var filePath = options.Extra[0];
				projectOpenerUI.OpenOrImportProject(filePath);
			}
			else if (!string.IsNullOrEmpty(appstore))
			{
				// The Guid is only checked; the original string is passed on, not the parsed
				// value.
				if (!System.Guid.TryParse(appstore, out _))
				{
					ShowUsage("App Store app ID is not a valid Guid.");
				}
				else
				{
					if (signInManager.IsUserSignedIn)
					{
						appStoreProjectCreator.CreateAppStoreProject(appstore);
					}
					else
					{
						dialogs.Info("You have to be signed in to open an App Store project.");
					}
				}
			}
			else if (!string.IsNullOrEmpty(teamserver))
			{
				if (!System.Guid.TryParse(teamserver, out _))
				{
					ShowUsage("Team Server project ID is not a valid Guid.");
				}
				else
				{
					if (signInManager.IsUserSignedIn)
					{
						projectOpenerUI.OpenSprintrProject(teamserver);
					}
					else
					{
						dialogs.Info("You have to be signed in to open a Team Server project.");
					}
				}
			}
		}

		/// <summary>
		/// The dialog text is a problem line, a blank line, the usage line, a blank line, the
		/// "Options:" header and the provider's option descriptions, shown in one Info dialog.
		/// </summary>
		private void ShowUsage(string errorMessage)
		{
			var message = new StringWriter();
			message.WriteLine("Problem: " + errorMessage);
			message.WriteLine();
			message.WriteLine("Usage: studiopro.exe [OPTIONS] [FILEPATH]");
			message.WriteLine();
			message.WriteLine("Options:");
			message.WriteLine(optionProvider.GetOptionsDescription());
			dialogs.Info(message.ToString());
		}
	}
}
