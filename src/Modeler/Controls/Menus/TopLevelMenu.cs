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
		/// <summary>The Dev menu under its other name; declared before Dev, as ToString gives the last declared of equal values.</summary>
		[Caption("&Dev")] Development = Dev,
		[Caption("&Dev")] Dev = Window + 1,
		[Caption("&Help")] Help
	}
}
