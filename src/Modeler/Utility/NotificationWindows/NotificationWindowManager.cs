using System;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.Utility.NotificationWindows
{
	/// <summary>Where the notification's arrow points to the item it is about: Up puts the notification below the item.</summary>
	public enum NotificationArrowPosition
	{
		Up
	}

	public interface INotificationWindowManager
	{
		/// <summary>
		/// Shows a notification next to a menu strip item, unless it was shown in the last <paramref name="daysToShowAgain"/> days
		/// and <paramref name="force"/> is false. Call it on the UI thread.
		/// </summary>
		void ShowNotification(ToolStripItem item, string text, Image icon, string linkText, Action linkAction, int daysToShowAgain,
			NotificationArrowPosition arrowPosition, bool force);
	}

	/// <summary>
	/// The Windows program's notification: a small WinForms window by the item, with a link; the time it was shown is kept in the settings.
	/// </summary>
	[Service]
	class NotificationWindowManager : INotificationWindowManager
	{
		readonly IModelerSettingsManager settingsManager;

		public NotificationWindowManager(IModelerSettingsManager settingsManager)
		{
			this.settingsManager = settingsManager;
		}

		public void ShowNotification(ToolStripItem item, string text, Image icon, string linkText, Action linkAction, int daysToShowAgain,
			NotificationArrowPosition arrowPosition, bool force)
		{
			var shown = settingsManager.Settings.NotificationsShown;
			if (!force && shown.TryGetValue(text, out var last) && DateTime.Now < last.AddDays(daysToShowAgain)) return;
			shown[text] = DateTime.Now;

			var form = new Form
			{
				FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual,
				AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(8)
			};
			var link = new LinkLabel { Text = linkText, AutoSize = true };
			link.LinkClicked += (s, e) => { linkAction(); form.Close(); };
			var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
			panel.Controls.Add(new PictureBox { Image = icon, SizeMode = PictureBoxSizeMode.AutoSize });
			panel.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(320, 0) });
			panel.Controls.Add(link);
			form.Controls.Add(panel);
			form.FormClosed += (s, e) => form.Dispose();
			var itemBounds = item.Owner.RectangleToScreen(item.Bounds);
			form.Location = new Point(itemBounds.Left, itemBounds.Bottom);
			form.Show(item.Owner.FindForm());
		}
	}
}
