using Zenranix.Common;

namespace Zenranix.Modeler.Controls.Menus
{
	/// <summary>
	/// The menus of the menu bar, in their order.
	/// </summary>
	public enum TopLevelMenu
	{
		[Caption("&File")] File,
		[Caption("&Edit")] Edit,
		[Caption("&View")] View,
		[Caption("&App")] ProjectMenu,
		[Caption("&Run")] Run,
		[Caption("&Language")] Language,
		[Caption("&Navigate")] Navigate,
		[Caption("&Project")] Project,
		[Caption("&Window")] Window,
		[Caption("&Dev")] Dev,
		[Caption("&Help")] Help
	}
}
