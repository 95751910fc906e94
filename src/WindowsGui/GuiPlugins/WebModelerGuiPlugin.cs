/*
 * Adds a hidden toolbar button to the main menu strip, next to the project dashboard item, and
 * keeps its visibility in step with project open and close, sign-in and sign-out, Sprintr project
 * updates and collaboration status changes. The button shows only when the open project has a
 * Sprintr project with collaboration enabled and the current branch supports collaboration. The
 * branch flag is the state these handlers share. When a project opens or the collaboration status
 * changes and the button ends up visible, a notification balloon points at it. Clicking the button
 * asks for confirmation through a don't-show-again dialog, then opens the project's URL, built
 * from the WebModeler setting and the Sprintr project ID.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Common;
using Zenranix.Modeler.Collaboration;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins.Gui;
using Zenranix.Modeler.Properties;
using Zenranix.Modeler.Sprintr;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.Theming;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Help;
using Zenranix.Modeler.Utility.NotificationWindows;
using UriBuilder = System.UriBuilder;

namespace Zenranix.Modeler.WindowsGui.GuiPlugins
{
	[Service]
	public class WebModelerGuiPlugin : GuiPluginBase
	{
		/// <summary>
		/// Created once in the constructor and inserted into the menu strip by InitUI; it starts
		/// hidden, so nothing shows until a visibility check passes.
		/// </summary>
		private readonly ToolStripButton btnOpenInWebModeler;

		private readonly IProjectManager projectManager;
		private readonly ISignInManager signInManager;
		private readonly IConfigurationProvider configurationProvider;
		private readonly ISprintrProjectUpdater sprintrProjectUpdater;
		private readonly IUrlOpener urlOpener;
		private readonly ISprintrConnector sprintrConnector;
		private readonly IHelpPageOpener helpPageOpener;
		private readonly IModelerSettingsManager modelerSettingsManager;
		private readonly ICollaborationProvider collaborationProvider;
		private readonly INotificationWindowManager notificationWindowManager;
		private readonly IUrlResolver urlResolver;
		
		/// <summary>
		/// Kept from InitUI so ShowBalloon can queue its work through BeginInvoke; it stays null
		/// until InitUI has run.
		/// </summary>
		private MenuStrip mnuStrip;
		/// <summary>
		/// Set from the branch check when a project opens and from collaboration status events, and
		/// cleared on project close; ShowOrHideWebModelerLink combines it with the Sprintr
		/// project's collaboration setting.
		/// </summary>
		private bool currentBranchSupportsCollaboration;

		public WebModelerGuiPlugin(IProjectManager projectManager, ISignInManager signInManager,
			IConfigurationProvider configurationProvider,
			ISprintrProjectUpdater sprintrProjectUpdater, IUrlOpener urlOpener,
			ISprintrConnector sprintrConnector, IHelpPageOpener helpPageOpener, IModelerSettingsManager modelerSettingsManager,
			ICollaborationProvider collaborationProvider, INotificationWindowManager notificationWindowManager, IUrlResolver urlResolver)
		{
			this.projectManager = projectManager;
			this.signInManager = signInManager;
			this.configurationProvider = configurationProvider;
			this.sprintrProjectUpdater = sprintrProjectUpdater;
			this.urlOpener = urlOpener;
			this.sprintrConnector = sprintrConnector;
			this.helpPageOpener = helpPageOpener;
			this.modelerSettingsManager = modelerSettingsManager;
			this.collaborationProvider = collaborationProvider;
			this.notificationWindowManager = notificationWindowManager;
			this.urlResolver = urlResolver;
			btnOpenInWebModeler = CreateOpenButton();
		}

		private bool OpenInWebModelerButtonVisible {
			get => btnOpenInWebModeler.Visible;
			set => btnOpenInWebModeler.Visible = value;
		}

		private ToolStripButton CreateOpenButton()
		{
			var button = new ToolStripButton
			{
				Text = "Open in Zenranix Studio",
				Image = Icons.WebModeler,
				Alignment = ToolStripItemAlignment.Right,
				DisplayStyle = ToolStripItemDisplayStyle.Image,
				ForeColor = Color.Black,
				Margin = new Padding(0, 0, 0, 0),
				Padding = new Padding(4, 0, 4, 0),
				Visible = false,
			};
			button.Click += OnOpenInWebModelerButtonClick;
			return button;
		}

		public override void Init()
		{
		}

		public override void InitUI(MenuStrip menuStrip)
		{
			mnuStrip = menuStrip;
			base.InitUI(menuStrip);
			// IndexOfKey returns -1 when no item has that key, so the button is then inserted at
			// index 0 rather than failing.
			var indexOfProjectDashBoard = menuStrip.Items.IndexOfKey("projectDashBoardMenuItem");
			menuStrip.Items.Insert(indexOfProjectDashBoard + 1, btnOpenInWebModeler);
			// Runs before any handler has set the branch flag, which is still false here, so the
			// button stays hidden until a project-open or collaboration event arrives.
			UpdateUI();
			// Project open and collaboration changes go through UpdateCollaborationControls and
			// may show the balloon; sign-in, sign-out and Sprintr updates only recompute
			// visibility, through UpdateUI.
			projectManager.ProjectOpened += (project, b) => OnProjectOpened(project);
			projectManager.ProjectClosed += (project, b) => OnProjectClosed();
			signInManager.UserSignedIn += UpdateUI;
			signInManager.UserSignedOut += UpdateUI;
			sprintrProjectUpdater.SprintrProjectUpdated += s => UpdateUI();
			collaborationProvider.CollaborationStatusChanged += OnCollaborationStatusChanged;
		}

		private void OnProjectOpened(IProject project)
		{
			currentBranchSupportsCollaboration = collaborationProvider.IsCollaborationBranch(project);
			UpdateCollaborationControls();
		}

		private void OnProjectClosed()
		{
			// Cleared before UpdateUI, so visibility cannot carry over from the closed project's
			// branch.
			currentBranchSupportsCollaboration = false;
			UpdateUI();
		}

		private void OnCollaborationStatusChanged(bool collaborationSupported)
		{
			currentBranchSupportsCollaboration = collaborationSupported;
			UpdateCollaborationControls();
		}

		private void UpdateCollaborationControls()
		{
			// With no open project, or no Sprintr project for its file, this is null, which hides
			// the button and skips the balloon.
			var sprintrProject = projectManager.Project != null
				? sprintrConnector.GetSprintrProject(projectManager.Project.FilePath)
				: null;
			ShowOrHideWebModelerLink(sprintrProject);
			// The balloon is shown only after ShowOrHideWebModelerLink has made the button
			// visible, so it never points at a hidden button.
			if (sprintrProject != null && OpenInWebModelerButtonVisible &&
			    collaborationProvider.IsCollaborationEnabled(sprintrProject))
			{
				ShowBalloon();
			}
		}

		private void UpdateUI()
		{
			var sprintrProject = projectManager.Project != null ? sprintrConnector.GetSprintrProject(projectManager.Project.FilePath) : null;
			ShowOrHideWebModelerLink(sprintrProject);
		}

		/// <summary>
		/// Both conditions must hold. For example, collaboration enabled on the Sprintr project but
		/// the branch flag false gives a hidden button.
		/// </summary>
		private void ShowOrHideWebModelerLink(ISprintrProject sprintrProject)
		{
			if (sprintrProject == null)
			{
				OpenInWebModelerButtonVisible = false;
				return;
			}
			var visible = collaborationProvider.IsCollaborationEnabled(sprintrProject) && currentBranchSupportsCollaboration;
			OpenInWebModelerButtonVisible = visible;
		}

		private void ShowBalloon()
		{
			// This change is necessary because the modeler controls a flag that tells us if we are in the middle of updating the UI, 
			// and we need this to wait until the UI is hiding/showing items to show the notification in the correct location
			mnuStrip.BeginInvoke((Action)(() =>
			{
				notificationWindowManager.ShowNotification(
					btnOpenInWebModeler,
					Resources.CollaborationEnabledBalloonText,
					Icons.Information_Double,
					Resources.CollaborationEnabledBalloonLinkText,
					() => helpPageOpener.OpenHelpPage("collaborative-development", null),
					15,
					NotificationArrowPosition.Up,
					false
				);
			}));
		}

		private void OnOpenInWebModelerButtonClick(object sender, EventArgs eventArgs)
		{
			// Without an open project the ID is empty and the click does nothing; because of the
			// short-circuit, the sync dialog appears only when an ID exists.
			var sprintrId = projectManager.Project != null
				? sprintrConnector.GetSprintrProjectID(projectManager.Project.FilePath)
				: string.Empty;

			if (string.IsNullOrEmpty(sprintrId) || !ShowSyncInfo())
			{
				return;
			}

			// The setting supplies the scheme and host; the path is then replaced by /project/
			// plus the ID, so an ID of abc yields a URL ending in /project/abc.
			UriBuilder builder = new UriBuilder(configurationProvider.GetSetting("WebModeler"));
			builder.Path = "/project/" + sprintrId;

			urlOpener.OpenUrlWithModelerQuery(builder.Uri.ToString(), null);
		}

		/// <summary>
		/// Returns the dialog's answer, and a false answer makes the click return before any URL is
		/// opened. The pointer lets the dialog read and write ShowWebModelerSyncMessage on the
		/// settings object directly, so choosing not to show it again is stored there.
		/// </summary>
		private bool ShowSyncInfo()
		{
			var modelerSettings = modelerSettingsManager.Settings;
			var pointer = PointerUtil.New(
				() => modelerSettings.ShowWebModelerSyncMessage, 
				v => modelerSettings.ShowWebModelerSyncMessage = v);

			return Dialogs.InfoDontShowAgain(
				Resources.OpenWebModelerCommitMessage,
				Resources.OpenWebModelerCommitMessageLink,
				urlResolver.GetAbsoluteHelpPageUrl("collaborative-development"),
				pointer,
				Resources.ContinueButtonText,
				Resources.CancelButtonText);
		}
	}
}
