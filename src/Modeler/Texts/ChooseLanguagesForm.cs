/*
 * Fills both drop-downs with the app's languages, starting from the active language and the first
 * other one. OK is enabled only while two different languages are chosen. After the dialog closes,
 * the caller reads SourceLanguage and DestinationLanguage, which are null when nothing is
 * selected.
 */
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Texts
{
	/// <summary>
	/// Chooses the language to translate from and the, different, language to translate to.
	/// </summary>
	public class ChooseLanguagesForm : Form
	{
		readonly ComboBox source = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Description", Width = 250 };
		readonly ComboBox destination = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Description", Width = 250 };
		/// <summary>
		/// Its DialogResult closes the form with OK as soon as it is clicked; UpdateOk only decides
		/// whether it can be clicked.
		/// </summary>
		readonly Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };

		public ChooseLanguagesForm(ProjectSettings settings)
		{
			Text = "Batch Translate";
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			// One array feeds both lists, so a language chosen in each list is the same object.
			var languages = settings.LanguageSettings.Languages.ToArray();
			source.Items.AddRange(languages);
			destination.Items.AddRange(languages);
			source.SelectedItem = settings.LanguageSettings.ActiveLanguage;
			// With English active and English and Dutch listed, the destination starts at Dutch.
			// With a single language, there is no other, so the destination stays unselected and
			// OK stays disabled.
			destination.SelectedItem = languages.FirstOrDefault(l => l != source.SelectedItem);
			source.SelectedIndexChanged += (s, e) => UpdateOk();
			destination.SelectedIndexChanged += (s, e) => UpdateOk();
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			AcceptButton = ok;
			CancelButton = cancel;
			var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
			layout.Controls.Add(new Label { Text = "Source language", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
			layout.Controls.Add(source, 1, 0);
			layout.Controls.Add(new Label { Text = "Destination language", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
			layout.Controls.Add(destination, 1, 1);
			var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			layout.Controls.Add(buttons, 0, 2);
			layout.SetColumnSpan(buttons, 2);
			Controls.Add(layout);
			// Sets the first state, since the handlers were attached after the initial selections
			// and only fire on later changes.
			UpdateOk();
		}

		public Language SourceLanguage => source.SelectedItem as Language;

		public Language DestinationLanguage => destination.SelectedItem as Language;

		void UpdateOk() => ok.Enabled = SourceLanguage != null && DestinationLanguage != null && SourceLanguage != DestinationLanguage;

		/// <summary>Mono's WinForms takes the closed window off the screen in its own message loop, which no longer runs once the dialog is back in the GTK one.</summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			Application.DoEvents();
		}
	}
}
