using TD.SandDock;

namespace Zenranix.Modeler.WindowsGui
{
	/// <summary>A docked panel of the main form (Properties, App Explorer).</summary>
	public class ModelerDock : DockableWindow
	{
	}
}
