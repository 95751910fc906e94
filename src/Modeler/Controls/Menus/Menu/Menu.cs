using Eto;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.Menus.Menu
{
	public interface IMenuHandler : Control.IHandler
	{
		void Add(Control item);
	}

	/// <summary>
	/// A menu shown in place (not as a pop-up): its items (ToggleMenuItem and other controls) one
	/// below the other.
	/// </summary>
	[Handler(typeof(IMenuHandler))]
	public class Menu : Control
	{
		new IMenuHandler Handler => (IMenuHandler)base.Handler;

		public void Add(Control item) => Handler.Add(item);
	}
}
