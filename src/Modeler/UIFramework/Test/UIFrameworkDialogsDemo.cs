/*
 * Builds a dev dialog whose buttons each open one of the product's dialogs, through IDialogs,
 * Dialogs or IDialogManager, and write the outcome into a shared label. The local Demo function
 * pairs a caption with a function that returns the label's text, so every button works the same
 * way.
 */
using Eto.Forms;
using Zenranix.Common;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.UIFramework.Test
{
	/// <summary>
	/// A dev dialog with a button for each of the product's dialogs; the last answer shows below them.
	/// </summary>
	public class UIFrameworkDialogsDemo : Dialog
	{
		public UIFrameworkDialogsDemo(IDialogManager dialogManager, IDialogs dialogs, IUrlResolver urlResolver)
		{
			Title = "UIFramework demo";
			Padding = 12;
			var answer = new Label { Text = "Choose a dialog." };
			// This flag exists only as long as this dialog; the pointer built for the hideable
			// notice lets InfoDontShowAgain set it to false.
			var showAgain = true;
			Button Demo(string text, System.Func<string> show)
			{
				var button = new Button { Text = text };
				button.Click += (s, e) => answer.Text = show();
				return button;
			}
			var close = new Button { Text = "Close" };
			close.Click += (s, e) => Close();
			Content = new StackLayout
			{
				Spacing = 6,
				HorizontalContentAlignment = HorizontalAlignment.Stretch,
				Items =
				{
					Demo("Info", () => { dialogs.Info("This is an information message."); return "Info closed."; }),
					Demo("Error with details", () => { dialogs.Error("This is an error message.", "These are its details."); return "Error closed."; }),
					Demo("Warning question", () => $"Answer: {(dialogs.AskWarning("Do you want to continue?") ? "yes" : "no")}"),
					Demo("Yes, no or cancel", () => $"Answer: {dialogs.AskYesNoCancel("Save the changes?")?.ToString() ?? "cancel"}"),
					Demo("Info that need not show again", () =>
					{
						var result = dialogs.InfoDontShowAgain("This message can be hidden for the rest of this demo.", "Read more",
							urlResolver.GetAbsoluteHelpPageUrl("dialogs"), PointerUtil.New(() => showAgain, v => showAgain = v), "Continue", "Cancel");
						// Once the notice is hidden, later clicks show nothing and report continue
						// with show again False.
						return $"Answer: {(result ? "continue" : "cancel")}, show again: {showAgain}";
					}),
					Demo("Open file", () => $"File: {Dialogs.OpenFile("Open a file", "All files|*.*", null) ?? "none"}"),
					Demo("Select folder", () => $"Folder: {Dialogs.SelectFolder("Select a folder") ?? "none"}"),
					Demo("Nested demo", () => { dialogManager.ShowEtoDialog(new UIFrameworkDialogsDemo(dialogManager, dialogs, urlResolver)); return "Nested demo closed."; }),
					answer,
					close
				}
			};
			AbortButton = close;
		}
	}
}
