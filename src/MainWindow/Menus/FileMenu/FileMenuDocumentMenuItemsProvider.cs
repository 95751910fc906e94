/*
 * Builds the document part of the File menu: New Document, Save, Save All, Close, Close All,
 * Export as Image, and three separators. All of them are created once in the constructor, and
 * GetMenuItems yields those same instances. Their enabled states follow the editors. On every
 * active-editor change the provider moves its IsModifiedChanged handler from the previous
 * document's undo manager to the new document's, then recomputes the states through the GUI thread
 * executor. The order numbers interleave with the other File menu providers, for example New App
 * at 2 and Close App at 11.
 */
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using System.Collections.Generic;

namespace Zenranix.Modeler.MainWindow.Menus.FileMenu
{
    [Service]
    internal class FileMenuDocumentMenuItemsProvider : IMenuItemsProvider
    {
        private readonly IDocumentManager documentManager;
        private readonly ITabbedEditorManager tabbedEditorManager;
        private readonly IGuiThreadExecutor guiThreadExecutor;

        private readonly IMenuItemViewModel newDocumentMenuItem;
        private readonly IMenuItemViewModel saveDocumentMenuItem;
        private readonly IMenuItemViewModel saveAllDocumentsMenuItem;
        private readonly IMenuItemViewModel closeDocumentMenuItem;
        private readonly IMenuItemViewModel closeAllDocumentsMenuItem;
        private readonly IMenuItemViewModel exportAsImageMenuItem;

        private readonly IMenuItemViewModel separatorOneMenuItem;
        private readonly IMenuItemViewModel separatorTwoMenuItem;
        private readonly IMenuItemViewModel separatorThreeMenuItem;

        /// <summary>
        /// Holds the document whose undo manager currently carries the UpdateItems handler, so the
        /// handler can be removed from it on the next change.
        /// </summary>
        private IDocument previousDocument;

        public FileMenuDocumentMenuItemsProvider(IProjectManager projectManager, IExplorerOperations explorerOperations,
            IDocumentManager documentManager,
            ITabbedEditorManager tabbedEditorManager, IGuiThreadExecutor guiThreadExecutor)
        {
            this.guiThreadExecutor = guiThreadExecutor;
            this.documentManager = documentManager;
            this.tabbedEditorManager = tabbedEditorManager;
            newDocumentMenuItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.File, 1,
                "&New Document...", explorerOperations.AddDocument, Application.Instance.CommonModifier | Keys.N);
            // The counter gives the separator order 5, Save 6, Save All 7, Close 8 and Close All
            // 9. The last item takes i without incrementing.
            var i = 5;
            separatorOneMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.File, i++);
            saveDocumentMenuItem = new MenuItemViewModel(TopLevelMenu.File, i++,
                "&Save", documentManager.SaveActiveDocument, false,
                Application.Instance.CommonModifier | Keys.S);
            saveAllDocumentsMenuItem = new MenuItemViewModel(TopLevelMenu.File, i++,
                "Save &All", documentManager.SaveAllDocuments, false,
                Application.Instance.CommonModifier | Keys.Shift | Keys.S);
            closeDocumentMenuItem = new MenuItemViewModel(TopLevelMenu.File, i++,
                "&Close", () => tabbedEditorManager.TryCloseActiveEditor(), false, Application.Instance.CommonModifier | Keys.W);
            closeAllDocumentsMenuItem = new MenuItemViewModel(TopLevelMenu.File, i,
                "Close A&ll", () => tabbedEditorManager.TryCloseAllEditors(), false, Application.Instance.CommonModifier | Keys.Shift | Keys.W);

            // The fixed orders 12, 13 and 14 leave 10 and 11 free; Close App uses 11.
            separatorTwoMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.File, 12);

            exportAsImageMenuItem = new MenuItemViewModel(TopLevelMenu.File, 13,
                "Export as Ima&ge...", () => CrossPlatform.ImportExport.ExportAsImage(tabbedEditorManager.ActiveEditor), false);

            separatorThreeMenuItem = new SeparatorMenuItemViewModel(TopLevelMenu.File, 14);

            tabbedEditorManager.ActiveEditorChanged += OnActiveEditorChanged;
        }

        /// <summary>
        /// The old subscription is removed before the new one is added, so only the active
        /// document's modified flag triggers updates. A null editor, or an editor without a
        /// document, leaves no document subscribed.
        /// </summary>
        private void OnActiveEditorChanged(ITabbedEditor newEditor)
        {
            if (previousDocument != null)
                previousDocument.UndoManager.IsModifiedChanged -= UpdateItems;
            var newDocument = newEditor?.Document;
            if (newDocument != null)
                newDocument.UndoManager.IsModifiedChanged += UpdateItems;
            previousDocument = newDocument;

            UpdateItems();
        }

        private void UpdateItems()
        {
            // Modified-flag events and editor changes both route through guiThreadExecutor rather
            // than setting the menu state directly.
            guiThreadExecutor.Execute(DoUpdateItems);
        }

        private void DoUpdateItems()
        {
            var anyEditorOpen = tabbedEditorManager.IsAnyEditorOpen();
            closeDocumentMenuItem.IsEnabled = anyEditorOpen;
            closeAllDocumentsMenuItem.IsEnabled = anyEditorOpen;
            // Save follows only the active document, while Save All follows any document, so Save
            // All can stay enabled after switching to an unmodified tab.
            saveDocumentMenuItem.IsEnabled = documentManager.IsActiveDocumentModified();
            saveAllDocumentsMenuItem.IsEnabled = documentManager.IsAnyDocumentModified();
            // The pattern test is false for a null editor, so Export is disabled when no editor is
            // active.
            exportAsImageMenuItem.IsEnabled = tabbedEditorManager.ActiveEditor is ICreateImage;
        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            // The yield order differs from the order numbers; the separators come last here.
            yield return newDocumentMenuItem;
            yield return saveDocumentMenuItem;
            yield return saveAllDocumentsMenuItem;
            yield return closeDocumentMenuItem;
            yield return closeAllDocumentsMenuItem;
            yield return exportAsImageMenuItem;

            yield return separatorOneMenuItem;
            yield return separatorTwoMenuItem;
            yield return separatorThreeMenuItem;
        }
    }
}
