/*
 * Supplies the Language top-level menu and keeps it in step with the open project. The constructor
 * builds fixed items at positions 0 to 8 and subscribes to project open, close, settings-document
 * changes and current-language changes, and each handler runs its work through the GUI thread
 * executor. On those events the previous and next items are enabled only when the project has two
 * or more languages, and the Current Language submenu is rebuilt as one check item per language,
 * or emptied on close. Clicking a language sets the current language code, whose change event then
 * moves the check mark.
 */
using System.Collections.Generic;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Texts;
using Zenranix.Modeler.Utility;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Zenranix.Modeler.MainWindow.Menus
{
	[Service]
	internal class LanguageMenuItemsProvider : IMenuItemsProvider
	{
		private readonly IProjectManager projectManager;
		private readonly IModelerSettingsManager modelerSettingsManager;
		private readonly ITextContainerProvider textContainerProvider;
		private readonly IUpdaterFactory updaterFactory;
		private readonly IGuiThreadExecutor guiThreadExecutor;
		private readonly IMenuItemViewModel currentLanguageMenuItem;
		private readonly IMenuItemViewModel selectPreviousLanguageMenuItem;
		private readonly IMenuItemViewModel selectNextLanguageMenuItem;
		private readonly IMenuItemViewModel languageSettingsMenuItem;
		private readonly IMenuItemViewModel batchReplaceMenuItem;
		private readonly IMenuItemViewModel batchTranslateMenuItem;
		private readonly IMenuItemViewModel languageOperationsMenuItem;
		private readonly IMenuItemViewModel separatorOneMenuItem;
		private readonly IMenuItemViewModel separatorTwoMenuItem;

		public LanguageMenuItemsProvider(IProjectManager _projectManager, IModelerSettingsManager _modelerSettingsManager, ITextContainerProvider _textContainerProvider, IUpdaterFactory _updaterFactory, ILanguageOperationsDialog languageOperationsDialog, IGuiThreadExecutor _guiThreadExecutor)
		{
			projectManager = _projectManager;
			modelerSettingsManager = _modelerSettingsManager;
			textContainerProvider = _textContainerProvider;
			updaterFactory = _updaterFactory;
			guiThreadExecutor = _guiThreadExecutor;
			// Current Language has an empty action; it only holds the per-language submenu that
			// PopulateLanguages fills.
			currentLanguageMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Language, 0, "&Current Language", () => { });
			// Both shortcuts use the platform's common modifier: with L it selects the next
			// language, with Shift+L the previous one.
			selectPreviousLanguageMenuItem = new MenuItemViewModel(TopLevelMenu.Language, 1, "Select &Previous Language",
				() =>
				{
					modelerSettingsManager.Settings.SelectPreviousLanguage(projectManager.Project);
				},
				false,
				Application.Instance.CommonModifier | Keys.Shift | Keys.L);
			selectNextLanguageMenuItem = new MenuItemViewModel(TopLevelMenu.Language, 2, "Select &Next Language",
				() =>
				{
					modelerSettingsManager.Settings.SelectNextLanguage(projectManager.Project);
				},
				false,
				Application.Instance.CommonModifier | Keys.L);
			separatorOneMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Language, 3);
			languageSettingsMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Language, 4, "Language &Settings…", OpenLanguageSettings);
			separatorTwoMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.Language, 5);
			batchReplaceMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Language, 6, "Batc&h Replace…", OpenBatchReplace);
			batchTranslateMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Language, 7, "&Batch Translate…", OpenBatchTranslate);
			languageOperationsMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.Language, 8, "Language &Operations…", languageOperationsDialog.ShowDialog);
			// No handler subscribed here is removed anywhere in this class.
			projectManager.ProjectOpened += (p, b) => OnProjectOpen();
			projectManager.ProjectClosed += (p, b) => OnProjectClose();
			projectManager.ProjectDocumentContentsChanged += OnProjectDocumentContentsChanged;
			modelerSettingsManager.Settings.CurrentLanguageCodeChanged += OnCurrentLanguageChanged;
		}

		private void OnProjectDocumentContentsChanged(IDocument document, bool onlyVisualChanges)
		{
			// Only changes to the project settings document matter, since the language list is
			// read from it; other documents and the onlyVisualChanges flag are ignored.
			if (document is IProjectSettings)
			{
				guiThreadExecutor.Execute(() =>
				{
					UpdateSelectLanguageMenuItems();
					PopulateLanguages();
				});
			}
		}

		private void OnProjectOpen()
		{
			guiThreadExecutor.Execute(() =>
			{
				UpdateSelectLanguageMenuItems();
				PopulateLanguages();
			});
		}

		private void OnProjectClose()
		{
			guiThreadExecutor.Execute(() =>
			{
				UpdateSelectLanguageMenuItems();
				ClearLanguages();
			});
		}

		private void UpdateSelectLanguageMenuItems()
		{
			// Any missing link from project to language list counts as zero languages, so with no
			// project or one language both items are disabled, and with 2 languages they are
			// enabled.
			bool shouldBeEnabled = (projectManager?.Project?.Settings?.LanguageSettings?.Languages?.Count ?? 0) > 1;
			selectPreviousLanguageMenuItem.IsEnabled = shouldBeEnabled;
			selectNextLanguageMenuItem.IsEnabled = shouldBeEnabled;
		}

		public IEnumerable<IMenuItemViewModel> GetMenuItems()
		{
			yield return currentLanguageMenuItem;
			yield return selectPreviousLanguageMenuItem;
			yield return selectNextLanguageMenuItem;
			yield return separatorOneMenuItem;
			yield return languageSettingsMenuItem;
			yield return separatorTwoMenuItem;
			yield return batchReplaceMenuItem;
			yield return batchTranslateMenuItem;
			yield return languageOperationsMenuItem;
		}

		private void OpenLanguageSettings()
		{
			var project = projectManager.Project;
			if (project != null)
			{
				// Navigates to the language settings document itself, using an empty location
				// string.
				var location = new DocumentLocation(project.Settings.LanguageSettings, "");
				location.GoTo();
			}
		}

		private void OpenBatchReplace()
		{
			var project = projectManager.Project;
			if (project != null)
			{
				var selectedLanguage = project.Settings.LanguageSettings.ActiveLanguage;

				// The active language is passed as both the source and the destination language.
				using (var batchForm = new BatchForm(textContainerProvider, updaterFactory, project, false, selectedLanguage, selectedLanguage))
				{
					batchForm.ShowDialog();
				}
			}
		}

		private void OpenBatchTranslate()
		{
			var project = projectManager.Project;
			if (project != null)
			{
				using (var clf = new ChooseLanguagesForm(project.Settings))
				{
					// Cancelling the language chooser returns before any batch form is created;
					// the using blocks dispose both forms either way.
					if (clf.ShowDialog() != DialogResult.OK)
						return;

					using (var batchForm = new BatchForm(textContainerProvider, updaterFactory, project, true, clf.SourceLanguage, clf.DestinationLanguage))
					{
						batchForm.ShowDialog();
					}
				}
			}
		}

		private void OnCurrentLanguageChanged(string code)
		{
			guiThreadExecutor.Execute(() =>
			{
				// Each check item is checked exactly when its string Tag equals the new code, so
				// the mark follows language changes whether they come from these menu items or
				// from anywhere else that sets the code.
				foreach (var item in this.currentLanguageMenuItem.ChildMenuItems)
				{
					if (item is CheckMenuItemViewModel checkMenuItem)
						checkMenuItem.IsChecked = (string)checkMenuItem.Tag == code;
				}
			});
		}

		private void PopulateLanguages()
		{
			var project = projectManager.Project;
			var languageSettings = project?.Settings.LanguageSettings;
			if (languageSettings == null || currentLanguageMenuItem == null)
				return;
			// A new list replaces the children on every call, so repeated opens or settings edits
			// never duplicate items.
			var items = new List<CheckMenuItemViewModel>();
			int i = 1;
			foreach (var lang in languageSettings.Languages)
			{
				// Items are numbered from 1 in the project's language order; each lambda captures
				// its own lang and the project as it was at population time, so a click sets that
				// language for that project.
				var item = new CheckMenuItemViewModel(TopLevelMenu.Navigate, i++,
							lang.DescriptionAndDefault,
							(s,e)=>
							{
								modelerSettingsManager.Settings.SetCurrentLanguageCode(project, lang.Code);
							},
							lang.Code, null,
							lang == languageSettings.ActiveLanguage);
				items.Add(item);
			}
			currentLanguageMenuItem.ChildMenuItems = items;
		}

		private void ClearLanguages()
		{
			// On close the submenu gets an empty list, so no stale languages remain.
			currentLanguageMenuItem.ChildMenuItems = new List<CheckMenuItemViewModel>();
		}
	}
}
