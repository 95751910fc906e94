using System;
using System.IO;
using Eto.Forms;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.CrossPlatform.Dashboard
{
	public interface IDashboardManager
	{
		void ShowTemplateChooser();
	}

	/// <summary>
	/// The template chooser of New App: a template, then the app's name and folder; the app is created and opened.
	/// </summary>
	[Service]
	class DashboardManager : IDashboardManager
	{
		const string Blank = "Blank app";
		const string FromDisk = "App from disk (folder or .mpk)…";
		readonly IProjectOpenerUI projectOpenerUI;
		readonly IDialogs dialogs;

		public DashboardManager(IProjectOpenerUI projectOpenerUI, IDialogs dialogs)
		{
			this.projectOpenerUI = projectOpenerUI;
			this.dialogs = dialogs;
		}

		public void ShowTemplateChooser()
		{
			var templates = new ListBox { DataStore = new[] { Blank, FromDisk }, SelectedIndex = 0, Height = 80, Width = 300 };
			string template = null;
			using (var dialog = new Dialog<bool> { Title = "New App", Padding = 10 })
			{
				var next = new Button { Text = "Next" };
				next.Click += (s, e) => dialog.Close(true);
				templates.MouseDoubleClick += (s, e) => dialog.Close(true);
				dialog.DefaultButton = next;
				dialog.Content = new StackLayout { Spacing = 8, Items = { "Choose a template:", templates, next } };
				if (!dialog.ShowModal(Application.Instance.MainForm)) return;
				template = (string)templates.SelectedValue;
			}

			string source = null;
			if (template == FromDisk)
			{
				source = Dialogs.OpenFile("App from disk", "Zenranix Apps (*.mpr;*.mpk)|*.mpr;*.mpk", null);
				if (source == null) return;
				if (source.EndsWith(".mpr", StringComparison.OrdinalIgnoreCase)) source = Path.GetDirectoryName(source);
			}

			var target = NewAppDialog.Ask("New App", "App");
			if (target == null) return;
			try
			{
				var path = source == null
					? ProjectCreator.CreateFromBlank(target.Value.name, target.Value.parentDir)
					: ProjectCreator.CreateFromDisk(source, target.Value.name, target.Value.parentDir);
				projectOpenerUI.OpenProject(path, true);
			}
			catch (Exception e) when (e is IOException || e is InvalidDataException || e is ArgumentException || e is UnauthorizedAccessException)
			{
				dialogs.Error(e.Message);
			}
		}
	}
}
