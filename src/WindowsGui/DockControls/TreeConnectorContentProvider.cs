/*
 * Supplies the tree connector control for connector tool window data. It creates a single
 * connector through the factory on first use, then reuses it and refreshes it with the data's
 * nodes on every call.
 */
using System;
using System.Windows;
using Eto.Forms;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
	[Service]
	internal class TreeConnectorContentProvider : BaseConnectorContentProvider<Common.TreeConnectorData>
	{
		private readonly Lazy<TreeConnectorBase> content;

		public TreeConnectorContentProvider(ITreeConnectorFactory treeConnectorFactory)
		{
			content = new Lazy<TreeConnectorBase>(treeConnectorFactory.Create);
		}

		protected override Control GetContent(Common.TreeConnectorData data)
		{
			content.Value.Update(data.Nodes);
			return content.Value;
		}
	}
}
