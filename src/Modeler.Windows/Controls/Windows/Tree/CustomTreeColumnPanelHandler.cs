using System.Windows.Controls;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.Tree.CustomTreeColumnPanel;
using EtoControl = Eto.Forms.Control;
using WpfHelpers = Eto.Forms.WpfHelpers;

namespace Zenranix.Modeler.Controls.Windows.Tree
{
	/// <summary>
	/// The WPF CustomTreeColumnPanel: a border around the WPF element of the widget's Content.
	/// </summary>
	public class CustomTreeColumnPanelHandler : WpfControlHandler<Border, CustomTreeColumnPanel, EtoControl.ICallback>, ICustomTreeColumnPanelHandler
	{
		EtoControl content;

		public CustomTreeColumnPanelHandler()
		{
			Control = new Border();
		}

		public EtoControl Content
		{
			get => content;
			set
			{
				content = value;
				Control.Child = WpfHelpers.ToNative(value, true);
			}
		}
	}
}
