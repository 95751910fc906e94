using Eto.Forms;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.Containers.WrapPanel;
using EtoControl = Eto.Forms.Control;
using WpfWrapPanel = System.Windows.Controls.WrapPanel;

namespace Zenranix.Modeler.Controls.Windows.Containers
{
	/// <summary>
	/// The WPF WrapPanel: a WPF wrap panel holding the WPF elements of the widget's controls.
	/// </summary>
	public class WrapPanelHandler : WpfControlHandler<WpfWrapPanel, WrapPanel, EtoControl.ICallback>, IWrapPanelHandler
	{
		public WrapPanelHandler()
		{
			Control = new WpfWrapPanel();
		}

		public void Add(EtoControl control) => Control.Children.Add(control.ToNative(true));
	}
}
