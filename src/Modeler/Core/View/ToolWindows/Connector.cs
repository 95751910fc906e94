using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Trees;

namespace Zenranix.Modeler.Core.View.ToolWindows
{
	/// <summary>Makes what the Connector shows for the data of the active editor.</summary>
	public interface IConnectorContentProvider
	{
		/// <summary>The content for the data, or null when the data is not of this provider's kind.</summary>
		Control GetContent(object data);
	}

	public abstract class BaseConnectorContentProvider<T> : IConnectorContentProvider where T : class
	{
		Control IConnectorContentProvider.GetContent(object data) => data is T typed ? GetContent(typed) : null;

		protected abstract Control GetContent(T data);
	}

	/// <summary>The Connector's tree of the objects the active editor takes.</summary>
	public abstract class TreeConnectorBase : Panel
	{
		public abstract void Update(IEnumerable<INode> nodes);
	}

	/// <summary>
	/// The tree connector as an Eto tree. Activating a node offers its object to the active editor's selected element;
	/// the tree opens at the module of the active document and is emptied when the app closes.
	/// </summary>
	public class TreeConnector : TreeConnectorBase
	{
		readonly TreeGridView tree = new TreeGridView { ShowHeader = false, ID = "Connector" };
		readonly IDocumentManager documentManager;

		public TreeConnector(IProjectManager projectManager, IDragDropHelper dragDropHelper, IDocumentManager documentManager, IDocumentControlManager documentControlManager)
		{
			this.documentManager = documentManager;
			tree.Columns.Add(new GridColumn { DataCell = new TextBoxCell(0) });
			tree.Activated += (s, e) => dragDropHelper.Drop(documentControlManager.ActiveEditor, ((TreeGridItem)e.Item).Tag);
			projectManager.ProjectClosed += (p, closing) => Application.Instance.AsyncInvoke(() => tree.DataStore = null);
			Content = tree;
		}

		public override void Update(IEnumerable<INode> nodes)
		{
			var module = documentManager.GetActiveDocument()?.Module;
			tree.DataStore = new TreeGridItemCollection(nodes.Select(n => CreateItem(n, module)));
		}

		static TreeGridItem CreateItem(INode node, object expanded)
		{
			var item = new TreeGridItem(node.Text) { Tag = node.Object, Expanded = node.Object == expanded && expanded != null };
			item.Children.AddRange(node.Children.Select(c => CreateItem(c, expanded)));
			return item;
		}
	}

	/// <summary>The Connector tool window: what the active editor's selected elements take, by the content provider of its data.</summary>
	public class ConnectorViewModel : ToolWindowContentViewModel
	{
		readonly ToolWindowControl content = new ToolWindowControl();

		public ConnectorViewModel(ITabbedEditorManager tabbedEditorManager, IProjectManager projectManager, IEnumerable<IConnectorContentProvider> contentProviders, IGuiThreadExecutor guiThreadExecutor)
		{
			Action update = () =>
			{
				var data = (tabbedEditorManager.ActiveEditor as IConnectorDataProvider)?.ConnectorData;
				content.Content = data == null ? null : contentProviders.Select(p => p.GetContent(data)).FirstOrDefault(c => c != null);
			};
			tabbedEditorManager.ActiveEditorChanged += editor => update();
			projectManager.ProjectStructureChanged += () => guiThreadExecutor.ExecuteAsync(update);
			update();
		}

		public override Control Content => content;
	}

	[Service]
	class ConnectorToolWindowProvider : ToolWindowProvider
	{
		public ConnectorToolWindowProvider(Lazy<ITabbedEditorManager> tabbedEditorManager, IProjectManager projectManager, Lazy<IEnumerable<IConnectorContentProvider>> contentProviders,
			IGuiThreadExecutor guiThreadExecutor)
			: base("Connector", 5, "Co&nnector", () => new ConnectorViewModel(tabbedEditorManager.Value, projectManager, contentProviders.Value, guiThreadExecutor))
		{
		}
	}
}
