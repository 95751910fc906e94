using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Logging;

namespace Zenranix.Modeler.Analytics.Events
{
	public abstract class AnalyticsEvent
	{
	}

	public class ExternalLinkClickedEvent : AnalyticsEvent
	{
	}

	public interface IAnalyticsEventManager
	{
		void SendEvent(Func<AnalyticsEvent> createEvent);
	}

	/// <summary>
	/// Sends usage events to the analytics service in the background; a failure is only logged.
	/// </summary>
	[Service]
	class AnalyticsEventManager : IAnalyticsEventManager
	{
		static readonly ILogger logger = LogManager.GetCurrentClassLogger();
		readonly IConfigurationProvider configurationProvider;

		public AnalyticsEventManager(IConfigurationProvider configurationProvider)
		{
			this.configurationProvider = configurationProvider;
		}

		public void SendEvent(Func<AnalyticsEvent> createEvent)
		{
			var analyticsEvent = createEvent();
			var body = JObject.FromObject(analyticsEvent);
			body["event"] = analyticsEvent.GetType().Name;
			body["version"] = ModelerVersion.GetVersionText();
			Task.Run(() =>
			{
				try { PortalClient.Post(configurationProvider.GetSetting("Portal") + "analytics/events", body); }
				catch (Exception e) { LoggerUtil.Info(logger, "Could not send an analytics event: " + e.Message); }
			});
		}
	}
}
