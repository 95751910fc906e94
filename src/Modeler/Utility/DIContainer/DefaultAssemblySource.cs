using System.Reflection;
using Zenranix.Modeler.Utility.Gui.DIContainer;

namespace Zenranix.Modeler.Utility.DIContainer
{
	/// <summary>
	/// The types of the program that started the process and of the Zenranix assemblies it references.
	/// </summary>
	public class DefaultAssemblySource : GuiAssemblySource
	{
		protected override Assembly GetEntryAssembly() => Assembly.GetEntryAssembly();
	}
}
