/*
 * Connects the legacy Windows Forms main form and the registered tool window providers to the
 * editor, tool window and dock interfaces. Tool window lookups go through the providers' content
 * view models and expect exactly one match by type or id. When a project closes, the IDs of the
 * open tabs and of the active tab are saved as the session. The debugger connection handler is
 * attached when a project opens and detached when it closes. Most other members forward to
 * MainForm or to the base class.
 */
using ActiproSoftware.Windows.Controls.Docking;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Main;
using System;
using System.Collections.Generic;
using System.Linq;
using Zenranix.Modeler.Microflows;
using Zenranix.Modeler.Microflows.Debugger;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.M2EEGui;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Web;
using Zenranix.Modeler.WebUI;
using Zenranix.Modeler.WindowsGui.TabbedWindows;

namespace Zenranix.Modeler.WindowsGui
{
    /// <summary>
    /// Mainwindow connections
    /// </summary>

    [ServiceAttribute(typeof(IDockControlManager))]
    [Service(typeof(ITabbedEditorManager)), Service(typeof(IToolWindowManager)), Service(typeof(IDocumentControlManager))]
    class DockControlManager : DockControlManagerBase, IDockControlManager, ITabbedEditorManager, IToolWindowManager
    {
        /// <summary>
        /// Each provider exposes a ContentViewModel. Lookups by type or id use Single, so they
        /// throw when there is no match or more than one.
        /// </summary>
        private readonly IEnumerable<IToolWindowProvider> toolWindowProviders;
        private readonly IDebuggerController debuggerController;

        public DockControlManager(IEnumerable<IToolWindowProvider> toolWindowProviders, IProjectManager projectManager,
            IModelerSettingsManager modelerSettingsManager, IDialogs dialogs, IDebuggerController debuggerController)
            : base(projectManager, modelerSettingsManager, dialogs)
        {
            this.toolWindowProviders = toolWindowProviders;
            this.debuggerController = debuggerController;
        }

        public void RegisterActiveControlChangedHandler(Action<ISelectedObjectProvider> activeControlChangedHandler)
        {
            // The handler is attached straight to MainForm's event and nothing here detaches it.
            MainForm.ActiveControlChanged += activeControlChangedHandler;
        }

        public TContentViewModel GetToolWindowContent<TContentViewModel>()
        {
            // Throws if no provider's view model is of the requested type, or if two are, for
            // example two BreakpointsViewModel instances.
            return toolWindowProviders.Select(p => p.ContentViewModel).OfType<TContentViewModel>().Single();
        }

        public void AddTabbedEditor(IDocument document)
        {
            // Always throws, so callers of this class must not route tabbed editors through it.
            throw new NotImplementedException("This method is only used in the new main window.");
        }

        public bool DistractionFreeMode
        {
            // The getter returns false while MainForm is null, but the setter dereferences
            // MainForm and so needs it to exist.
            get => MainForm?.DistractionFreeMode ?? false;
            set => MainForm.DistractionFreeMode = value;
        }

        protected override void StoreOpenDocuments(IProject? closedProject)
        {
            // Document IDs are stored as strings in the order the main form returns its tab
            // controls.
            var documents = MainForm.GetTabbedEditorControls().Select(tabbedControl => tabbedControl.Document.ID.ToString()).ToList();

            var activeEditor = MainForm.GetActiveTabbedEditorControl();
            // With no active editor an empty string is stored as the active document ID.
            string activeDocumentId = activeEditor?.Document.ID.ToString() ?? "";

            // A null closedProject passes a null file path to SetSession.
            modelerSettingsManager.Settings.SetSession(closedProject?.FilePath, documents, activeDocumentId);
        }

        /// <summary>
        /// Overrides the base step with no action.
        /// </summary>
        protected override void ClearFullScreenState()
        {
        }

        protected override void OnProjectOpened()
        {
            // Paired with the removal in OnProjectClosed; opening twice without a close in between
            // would attach the handler twice.
            debuggerController.IsConnectedChanged += OnIsConnectedChanged;
        }

        protected override void OnProjectClosed()
        {
            debuggerController.IsConnectedChanged -= OnIsConnectedChanged;
        }

        #region IToolWindowManager

        public TToolWindowContentViewModel GetToolWindowViewModel<TToolWindowContentViewModel>()
        {
            return GetToolWindowContent<TToolWindowContentViewModel>();
        }

        /// <summary>Activates the main form's panel that shows the tool window's content.</summary>
        public void ActivateToolWindow(string id)
        {
            // Single throws for an unknown or duplicated id before MainForm is touched.
            MainForm.ActivateDock(toolWindowProviders.Single(p => p.Id == id).ContentViewModel.LegacyModelerDockControl);
        }

        public void HideAllToolWindows()
        {
            // A null LegacyModelerDockControl gives a null parent, and OfType drops both nulls and
            // parents that are not SandDock DockControls.
            foreach (var dockControl in toolWindowProviders.Select(p => p.ContentViewModel.LegacyModelerDockControl?.Parent).OfType<TD.SandDock.DockControl>())
            {
                dockControl.Close();
            }
        }

        public void SelectPropertiesDock()
        {
            ActivatePropertiesDock();
        }

        public IMicroflowObject GetMicroflowObjectFromBreakpointID(Guid containerID)
        {
            return GetToolWindowContent<BreakpointsViewModel>().GetMicroflowObjectFromBreakpointID(containerID);
        }

        #endregion

        #region IDockControlManager

        /// <summary>
        /// Shows the properties dock and activates the properties panel.
        /// Used to start editing the first property (PresentationValue).
        /// Only works in the old windows modeler, in the new UI framework this does nothing.
        /// </summary>
        public void ActivatePropertiesDock()
        {
            // Unlike ActivateDebuggerDock, this does not null-check MainForm.
            MainForm.ActivatePropertiesDock();
        }

        public void ActivateDebuggerDock()
        {
            MainForm?.ActivateDebuggerDock();
        }

        event Action IDockControlManager.DebuggerConnectionChanged
        {
            // Explicit accessors pass interface subscriptions straight through to the base class
            // event.
            add => base.DebuggerConnectionChanged += value;
            remove => base.DebuggerConnectionChanged -= value;
        }

        void IDockControlManager.ActivateConsoleDock()
        {
            // This and the following explicit implementations are reachable only through
            // IDockControlManager and delegate to base or inherited members.
            base.ActivateConsoleDock();
        }

        void IDockControlManager.InitConsoleDock(IRuntimeControlContext runtimeControlContext, IRuntimeController localRunnerRuntimeController)
        {
            base.InitConsoleDock(runtimeControlContext, localRunnerRuntimeController);
        }

        void IDockControlManager.SendKeyToPropertiesControl(char keyChar)
        {
            SendKeyToPropertiesControl(keyChar);
        }

        void IDockControlManager.RefreshPropertiesControl()
        {
            RefreshPropertiesControl();
        }

        #endregion
    }
}
