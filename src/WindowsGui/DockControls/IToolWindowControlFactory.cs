/*
 * Creates dock controls from a tool window id. A generic overload builds a given control type,
 * with a flag for an Eto-based control.
 */
using Zenranix.Modeler.DockControls;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
    interface IToolWindowControlFactory
    {
        ModelerDockControl Create(string toolWindowId);

        ModelerDockControl Create<TWinFormsControl>(bool createEtoControl, string toolWindowId)
            where TWinFormsControl : ModelerDockControl, new();
    }
}
