/*
 * Builds one "Tools" submenu under the Project menu. It contains batch updaters for button icons
 * and layouts, an optional group for checking and updating widgets, and a nested "Convert classes
 * to design properties" submenu. That submenu converts either the active document or the whole
 * project, then shows a dialog that summarizes the converter's stats. The current-document entry
 * is enabled only when the active document is a FormBase, and this is rechecked whenever the
 * active editor changes.
 */
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Operations;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Settings;
using Zenranix.Modeler.Utility.Undo;
using Zenranix.Modeler.WebUI.Atlas.DesignProperties;
using Zenranix.Modeler.WebUI.Forms.Documents.Bases;
using Zenranix.Modeler.WebUI.Forms.Icons;
using Zenranix.Modeler.WebUI.Forms.Widgets;
using Zenranix.Modeler.WebUI.Tools;
using System;
using System.Collections.Generic;
using System.Text;

namespace Zenranix.Modeler.MainWindow.Menus.ProjectMenu
{
    using Zenranix.Modeler.WebUI.Atlas;
    using Zenranix.Modeler.WebUI.Forms.PageTemplates;

    [Service]
    class ProjectMenuToolsMenuItemsProvider : IMenuItemsProvider
    {
        private readonly IMenuItemViewModel toolsMenuItem;
        private readonly IMenuItemViewModel convertCurrentDocumentMenuItem;
        private readonly IProjectManager projectManager;
        private readonly IDocumentManager documentManager;
        private readonly IThemeSettingsManager themeSettingsManager;

        public ProjectMenuToolsMenuItemsProvider(
            IProjectManager _projectManager,
            IBatchLayoutSwitcher batchLayoutSwitcher,
            IUpdaterFactory updaterFactory,
            ICheckWidgeterUI checkWidgeterUI,
            IWidgetUpdaterUI widgetUpdaterUI,
            IMarketRestrictions marketRestrictions,
            IThemeSettingsManager _themeSettingsManager,
            IDocumentManager _documentManager,
            ITabbedEditorManager tabbedEditorManager)
        {
            this.projectManager = _projectManager;
            this.documentManager = _documentManager;
            this.themeSettingsManager = _themeSettingsManager;

            // Indexes here are positions inside the Tools submenu. With widget updates disabled,
            // the list is icons 1, layouts 2, separator 6 and convert 7, so 3–5 are skipped.
            var toolsMenuItems = new List<IMenuItemViewModel>
                                     {
                                         new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, 1, "Batch update button icons…", () => new BatchButtonIconUpdater(projectManager.Project, updaterFactory).Update()),
                                         new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, 2, "Batch update layouts…", batchLayoutSwitcher.Run)
                                     };

            // The widget check item, its separator and the update item are added only when market
            // restrictions allow widget updates.
            if (!marketRestrictions.UpdateWidgetsDisabled)
            {
                toolsMenuItems.Add(new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, 3, "Check Widgets", () => checkWidgeterUI.Update(projectManager.Project)));
                toolsMenuItems.Add(new SeparatorMenuItemViewModel(TopLevelMenu.ProjectMenu, 4));
                toolsMenuItems.Add(new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, 5, "Update Widgets…", () => widgetUpdaterUI.Update(projectManager.Project)));
            }

            toolsMenuItems.Add(new SeparatorMenuItemViewModel(TopLevelMenu.ProjectMenu, 6));

            // This entry is a plain view model kept in a field so UpdateUI can toggle it, unlike
            // the project-enabled "Entire project" sibling.
            this.convertCurrentDocumentMenuItem = new MenuItemViewModel(TopLevelMenu.ProjectMenu, 1, "Current document", this.ConvertCurrentDocument, false);

            var convertClassesToDesignPropertiesMenuItems = new List<IMenuItemViewModel>
                                                                {
                                                                    this.convertCurrentDocumentMenuItem,
                                                                    new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, 2, "Entire project", this.ConvertEntireProject)
                                                                };
            // The parent item's action does nothing, because the work is done by its child items.
            toolsMenuItems.Add(new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.ProjectMenu, 7, "Convert classes to design properties", () => { }, convertClassesToDesignPropertiesMenuItems));

            this.toolsMenuItem = new MenuItemViewModel(TopLevelMenu.ProjectMenu, 1, "&Tools", () => { }, toolsMenuItems, true);

            // Only an active-editor change refreshes the current-document entry. Until the first
            // change, it keeps its constructed state.
            tabbedEditorManager.ActiveEditorChanged += _ => this.UpdateUI();
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            yield return this.toolsMenuItem;
        }

        /// <summary>
        /// A count of zero affected widgets gives the "nothing found" message. Otherwise, with 3
        /// widgets, 5 added and 4 removed for a single document, the dialog shows "Conversion
        /// complete.", a blank line, then "Affected widgets: 3", "Added design properties: 5" and
        /// "Removed classes: 4". The documents line appears only when showAffectedDocuments is
        /// true.
        /// </summary>
        private static void ShowConversionStats(DesignPropertiesConversionStats stats, bool showAffectedDocuments)
        {
            if (stats.AffectedWidgets == 0)
            {
                Dialogs.Info("No widgets with convertible classes were found.");
            }
            else
            {
                Dialogs.Info($"Conversion complete.{Environment.NewLine}{Environment.NewLine}{(showAffectedDocuments ? $"Affected documents: {stats.AffectedDocuments}{Environment.NewLine}" : "")}Affected widgets: {stats.AffectedWidgets}{Environment.NewLine}Added design properties: {stats.AddedProperties}{Environment.NewLine}Removed classes: {stats.RemovedClasses}");
            }
        }

        private void ConvertCurrentDocument()
        {
            // The direct cast depends on UpdateUI's `is FormBase` check. An active document of any
            // other type would throw InvalidCastException here.
            var currentDocument = (FormBase)this.documentManager.GetActiveDocument();
            // A fresh converter is made on each run, so Stats count only this conversion.
            DesignPropertiesConverter converter = new DesignPropertiesConverter(this.themeSettingsManager);

            // The conversion runs through the undo manager for this document, under the label
            // shown.
            UndoManager.Do(
                currentDocument,
                "Convert classes to design properties",
                () => converter.Convert(currentDocument));
            // Stats are read after Do returns, which relies on the conversion having already run
            // by then.
            ShowConversionStats(converter.Stats, false);
        }

        private void ConvertEntireProject()
        {
            DesignPropertiesConverter converter = new DesignPropertiesConverter(this.themeSettingsManager);

            // The project-wide conversion goes through the global transaction manager rather than
            // one document's undo manager.
            ModelerCore.GlobalTransactionManager.Do(
                "Convert classes to design properties",
                () => converter.Convert(this.projectManager.Project));
            ShowConversionStats(converter.Stats, true);
        }

        private void UpdateUI()
        {
            // `is FormBase` is false for null, so the entry is also disabled when no document is
            // active.
            this.convertCurrentDocumentMenuItem.IsEnabled = this.documentManager.GetActiveDocument() is FormBase;
        }
    }
}
