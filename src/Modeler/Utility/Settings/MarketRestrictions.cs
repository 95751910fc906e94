using System.Configuration;

namespace Zenranix.Modeler.Utility.Settings
{
	/// <summary>
	/// Parts of the online services that are not offered in the user's market.
	/// </summary>
	public interface IMarketRestrictions
	{
		bool AppStoreAccessDenied { get; }
		bool CloudFoundryDisabled { get; }
		bool UpdateWidgetsDisabled { get; }
		bool DataHubDisabled { get; }
	}

	/// <summary>
	/// Read from the program's App.config settings of the same names.
	/// </summary>
	[Service]
	class MarketRestrictions : IMarketRestrictions
	{
		public bool AppStoreAccessDenied => ConfigurationManager.AppSettings["AppStoreAccessDenied"] == "true";
		public bool CloudFoundryDisabled => ConfigurationManager.AppSettings["CloudFoundryDisabled"] == "true";
		public bool UpdateWidgetsDisabled => ConfigurationManager.AppSettings["UpdateWidgetsDisabled"] == "true";
		public bool DataHubDisabled => ConfigurationManager.AppSettings["DataHubDisabled"] == "true";
	}
}
