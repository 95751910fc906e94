using System.Windows.Media;
using Zenranix.Modeler.Controls.Tree.SelectableTreeColumnPanel;

namespace Zenranix.Modeler.Controls.Windows.Tree
{
	/// <summary>
	/// The WPF SelectableTreeColumnPanel: the column panel with the program's light blue selection
	/// colour behind it while selected.
	/// </summary>
	public class SelectableTreeColumnPanelHandler : CustomTreeColumnPanelHandler, ISelectableTreeColumnPanelHandler
	{
		readonly Brush selectedBrush = new SolidColorBrush(Color.FromRgb(229, 241, 251));

		public bool Selected
		{
			get => Control.Background == selectedBrush;
			set => Control.Background = value ? selectedBrush : null;
		}
	}
}
