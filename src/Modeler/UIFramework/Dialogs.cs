/*
 * Gathers the product's modal UI: message boxes, a notice the user can hide for good, and open,
 * save and folder pickers, each shown over the main window. The static Dialogs class does the
 * work. DialogService puts it behind IDialogs for code that resolves services, and adds yes/no
 * questions through Eto's MessageBox. Message boxes go through WinForms once Init has supplied an
 * owner, and through Eto before that.
 */
using System.IO;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using Zenranix.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.UIFramework
{
	/// <summary>
	/// The product's message boxes and file dialogs.
	/// </summary>
	public static class Dialogs
	{
		const string Caption = "Zenranix Studio Pro";
		/// <summary>
		/// Null until Init runs; Show checks it, so any message before Init, or in a program that
		/// never calls Init, uses Eto's message box.
		/// </summary>
		static System.Windows.Forms.IWin32Window owner;

		/// <summary>The Windows program's WinForms main form, which then owns the message boxes (Eto knows no WinForms owner).</summary>
		public static void Init(System.Windows.Forms.IWin32Window mainForm) => owner = mainForm;

		/// <summary>
		/// Details, when given, follow the message after a blank line: message "Saving failed" with
		/// details "Disk full" shows as "Saving failed", an empty line, then "Disk full".
		/// </summary>
		public static void Info(string message, string details = null) =>
			Show(details == null ? message : message + "\n\n" + details, MessageBoxType.Information);

		public static void Error(string message, string details = null) =>
			Show(details == null ? message : message + "\n\n" + details, MessageBoxType.Error);

		static void Show(string text, MessageBoxType type)
		{
			// On the WinForms path only Error gets the error icon; every other type gets the
			// information icon, and the only button is OK.
			if (owner == null)
				MessageBox.Show(text, Caption, type);
			else
				System.Windows.Forms.MessageBox.Show(owner, text, Caption, System.Windows.Forms.MessageBoxButtons.OK,
					type == MessageBoxType.Error ? System.Windows.Forms.MessageBoxIcon.Error : System.Windows.Forms.MessageBoxIcon.Information);
		}

		/// <summary>Shows the message unless the user chose not to see it again; false when the user cancels.</summary>
		public static bool InfoDontShowAgain(string message, string linkText, string linkUrl, Pointer<bool> showMessage, string okText, string cancelText)
		{
			// When the user has already hidden this message, nothing is shown and true is
			// returned, as if the OK button had been clicked.
			if (!showMessage.Value) return true;
			var link = new LinkButton { Text = linkText };
			link.Click += (s, e) => ServiceLocator.Resolve<IUrlOpener>().OpenUrl(linkUrl);
			var dontShowAgain = new CheckBox { Text = "Do not show this message again" };
			var ok = new Button { Text = okText };
			var cancel = new Button { Text = cancelText };
			// DefaultButton and AbortButton let Enter act as OK and Escape as Cancel.
			using (var dialog = new Dialog<bool> { Title = "Zenranix Studio Pro", Padding = 12, DefaultButton = ok, AbortButton = cancel })
			{
				// The handlers are attached inside the using because they capture the dialog they
				// close.
				ok.Click += (s, e) => dialog.Close(true);
				cancel.Click += (s, e) => dialog.Close(false);
				dialog.Content = new StackLayout
				{
					Spacing = 8,
					Items = { new Label { Text = message, Wrap = WrapMode.Word, Width = 380 }, link, dontShowAgain, new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { ok, cancel } } }
				};
				var result = dialog.ShowModal(Application.Instance.MainForm);
				// The checkbox counts only when the user goes on: cancelling with it ticked leaves
				// showMessage unchanged. Checked is a bool?, hence the comparison with true.
				if (result && dontShowAgain.Checked == true) showMessage.Value = false;
				return result;
			}
		}

		/// <summary>The chosen file, or null. The filter is "Name|*.ext|Name|*.ext".</summary>
		public static string OpenFile(string title, string filter, string directory)
		{
			using (var dialog = new OpenFileDialog { Title = title })
				return Show(dialog, filter, directory);
		}

		public static string SaveFile(string title, string filter, string fileName)
		{
			// Passing null as the directory leaves the dialog's start folder unset.
			using (var dialog = new SaveFileDialog { Title = title, FileName = fileName })
				return Show(dialog, filter, null);
		}

		public static string SelectFolder(string title)
		{
			using (var dialog = new SelectFolderDialog { Title = title })
				return dialog.ShowDialog(Application.Instance.MainForm) == DialogResult.Ok ? dialog.Directory : null;
		}

		/// <summary>
		/// Example: "Texts|*.txt;*.csv|All|*.*" gives a filter Texts with .txt and .csv and a
		/// filter All with .*, because TrimStart drops each leading asterisk. A trailing name with
		/// no pattern after it is ignored, since the loop needs both halves of a pair.
		/// </summary>
		static string Show(FileDialog dialog, string filter, string directory)
		{
			var parts = filter.Split('|');
			for (var i = 0; i + 1 < parts.Length; i += 2)
				dialog.Filters.Add(new FileFilter(parts[i], parts[i + 1].Split(';').Select(p => p.TrimStart('*')).ToArray()));
			// A folder that does not exist is skipped rather than handed to the dialog.
			if (directory != null && Directory.Exists(directory)) dialog.Directory = new System.Uri(directory);
			// Cancelling, or any result other than Ok, gives null.
			return dialog.ShowDialog(Application.Instance.MainForm) == DialogResult.Ok ? dialog.FileName : null;
		}
	}

	[Service]
	class DialogService : IDialogs
	{
		/// <summary>
		/// Only Yes gives true; No gives false.
		/// </summary>
		public bool AskWarning(string question) =>
			MessageBox.Show(question, "Zenranix Studio Pro", MessageBoxButtons.YesNo, MessageBoxType.Warning) == DialogResult.Yes;

		public bool? AskYesNoCancel(string question)
		{
			var result = MessageBox.Show(question, "Zenranix Studio Pro", MessageBoxButtons.YesNoCancel, MessageBoxType.Question);
			// Cancel maps to null, Yes to true, and any other result to false.
			return result == DialogResult.Cancel ? (bool?)null : result == DialogResult.Yes;
		}

		public void Info(string message) => Dialogs.Info(message);

		public void Error(string message, string details = null) => Dialogs.Error(message, details);

		public bool InfoDontShowAgain(string message, string linkText, string linkUrl, Pointer<bool> showMessage, string okText, string cancelText) =>
			Dialogs.InfoDontShowAgain(message, linkText, linkUrl, showMessage, okText, cancelText);
	}

	public interface IDialogManager
	{
		void ShowEtoDialog(Dialog dialog);
	}

	[Service]
	class DialogManager : IDialogManager
	{
		public void ShowEtoDialog(Dialog dialog)
		{
			// Disposes the dialog after it closes, so the caller must not show it again.
			using (dialog) dialog.ShowModal(Application.Instance.MainForm);
		}
	}

	/// <summary>
	/// An editor that can draw what it shows as an image.
	/// </summary>
	public interface ICreateImage
	{
		Bitmap CreateImage();
	}
}

namespace Zenranix.Modeler.Utility
{
	public interface IDialogs
	{
		bool AskWarning(string question);
		/// <summary>Yes, no, or null for cancel.</summary>
		bool? AskYesNoCancel(string question);
		void Info(string message);
		void Error(string message, string details = null);
		/// <summary>Shows the message unless the user chose not to see it again; false when the user cancels.</summary>
		bool InfoDontShowAgain(string message, string linkText, string linkUrl, Pointer<bool> showMessage, string okText, string cancelText);
	}
}
