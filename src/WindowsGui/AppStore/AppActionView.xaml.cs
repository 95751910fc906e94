/*
 * WPF control that shows one app action's name, documentation, parameter grid and return value,
 * starting blank until UpdateFrom fills it.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public partial class AppActionView : UserControl
    {
        MxAppAction mxAppAction;

        public AppActionView()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates the named controls it clears.
            Initialize();
        }

        void Initialize()
        {
            txtName.Text = string.Empty;
            txtDocumentation.Text = string.Empty;
            // A null source leaves the grid with no rows.
            dgdParameters.ItemsSource = null;
            txtReturnValue.Text = string.Empty;
        }

        public void UpdateFrom(MxAppAction mxAppAction)
        {
            this.mxAppAction = mxAppAction;

            txtName.Text = mxAppAction.Name;
            txtDocumentation.Text = mxAppAction.Documentation;
            // The grid reads the action's own Parameters collection.
            dgdParameters.ItemsSource = mxAppAction.Parameters;
            txtReturnValue.Text = mxAppAction.ReturnValue;
        }
    }
}
