using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.MainWindow;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Projects;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using Zenranix.Modeler.WebUI.Forms.Widgets;

namespace Zenranix.Modeler.Tests.Texts
{
	public class LanguageTests : AppTest
	{
		readonly List<IMenuItemViewModel> menuItems;

		public LanguageTests() => menuItems = Get<IEnumerable<IMenuItemsProvider>>().SelectMany(p => p.GetMenuItems()).Where(i => i.TopLevelMenu == TopLevelMenu.Language).ToList();

		IMenuItemViewModel MenuItem(string text) => menuItems.Single(i => i.Text == text);

		static void AddLanguage(ProjectSettings settings, string code, string description)
		{
			var languages = settings.LanguageSettings.Languages;
			var language = new Language { Code = code, Description = description, Owner = settings.LanguageSettings };
			settings.UndoManager.Do("Add language", () => languages.Add(language), () => languages.Remove(language));
		}

		[Fact]
		public void CurrentLanguageListsTheLanguagesAndSelectsThem()
		{
			var project = OpenNewBlankApp();
			AddLanguage(project.Settings, "nl_NL", "Dutch");
			var current = MenuItem("&Current Language");
			bool[] Checks() => current.ChildMenuItems.Cast<CheckMenuItemViewModel>().Select(i => i.IsChecked).ToArray();

			Assert.Equal(new[] { "English, United States (default)", "Dutch" }, current.ChildMenuItems.Select(i => i.Text));
			Assert.Equal(new[] { true, false }, Checks());
			Assert.True(MenuItem("Select &Next Language").IsEnabled);

			current.ChildMenuItems.Last().Execute();
			Assert.Equal(new[] { false, true }, Checks());
			Assert.Equal("nl_NL", project.Settings.LanguageSettings.ActiveLanguage.Code);

			MenuItem("Select &Next Language").Execute();
			Assert.Equal("en_US", project.Settings.LanguageSettings.ActiveLanguage.Code);
			MenuItem("Select &Previous Language").Execute();
			Assert.Equal(new[] { false, true }, Checks());
		}

		[Fact]
		public void WithOneLanguageSelectingIsDisabledAndSettingsOpenInTheirEditor()
		{
			var project = OpenNewBlankApp();

			Assert.False(MenuItem("Select &Previous Language").IsEnabled);
			Assert.False(MenuItem("Select &Next Language").IsEnabled);

			TestEnvironment.OnUi(() => { MenuItem("Language &Settings…").Execute(); return 0; });
			Assert.Same(project.Settings, Get<ITabbedEditorManager>().ActiveEditor.Document);
		}

		[Fact]
		public void BatchReplaceChangesTextsAsOneUndoStepPerDocument()
		{
			var project = OpenNewBlankApp();
			var module = project.GetModules().Single();
			var home = (FormBase)module.GetDocuments().Single(d => d.Name == "Home");
			var orders = new Page { Name = "Orders" };
			project.AddDocument(module, orders);
			home.Title.Translations["en_US"] = "Old shop";
			home.Widgets.Add(new Widget { Name = "buy", Caption = { Translations = { ["en_US"] = "Old button" } } });
			orders.Title.Translations["en_US"] = "Old orders";
			var english = project.Settings.LanguageSettings.ActiveLanguage;

			using (var form = new BatchForm(Get<ITextContainerProvider>(), Get<IUpdaterFactory>(), project, false, english, english))
				form.Replace(form.FindTexts("Old"), "Old", "New");

			Assert.Equal(new[] { "New shop", "New button", "New orders" }, new[] { home.Title, home.Widgets[0].Caption, orders.Title }.Select(t => t.GetTranslation("en_US")));
			Assert.Equal("Batch replace", home.UndoManager.UndoDescription);
			home.UndoManager.Undo();
			orders.UndoManager.Undo();
			Assert.Equal(new[] { "Old shop", "Old button", "Old orders" }, new[] { home.Title, home.Widgets[0].Caption, orders.Title }.Select(t => t.GetTranslation("en_US")));
			Assert.False(home.UndoManager.CanUndo || orders.UndoManager.CanUndo);
		}
	}
}
