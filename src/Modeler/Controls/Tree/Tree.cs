using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Controls.Tree
{
	/// <summary>
	/// A WinForms tree of nodes; double-clicking a node, or pressing Enter on it, activates it.
	/// </summary>
	public class Tree : TreeView
	{
		public Tree()
		{
			NodeMouseDoubleClick += (s, e) => Activate(e.Node);
			KeyDown += (s, e) =>
			{
				if (e.KeyCode == Keys.Enter) Activate(SelectedNode);
			};
		}

		/// <summary>Whether the top nodes are shown in the order of their texts rather than as given.</summary>
		public bool RootIsSorted { get; set; }

		public event Action<Node> NodeActivated;

		public void BuildTree(IEnumerable<INode> nodes)
		{
			BeginUpdate();
			Nodes.Clear();
			Nodes.AddRange((RootIsSorted ? nodes.OrderBy(n => n.Text) : nodes).Select(n => (TreeNode)new Node(n)).ToArray());
			EndUpdate();
		}

		/// <summary>Expands the node of the object, if the tree shows it.</summary>
		public void ExpandNodeOf(object obj) => AllNodes(Nodes).FirstOrDefault(n => n.Object == obj)?.Expand();

		public void Clear() => Nodes.Clear();

		void Activate(TreeNode node)
		{
			if (node is Node activated) NodeActivated?.Invoke(activated);
		}

		static IEnumerable<Node> AllNodes(TreeNodeCollection nodes) => nodes.OfType<Node>().SelectMany(n => new[] { n }.Concat(AllNodes(n.Nodes)));
	}

	/// <summary>A node of a <see cref="Tree"/>: the object it stands for.</summary>
	public class Node : TreeNode
	{
		public Node(INode node) : base(node.Text, node.Children.Select(c => (TreeNode)new Node(c)).ToArray())
		{
			Object = node.Object;
		}

		public object Object { get; }
	}
}
