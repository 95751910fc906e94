/*
 * Maintains the dock button that opens the current project in Zenranix Studio. It shows the button
 * only when the open project has a linked Sprintr project with collaboration enabled and the
 * current branch supports collaboration. The branch flag is set on project open, cleared on close
 * and overwritten by collaboration status changes; sign-in, sign-out and Sprintr project updates
 * only re-evaluate visibility. Opening a project or a status change also runs
 * UpdateCollaborationControls, which shows the collaborative-development notification when the
 * button ends up visible. A click asks the user to confirm through a don't-show-again dialog
 * before opening the web URL.
 */
using System;
using System.Collections.Generic;
using Zenranix.Common;
using Zenranix.Modeler.Analytics.Events;
using Zenranix.Modeler.Collaboration;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Core.View.Notifications;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Help;

namespace Zenranix.Modeler.MainWindow.Plugins
{
	[Service]
	class WebModelerMxDockButtonProvider : IMxDockButtonProvider
	{
		private readonly IProjectManager projectManager;
		private readonly ISprintrConnector sprintrConnector;
		private readonly IHelpPageOpener helpPageOpener;
		private readonly IModelerSettingsManager modelerSettingsManager;
		private readonly IConfigurationProvider configurationProvider;
		private readonly IUrlResolver urlResolver;
		private readonly IUrlOpener urlOpener;
		private readonly IDialogs dialogs;
		private readonly ICollaborationProvider collaborationProvider;
		private readonly INotificationManager notificationManager;

		/// <summary>
		/// Whether the current project's branch supports collaboration; it is combined with the
		/// project's collaboration setting to decide visibility.
		/// </summary>
		private bool currentBranchSupportsCollaboration;
		/// <summary>
		/// Created once and returned on every GetDockButtons call, so later visibility changes
		/// reach the same button.
		/// </summary>
		private MxDockButtonViewModel viewModel;

		public IEnumerable<(MxDockButtonViewModel button, int priority)> GetDockButtons()
		{
			// The single button is paired with priority 0.
			return new[] { (viewModel, 0) };
		}

		public WebModelerMxDockButtonProvider(IProjectManager projectManager, ISignInManager signInManager, ISprintrConnector sprintrConnector,
			IHelpPageOpener helpPageOpener, IModelerSettingsManager modelerSettingsManager, IConfigurationProvider configurationProvider,
			IUrlResolver urlResolver, IUrlOpener urlOpener, IDialogs dialogs, ISprintrProjectUpdater sprintrProjectUpdater,
			ICollaborationProvider collaborationProvider, INotificationManager notificationManager)
		{
			this.projectManager = projectManager;
			this.sprintrConnector = sprintrConnector;
			this.helpPageOpener = helpPageOpener;
			this.modelerSettingsManager = modelerSettingsManager;
			this.configurationProvider = configurationProvider;
			this.urlResolver = urlResolver;
			this.urlOpener = urlOpener;
			this.dialogs = dialogs;
			this.collaborationProvider = collaborationProvider;
			this.notificationManager = notificationManager;
			
			// handle project events
			this.projectManager.ProjectOpened += (project, b) => this.OnProjectOpened(project);
			this.projectManager.ProjectClosed += (project, b) => this.OnProjectClosed();
			
			// Sign-in changes and Sprintr project updates recompute visibility without touching
			// the branch flag or showing a notification.
			signInManager.UserSignedIn += this.UpdateUI;
			signInManager.UserSignedOut += this.UpdateUI;
			sprintrProjectUpdater.SprintrProjectUpdated += sprintrProject => UpdateUI();
			
			collaborationProvider.CollaborationStatusChanged += OnCollaborationStatusChanged;
				
			CreateViewModel();
		}

		private void CreateViewModel()
		{
			viewModel = new MxDockButtonViewModel
			{
				Command = new MxDockCommand(this.OnOpenInWebModeler),
				Icon = EtoIcons.WebXP,
				ToolTip = "Open in Zenranix Studio"
			};
		}

		private void OnProjectOpened(IProject project)
		{
			// The branch check runs before visibility is computed, since ShowOrHideWebModelerLink
			// reads the flag.
			this.currentBranchSupportsCollaboration = collaborationProvider.IsCollaborationBranch(project);
			this.UpdateCollaborationControls();
		}

		private void OnProjectClosed()
		{
			// Clearing the flag first ensures the refresh hides the button, whatever the project
			// lookup returns.
			this.currentBranchSupportsCollaboration = false;
			this.UpdateUI();
		}

		private void OnCollaborationStatusChanged(bool collaborationSupported)
		{
			this.currentBranchSupportsCollaboration = collaborationSupported;
			this.UpdateCollaborationControls();
		}

		private void UpdateCollaborationControls()
		{
			var sprintrProject = this.projectManager.Project != null ? this.sprintrConnector.GetSprintrProject(this.projectManager.Project.FilePath) : null;

			ShowOrHideWebModelerLink(sprintrProject);

			// Visibility already requires collaboration to be enabled, so in effect this fires
			// whenever the button is visible after the update.
			if (sprintrProject != null && viewModel.IsVisible && collaborationProvider.IsCollaborationEnabled(sprintrProject))
			{
                this.notificationManager.Show(
                    "Collaborative development is on",
                    "You can now share changes with Zenranix Studio on this branch line.",
	                EtoIcons.GenericAnnouncement,
                    "Read more in the documentation",
                    helpPageOpener.GetHelpPageUri("collaborative-development"),
                    NotificationExternalLinkSubject.Feature,
                    daysToShowAgain: 15);
			}
		}

		private void ShowOrHideWebModelerLink(ISprintrProject sprintrProject)
		{	
			// No open project, or no linked Sprintr project, hides the button.
			if (sprintrProject == null)
			{
				this.viewModel.IsVisible = false;
				return;
			}
			
			// Both conditions are needed: a project with collaboration enabled on a branch that
			// does not support it still hides the button.
			var isVisible = this.collaborationProvider.IsCollaborationEnabled(sprintrProject) && this.currentBranchSupportsCollaboration;
			this.viewModel.IsVisible = isVisible;
		}

		private void UpdateUI()
		{
			// Same lookup as UpdateCollaborationControls, but without the notification.
			var sprintrProject = this.projectManager.Project != null ? this.sprintrConnector.GetSprintrProject(this.projectManager.Project.FilePath) : null;

			ShowOrHideWebModelerLink(sprintrProject);
		}

		private void OnOpenInWebModeler()
		{
			var sprintrProjectId = this.projectManager.Project != null ? this.sprintrConnector.GetSprintrProjectID(this.projectManager.Project.FilePath) : string.Empty;

			// Short-circuiting skips the dialog when there is no project ID; a false result from
			// the dialog cancels the navigation.
			if (string.IsNullOrEmpty(sprintrProjectId) || !ShowSyncInfo())
			{
				return;
			}

			// The configured WebModeler address keeps its scheme and host while its path is
			// replaced: for ID abc the path becomes /project/abc.
			var uriBuilder = new UriBuilder(configurationProvider.GetSetting("WebModeler"));
			uriBuilder.Path = "/project/" + sprintrProjectId;
			urlOpener.OpenUrlWithModelerQuery(uriBuilder.Uri.ToString(), null);
		}

		private bool ShowSyncInfo()
		{
			var settings = modelerSettingsManager.Settings;
			// The getter and setter pair gives the dialog read and write access to the
			// ShowWebModelerSyncMessage setting for its don't-show-again choice.
			var setter = PointerUtil.New(() => settings.ShowWebModelerSyncMessage, v => settings.ShowWebModelerSyncMessage = v);
			const string infoText = "Remember to commit your local changes to make them available in Zenranix Studio (using the menu item Version Control > Commit).";
			return dialogs.InfoDontShowAgain(infoText, "Read more info", urlResolver.GetAbsoluteHelpPageUrl("collaborative-development"), setter, "Continue", "Cancel");
		}
	}
}
