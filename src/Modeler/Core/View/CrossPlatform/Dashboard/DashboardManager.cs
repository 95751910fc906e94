/*
 * Creates and opens new apps from a chosen template. The chooser lists Blank, From disk and, for
 * signed-in users with Marketplace access, the Marketplace's templates. A Marketplace choice goes
 * straight to the Marketplace project creator; the others go to CreateApp. CreateApp asks for a
 * source app when needed and for the new app's name and folder, then makes the app on disk and
 * opens it as new.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Eto.Forms;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Logging;
using Zenranix.Modeler.Utility.Settings;

namespace Zenranix.Modeler.Core.View.CrossPlatform.Dashboard
{
	public interface IDashboardManager
	{
		void ShowTemplateChooser();

		/// <summary>Makes a new app of the template (asking its name and folder, and for From disk the app to copy) and opens it.</summary>
		void CreateApp(AppTemplate template);
	}

	/// <summary>
	/// The template chooser of New App: a template (Blank, from disk, or one of the Marketplace's when signed in),
	/// then the app's name and folder; the app is created and opened. The Windows program's dashboard creates its apps here too.
	/// </summary>
	[Service]
	class DashboardManager : IDashboardManager
	{
		/// <summary>
		/// These texts serve as both item text and key, and ShowTemplateChooser compares the
		/// selected key with FromDisk.
		/// </summary>
		const string Blank = "Blank app";
		const string FromDisk = "App from disk (folder or .mpk)…";
		static readonly ILogger logger = LogManager.GetCurrentClassLogger();
		readonly IProjectOpenerUI projectOpenerUI;
		readonly IDialogs dialogs;
		readonly ISignInManager signInManager;
		readonly IMarketRestrictions marketRestrictions;
		readonly AppStoreDataManager dataManager;
		readonly IAppStoreProjectCreator appStoreProjectCreator;

		public DashboardManager(IProjectOpenerUI projectOpenerUI, IDialogs dialogs, ISignInManager signInManager, IMarketRestrictions marketRestrictions,
			IAppStoreDataManagerFactory dataManagerFactory, IAppStoreProjectCreator appStoreProjectCreator)
		{
			this.projectOpenerUI = projectOpenerUI;
			this.dialogs = dialogs;
			this.signInManager = signInManager;
			this.marketRestrictions = marketRestrictions;
			dataManager = dataManagerFactory.Create(100);
			this.appStoreProjectCreator = appStoreProjectCreator;
		}

		IEnumerable<ListItem> GetTemplates()
		{
			yield return new ListItem { Text = Blank, Key = Blank };
			yield return new ListItem { Text = FromDisk, Key = FromDisk };
			// The two built-in templates are always listed; the Marketplace is asked only for
			// signed-in users whose access is not denied.
			if (!signInManager.IsUserSignedIn || marketRestrictions.AppStoreAccessDenied) yield break;
			IList<AppTemplateOverviewDataSource> templates;
			try
			{
				templates = dataManager.GetTemplates(null);
			}
			catch (WebException e)
			{
				// A failed Marketplace request is only logged, and the list ends after the
				// built-in templates.
				LoggerUtil.Error(logger, "Failed to retrieve the templates from the Marketplace", e);
				yield break;
			}
			foreach (var template in templates)
				yield return new ListItem { Text = "Marketplace: " + template.Title, Key = template.Uuid, Tag = template };
		}

		public void ShowTemplateChooser()
		{
			var templates = new ListBox { Height = 160, Width = 360 };
			// The lazy iterator runs here, so the Marketplace request is made while the chooser is
			// built, before it shows.
			templates.Items.AddRange(GetTemplates());
			// Blank is preselected, so Next without a choice creates a blank app.
			templates.SelectedIndex = 0;
			string template = null;
			using (var dialog = new Dialog<bool> { Title = "New App", Padding = 10 })
			{
				var next = new Button { Text = "Next" };
				next.Click += (s, e) => dialog.Close(true);
				templates.MouseDoubleClick += (s, e) => dialog.Close(true);
				dialog.DefaultButton = next;
				dialog.Content = new StackLayout { Spacing = 8, Items = { "Choose a template:", templates, next } };
				if (!dialog.ShowModal(Application.Instance.MainForm)) return;
				template = templates.SelectedKey;
				// Marketplace entries carry their data source in Tag; they are created from its
				// Uuid and title and never reach CreateApp.
				if (((ListItem)templates.SelectedValue).Tag is AppTemplateOverviewDataSource appStoreTemplate)
				{
					appStoreProjectCreator.CreateFromTemplate(appStoreTemplate.Uuid, appStoreTemplate.Title);
					return;
				}
			}
			CreateApp(template == FromDisk ? AppTemplate.FromDisk() : AppTemplate.Blank);
		}

		public void CreateApp(AppTemplate template)
		{
			// A Marketplace template passed here is created from its app version id under the name
			// "App", without the name dialog.
			if (template.Source == TemplateSource.AppStore)
			{
				appStoreProjectCreator.CreateFromTemplate(template.AppVersionId, "App");
				return;
			}
			string source = null;
			if (template.Source == TemplateSource.FromDisk)
			{
				source = Dialogs.OpenFile("App from disk", "Zenranix Apps (*.mpr;*.mpk)|*.mpr;*.mpk", null);
				// Null means the file dialog was cancelled.
				if (source == null) return;
				// An .mpr file stands for its folder, so that folder becomes the source; an .mpk
				// package is passed as the file itself.
				if (source.EndsWith(".mpr", StringComparison.OrdinalIgnoreCase)) source = Path.GetDirectoryName(source);
			}

			var target = NewAppDialog.Ask("New App", "App");
			if (target == null) return;
			try
			{
				// A null source means the blank template was chosen.
				var path = source == null
					? ProjectCreator.CreateFromBlank(target.Value.name, target.Value.parentDir)
					: ProjectCreator.CreateFromDisk(source, target.Value.name, target.Value.parentDir);
				projectOpenerUI.OpenProject(path, true);
			}
			catch (Exception e) when (e is IOException || e is InvalidDataException || e is ArgumentException || e is UnauthorizedAccessException)
			{
				// Only file, data, argument and access errors are shown here; other exceptions go
				// on to the caller.
				dialogs.Error(e.Message);
			}
		}
	}
}
