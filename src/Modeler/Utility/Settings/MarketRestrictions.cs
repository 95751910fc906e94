using System.Configuration;

namespace Zenranix.Modeler.Utility.Settings
{
	/// <summary>
	/// Parts of the online services that are not offered in the user's market.
	/// </summary>
	public interface IMarketRestrictions
	{
		bool AppStoreAccessDenied { get; }
	}

	/// <summary>
	/// Read from the program's App.config setting "AppStoreAccessDenied".
	/// </summary>
	[Service]
	class MarketRestrictions : IMarketRestrictions
	{
		public bool AppStoreAccessDenied => ConfigurationManager.AppSettings["AppStoreAccessDenied"] == "true";
	}
}
