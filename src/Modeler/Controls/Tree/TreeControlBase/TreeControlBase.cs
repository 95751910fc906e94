using System;
using Eto;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.Tree.TreeControlBase
{
	public interface ITreeControlBaseHandler : Control.IHandler
	{
		TreeGridItemCollection DataStore { get; set; }
		ITreeGridItem SelectedItem { get; }
	}

	/// <summary>
	/// A tree of items: each node shows the first of its item's Values (or the item itself) as text,
	/// with the item's children below it. Choosing a node raises SelectionChanged.
	/// </summary>
	[Handler(typeof(ITreeControlBaseHandler))]
	public class TreeControlBase : Control
	{
		static readonly object callback = new Callback();

		new ITreeControlBaseHandler Handler => (ITreeControlBaseHandler)base.Handler;

		/// <summary>The top-level items; setting it builds the tree again.</summary>
		public TreeGridItemCollection DataStore
		{
			get => Handler.DataStore;
			set => Handler.DataStore = value;
		}

		public ITreeGridItem SelectedItem => Handler.SelectedItem;

		public event EventHandler<EventArgs> SelectionChanged;

		protected virtual void OnSelectionChanged(EventArgs e) => SelectionChanged?.Invoke(this, e);

		protected override object GetCallback() => callback;

		public new interface ICallback : Control.ICallback
		{
			void OnSelectionChanged(TreeControlBase widget, EventArgs e);
		}

		protected new class Callback : Control.Callback, ICallback
		{
			public void OnSelectionChanged(TreeControlBase widget, EventArgs e) => widget.OnSelectionChanged(e);
		}
	}
}
