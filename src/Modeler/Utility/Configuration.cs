using System;
using System.Configuration;
using Zenranix.Modeler.Analytics.Events;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility.Processes;

namespace Zenranix.Modeler.Utility
{
	public interface IConfigurationProvider
	{
		string GetSetting(string name);
	}

	/// <summary>
	/// The program's App.config appSettings: the URLs of the online services.
	/// </summary>
	[Service]
	class ConfigurationProvider : IConfigurationProvider
	{
		public string GetSetting(string name) => ConfigurationManager.AppSettings[name] ?? throw new ConfigurationErrorsException($"The setting {name} is missing from App.config.");
	}

	public interface IUrlResolver
	{
		string GetAbsoluteHelpPageUrl(string pageName);
		string ResolveDocumentationUrl();
		/// <summary>The user's apps on the developer portal.</summary>
		string ResolveMyAppsUrl();
	}

	[Service]
	class UrlResolver : IUrlResolver
	{
		readonly IConfigurationProvider configurationProvider;

		public UrlResolver(IConfigurationProvider configurationProvider)
		{
			this.configurationProvider = configurationProvider;
		}

		public string GetAbsoluteHelpPageUrl(string pageName) => configurationProvider.GetSetting("Documentation") + pageName;
		public string ResolveDocumentationUrl() => configurationProvider.GetSetting("Documentation");
		public string ResolveMyAppsUrl() => configurationProvider.GetSetting("Portal") + "link/myapps";
	}

	public interface IUrlOpener
	{
		void OpenUrl(string url);
		void OpenUrlWithModelerQuery(string url, ExternalLinkClickedEvent linkClickedEvent);
		void OpenProjectDashboard(string sprintrProjectId);
	}

	/// <summary>
	/// Opens web pages in the user's browser; pages of the product's own sites learn the version that opened them.
	/// </summary>
	[Service]
	class UrlOpener : IUrlOpener
	{
		readonly IConfigurationProvider configurationProvider;
		readonly IAnalyticsEventManager analyticsEventManager;

		public UrlOpener(IConfigurationProvider configurationProvider, IAnalyticsEventManager analyticsEventManager)
		{
			this.configurationProvider = configurationProvider;
			this.analyticsEventManager = analyticsEventManager;
		}

		public void OpenUrl(string url) => ProcessRunner.Open(url);

		public void OpenUrlWithModelerQuery(string url, ExternalLinkClickedEvent linkClickedEvent)
		{
			if (linkClickedEvent != null) analyticsEventManager.SendEvent(() => linkClickedEvent);
			var builder = new UriBuilder(url);
			var query = "modeler=" + Uri.EscapeDataString(ModelerVersion.GetVersionText());
			builder.Query = builder.Query.Length > 1 ? builder.Query.Substring(1) + "&" + query : query;
			OpenUrl(builder.Uri.ToString());
		}

		/// <summary>The dashboard of the Team Server app, or the list of the user's apps without one.</summary>
		public void OpenProjectDashboard(string sprintrProjectId) =>
			OpenUrlWithModelerQuery(configurationProvider.GetSetting("ProjectDashboard") + sprintrProjectId, null);
	}
}
