using Eto;
using Zenranix.Modeler.Controls.Tree.CustomTreeColumnPanel;

namespace Zenranix.Modeler.Controls.Tree.SelectableTreeColumnPanel
{
	public interface ISelectableTreeColumnPanelHandler : ICustomTreeColumnPanelHandler
	{
		bool Selected { get; set; }
	}

	/// <summary>
	/// A column of a tree row that shows any control, highlighted while its row is selected.
	/// </summary>
	[Handler(typeof(ISelectableTreeColumnPanelHandler))]
	public class SelectableTreeColumnPanel : CustomTreeColumnPanel.CustomTreeColumnPanel
	{
		new ISelectableTreeColumnPanelHandler Handler => (ISelectableTreeColumnPanelHandler)base.Handler;

		public bool Selected
		{
			get => Handler.Selected;
			set => Handler.Selected = value;
		}
	}
}
