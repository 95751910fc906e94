using System.Collections.Generic;
using System.Linq;

namespace Zenranix.Modeler.Utility.Trees
{
	/// <summary>A node of a tree to show: its text, the object it stands for and its child nodes.</summary>
	public interface INode
	{
		string Text { get; }
		object Object { get; }
		IEnumerable<INode> Children { get; }
	}

	public class ObjectNode : INode
	{
		public ObjectNode(string text, object obj, IEnumerable<INode> children = null)
		{
			Text = text;
			Object = obj;
			Children = children?.ToList() ?? new List<INode>();
		}

		public string Text { get; }
		public object Object { get; }
		public IEnumerable<INode> Children { get; }
	}
}
