/*
 * Builds an Eto dialog for the open app with a table of counts and a copy row. For each language,
 * the table counts the texts whose translation is not empty and counts the rest as missing; it is
 * rebuilt after every copy. Copy fills only the target language's empty texts from the source
 * language, through one updater committed once. With no app open, nothing is shown.
 */
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Texts
{
	/// <summary>
	/// Shows per language of the open app how many texts are translated, and copies the texts of one language to another.
	/// </summary>
	public interface ILanguageOperationsDialog
	{
		void ShowDialog();
	}

	[Service]
	class LanguageOperationsDialog : ILanguageOperationsDialog
	{
		readonly IProjectManager projectManager;
		readonly ITextContainerProvider textContainerProvider;
		readonly IUpdaterFactory updaterFactory;

		public LanguageOperationsDialog(IProjectManager projectManager, ITextContainerProvider textContainerProvider, IUpdaterFactory updaterFactory)
		{
			this.projectManager = projectManager;
			this.textContainerProvider = textContainerProvider;
			this.updaterFactory = updaterFactory;
		}

		public void ShowDialog()
		{
			var project = projectManager.Project;
			if (project == null) return;
			var counts = new Panel();
			var from = new DropDown();
			var to = new DropDown();
			foreach (var language in project.Settings.LanguageSettings.Languages)
			{
				// Items carry the language code as their key, which the copy handler reads back.
				from.Items.Add(language.DescriptionAndDefault, language.Code);
				to.Items.Add(language.DescriptionAndDefault, language.Code);
			}
			from.SelectedIndex = 0;
			// With a single language, both lists start on it, and Copy then does nothing because
			// the keys are equal.
			to.SelectedIndex = from.Items.Count > 1 ? 1 : 0;
			var copy = new Button { Text = "Copy" };
			var close = new Button { Text = "Close" };
			using (var dialog = new Dialog { Title = "Language Operations", Padding = 10, DefaultButton = close, AbortButton = close })
			{
				// A local function, so the copy handler can rebuild the same table after copying.
				void ShowCounts()
				{
					var table = new TableLayout { Spacing = new Size(12, 4) };
					table.Rows.Add(new TableRow(new Label { Text = "Language", Font = SystemFonts.Bold() }, new Label { Text = "Translated", Font = SystemFonts.Bold() }, new Label { Text = "Missing", Font = SystemFonts.Bold() }));
					// Fetched once per rebuild, so every language is measured against the same set
					// of texts.
					var containers = textContainerProvider.GetTextContainers(project);
					foreach (var language in project.Settings.LanguageSettings.Languages)
					{
						// Only an empty string counts as missing. With 10 texts of which 7 are
						// filled in a language, the table shows 7 translated and 3 missing.
						var translated = containers.Count(c => c.Text.GetTranslation(language.Code) != "");
						table.Rows.Add(new TableRow(language.DescriptionAndDefault, translated.ToString(), (containers.Count - translated).ToString()));
					}
					counts.Content = table;
				}
				copy.Click += (s, e) =>
				{
					// Copying a language onto itself is skipped.
					if (from.SelectedKey == to.SelectedKey) return;
					CopyTranslations(project, from.SelectedKey, to.SelectedKey);
					ShowCounts();
				};
				close.Click += (s, e) => dialog.Close();
				ShowCounts();
				dialog.Content = new StackLayout
				{
					Spacing = 10,
					Items =
					{
						counts,
						new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, VerticalContentAlignment = VerticalAlignment.Center, Items = { "Copy texts from", from, "to", to, "where empty", copy } },
						new StackLayoutItem(close, HorizontalAlignment.Right)
					}
				};
				// Blocks until Close ends the modal; the using block then disposes the dialog.
				dialog.ShowModal(Application.Instance.MainForm);
			}
		}

		/// <summary>Copies the texts of one language to another where the other has none, as one undoable change per document.</summary>
		internal void CopyTranslations(IProject project, string fromCode, string toCode)
		{
			var updater = updaterFactory.Create("Copy translations");
			// A text is copied only when the target is empty and the source is not. With a source
			// "Save" and an empty target, the target becomes "Save"; a target that already has
			// text is kept.
			foreach (var container in textContainerProvider.GetTextContainers(project).Where(c => c.Text.GetTranslation(toCode) == "" && c.Text.GetTranslation(fromCode) != ""))
				container.SetTranslation(updater, toCode, container.Text.GetTranslation(fromCode));
			// Commits once after all the changes, even when no text qualified.
			updater.Commit();
		}
	}
}
