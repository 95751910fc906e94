using Eto.Forms;
using Zenranix.Modeler.Analytics.Events;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.UIFramework.Forms
{
	/// <summary>The user's feedback on Studio Pro, sent with the analytics events.</summary>
	public class FeedbackEvent : AnalyticsEvent
	{
		public string UserName { get; set; }
		public string Text { get; set; }
	}

	/// <summary>
	/// A dev form to write feedback on this version of Studio Pro; Send sends it, with the signed-in user's name, to the analytics service.
	/// </summary>
	public class FeedbackForm : Dialog
	{
		public FeedbackForm(ISignInManager signInManager, IModelerVersionProvider modelerVersionProvider, IAnalyticsEventManager analyticsEventManager)
		{
			Title = "Feedback";
			Padding = 12;
			var userName = signInManager.RetrieveUserName();
			var text = new TextArea { Size = new Eto.Drawing.Size(420, 160) };
			var send = new Button { Text = "Send" };
			send.Click += (s, e) =>
			{
				analyticsEventManager.SendEvent(() => new FeedbackEvent { UserName = userName.HasValue ? userName.Value : null, Text = text.Text });
				Close();
			};
			var cancel = new Button { Text = "Cancel" };
			cancel.Click += (s, e) => Close();
			Content = new StackLayout
			{
				Spacing = 8,
				Items =
				{
					$"Your feedback on Zenranix Studio Pro {modelerVersionProvider.GetDisplayVersion()}" + (userName.HasValue ? $", sent as {userName.Value}:" : ":"),
					text,
					new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { send, cancel } }
				}
			};
			AbortButton = cancel;
		}
	}
}
