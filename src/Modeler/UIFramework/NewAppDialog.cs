/*
 * Shows a modal form asking for a new app's name and the folder that will hold it. The folder box
 * starts at a Zenranix folder under the user's documents, and a folder picker can change it.
 * Clicking Create app returns both values trimmed; any other way of closing returns null.
 */
using System;
using System.IO;
using Eto.Forms;

namespace Zenranix.Modeler.UIFramework
{
	/// <summary>
	/// Asks the name of a new app and the folder in which its folder is made.
	/// </summary>
	public static class NewAppDialog
	{
		public static (string name, string parentDir)? Ask(string title, string name)
		{
			var nameBox = new TextBox { Text = name, Width = 300 };
			var folderBox = new TextBox { Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Zenranix"), Width = 300 };
			var browse = new Button { Text = "Browse…" };
			// A cancelled picker returns null, so the folder already in the box stays.
			browse.Click += (s, e) => folderBox.Text = Dialogs.SelectFolder("App folder") ?? folderBox.Text;
			using (var dialog = new Dialog<bool> { Title = title, Padding = 10 })
			{
				var create = new Button { Text = "Create app" };
				create.Click += (s, e) => dialog.Close(true);
				dialog.DefaultButton = create;
				dialog.Content = new TableLayout
				{
					Spacing = new Eto.Drawing.Size(6, 6),
					Rows = { new TableRow("App name", nameBox), new TableRow("Folder", folderBox, browse), new TableRow(null, create) }
				};
				return dialog.ShowModal(Application.Instance.MainForm) ? (nameBox.Text.Trim(), folderBox.Text.Trim()) : ((string, string)?)null;
			}
		}
	}
}
