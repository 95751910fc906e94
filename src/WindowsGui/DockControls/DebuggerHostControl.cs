/*
 * Dock host for the debugger tool window that ties debugging to the dock's lifetime. Closing the
 * project stops debugging. The dock also refuses to close while any microflow is paused and tells
 * the user why through the dialogs service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.Integration;
using System.Xaml;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Microflows.Debugger;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Core.View.ToolWindows;
using System.ComponentModel;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
    public class DebuggerHostControl : ModelerDockHostControl
    {
        private readonly IDebuggerUI debuggerUI;
        private readonly IDialogs dialogs;

        public DebuggerHostControl(IEnumerable<IToolWindowProvider> toolWindowProviders, IDebuggerUI debuggerUI, IDialogs dialogs) : base(toolWindowProviders)
        {
            this.debuggerUI = debuggerUI;
            this.dialogs = dialogs;
        }

        protected override string ProviderId => "Debugger";

        protected override void ProjectClosed(IProject project)
        {
            // The base handling runs first, and debugging is stopped only after it.
            base.ProjectClosed(project);
            debuggerUI.StopDebugging();
        }

        protected override void DockClosing(CancelEventArgs eventArgs)
        {
            base.DockClosing(eventArgs);
            // If any microflow is paused, Cancel is set to true no matter what the base call
            // decided. Otherwise the base call's decision on Cancel is left as it was.
            var pausedMicroflows = debuggerUI.PausedMicroflows.ToList();
            if (pausedMicroflows.Any())
            {
                dialogs.Info("The debugger dock cannot be closed, because there are still paused microflows.");
                eventArgs.Cancel = true;
                return;
            }
        }
    }
}
