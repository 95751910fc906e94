/*
 * Factories that build dock host controls from the dependencies their constructors receive,
 * returning a new control on each Create. The debugger factory passes its three dependencies on
 * unchanged. The toolbox factory chooses between the host-based toolbox and the obsolete
 * ToolboxControl based on the EnableNewToolbox setting, then applies the same layout to either.
 * The connector factory always builds a ConnectorHostControl with a fixed layout.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.DockControls;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Microflows.Debugger;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Core.View.ToolWindows;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
    /// <summary>
    /// To ease refactoring we are only doing this for debugger for now.
    /// This should live within Zenranix.Modeler.Microflows project, but it can't 
    /// as that project doens't reference either WinForms nor Eto etc.
    /// </summary>
    public interface IDebuggerHostControlFactory
    {
        DebuggerHostControl Create();
    }

    [Service]
    public class DebuggerHostControlFactory : IDebuggerHostControlFactory
    {
        private readonly IEnumerable<IToolWindowProvider> toolWindowProviders;
        private readonly IDebuggerUI debuggerUI;
        private readonly IDialogs dialogs;

        public DebuggerHostControlFactory(IEnumerable<IToolWindowProvider> toolWindowProviders, IDebuggerUI debuggerUI, IDialogs dialogs)
        {
            this.toolWindowProviders = toolWindowProviders;
            this.debuggerUI = debuggerUI;
            this.dialogs = dialogs;
        }

        /// <summary>
        /// The stored provider sequence is handed to the control as is, without being enumerated
        /// here.
        /// </summary>
        public DebuggerHostControl Create()
        {
            return new DebuggerHostControl(toolWindowProviders, debuggerUI, dialogs);
        }
    }

    public interface IToolboxHostControlFactory
    {
        ModelerDockControl Create();
    }

    [Service]
    public class ToolboxHostControlFactory : IToolboxHostControlFactory
    {
        private readonly IEnumerable<IToolWindowProvider> toolWindowProviders;
        private readonly IModelerSettingsManager modelerSettingsManager;

        public ToolboxHostControlFactory(IEnumerable<IToolWindowProvider> toolWindowProviders, IModelerSettingsManager modelerSettingsManager)
        {
            this.toolWindowProviders = toolWindowProviders;
            this.modelerSettingsManager = modelerSettingsManager;
        }

        /// <summary>
        /// The setting is read on every call. Both kinds of control are typed as
        /// ModelerDockControl, so one block of property assignments covers both, and those
        /// assignments override whatever either constructor set.
        /// </summary>
        public ModelerDockControl Create()
        {
            ModelerDockControl toolboxControl;
            if (modelerSettingsManager.Settings.EnableNewToolbox)
            {
                toolboxControl = new ToolboxHostControl(toolWindowProviders);
            }
            else
            {
#pragma warning disable CS0612 // Type or member is obsolete
                toolboxControl = new ToolboxControl();
#pragma warning restore CS0612 // Type or member is obsolete
            }
            toolboxControl.Dock = DockStyle.Fill;
            toolboxControl.Location = new Point(0, 0);
            toolboxControl.Margin = new Padding(4);
            toolboxControl.Name = "toolboxControl";
            // Because Dock is Fill, the control is resized to its container once it is docked, so
            // the 181 by 548 size only matters before layout.
            toolboxControl.Size = new Size(181, 548);
            toolboxControl.TabIndex = 0;
            return toolboxControl;
        }
    }

    public interface IConnectorHostControlFactory
    {
        ModelerDockControl Create();
    }

    [Service]
    public class ConnectorHostControlFactory : IConnectorHostControlFactory
    {
        private readonly IEnumerable<IToolWindowProvider> toolWindowProviders;

        public ConnectorHostControlFactory(IEnumerable<IToolWindowProvider> toolWindowProviders)
        {
            this.toolWindowProviders = toolWindowProviders;
        }

        public ModelerDockControl Create()
        {
            // Uses the same layout pattern as the toolbox, except the name is "connectorControl"
            // and the width is 271.
            return new ConnectorHostControl(toolWindowProviders)
            {
                Dock = DockStyle.Fill,
                Location = new Point(0, 0),
                Margin = new Padding(4),
                Name = "connectorControl",
                Size = new Size(271, 548),
                TabIndex = 0
            };
        }
    }
}
