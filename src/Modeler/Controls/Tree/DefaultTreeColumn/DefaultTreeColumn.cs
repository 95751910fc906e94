using Eto;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.Tree.DefaultTreeColumn
{
	public interface IDefaultTreeColumnHandler : Control.IHandler
	{
		string Text { get; set; }
	}

	/// <summary>
	/// A column of a tree row that shows a text on one line, cut off where the column ends.
	/// </summary>
	[Handler(typeof(IDefaultTreeColumnHandler))]
	public class DefaultTreeColumn : Control
	{
		new IDefaultTreeColumnHandler Handler => (IDefaultTreeColumnHandler)base.Handler;

		public string Text
		{
			get => Handler.Text;
			set => Handler.Text = value;
		}
	}
}
