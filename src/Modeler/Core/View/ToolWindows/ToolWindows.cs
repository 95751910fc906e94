using System.Collections.Generic;
using Eto.Forms;
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core.View.Menus;

namespace Zenranix.Modeler.Core.View.ToolWindows
{
	/// <summary>
	/// Registers a tool window: its id, its View menu item and its content.
	/// </summary>
	public interface IToolWindowProvider
	{
		string Id { get; }
		bool IsEnabled { get; }
		DynamicallyAddedMenuKind DynamicallyAddedMenu { get; }
		int MenuItemPosition { get; }
		string MenuItemTitle { get; }
		IEnumerable<IMenuItemViewModel> GetExtraMenuItems();
		ToolWindowContentViewModel ContentViewModel { get; }
		/// <summary>Readies the tool window before the main form makes its panels.</summary>
		void Init();
	}

	/// <summary>
	/// What a tool window shows.
	/// </summary>
	public abstract class ToolWindowContentViewModel
	{
		public abstract Control Content { get; }

		/// <summary>The Windows program's panel that shows this content.</summary>
		public Zenranix.Modeler.DockControls.ModelerDockControl LegacyModelerDockControl { get; set; }
	}

	public interface IToolWindowViewModel
	{
		string Id { get; }
		string Title { get; }
		ToolWindowContentViewModel ContentViewModel { get; }
		bool IsVisible { get; set; }
		/// <summary>Setting it shows the tool window and brings it to the front.</summary>
		bool IsActive { get; set; }
		bool IsSelected { get; set; }
		IMenuItemViewModel MenuItemViewModel { get; set; }
	}
}
