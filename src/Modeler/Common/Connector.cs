using System.Collections.Generic;
using System.Drawing;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Common
{
	/// <summary>What the Connector tool window shows as a tree: the objects an editor's elements take.</summary>
	public class TreeConnectorData
	{
		public TreeConnectorData(IEnumerable<INode> nodes)
		{
			Nodes = nodes;
		}

		public IEnumerable<INode> Nodes { get; }
	}

	/// <summary>An editor that offers the Connector tool window the objects its selected elements take.</summary>
	public interface IConnectorDataProvider
	{
		/// <summary>The data the Connector shows for the editor (such as a <see cref="TreeConnectorData"/>), or null.</summary>
		object ConnectorData { get; }
	}

	/// <summary>An element that takes objects dropped on it (or activated in the Connector while it is selected).</summary>
	public interface IDragDropTarget
	{
		Result Accepts(object data);
		void Drop(object data, Point location);
	}

	public static class ConnectorExtensions
	{
		/// <summary>Whether the editor now takes the objects of the Connector's nodes.</summary>
		public static bool CanActivateConnectorNodes(this ITabbedEditor editor) => editor is IConnectorDataProvider && editor.IsInNeutralMode;
	}
}
