/*
 * Builds the tree connector control. Create checks the EnableNewConnector setting and returns
 * either the new connector or the legacy one. The legacy connector wraps a Windows Forms tree in a
 * WindowsFormsHost and converts it to an Eto control. Activating a node drops its object onto the
 * active editor's selected target, and the tree is cleared whenever a project closes.
 */
using Zenranix.Modeler.Controls.Tree;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;
using System.Collections.Generic;
using Eto.Forms;
using System.Windows;
using System.Xaml;
using System.Windows.Forms.Integration;
using Zenranix.Modeler.Utility.Trees;
using Zenranix.Modeler.Common;
using System.Windows.Forms;
using Zenranix.Modeler.Core.View;

namespace Zenranix.Modeler.WindowsGui.DockControls.Connector
{
    internal interface ITreeConnectorFactory
    {
        TreeConnectorBase Create();
    }

    [Service]
    class TreeConnectorFactory : ITreeConnectorFactory
    {
        private readonly IModelerSettingsManager modelerSettingsManager;
        private readonly IProjectManager projectManager;
        private readonly IDragDropHelper dragDropHelper;
        private readonly IDocumentManager documentManager;
        private readonly IDocumentControlManager documentControlManager;

        public TreeConnectorFactory(IModelerSettingsManager modelerSettingsManager, IProjectManager projectManager, IDragDropHelper dragDropHelper, IDocumentManager documentManager, IDocumentControlManager documentControlManager)
        {
            this.modelerSettingsManager = modelerSettingsManager;
            this.projectManager = projectManager;
            this.dragDropHelper = dragDropHelper;
            this.documentManager = documentManager;
            this.documentControlManager = documentControlManager;
        }

        /// <summary>
        /// The setting is read each time Create runs, so changing it affects only connectors
        /// created afterwards. TreeConnectorContentProvider calls this just once, through its Lazy.
        /// </summary>
        public TreeConnectorBase Create()
        {
            if (modelerSettingsManager.Settings.EnableNewConnector)
            {
                return new TreeConnector(projectManager, dragDropHelper, documentManager, documentControlManager);
            }
            else
            {
                return new LegacyTreeConnector(projectManager);
            }

        }
    }

    public class LegacyTreeConnector : TreeConnectorBase
    {
        private readonly Tree tree;

        public LegacyTreeConnector(IProjectManager projectManager)
        {
            tree = new Tree
            {
                Dock = DockStyle.Fill,
                RootIsSorted = false
            };
            tree.NodeActivated += OnTreeNodeActivated;
            // This subscription links the tree's clearing to every project close for as long as
            // this connector exists.
            projectManager.ProjectClosed += OnProjectClosed;
            base.Content = new System.Windows.Forms.Integration.WindowsFormsHost()
            {
                Child = tree
            }.ToEto();
        }

        /// <summary>
        /// Does nothing unless there is an active tabbed editor that allows connector node
        /// activation and whose selection, taken through GetSingle, is an IDragDropTarget that
        /// accepts the node's object. In that case the object is dropped at Point.Empty.
        /// </summary>
        private static void OnTreeNodeActivated(Node node)
        {
            var obj = node.Object;
            var editor = ModelerGui.Instance.MainForm.GetActiveTabbedEditorControl();
            if (editor == null)
            {
                return;
            }
            if (editor.CanActivateConnectorNodes())
            {
                if (!(editor.Selection.GetSingle() is IDragDropTarget item))
                {
                    return;
                }
                if (item.Accepts(obj).Successful)
                {
                    item.Drop(obj, System.Drawing.Point.Empty);
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from nodes. It then expands the node for the active document's
        /// module, but only when there is an active document that has a module.
        /// </summary>
        public override void Update(IEnumerable<INode> nodes)
        {
            this.tree.BuildTree(nodes);
            var module = ModelerGui.Instance.GetActiveDocument()?.GetModule();
            if (module != null) tree.ExpandNodeOf(module);
        }

        private void OnProjectClosed(IProject p, bool b)
        {
            this.tree?.Clear();
        }
    }

}
