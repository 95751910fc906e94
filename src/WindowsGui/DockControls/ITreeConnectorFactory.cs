/*
 * Factory that supplies a new TreeConnectorBase for each call.
 */
using Zenranix.Modeler.Core.View.ToolWindows;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
    public interface ITreeConnectorFactory
    {
        TreeConnectorBase Create();
    }
}
