/*
 * Supplies the tree connector control for TreeConnectorData. One control is created through the
 * factory on first use and then refreshed with each call's nodes.
 */
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Utility;
using Eto.Forms;
using System;

namespace Zenranix.Modeler.WindowsGui.DockControls.Connector
{
    [Service]
	internal class TreeConnectorContentProvider : BaseConnectorContentProvider<TreeConnectorData>
	{
        private readonly Lazy<TreeConnectorBase> content;

        public TreeConnectorContentProvider(ITreeConnectorFactory treeConnectorFactory)
		{
            content = new Lazy<TreeConnectorBase>(treeConnectorFactory.Create);
		}

		protected override Control GetContent(TreeConnectorData data)
		{
            // Every call reuses that single instance, so each call replaces the nodes it shows.
            content.Value.Update(data.Nodes);
            return content.Value;
        }
	}
}
