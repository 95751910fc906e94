/*
 * Tells which parts of the online services the user's market withholds, each as a flag read from
 * the App.config setting of the same name. Every property looks its setting up again on each
 * access, and no value is stored in the class.
 */
using System.Configuration;

namespace Zenranix.Modeler.Utility.Settings
{
	/// <summary>
	/// Parts of the online services that are not offered in the user's market.
	/// </summary>
	public interface IMarketRestrictions
	{
		/// <summary>
		/// True withholds the part in this market; false offers it.
		/// </summary>
		bool AppStoreAccessDenied { get; }
		bool CloudFoundryDisabled { get; }
		bool UpdateWidgetsDisabled { get; }
		bool FromDiskAppTemplateDisabled { get; }
		bool MyAppsTrainingDisabled { get; }
		bool MyAppsForumDisabled { get; }
		bool MyAppsAtlasUIDisabled { get; }
		bool MyAppsSupportDisabled { get; }
		bool MyAppsBlogDisabled { get; }
		bool MyAppsDownloadDisabled { get; }
		bool DataHubDisabled { get; }
		bool StoriesApiDisabled { get; }
		bool ZenranixAssistDisabled { get; }
	}

	/// <summary>
	/// Read from the program's App.config settings of the same names.
	/// </summary>
	[Service]
	class MarketRestrictions : IMarketRestrictions
	{
		/// <summary>
		/// Only the exact lowercase text "true" gives true. AppSettings yields null for an absent
		/// key, and the ordinal comparison makes "True", "1" or "yes" read as false.
		/// </summary>
		public bool AppStoreAccessDenied => ConfigurationManager.AppSettings["AppStoreAccessDenied"] == "true";
		public bool CloudFoundryDisabled => ConfigurationManager.AppSettings["CloudFoundryDisabled"] == "true";
		public bool UpdateWidgetsDisabled => ConfigurationManager.AppSettings["UpdateWidgetsDisabled"] == "true";
		public bool FromDiskAppTemplateDisabled => ConfigurationManager.AppSettings["FromDiskAppTemplateDisabled"] == "true";
		public bool MyAppsTrainingDisabled => ConfigurationManager.AppSettings["MyAppsTrainingDisabled"] == "true";
		public bool MyAppsForumDisabled => ConfigurationManager.AppSettings["MyAppsForumDisabled"] == "true";
		public bool MyAppsAtlasUIDisabled => ConfigurationManager.AppSettings["MyAppsAtlasUIDisabled"] == "true";
		public bool MyAppsSupportDisabled => ConfigurationManager.AppSettings["MyAppsSupportDisabled"] == "true";
		public bool MyAppsBlogDisabled => ConfigurationManager.AppSettings["MyAppsBlogDisabled"] == "true";
		public bool MyAppsDownloadDisabled => ConfigurationManager.AppSettings["MyAppsDownloadDisabled"] == "true";
		public bool DataHubDisabled => ConfigurationManager.AppSettings["DataHubDisabled"] == "true";
		public bool StoriesApiDisabled => ConfigurationManager.AppSettings["StoriesApiDisabled"] == "true";
		public bool ZenranixAssistDisabled => ConfigurationManager.AppSettings["ZenranixAssistDisabled"] == "true";
	}
}
