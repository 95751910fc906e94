/*
 * Dock host for the connector tool window. It passes the tool window providers to
 * ModelerDockHostControl and identifies itself with the provider id "Connector", adding no other
 * behavior.
 */
using System.Collections.Generic;
using System.Xaml;
using System.Windows.Forms.Integration;

using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
    internal class ConnectorHostControl : ModelerDockHostControl
    {
        protected override string ProviderId => "Connector";

        public ConnectorHostControl(
            IEnumerable<IToolWindowProvider> toolWindowProviders) 
            : base(toolWindowProviders)
        {
        }


    }
}
