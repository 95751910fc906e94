/*
 * A dev dialog with an example title, text and link filled in. Show notification checks the link
 * and, if it is absolute, hands all three to the notification manager with "Read more" as the link
 * caption. Close or Escape shuts the dialog.
 */
using System;
using Eto.Forms;
using Zenranix.Modeler.Core.View.Notifications;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Controls.Dialogs
{
	/// <summary>
	/// A dev dialog that shows a notification popup with the title, text and link entered.
	/// </summary>
	public class NotificationDemoDialog : Dialog
	{
		public NotificationDemoDialog(INotificationManager notificationManager, IDialogs dialogs)
		{
			Title = "Notification popup demo";
			Padding = 12;
			var title = new TextBox { Text = "A new feature" };
			var text = new TextBox { Text = "This popup tells about something new." };
			var link = new TextBox { Text = "https://www.example.com/" };
			var show = new Button { Text = "Show notification" };
			show.Click += (s, e) =>
			{
				// A relative link such as "docs/new" fails this check, which shows an error and no
				// popup.
				if (!Uri.TryCreate(link.Text, UriKind.Absolute, out var uri))
				{
					dialogs.Error("The link is not an absolute address.");
					return;
				}
				notificationManager.Show(title.Text, text.Text, null, "Read more", uri, NotificationExternalLinkSubject.Feature, 0);
			};
			var close = new Button { Text = "Close" };
			close.Click += (s, e) => Close();
			Content = new TableLayout
			{
				Spacing = new Eto.Drawing.Size(6, 6),
				Rows = { new TableRow("Title", title), new TableRow("Text", text), new TableRow("Link", link), new TableRow(null, show), new TableRow(null, close) }
			};
			// Escape clicks Close.
			AbortButton = close;
		}
	}
}
