using Eto;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.Containers.WrapPanel
{
	public interface IWrapPanelHandler : Control.IHandler
	{
		void Add(Control control);
	}

	/// <summary>
	/// Lays its controls out in a row that wraps to the next line where the width ends.
	/// </summary>
	[Handler(typeof(IWrapPanelHandler))]
	public class WrapPanel : Control
	{
		new IWrapPanelHandler Handler => (IWrapPanelHandler)base.Handler;

		public void Add(Control control) => Handler.Add(control);
	}
}
