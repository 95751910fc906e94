/*
 * Keeps the main window's state in one service that views can bind to through events: its title,
 * version suffix, status text, busy flag, full-screen flag and distraction-free flag. The
 * constructor subscribes to project open and close events so the title follows the current
 * project. It also computes the first title and loads the saved window bounds before any view
 * reads them. Window bounds and the dock layout are copied between these properties and the
 * MainWindowLayout section of the modeler settings. Distraction-free mode takes a snapshot of the
 * dock layout and the visible tool windows, then hides all tool windows, and reverses this when it
 * is turned off.
 */
using Eto.Drawing;
using Eto.Forms;
using Zenranix.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using System;
using System.Collections.Generic;
using System.Linq;
using Rectangle = Eto.Drawing.Rectangle;

namespace Zenranix.Modeler.MainWindow.Managers
{
	[Service]
	internal class MainWindowManager : IMainWindowManager
	{
		readonly IProjectManager projectManager;
		readonly IModelerSettingsManager modelerSettingsManager;
		readonly IDialogs dialogs;
		readonly IDockControlViewModel dockControlViewModel;
		readonly IModelerVersionProvider modelerVersionProvider;
		readonly IDevSettingsProvider devSettingsProvider;
		readonly IEnvironmentProvider environmentProvider;
		readonly IAppDescriptionProvider appDescriptionProvider;

		bool isBusy;
		bool isFullScreen;

		string statusText;
		/// <summary>
		/// A non-null value here is also the distraction-free flag, so this field and
		/// visibleToolWindows must be set and cleared together.
		/// </summary>
		string preDistractionFreeModeLayout;
		IEnumerable<IToolWindowViewModel> visibleToolWindows;

		public event Action Activated;
		public event Action<string> TitleChanged;
		public event Action StatusChanged;
		public event Action RequestFlashWindow;
		public event Action MainMenuActivated;
		public event Action FullScreenChanged;
		public event Action DistractionFreeModeChanged;
		public event Action LayoutReset;

		public MainWindowManager(IProjectManager projectManager, IModelerSettingsManager modelerSettingsManager, IDialogs dialogs, IDockControlViewModel dockControlViewModel, 
			IModelerVersionProvider modelerVersionProvider, IDevSettingsProvider devSettingsProvider, 
			IEnvironmentProvider environmentProvider, IAppDescriptionProvider appDescriptionProvider)
		{
			this.modelerSettingsManager = modelerSettingsManager;
			this.dialogs = dialogs;
			this.projectManager = projectManager;
			this.dockControlViewModel = dockControlViewModel;
			this.modelerVersionProvider = modelerVersionProvider;
			this.devSettingsProvider = devSettingsProvider;
			this.environmentProvider = environmentProvider;
			this.appDescriptionProvider = appDescriptionProvider;

			this.projectManager.ProjectOpened += ProjectManager_ProjectOpened_UpdateTitle;
			// Both opening and closing a project rebuild the title. A closed project falls back to
			// the product name because projectManager.Project is then null.
			this.projectManager.ProjectClosed += (project, applicationIsClosing) => { this.UpdateTitle(); };

			UpdateTitle();
			LoadWindowCoordinates();
		}

		public string Title
		{
			get;
			private set;
		}

		public string Version
		{
			get;
			private set;
		}

		/// <summary>
		/// Re-read on every access, so each load or save works on whatever settings object is
		/// current at that moment.
		/// </summary>
		WindowLayout WindowLayoutSettings => modelerSettingsManager.Settings.MainWindowLayout;

		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public bool IsMaximized { get; set; }

		public bool IsFullScreen
		{
			get { return isFullScreen; }
			set
			{
				if (isFullScreen != value)
				{
					isFullScreen = value;
					FullScreenChanged?.Invoke();
				}
			}
		}

		public bool DistractionFreeMode
		{
			// Turning the mode on snapshots first and then hides. ToList pins the visible set
			// before HideAllToolWindows runs. Turning it off needs an earlier "on", because
			// visibleToolWindows is otherwise null. Turning it off restores only the visibility of
			// the remembered windows, not the saved layout string. The change event fires on every
			// set, even when the value does not change.
			get => preDistractionFreeModeLayout != null;
			set
			{
				if (value)
				{
					preDistractionFreeModeLayout = dockControlViewModel.GetCurrentLayout();
					visibleToolWindows = dockControlViewModel.GetVisibleToolWindows().ToList();
					dockControlViewModel.HideAllToolWindows();
				}
				else
				{
					foreach (var toolWindow in visibleToolWindows)
						toolWindow.IsVisible = true;

					visibleToolWindows = null;
					preDistractionFreeModeLayout = null;
				}
				DistractionFreeModeChanged?.Invoke();
			}
		}

		public string StatusText
		{
			get { return this.statusText; }
			set
			{
				// Status text and the busy flag share the StatusChanged event, and it is raised
				// only on a real change.
				if (Equals(value, this.statusText)) return;
				this.statusText = value;
				this.StatusChanged?.Invoke();
			}
		}

		public bool IsBusy
		{
			get { return this.isBusy; }
			set
			{
				if (Equals(value, this.isBusy)) return;
				this.isBusy = value;
				this.StatusChanged?.Invoke();
			}
		}

		void LoadWindowCoordinates()
		{
			// The saved position counts as valid only if a 20×20 box at the saved top-left corner
			// lies fully inside some screen's working area. For example, Left=3000 with only a
			// 1920-wide screen attached fails, and the window falls back to the defaults.
			var checkRectangle = new Rectangle(new Point(WindowLayoutSettings.Left, WindowLayoutSettings.Top), new Size(20, 20));
			if (Screen.Screens.Any(s => s.WorkingArea.Contains(checkRectangle)))
			{
				this.Left = WindowLayoutSettings.Left;
				this.Top = WindowLayoutSettings.Top;
				this.Width = WindowLayoutSettings.Width;
				this.Height = WindowLayoutSettings.Height;
				this.IsMaximized = WindowLayoutSettings.IsMaximized;
			}
			else
			{
				this.Left = ModelerSettings.DefaultMainWindowLeft;
				this.Top = ModelerSettings.DefaultMainWindowTop;
				this.Width = ModelerSettings.DefaultMainWindowWidth;
				this.Height = ModelerSettings.DefaultMainWindowHeight;
				// The fallback always opens maximized, whatever maximized state was saved.
				this.IsMaximized = true;
			}
		}

		public void SaveWindowCoordinates()
		{
			WindowLayoutSettings.Left = this.Left;
			WindowLayoutSettings.Top = this.Top;
			WindowLayoutSettings.Width = this.Width;
			WindowLayoutSettings.Height = this.Height;
			WindowLayoutSettings.IsMaximized = this.IsMaximized;
		}

		public void LoadToolWindowsLayout()
		{
			this.dockControlViewModel.RestoreLayout(WindowLayoutSettings.DockLayout);
		}

		public void SaveToolWindowsLayout()
		{
			// While distraction-free mode is on, the layout captured before hiding is saved. This
			// keeps the all-hidden dock state from being persisted.
			if (DistractionFreeMode)
				WindowLayoutSettings.DockLayout = preDistractionFreeModeLayout;
			else
			WindowLayoutSettings.DockLayout = dockControlViewModel.GetCurrentLayout();
		}

		public bool ResetToolWindowsLayout()
		{
			// Nothing changes unless the user confirms. The return value tells the caller whether
			// the reset and the LayoutReset event happened.
			if (dialogs.AskWarning("Do you really want to reset the layout of the dockable windows to factory defaults?"))
			{
				this.dockControlViewModel.ResetLayout();
				LayoutReset?.Invoke();
				return true;
			}

			return false;
		}

		public void RaiseActivated()
		{
			Activated?.Invoke();
		}

		public void RaiseMainMenuActivated()
		{
			MainMenuActivated?.Invoke();
		}

		public void FlashMainWindow()
		{
			RequestFlashWindow?.Invoke();
		}

		private void ProjectManager_ProjectOpened_UpdateTitle(IProject project, bool isNewProject)
		{
			UpdateTitle();
		}

		private void UpdateTitle()
		{
			var project = projectManager.Project;

			// The ?? keeps Version non-null even when the provider returns no display version.
			var version = modelerVersionProvider.GetDisplayVersion() ?? "";

			if (devSettingsProvider.IsDevModeEnabled)
			{
				var impersonatedVersion = devSettingsProvider.ImpersonatedVersion;
				if (impersonatedVersion.HasValue)
				{
					// In dev mode with an impersonated version, the display version is replaced by
					// the real version text plus an impersonation marker.
					version = modelerVersionProvider.GetRealVersionText() + " [impersonating " + impersonatedVersion.Value + "]";
				}
			}

			// The caption comes from the app description read from disk at the project's file
			// path. Without a project, the fixed product name is used.
			var title = project != null
				? appDescriptionProvider.GetOnDiskAppDescription(project.FilePath).Caption
				: "Zenranix Studio Pro";

			// Suffixes are appended in this order, so with dev mode on and a defined environment
			// the version ends with " [dev mode] [CAPTION]", where CAPTION is the environment
			// caption in upper case.
			if (devSettingsProvider.IsDevModeEnabled)
				version += " [dev mode]";
			if (environmentProvider.DtapEnvironment != DtapEnvironment.NotDefined)
				version += " [" + environmentProvider.DtapEnvironment.GetCaption().ToUpperInvariant() + "]";

			this.Title = title;
			this.Version = version;
			// Only the title is passed to listeners, who read Version from the property. Both
			// properties are set before the event fires.
			this.TitleChanged?.Invoke(Title);
		}
	}
}
