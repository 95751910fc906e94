using System;
using Zenranix.Modeler.Analytics.Events;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Analytics
{
	public interface ISessionAnalyticsEventManager
	{
		void RegisterSessionStart();
		void RegisterSessionEnd();
	}

	public class SessionStartedEvent : AnalyticsEvent
	{
	}

	public class SessionEndedEvent : AnalyticsEvent
	{
		public double DurationSeconds { get; set; }
	}

	/// <summary>
	/// Sends the start and the end of a session of the program, with its length, through the analytics event manager.
	/// </summary>
	[Service]
	class SessionAnalyticsEventManager : ISessionAnalyticsEventManager
	{
		readonly IAnalyticsEventManager analyticsEventManager;
		DateTime start = DateTime.UtcNow;

		public SessionAnalyticsEventManager(IAnalyticsEventManager analyticsEventManager)
		{
			this.analyticsEventManager = analyticsEventManager;
		}

		public void RegisterSessionStart()
		{
			start = DateTime.UtcNow;
			analyticsEventManager.SendEvent(() => new SessionStartedEvent());
		}

		public void RegisterSessionEnd()
		{
			var duration = (DateTime.UtcNow - start).TotalSeconds;
			analyticsEventManager.SendEvent(() => new SessionEndedEvent { DurationSeconds = duration });
		}
	}
}
