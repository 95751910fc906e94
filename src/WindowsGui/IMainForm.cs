using System;
using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Runners;

namespace Zenranix.Modeler.WindowsGui
{
    /// <summary>
    /// The Windows program's main window, as App resolves it from the container.
    /// </summary>
    public interface IMainForm
    {
        event Action<ISelectedObjectProvider> ActiveControlChanged;
        Rectangle Bounds { get; }
        bool DistractionFreeMode { get; set; }
        PropertiesControl PropertiesControl { get; }
        ConsoleControl ConsoleControl { get; }
        List<ITabbedEditor> GetTabbedEditorControls();
        ITabbedEditor GetActiveTabbedEditorControl();
        void OpenTab(ITabbedEditor editorControl);
        bool CloseTab(ITabbedEditor editorControl);
        void ActivateTab(ITabbedEditor tabbedEditor);
        void UpdateTabTitles();
        void ActivateDock(ModelerDockControl dockControl);
        void ActivatePropertiesDock();
        void ActivateConsoleDock();
        void ActivateDebuggerDock();
    }
}
