using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.AppStoreConnector
{
	public interface IAppStoreDataManagerFactory
	{
		AppStoreDataManager Create(int pageSize);
	}

	[Service]
	class AppStoreDataManagerFactory : IAppStoreDataManagerFactory
	{
		readonly IConfigurationProvider configurationProvider;

		public AppStoreDataManagerFactory(IConfigurationProvider configurationProvider)
		{
			this.configurationProvider = configurationProvider;
		}

		public AppStoreDataManager Create(int pageSize) => new AppStoreDataManager(configurationProvider.GetSetting("Portal") + "marketplace/", pageSize);
	}

	/// <summary>
	/// Reads the Marketplace: its categories, apps, publishers and reviews, the apps' versions and packages, and the app templates;
	/// lists come in pages of <c>pageSize</c>. Reviews and requests for information are sent with the signed-in user's access token.
	/// </summary>
	public class AppStoreDataManager
	{
		readonly string baseUrl;
		readonly int pageSize;
		List<MxCategory> categories;

		public AppStoreDataManager(string baseUrl, int pageSize)
		{
			this.baseUrl = baseUrl;
			this.pageSize = pageSize;
		}

		public int PageSize => pageSize;

		public Task<MxApp> GetAppAsync(string appId) => Task.Run(() =>
		{
			var app = Read<MxApp>(PortalClient.Get(AppUrl(appId)));
			app.Comments = PortalClient.Get(AppUrl(appId) + "/reviews").ToObject<List<MxReview>>();
			return app;
		});

		/// <summary>The templates of a category, or of all categories when it is null.</summary>
		public IList<AppTemplateOverviewDataSource> GetTemplates(string categoryName) =>
			PortalClient.Get(baseUrl + "templates" + (categoryName == null ? "" : "?category=" + Uri.EscapeDataString(categoryName))).ToObject<List<AppTemplateOverviewDataSource>>();

		/// <summary>The categories of the app templates.</summary>
		public List<MxSubcategory> GetTemplateCategories() => PortalClient.Get(baseUrl + "templatecategories").ToObject<List<MxSubcategory>>();

		/// <summary>The app package (.mpk) of an app version.</summary>
		public byte[] DownloadPackage(string versionId) => PortalClient.Download(baseUrl + "packages/" + Uri.EscapeDataString(versionId));

		/// <summary>The categories with their subcategories, read once.</summary>
		public List<MxCategory> GetCategories() => categories ?? (categories = PortalClient.Get(baseUrl + "categories").ToObject<List<MxCategory>>());

		public ObjectDataSource<MxCategory> GetCategoryDataSource() => new ObjectDataSource<MxCategory>(GetCategories);

		public AppOverviewDataSource GetNewAppsDataSource(PrivacyType privacyType) => Apps(privacyType, "&sort=new");

		public AppOverviewDataSource GetNewAppsDataSource(MxCategory category, PrivacyType privacyType) =>
			Apps(privacyType, "&sort=new&category=" + Uri.EscapeDataString(category.Id));

		public AppOverviewDataSource GetNewAppsDataSource(MxSubcategory subcategory, PrivacyType privacyType) =>
			Apps(privacyType, "&sort=new&subcategory=" + Uri.EscapeDataString(subcategory.Id));

		/// <summary>The free apps, most downloaded first.</summary>
		public AppOverviewDataSource GetTopFreeAppsDataSource(PrivacyType privacyType) => Apps(privacyType, "&sort=top");

		/// <summary>The apps whose name or description holds the text.</summary>
		public AppOverviewDataSource GetAppsDataSource(string searchString) => Apps(PrivacyType.Experimental, "&search=" + Uri.EscapeDataString(searchString));

		public AppOverviewDataSource GetAppsDataSource(MxSubcategory subcategory, PrivacyType privacyType) =>
			Apps(privacyType, "&subcategory=" + Uri.EscapeDataString(subcategory.Id));

		public AppOverviewDataSource GetAppsDataSource(MxTag tag) => Apps(PrivacyType.Experimental, "&tag=" + Uri.EscapeDataString(tag.Caption));

		public AppOverviewDataSource GetPublisherAppsDataSource(long publisherNumber) =>
			new AppOverviewDataSource(this, baseUrl + "publishers/" + publisherNumber + "/apps?privacy=all");

		/// <summary>A publisher, or an organisation (a PaidPublisher), by its number.</summary>
		public MxPublisher GetPublisher(PublisherType publisherType, long publisherNumber) =>
			PortalClient.Get(baseUrl + "publishers/" + publisherNumber).ToObject<MxPublisher>();

		public List<MxVersion> GetAllVersions(string appId) => PortalClient.Get(AppUrl(appId) + "/versions").ToObject<List<MxVersion>>();

		/// <summary>The user's review of the app, or null when the user has not reviewed it.</summary>
		public MxReview GetReview(string appId, string userName)
		{
			try
			{
				return PortalClient.Get(AppUrl(appId) + "/reviews/" + Uri.EscapeDataString(userName)).ToObject<MxReview>();
			}
			catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
			{
				return null;
			}
		}

		/// <summary>Sends the signed-in user's review, which replaces an earlier one.</summary>
		public void SubmitReview(string appId, int rating, string text, string userName, string accessToken) =>
			PortalClient.Post(AppUrl(appId) + "/reviews", new { rating, text }, accessToken);

		public void RequestInformation(string appId, string subject, string message, string userName, string accessToken) =>
			PortalClient.Post(AppUrl(appId) + "/requestinfo", new { subject, message }, accessToken);

		/// <summary>An app as the portal answers it, its subcategory ids and tags made into the App Store's objects.</summary>
		internal T Read<T>(JToken json) where T : MxAppOverview
		{
			var app = json.ToObject<T>();
			var subcategories = GetCategories().SelectMany(c => c.SubCategories).ToList();
			app.Subcategories = json["subcategories"].Select(id => subcategories.First(s => s.Id == (string)id)).ToList();
			app.Tags = json["tags"].Select(tag => new MxTag { Caption = (string)tag }).ToList();
			return app;
		}

		string AppUrl(string appId) => baseUrl + "apps/" + Uri.EscapeDataString(appId);

		AppOverviewDataSource Apps(PrivacyType privacyType, string query) => new AppOverviewDataSource(this,
			baseUrl + "apps?privacy=" + (privacyType == PrivacyType.Public ? "public" : privacyType == PrivacyType.Private ? "private" : "all") + query);
	}
}
