/*
 * Dock host for the toolbox tool window, built by ToolboxHostControlFactory when EnableNewToolbox
 * is on. It passes the providers to the base class and reports the provider id "Toolbox".
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Xaml;
using Eto.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
    public class ToolboxHostControl : ModelerDockHostControl
    {
        public ToolboxHostControl(IEnumerable<IToolWindowProvider> toolWindowProviders) : base(toolWindowProviders)
        {
        }

        protected override string ProviderId => "Toolbox";
    }
}
