/*
 * Shows a small notification window beside the main window, at most once per period for each
 * title. Show reads when the title was last shown from the settings' NotificationsShown map and
 * returns early while the period lasts. Otherwise it records the current time and builds the
 * window on the GUI thread through the executor. The window's link hands the URI to the URL
 * opener, and its Close button closes it.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.Notifications
{
	public enum NotificationExternalLinkSubject
	{
		Feature
	}

	public interface INotificationManager
	{
		/// <summary>Shows the notification unless it was shown in the last <paramref name="daysToShowAgain"/> days.</summary>
		void Show(string title, string text, Image icon, string linkText, Uri linkUri, NotificationExternalLinkSubject subject, int daysToShowAgain);
	}

	/// <summary>
	/// A small window at the main window's top right corner, with a link to read more.
	/// </summary>
	[Service]
	class NotificationManager : INotificationManager
	{
		readonly IModelerSettingsManager settingsManager;
		readonly IGuiThreadExecutor guiThreadExecutor;
		readonly IUrlOpener urlOpener;

		public NotificationManager(IModelerSettingsManager settingsManager, IGuiThreadExecutor guiThreadExecutor, IUrlOpener urlOpener)
		{
			this.settingsManager = settingsManager;
			this.guiThreadExecutor = guiThreadExecutor;
			this.urlOpener = urlOpener;
		}

		public void Show(string title, string text, Image icon, string linkText, Uri linkUri, NotificationExternalLinkSubject subject, int daysToShowAgain)
		{
			var shown = settingsManager.Settings.NotificationsShown;
			// The title is the key, so notifications with the same title share one record.
			// Example: last shown at noon with daysToShowAgain 7, any call before noon seven days
			// later returns here.
			if (shown.TryGetValue(title, out var last) && DateTime.Now < last.AddDays(daysToShowAgain)) return;
			// This is recorded before the window is queued, so a second call for the same title is
			// skipped even if it comes before the window appears.
			shown[title] = DateTime.Now;
			guiThreadExecutor.ExecuteAsync(() =>
			{
				var link = new LinkButton { Text = linkText };
				link.Click += (s, e) => urlOpener.OpenUrl(linkUri.ToString());
				var close = new Button { Text = "Close" };
				var form = new Form
				{
					Title = title, Resizable = false, Minimizable = false, Maximizable = false, ShowInTaskbar = false, Topmost = true, Padding = 10,
					Content = new StackLayout { Spacing = 6, Items = { new ImageView { Image = icon }, new Label { Text = title, Font = SystemFonts.Bold() }, text, link, close } }
				};
				close.Click += (s, e) => form.Close();
				var owner = Application.Instance.MainForm;
				// Placed 360 pixels left of the main window's right edge and 80 below its top.
				if (owner != null) form.Location = new Point(owner.Bounds.Right - 360, owner.Bounds.Top + 80);
				form.Show();
			});
		}
	}
}
