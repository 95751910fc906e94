using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.AppStoreConnector.DataSources
{
	/// <summary>
	/// A list of Marketplace apps that the portal answers page by page: <c>url</c> is the list's address with its query, to which
	/// the page's offset and limit are added.
	/// </summary>
	public class AppOverviewDataSource : AppStoreDataSource<MxAppOverview>
	{
		readonly AppStoreDataManager dataManager;
		readonly string url;

		internal AppOverviewDataSource(AppStoreDataManager dataManager, string url) : base(dataManager.PageSize)
		{
			this.dataManager = dataManager;
			this.url = url;
		}

		public override int GetNumberOfPages() => ((int)Get(0, 0)["total"] + PageSize - 1) / PageSize;

		/// <summary>Page -1, which the App Store asks for when there are no pages, is the first (empty) page.</summary>
		public override IEnumerable<MxAppOverview> GetObjects(int page) =>
			Get(Math.Max(page, 0) * PageSize, PageSize)["items"].Select(dataManager.Read<MxAppOverview>).ToList();

		JToken Get(int offset, int limit) => PortalClient.Get($"{url}&offset={offset}&limit={limit}");
	}
}
