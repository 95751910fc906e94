/*
 * Adds an editor for the app's language list below the general document editor's name and
 * documentation rows. Add, Remove and Make Default each run one undo-manager Do with both
 * directions, and every undo-manager change refills the list later on the UI thread.
 */
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using Zenranix.Modeler.Projects;

namespace Zenranix.Modeler.Core.View.TabbedEditors
{
	/// <summary>
	/// The editor of the app's settings document: besides its name and documentation, the app's languages,
	/// which the user adds, removes and makes the default, each change through the document's undo manager.
	/// </summary>
	class SettingsEditor : DocumentEditor
	{
		readonly ProjectSettings settings;
		readonly ListBox languages = new ListBox { Height = 150 };
		readonly TextBox code = new TextBox { PlaceholderText = "Code, e.g. nl_NL" };
		readonly TextBox description = new TextBox { PlaceholderText = "Description" };

		public SettingsEditor(ProjectSettings settings) : base(settings)
		{
			this.settings = settings;
			var add = new Button { Text = "Add" };
			var remove = new Button { Text = "Remove" };
			var makeDefault = new Button { Text = "Make Default" };
			add.Click += (s, e) => AddLanguage(code.Text?.Trim(), description.Text?.Trim());
			remove.Click += (s, e) => RemoveLanguage(SelectedLanguage);
			makeDefault.Click += (s, e) => MakeDefault(SelectedLanguage);
			AddRows(new TableRow(new Label { Text = "Languages", Font = SystemFonts.Bold() }), languages,
				new TableRow(new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { remove, makeDefault } }),
				new TableRow(new StackLayout { Orientation = Orientation.Horizontal, Spacing = 6, Items = { code, description, add } }));
			settings.UndoManager.Changed += () => Application.Instance.AsyncInvoke(FillLanguages);
			FillLanguages();
		}

		LanguageSettings LanguageSettings => settings.LanguageSettings;

		/// <summary>
		/// List items are keyed by language code, so the selection is looked up by code and is null
		/// when nothing is selected.
		/// </summary>
		Language SelectedLanguage => LanguageSettings.Languages.FirstOrDefault(l => l.Code == languages.SelectedKey);

		void FillLanguages()
		{
			// The selection is kept by its code across the refill.
			var selected = languages.SelectedKey;
			languages.Items.Clear();
			foreach (var language in LanguageSettings.Languages)
				languages.Items.Add(language.Code + "  " + language.DescriptionAndDefault, language.Code);
			languages.SelectedKey = selected;
		}

		void AddLanguage(string languageCode, string languageDescription)
		{
			// A blank or already used code is ignored.
			if (string.IsNullOrEmpty(languageCode) || LanguageSettings.Languages.Any(l => l.Code == languageCode)) return;
			// A blank description becomes the code: code nl_NL with no description is described as
			// nl_NL.
			var language = new Language { Code = languageCode, Description = string.IsNullOrEmpty(languageDescription) ? languageCode : languageDescription, Owner = LanguageSettings };
			settings.UndoManager.Do("Add language", () => LanguageSettings.Languages.Add(language), () => LanguageSettings.Languages.Remove(language));
			code.Text = description.Text = "";
		}

		void RemoveLanguage(Language language)
		{
			// The default language cannot be removed. Its index is saved so that undo puts it back
			// in the same place.
			if (language == null || language.Code == LanguageSettings.DefaultLanguageCode) return;
			var index = LanguageSettings.Languages.IndexOf(language);
			settings.UndoManager.Do("Remove language", () => LanguageSettings.Languages.Remove(language), () => LanguageSettings.Languages.Insert(index, language));
		}

		void MakeDefault(Language language)
		{
			var old = LanguageSettings.DefaultLanguageCode;
			// Nothing is recorded when no language is selected or the selected one is already the
			// default.
			if (language == null || language.Code == old) return;
			settings.UndoManager.Do("Make default language", () => LanguageSettings.DefaultLanguageCode = language.Code, () => LanguageSettings.DefaultLanguageCode = old);
		}
	}
}
