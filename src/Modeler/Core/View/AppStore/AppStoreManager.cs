using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.AppStore
{
	/// <summary>
	/// Shows the Marketplace.
	/// </summary>
	public interface IAppStoreManager
	{
		void Show();
	}

	/// <summary>
	/// Opens the Marketplace's web page, from the setting "Marketplace", in the browser.
	/// </summary>
	[Service]
	class AppStoreManager : IAppStoreManager
	{
		readonly IUrlOpener urlOpener;
		readonly IConfigurationProvider configurationProvider;

		public AppStoreManager(IUrlOpener urlOpener, IConfigurationProvider configurationProvider)
		{
			this.urlOpener = urlOpener;
			this.configurationProvider = configurationProvider;
		}

		public void Show() => urlOpener.OpenUrlWithModelerQuery(configurationProvider.GetSetting("Marketplace"), null);
	}
}
