using System;
using System.Collections.Generic;
using System.Threading.Tasks;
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
	/// Reads the Marketplace: its apps, their versions and packages, and the app templates; lists come in pages of <c>pageSize</c>.
	/// </summary>
	public class AppStoreDataManager
	{
		readonly string baseUrl;
		readonly int pageSize;

		public AppStoreDataManager(string baseUrl, int pageSize)
		{
			this.baseUrl = baseUrl;
			this.pageSize = pageSize;
		}

		public Task<MxApp> GetAppAsync(string appId) => Task.Run(() => PortalClient.Get(baseUrl + "apps/" + Uri.EscapeDataString(appId)).ToObject<MxApp>());

		/// <summary>The templates of a category, or of all categories when it is null.</summary>
		public IList<AppTemplateOverviewDataSource> GetTemplates(string categoryName) =>
			PortalClient.Get(baseUrl + "templates" + (categoryName == null ? "" : "?category=" + Uri.EscapeDataString(categoryName))).ToObject<List<AppTemplateOverviewDataSource>>();

		/// <summary>The app package (.mpk) of an app version.</summary>
		public byte[] DownloadPackage(string versionId) => PortalClient.Download(baseUrl + "packages/" + Uri.EscapeDataString(versionId));
	}
}
