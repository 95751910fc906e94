using System.Windows.Forms;

namespace Zenranix.Modeler.Plugins.Gui
{
	/// <summary>
	/// A plug-in of the program with a user interface; the plug-in manager initialises it once the core exists.
	/// </summary>
	public abstract class GuiPluginBase : IPlugin
	{
		public abstract void Init();

		/// <summary>Lets the plug-in add its items to the Windows program's main menu strip, once the menu bar is built.</summary>
		public virtual void InitUI(MenuStrip menuStrip)
		{
		}
	}
}
