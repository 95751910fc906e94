using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Eto.Forms;
using Xunit;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.UserManagement;

namespace Zenranix.Modeler.Tests.AppStore
{
	/// <summary>The App Store tab's calls of the Marketplace, and the import of its apps, against the portal stand-in.</summary>
	public class AppStoreTests : AppTest
	{
		const string EmailConnector = "5d8729d1-0894-4b5a-8ec8-6e7a7f245bf7", KanbanBoard = "80b771c0-701e-484c-8262-e8d2d2b2d2d1";
		readonly AppStoreDataManager store;

		public AppStoreTests()
		{
			Portal.Start();
			store = Get<IAppStoreDataManagerFactory>().Create(5);
		}

		static IEnumerable<string> Names(AppOverviewDataSource source, int page = 0) => source.GetObjects(page).Select(a => a.Name);

		[Fact]
		public void HomeListsCategoriesAndNewAndTopFreeAppsPerPrivacyType()
		{
			var categories = store.GetCategoryDataSource().GetObjects(0).ToList();

			Assert.Equal(new[] { "Connectors", "User Interface", "Starter Apps" }, categories.Select(c => c.Name));
			Assert.Equal(new[] { "Widgets", "Themes" }, categories[1].SubCategories.Select(s => s.Name));
			Assert.Equal(new[] { "Expense Tracker", "Atlas Dark Theme", "Charts Widget", "Payment Gateway Connector", "Kanban Board" },
				Names(store.GetNewAppsDataSource(PrivacyType.Public)));
			Assert.Equal(new[] { "Internal Audit Log" }, Names(store.GetNewAppsDataSource(PrivacyType.Private)));
			Assert.Equal(new[] { "Charts Widget", "Email Connector", "Database Connector", "Atlas Dark Theme", "Kanban Board" },
				Names(store.GetTopFreeAppsDataSource(PrivacyType.Public)));
			Assert.Equal(new[] { "Atlas Dark Theme", "Charts Widget", "Kanban Board" }, Names(store.GetNewAppsDataSource(categories[1], PrivacyType.Public)));
			Assert.Equal(new[] { "Charts Widget", "Kanban Board" }, Names(store.GetNewAppsDataSource(categories[1].SubCategories[0], PrivacyType.AppSource)));
		}

		[Fact]
		public void ListsComeInPagesAndAnEmptyListHasNone()
		{
			var allNew = store.GetNewAppsDataSource(PrivacyType.Experimental);
			var nothing = store.GetAppsDataSource("no such app");

			Assert.Equal(2, allNew.GetNumberOfPages());
			Assert.Equal(new[] { "Kanban Board", "Email Connector", "Database Connector" }, Names(allNew, 1));
			Assert.Equal(0, nothing.GetNumberOfPages());
			Assert.Empty(nothing.GetObjects(-1));
			Assert.Equal((1, 3), (store.GetCategoryDataSource().GetNumberOfPages(), store.GetCategoryDataSource().GetObjects(0).Count()));
		}

		[Fact]
		public void SearchSubcategoryTagAndPublisherPagesListTheirApps()
		{
			var restApis = store.GetCategories()[0].SubCategories[1];
			var publisher = store.GetPublisher(PublisherType.Partner, 102);

			Assert.Equal(new[] { "Email Connector", "Database Connector", "Payment Gateway Connector" }, Names(store.GetAppsDataSource("connector")));
			Assert.Equal(new[] { "Email Connector", "Payment Gateway Connector" }, Names(store.GetAppsDataSource(restApis, PrivacyType.Public)));
			Assert.Empty(Names(store.GetAppsDataSource(restApis, PrivacyType.Private)));
			Assert.Equal(new[] { "Database Connector" }, Names(store.GetAppsDataSource(new MxTag { Caption = "sql" })));
			Assert.Equal(("Northwind Partners", "Certified implementation partner."), (publisher.Name, publisher.Profile));
			Assert.Equal("Northwind Partners Ltd", store.GetPublisher(PublisherType.PaidPublisher, publisher.OrganisationNumber).Name);
			Assert.Equal(new[] { "Atlas Dark Theme", "Expense Tracker", "Internal Audit Log", "Payment Gateway Connector" }, Names(store.GetPublisherAppsDataSource(102)));
		}

		[Fact]
		public void AppDetailsHaveTheirSubcategoriesTagsReviewsAndVersions()
		{
			var app = store.GetAppAsync(EmailConnector).Result;

			Assert.Equal(("1.1.0", "10.0.0", "Adds IMAP support.", "Zenranix", PublisherType.Platform), (app.VersionNumber, app.FrameworkVersion, app.ReleaseNotes, app.PublisherName, app.PublisherType));
			Assert.Equal("REST APIs", app.Subcategories.Single().Name);
			Assert.Equal(new[] { "email", "smtp" }, app.Tags.Select(t => t.Caption));
			Assert.Equal(new[] { "alice", "bob" }, app.Comments.Select(c => c.UserName));
			Assert.Equal(new[] { "1.0.0", "1.1.0" }, store.GetAllVersions(EmailConnector).Select(v => v.VersionNumber));
		}

		[Fact]
		public void SignedInUserReviewsAnAppAndRequestsInformation()
		{
			var signInManager = Get<ISignInManager>();
			Assert.True(signInManager.SignIn("dave", "secret"));
			var token = signInManager.RetrieveAccessToken().Value;

			Assert.Null(store.GetReview(KanbanBoard, "dave"));
			store.SubmitReview(KanbanBoard, 3, "Fine.", "dave", token);
			var review = store.GetReview(KanbanBoard, "dave");
			store.RequestInformation(KanbanBoard, "Licence", "May we use it?", "dave", token);

			Assert.Equal((3, "Fine."), (review.Rating, review.Text));
			Assert.Throws<WebException>(() => store.RequestInformation(KanbanBoard, "Licence", "May we use it?", null, null));
		}

		[Fact]
		public void ImporterRefusesAppsForNewerVersionsAndMakesANewAppOfTheLatestPackage()
		{
			var app = store.GetAppAsync(EmailConnector).Result;
			var importer = Get<IAppStoreAppImporter>();
			var info = new HandlerInfo { Name = app.Name, PackageId = app.PackageId, FrameworkVersion = app.FrameworkVersion };

			Assert.True(importer.IsAppCompatible(info).Successful);
			Assert.Equal("This app needs Zenranix Studio Pro 10.1 or newer.", importer.IsAppCompatible(new HandlerInfo { FrameworkVersion = "10.1" }).ErrorMessage);
			var answer = Ui.Answer("New App", "Create app", dialog => dialog.Children.OfType<TextBox>().Last().Text = folder);
			TestEnvironment.OnUi(() => { Get<IAppStoreAppImporterUI>().ImportAppStoreApp(info); return 0; });
			answer.Wait();

			Assert.Equal(Path.Combine(folder, "Email Connector", "Email Connector.mpr"), Get<IProjectManager>().Project.FilePath);
		}
	}
}
