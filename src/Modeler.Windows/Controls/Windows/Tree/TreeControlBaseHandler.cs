/*
 * Backs TreeControlBase on WPF with a TreeView. Setting DataStore clears the tree and builds a
 * node for each item, recursing into children. Each node's Tag holds its item, so the WPF
 * selection can be mapped back to an item.
 */
using System;
using Eto.Forms;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.Tree.TreeControlBase;
using WpfTreeView = System.Windows.Controls.TreeView;
using WpfTreeViewItem = System.Windows.Controls.TreeViewItem;

namespace Zenranix.Modeler.Controls.Windows.Tree
{
	/// <summary>
	/// The WPF TreeControlBase: a tree view with a node per item, whose Tag is the item.
	/// </summary>
	public class TreeControlBaseHandler : WpfControlHandler<WpfTreeView, TreeControlBase, TreeControlBase.ICallback>, ITreeControlBaseHandler
	{
		TreeGridItemCollection dataStore;

		public TreeControlBaseHandler()
		{
			Control = new WpfTreeView();
			Control.SelectedItemChanged += (s, e) => Callback.OnSelectionChanged(Widget, EventArgs.Empty);
		}

		public TreeGridItemCollection DataStore
		{
			get => dataStore;
			set
			{
				dataStore = value;
				Control.Items.Clear();
				if (value == null)
					return;
				foreach (var item in value)
					Control.Items.Add(CreateNode(item));
			}
		}

		/// <summary>
		/// Returns null when nothing is selected or the selected object is not a node built here.
		/// </summary>
		public ITreeGridItem SelectedItem => (Control.SelectedItem as WpfTreeViewItem)?.Tag as ITreeGridItem;

		static WpfTreeViewItem CreateNode(ITreeGridItem item)
		{
			// A TreeGridItem that has values shows its first value, and any other item shows
			// itself. The Expanded state is copied when the node is built.
			var node = new WpfTreeViewItem
			{
				Header = item is TreeGridItem gridItem && gridItem.Values?.Length > 0 ? gridItem.Values[0] : item,
				Tag = item,
				IsExpanded = item.Expanded
			};
			// Items that are also stores get their children added depth first, in index order.
			if (item is ITreeGridStore<ITreeGridItem> children)
				for (var i = 0; i < children.Count; i++)
					node.Items.Add(CreateNode(children[i]));
			return node;
		}
	}
}
