namespace Zenranix.Modeler.Plugins.Gui
{
	/// <summary>
	/// A plug-in of the program with a user interface; the plug-in manager initialises it once the core exists.
	/// </summary>
	public abstract class GuiPluginBase : IPlugin
	{
		public abstract void Init();
	}
}
