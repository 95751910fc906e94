/*
 * Gives the shared services one place to reach the Windows main form's docked panels and editor
 * tabs. The base class looks up the form through ModelerGui.Instance on every call and subscribes
 * to project open and close events. It leaves session storage, full-screen state and the reactions
 * to a project opening or closing to its subclasses. It tracks the active editor and passes that
 * editor's selection events on as its own SelectedObjectChanged, so listeners need not subscribe
 * again when tabs change. Opening a document reuses its tab when one exists, and LoadOpenEditors
 * reopens the tabs saved in the settings for the app's file path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.MainWindow;
using Zenranix.Modeler.Core.View.TabbedEditors;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Core.View.ToolWindows.Console;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.M2EEGui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
    /// <summary>
    /// The main form's panels and editor tabs as the shared services see them.
    /// </summary>
    public interface IDockControlManager
    {
        event Action DebuggerConnectionChanged;
        void ActivateConsoleDock();
        void InitConsoleDock(IRuntimeControlContext runtimeControlContext, IRuntimeController localRunnerRuntimeController);
        void SendKeyToPropertiesControl(char keyChar);
        void RefreshPropertiesControl();
        void RaiseActiveEditorChanged(ITabbedEditor editor);
        void RaiseSelectedObjectChanged();
    }

    /// <summary>
    /// Opens editors as tabs of the main form (ITabbedEditorManager of the Windows program) and reaches its panels.
    /// </summary>
    abstract class DockControlManagerBase
    {
        protected readonly IProjectManager projectManager;
        protected readonly IModelerSettingsManager modelerSettingsManager;
        protected readonly IDialogs dialogs;

        protected DockControlManagerBase(IProjectManager projectManager, IModelerSettingsManager modelerSettingsManager, IDialogs dialogs)
        {
            this.projectManager = projectManager;
            this.modelerSettingsManager = modelerSettingsManager;
            this.dialogs = dialogs;
            // The event arguments are dropped, so the subclass hooks get no project object.
            projectManager.ProjectOpened += (project, isNewProject) => OnProjectOpened();
            projectManager.ProjectClosed += (project, applicationIsClosing) =>
            {
                // Full-screen state is cleared before the subclass handles the close, on every
                // close, including the one made when the application exits.
                ClearFullScreenState();
                OnProjectClosed();
            };
        }

        /// <summary>
        /// This is null when the GUI singleton or its form is missing. GetAllEditors then returns
        /// an empty list, while the members that dereference MainForm directly need the form to
        /// exist.
        /// </summary>
        protected IMainForm MainForm => ModelerGui.Instance?.MainForm;

        protected event Action DebuggerConnectionChanged;

        public event Action<ITabbedEditor> ActiveEditorChanged;

        /// <summary>
        /// This is an alias: a handler added or removed here is added to or removed from
        /// ActiveEditorChanged, so both names reach the same subscribers.
        /// </summary>
        public event Action<ITabbedEditor> ActiveTabbedEditorChanged
        {
            add => ActiveEditorChanged += value;
            remove => ActiveEditorChanged -= value;
        }

        public event Action SelectedObjectChanged;

        public ITabbedEditor ActiveEditor { get; private set; }

        protected abstract void StoreOpenDocuments(IProject? closedProject);

        protected abstract void ClearFullScreenState();

        protected abstract void OnProjectOpened();

        protected abstract void OnProjectClosed();

        protected void OnIsConnectedChanged()
        {
            DebuggerConnectionChanged?.Invoke();
        }

        public void ActivateConsoleDock()
        {
            MainForm.ActivateConsoleDock();
        }

        /// <summary>
        /// The casts here and in the two methods below require the panels' view models to be
        /// ConsoleViewModel and PropertiesViewModel; any other type throws InvalidCastException.
        /// </summary>
        public void InitConsoleDock(IRuntimeControlContext runtimeControlContext, IRuntimeController localRunnerRuntimeController)
        {
            ((ConsoleViewModel)MainForm.ConsoleControl.ContentViewModel).InitConsoleDock(runtimeControlContext, localRunnerRuntimeController);
        }

        public void SendKeyToPropertiesControl(char keyChar)
        {
            ((PropertiesViewModel)MainForm.PropertiesControl.ContentViewModel).SendKey(keyChar);
        }

        public void RefreshPropertiesControl()
        {
            ((PropertiesViewModel)MainForm.PropertiesControl.ContentViewModel).Refresh();
        }

        /// <summary>The active editor's selection changes are passed on while it is active.</summary>
        public void RaiseActiveEditorChanged(ITabbedEditor editor)
        {
            // Setting the same editor again returns early, which keeps the selection handler from
            // being attached twice and skips a redundant event.
            if (ActiveEditor == editor) return;
            // The handler is detached from the old editor first, so only the active editor's
            // selection changes are passed on.
            if (ActiveEditor != null) ActiveEditor.SelectedObjectChanged -= RaiseSelectedObjectChanged;
            ActiveEditor = editor;
            if (ActiveEditor != null) ActiveEditor.SelectedObjectChanged += RaiseSelectedObjectChanged;
            // Listeners get null when no editor is active.
            ActiveEditorChanged?.Invoke(ActiveEditor);
        }

        public void RaiseSelectedObjectChanged()
        {
            SelectedObjectChanged?.Invoke();
        }

        public bool IsAnyEditorOpen() => GetAllEditors().Any();

        /// <summary>
        /// Editors are matched on their Document by reference, and the first match wins.
        /// </summary>
        public ITabbedEditor GetEditor(IDocument document) => GetAllEditors().FirstOrDefault(e => e.Document == document);

        public IEnumerable<ITabbedEditor> GetAllEditors() => MainForm?.GetTabbedEditorControls() ?? new List<ITabbedEditor>();

        /// <summary>
        /// ToList takes a snapshot, so the result stays the same while editors are closed.
        /// </summary>
        public IEnumerable<ITabbedEditor> GetAllModifiedEditors() => GetAllEditors().Where(e => e.IsModified).ToList();

        /// <summary>Activates the document's open tab, or opens one with the first editor a factory makes for it.</summary>
        public ITabbedEditor EditDocument(IDocument document)
        {
            var editor = GetEditor(document);
            if (editor == null)
            {
                // Each registered factory is asked in turn, and because Select is lazy, the
                // factories after the first non-null editor are not called. A null result means no
                // factory can edit the document, and nothing is opened.
                editor = ServiceLocator.Resolve<IEnumerable<ITabbedEditorFactory>>().Select(f => f.Create(document)).FirstOrDefault(e => e != null);
                if (editor == null) return null;
                MainForm.OpenTab(editor);
            }
            // A found tab and a new one are both activated, so calling this for an open document
            // brings its tab to the front.
            ActivateEditor(editor);
            return editor;
        }

        public void OpenTab(IDockableWindowViewModel windowViewModel)
        {
            var editor = (ITabbedEditor)windowViewModel;
            // A view model that is already shown is only activated, so opening it again adds no
            // second tab.
            if (!GetAllEditors().Contains(editor)) MainForm.OpenTab(editor);
            ActivateEditor(editor);
        }

        public void CloseTab(IDockableWindowViewModel windowViewModel)
        {
            MainForm.CloseTab((ITabbedEditor)windowViewModel);
        }

        public void ActivateEditor(ITabbedEditor editor)
        {
            MainForm.ActivateTab(editor);
        }

        /// <summary>The tab's closing behaviour asks to save a modified editor; false when it stays open.</summary>
        public bool TryCloseEditor(ITabbedEditor editor) => editor != null && MainForm.CloseTab(editor);

        /// <summary>
        /// This returns false when the form reports no active editor, because TryCloseEditor
        /// rejects null.
        /// </summary>
        public bool TryCloseActiveEditor() => TryCloseEditor(MainForm.GetActiveTabbedEditorControl());

        /// <summary>
        /// ToList copies the editors first, since closing tabs changes the form's list. All stops
        /// at the first editor that stays open and leaves the ones after it open.
        /// </summary>
        public bool TryCloseAllEditors() => GetAllEditors().ToList().All(TryCloseEditor);

        /// <summary>Closes without asking: the editor's changes are left to the caller.</summary>
        public void UnsafeCloseEditor(ITabbedEditor editor)
        {
            while (editor.Document.UndoManager.IsModified && editor.Document.UndoManager.CanUndo) editor.Document.UndoManager.Undo();
            // Before this line the loop undoes until the document is unmodified or its undo
            // history is empty; when the history runs out first, the document is still modified
            // when its tab closes.
            MainForm.CloseTab(editor);
        }

        /// <summary>Opens the tabs stored for the app when it was last closed, and activates the one that was active.</summary>
        public void LoadOpenEditors(IProject project)
        {
            // The units are indexed by GUID once, so each stored id becomes a dictionary lookup.
            var units = project.BuildUnitDictionary();
            // An id that is not a GUID, that names no unit, or whose unit is not a document gives
            // null and is skipped; a null active id fails TryParse in the same way.
            IDocument GetDocument(string id) => Guid.TryParse(id, out var guid) && units.TryGetValue(guid, out var unit) ? unit as IDocument : null;
            // The session is keyed by the project's file path and returns the open document ids,
            // plus the active one through the out parameter.
            var documentIds = modelerSettingsManager.Settings.GetSession(project.FilePath, out var activeDocumentId).ToList();
            foreach (var document in documentIds.Select(GetDocument).Where(d => d != null)) EditDocument(document);
            var activeDocument = GetDocument(activeDocumentId);
            // The active document is edited last so that its tab ends up active; if the loop
            // already opened it, this only activates it.
            if (activeDocument != null) EditDocument(activeDocument);
        }

        public void SaveOpenEditors(IProject project)
        {
            // The subclass decides how and where the open documents are stored.
            StoreOpenDocuments(project);
        }
    }
}

// DockControlManager.cs and AppStoreTab.cs name these namespaces in using lines and nothing else declares them; a namespace
// exists only with a type in it.
namespace Zenranix.Modeler.Utility.Web { internal static class Placeholder { } }
namespace Zenranix.Modeler.Core.ViewModel { internal static class Placeholder { } }
