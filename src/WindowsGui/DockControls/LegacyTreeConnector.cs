/*
 * Hosts a Windows Forms tree inside an Eto control, so the connector tool window can list items
 * for the active editor. Activating a node offers the node's object to the editor's single
 * selected element, as if it had been dropped there. Update rebuilds the tree and expands the
 * active document's module.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Controls.Tree;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;
using WpfHelpers = Eto.Forms.WpfHelpers;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
	public class LegacyTreeConnector : TreeConnectorBase
	{
		private readonly Tree tree;

		public LegacyTreeConnector(IProjectManager projectManager)
		{
			tree = new Tree
			{
				Dock = DockStyle.Fill,
				RootIsSorted = false,
			};
			tree.NodeActivated += OnTreeNodeActivated;
			// Empties the tree on project close, so nodes from the closed project are not left on
			// show.
			projectManager.ProjectClosed += (p, b) => tree?.Clear();
			Content = new System.Windows.Forms.Integration.WindowsFormsHost { Child = tree }.ToEto();
		}

		private static void OnTreeNodeActivated(Node node)
		{
			var connectorNodeData = node.Object;
			var activeTabbedEditor = ModelerGui.Instance.MainForm.GetActiveTabbedEditorControl();
			if (activeTabbedEditor == null)
			{
				return;
			}

			if (!activeTabbedEditor.CanActivateConnectorNodes())
			{
				return;
			}

			// Only a single selected element that implements IDragDropTarget can take the node;
			// any other selection ends here.
			var selectionHandler = activeTabbedEditor.Selection.GetSingle() as IDragDropTarget;
			if (selectionHandler == null)
			{
				return;
			}

			// Drop is called only when Accepts reports success, and it gets an empty point because
			// there is no mouse position.
			if (selectionHandler.Accepts(connectorNodeData).Successful)
			{
				selectionHandler.Drop(connectorNodeData, System.Drawing.Point.Empty);
			}
		}

		public override void Update(IEnumerable<INode> nodes)
		{
			tree.BuildTree(nodes);
			var documentObject = (IDocumentObject)ModelerGui.Instance.GetActiveDocument();
			// With no active document, or no module for it, the rebuilt tree is left unexpanded.
			var currentModule = documentObject?.GetModule();
			if (currentModule != null)
			{
				tree.ExpandNodeOf(currentModule);
			}
		}
	}
}
