/*
 * Builds a TreeConnector from the project manager, drag-drop helper, document manager and tabbed
 * editor manager passed in.
 */
using Zenranix.Modeler.Controls.Tree;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsGui.DockControls;

namespace Zenranix.Modeler.MainWindow
{
    [Service]
    class TreeConnectorFactory : ITreeConnectorFactory
    {
        private readonly IProjectManager projectManager;
        private readonly IDragDropHelper dragDropHelper;
        private readonly IDocumentManager documentManager;
        private readonly ITabbedEditorManager tabbedEditorManager;

        public TreeConnectorFactory(IModelerSettingsManager modelerSettingsManager, IProjectManager projectManager, IDragDropHelper dragDropHelper, IDocumentManager documentManager, ITabbedEditorManager tabbedEditorManager)
        {
            this.projectManager = projectManager;
            this.dragDropHelper = dragDropHelper;
            this.documentManager = documentManager;
            this.tabbedEditorManager = tabbedEditorManager;
        }

        /// <summary>
        /// Callers see only TreeConnectorBase. Each call returns a separate connector that shares
        /// the same four services.
        /// </summary>
        public TreeConnectorBase Create()
        {
            return new TreeConnector(projectManager, dragDropHelper, documentManager, tabbedEditorManager);
        }
    }
}
