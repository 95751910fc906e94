using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.CrossPlatform.Dashboard;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.UserManagement;

namespace Zenranix.Modeler.Tests.Dashboard
{
	/// <summary>
	/// The Windows program's dashboard as far as it runs without WPF: what My Apps and the template chooser read, and
	/// "Use this template", against the portal stand-in.
	/// </summary>
	public class DashboardTests : AppTest
	{
		public DashboardTests() => Portal.Start();

		[Fact]
		public void TemplateChooserReadsTheCategoriesAndTheTemplatesOfOneWithTheirOrderImagesAndVersion()
		{
			var store = Get<IAppStoreDataManagerFactory>().Create(100);

			var starter = store.GetTemplates("Starter");

			Assert.Equal(new[] { ("Starter", 1), ("Industry", 2) }, store.GetTemplateCategories().Select(c => (c.Name, c.Number)));
			Assert.Equal(new[] { ("Blank App", 1), ("Portal App", 2) }, starter.Select(t => (t.Title, t.SortIndex)));
			Assert.Equal(("10.0.0", "https://example.com/templates/portal.png"), (starter[1].ModelerVersion, starter[1].LogoUrl));
			Assert.Equal(new[] { "https://example.com/templates/portal-1.png", "https://example.com/templates/portal-2.png" },
				starter[1].SchreenshotInfo.Select(s => s.Item1));
			Assert.Equal("Field Service", store.GetTemplates("Industry").Single().Title);
		}

		[Fact]
		public void MyAppsDescribesRecentAppsOnDiskAndTheSignedInUsersTeamServerApps()
		{
			var apps = Get<IAppDescriptionProvider>();
			var recent = apps.GetOnDiskAppDescription(ProjectCreator.CreateFromBlank("Shop", folder), "Local project");
			Assert.True(Get<ISignInManager>().SignIn("alice", "secret"));

			var online = Get<ISprintrConnector>().Projects.Select(apps.GetOnlineAppDescription).ToList();

			Assert.Equal(("Shop", "Local project", null), (recent.Caption, recent.Description, recent.SprintrProjectId));
			Assert.Equal(new[] { ("Order Management", "e9aded6c-6f0e-440d-bbcb-3a1102c45679"), ("Inventory Tracker", "765bca49-34c5-4e5b-bfdb-8529ef5b8ad9") },
				online.Select(a => (a.Caption, a.SprintrProjectId)));
			Assert.All(online, a => Assert.Null(a.ProjectFilePath));
		}

		[Fact]
		public void UseThisTemplateMakesAndOpensTheAppOfTheMarketplaceTemplate()
		{
			var answer = Ui.Answer("New App", "Create app", dialog => dialog.Children.OfType<Eto.Forms.TextBox>().Last().Text = folder);

			TestEnvironment.OnUi(() => { Get<IDashboardManager>().CreateApp(AppTemplate.ForApp("858ea34d-2a98-496a-a89d-4b2a561b6ec7", "10.0.0")); return 0; });
			answer.Wait();

			var project = Get<IProjectManager>().Project;
			Assert.Equal(Path.Combine(folder, "App", "App.mpr"), project.FilePath);
			Assert.Contains("Dashboard", project.GetModules().SelectMany(m => m.GetDocuments()).Select(d => d.Name));
		}
	}
}
