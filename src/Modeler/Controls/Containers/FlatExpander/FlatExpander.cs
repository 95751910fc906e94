using Eto;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.Containers.FlatExpander
{
	public interface IFlatExpanderHandler : Control.IHandler
	{
		string Header { get; set; }
		Control Content { get; set; }
		bool Expanded { get; set; }
	}

	/// <summary>
	/// A header without a border that shows or hides its content when clicked.
	/// </summary>
	[Handler(typeof(IFlatExpanderHandler))]
	public class FlatExpander : Control
	{
		new IFlatExpanderHandler Handler => (IFlatExpanderHandler)base.Handler;

		public string Header
		{
			get => Handler.Header;
			set => Handler.Header = value;
		}

		public Control Content
		{
			get => Handler.Content;
			set => Handler.Content = value;
		}

		public bool Expanded
		{
			get => Handler.Expanded;
			set => Handler.Expanded = value;
		}
	}
}
