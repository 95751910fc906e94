using System.Windows;
using System.Windows.Controls;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.Tree.DefaultTreeColumn;
using EtoControl = Eto.Forms.Control;

namespace Zenranix.Modeler.Controls.Windows.Tree
{
	/// <summary>
	/// The WPF DefaultTreeColumn: a one-line text block ending in an ellipsis where it is cut off.
	/// </summary>
	public class DefaultTreeColumnHandler : WpfControlHandler<TextBlock, DefaultTreeColumn, EtoControl.ICallback>, IDefaultTreeColumnHandler
	{
		public DefaultTreeColumnHandler()
		{
			Control = new TextBlock { TextWrapping = TextWrapping.NoWrap, TextTrimming = TextTrimming.CharacterEllipsis, Margin = new Thickness(4, 0, 4, 0) };
		}

		public string Text
		{
			get => Control.Text;
			set => Control.Text = value;
		}
	}
}
