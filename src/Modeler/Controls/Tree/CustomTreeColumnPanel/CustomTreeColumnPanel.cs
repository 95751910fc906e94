using Eto;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.Tree.CustomTreeColumnPanel
{
	public interface ICustomTreeColumnPanelHandler : Control.IHandler
	{
		Control Content { get; set; }
	}

	/// <summary>
	/// A column of a tree row that shows any control.
	/// </summary>
	[Handler(typeof(ICustomTreeColumnPanelHandler))]
	public class CustomTreeColumnPanel : Control
	{
		new ICustomTreeColumnPanelHandler Handler => (ICustomTreeColumnPanelHandler)base.Handler;

		public Control Content
		{
			get => Handler.Content;
			set => Handler.Content = value;
		}
	}
}
