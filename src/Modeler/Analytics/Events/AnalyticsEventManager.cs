/*
 * Turns analytics events into JSON, tags each with its type name and the program version, and
 * posts it to the portal on a background task; failures are only logged. Each send is chained onto
 * one pending task, so a flush can wait for all of them.
 */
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
		/// <summary>Completes when the events sent so far have gone out.</summary>
		Task FlushEventsAsync();
	}

	/// <summary>
	/// Sends usage events to the analytics service in the background; a failure is only logged.
	/// </summary>
	[Service]
	class AnalyticsEventManager : IAnalyticsEventManager
	{
		static readonly ILogger logger = LogManager.GetCurrentClassLogger();
		readonly IConfigurationProvider configurationProvider;
		Task pending = Task.CompletedTask;

		public AnalyticsEventManager(IConfigurationProvider configurationProvider)
		{
			this.configurationProvider = configurationProvider;
		}

		public void SendEvent(Func<AnalyticsEvent> createEvent)
		{
			// The event is built and serialized on the caller's thread; only the post runs in the
			// background.
			var analyticsEvent = createEvent();
			var body = JObject.FromObject(analyticsEvent);
			body["event"] = analyticsEvent.GetType().Name;
			body["version"] = ModelerVersion.GetVersionText();
			var sending = Task.Run(() =>
			{
				try { PortalClient.Post(configurationProvider.GetSetting("Portal") + "analytics/events", body); }
				catch (Exception e) { LoggerUtil.Info(logger, "Could not send an analytics event: " + e.Message); }
			});
			// WhenAll with the previous pending task keeps every earlier send in the chain; the
			// lock guards pending against concurrent senders.
			lock (this) pending = Task.WhenAll(pending, sending);
		}

		public Task FlushEventsAsync()
		{
			lock (this) return pending;
		}
	}
}
