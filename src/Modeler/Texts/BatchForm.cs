/*
 * Builds one of two dialogs from the same form. In translate mode, a grid lists every text with
 * its source and destination values, with only the destination column editable, and OK writes the
 * changed destination values. In replace mode, each edit of the find box refills a checked list of
 * texts whose source value contains it; Replace rewrites the checked ones and then refreshes the
 * list. Both modes write through one updater that is committed once per run. Rows and list items
 * keep their text container in Tag, which is how the handlers get back to it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Texts
{
	/// <summary>
	/// Batch replace: replaces a part of the app's texts in one language.
	/// Batch translate: edits the texts of one language next to those of another.
	/// Each run is one undoable change per document.
	/// </summary>
	public class BatchForm : Form
	{
		readonly ITextContainerProvider textContainerProvider;
		readonly IUpdaterFactory updaterFactory;
		readonly IProject project;
		readonly Language sourceLanguage;
		readonly Language destinationLanguage;
		readonly TextBox find = new TextBox { Dock = DockStyle.Fill };
		readonly TextBox replace = new TextBox { Dock = DockStyle.Fill };
		readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
		/// <summary>
		/// Used only in translate mode; find, replace and list are used only in replace mode.
		/// </summary>
		readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

		public BatchForm(ITextContainerProvider textContainerProvider, IUpdaterFactory updaterFactory, IProject project, bool translate, Language sourceLanguage, Language destinationLanguage)
		{
			this.textContainerProvider = textContainerProvider;
			this.updaterFactory = updaterFactory;
			this.project = project;
			this.sourceLanguage = sourceLanguage;
			this.destinationLanguage = destinationLanguage;
			Text = translate ? "Batch Translate" : "Batch Replace";
			Size = new System.Drawing.Size(800, 500);
			StartPosition = FormStartPosition.CenterParent;
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
			var close = new Button { Text = translate ? "Cancel" : "Close", DialogResult = DialogResult.Cancel };
			CancelButton = close;
			if (translate)
			{
				var title = new Label { Text = "Translate from " + sourceLanguage.Description + " to " + destinationLanguage.Description, AutoSize = true };
				layout.Controls.Add(title, 0, 0);
				layout.SetColumnSpan(title, 2);
				layout.Controls.Add(grid, 0, 1);
				layout.SetColumnSpan(grid, 2);
				grid.Columns.Add("Document", "Document");
				grid.Columns.Add("Location", "Location");
				grid.Columns.Add("Source", sourceLanguage.Description);
				grid.Columns.Add("Destination", destinationLanguage.Description);
				// Leaves only the fourth column, the destination text, editable.
				for (int i = 0; i < 3; i++) grid.Columns[i].ReadOnly = true;
				foreach (var container in textContainerProvider.GetTextContainers(project))
				{
					// Add returns the new row's index, which selects the row to tag.
					var row = grid.Rows[grid.Rows.Add(container.Document.Name, container.Location, container.Text.GetTranslation(sourceLanguage.Code), container.Text.GetTranslation(destinationLanguage.Code))];
					row.Tag = container;
				}
				var ok = new Button { Text = "OK" };
				ok.Click += (s, e) =>
				{
					// Commits the cell still being edited, so its value is in the grid before it
					// is read.
					grid.EndEdit();
					// A null cell value becomes an empty text. Every row is passed in; Translate
					// skips the unchanged ones.
					Translate(grid.Rows.Cast<DataGridViewRow>().ToDictionary(r => (TextContainer)r.Tag, r => (string)r.Cells[3].Value ?? ""));
					DialogResult = DialogResult.OK;
				};
				AcceptButton = ok;
				buttons.Controls.Add(close);
				buttons.Controls.Add(ok);
			}
			else
			{
				layout.Controls.Add(new Label { Text = "Find", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
				layout.Controls.Add(find, 1, 0);
				layout.Controls.Add(new Label { Text = "Replace with", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
				layout.Controls.Add(replace, 1, 1);
				layout.Controls.Add(list, 0, 2);
				layout.SetColumnSpan(list, 2);
				list.Columns.Add("Document", 150);
				list.Columns.Add("Location", 200);
				list.Columns.Add("Text", 400);
				// Refills the list on every keystroke, with all found texts checked again.
				find.TextChanged += (s, e) => FillList();
				var replaceButton = new Button { Text = "Replace" };
				replaceButton.Click += (s, e) =>
				{
					Replace(list.CheckedItems.Cast<ListViewItem>().Select(i => (TextContainer)i.Tag), find.Text, replace.Text);
					// Refilling after the replace drops texts that no longer contain the find
					// text.
					FillList();
				};
				AcceptButton = replaceButton;
				buttons.Controls.Add(close);
				buttons.Controls.Add(replaceButton);
			}
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			// Replace mode has one more input row, so the buttons land in row 3 instead of row 2.
			if (!translate) layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.Controls.Add(buttons, 0, translate ? 2 : 3);
			layout.SetColumnSpan(buttons, 2);
			Controls.Add(layout);
		}

		/// <summary>The texts of the source language that hold the text to find.</summary>
		internal IList<TextContainer> FindTexts(string text) =>
			string.IsNullOrEmpty(text) ? new List<TextContainer>() :
			textContainerProvider.GetTextContainers(project).Where(c => c.Text.GetTranslation(sourceLanguage.Code).Contains(text)).ToList();

		/// <summary>Replaces the found text by the replacement in the given texts of the source language.</summary>
		internal void Replace(IEnumerable<TextContainer> containers, string text, string replacement)
		{
			// With no find text, nothing is changed and no updater is created.
			if (string.IsNullOrEmpty(text)) return;
			var updater = updaterFactory.Create("Batch replace");
			// Every occurrence in each given text is replaced. With find "ab" and replacement "x",
			// "abcab" becomes "xcx"; a null replacement removes the occurrences.
			foreach (var container in containers)
				container.SetTranslation(updater, sourceLanguage.Code, container.Text.GetTranslation(sourceLanguage.Code).Replace(text, replacement ?? ""));
			updater.Commit();
		}

		/// <summary>Writes the given texts of the destination language that differ from the current ones.</summary>
		internal void Translate(IDictionary<TextContainer, string> translations)
		{
			var updater = updaterFactory.Create("Batch translate");
			// Comparing with the current destination text means unchanged rows write nothing. With
			// "Hello" stored and "Hello" in the cell, no change is made.
			foreach (var translation in translations.Where(t => t.Key.Text.GetTranslation(destinationLanguage.Code) != t.Value))
				translation.Key.SetTranslation(updater, destinationLanguage.Code, translation.Value);
			updater.Commit();
		}

		void FillList()
		{
			// BeginUpdate and EndUpdate hold repainting until the list is refilled.
			list.BeginUpdate();
			list.Items.Clear();
			foreach (var container in FindTexts(find.Text))
				list.Items.Add(new ListViewItem(new[] { container.Document.Name, container.Location, container.Text.GetTranslation(sourceLanguage.Code) }) { Tag = container, Checked = true });
			list.EndUpdate();
		}

		/// <summary>Mono's WinForms takes the closed window off the screen in its own message loop, which no longer runs once the dialog is back in the GTK one.</summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			Application.DoEvents();
		}
	}
}
