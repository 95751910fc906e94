/*
 * Shows the startup dialog, where the user opens a recent app, browses to another or asks for a
 * new one. The exit flag decides what closing the dialog means. It is set to true on each show, so
 * dismissing the dialog ends the program. CloseWithoutExit clears the flag before closing, so an
 * open or new-app flow can take over. The form field is set only while the dialog is showing.
 */
using System;
using System.IO;
using Eto.Forms;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;

namespace Zenranix.Modeler.ProjectHandling
{
	public interface IProjectSelectorUI
	{
		Action OnNewAppClicked { get; set; }

		/// <summary>Lets the user pick a recent app, open one or make a new one; closing it ends the program.</summary>
		void ShowProjectSelectorForm();

		void CloseWithoutExit();
	}

	[Service]
	class ProjectSelectorUI : IProjectSelectorUI
	{
		readonly IModelerSettingsManager modelerSettingsManager;
		readonly IProjectOpenerUI projectOpenerUI;
		readonly IApplicationManager applicationManager;
		Dialog form;
		bool exit;

		public ProjectSelectorUI(IModelerSettingsManager modelerSettingsManager, IProjectOpenerUI projectOpenerUI, IApplicationManager applicationManager)
		{
			this.modelerSettingsManager = modelerSettingsManager;
			this.projectOpenerUI = projectOpenerUI;
			this.applicationManager = applicationManager;
		}

		public Action OnNewAppClicked { get; set; }

		public void ShowProjectSelectorForm()
		{
			var recent = new ListBox { Width = 420, Height = 160 };
			// Each item shows the app name followed by its path, and is keyed by the path that is
			// later opened.
			foreach (var path in modelerSettingsManager.Settings.GetRecentProjects())
				recent.Items.Add(new ListItem { Text = Path.GetFileNameWithoutExtension(path) + "  (" + path + ")", Key = path });
			var openRecent = new Button { Text = "Open" };
			var openOther = new Button { Text = "Open App…" };
			var newApp = new Button { Text = "New App…" };
			using (form = new Dialog { Title = "Select App", Padding = 12 })
			{
				exit = true;
				// With no item selected the key is null, so the click does nothing.
				openRecent.Click += (s, e) => Open(() => projectOpenerUI.OpenRecentProject(recent.SelectedKey), recent.SelectedKey != null);
				recent.MouseDoubleClick += (s, e) => Open(() => projectOpenerUI.OpenRecentProject(recent.SelectedKey), recent.SelectedKey != null);
				openOther.Click += (s, e) => Open(projectOpenerUI.SelectAndOpenProject, true);
				// This does not close the dialog; the handler closes it, when needed, through
				// CloseWithoutExit.
				newApp.Click += (s, e) => OnNewAppClicked?.Invoke();
				form.Content = new StackLayout
				{
					Spacing = 8,
					Items = { "Recent apps", recent, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { openRecent, openOther, newApp } } }
				};
				form.ShowModal(Application.Instance.MainForm);
			}
			form = null;
			if (exit) applicationManager.Close();
		}

		public void CloseWithoutExit()
		{
			exit = false;
			form?.Close();
		}

		void Open(Action open, bool canOpen)
		{
			if (!canOpen) return;
			// Clears the exit flag and closes the dialog before opening, so the program keeps
			// running while the chosen app opens.
			CloseWithoutExit();
			open();
		}
	}
}
