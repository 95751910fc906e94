using Zenranix.Modeler.Analytics;
using Zenranix.Modeler.Analytics.Events;

namespace Zenranix.Modeler.WebUI.Analytics
{
	/// <summary>
	/// The user viewed the app for a profile in the browser.
	/// </summary>
	public class ViewAppAnalyticsEvent : AnalyticsEvent
	{
		public ViewAppAnalyticsEvent(string profile, OperationResult result)
		{
			Profile = profile;
			Result = result.ToString();
		}

		public string Profile { get; }
		public string Result { get; }
	}
}
