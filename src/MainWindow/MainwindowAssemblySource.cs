/*
 * Reports the assembly holding this code as the entry assembly for GuiAssemblySource, whose
 * AllAssemblyTypes Program scans at start-up.
 */
using Zenranix.Modeler.Utility.Gui.DIContainer;
using System.Reflection;

namespace Zenranix.Modeler.MainWindow
{
    public class MainWindowAssemblySource : GuiAssemblySource
    {
        protected override Assembly GetEntryAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }
    }
}
