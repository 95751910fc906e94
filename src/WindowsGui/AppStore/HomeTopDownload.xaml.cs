/*
 * Displays one app in a ranked list as its rank, its name and a private marker, and opens that app
 * through the GUI manager when any part of the control is clicked.
 */
using Zenranix.Modeler.AppStoreConnector.Proxies;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// Interaction logic for HomeTopDownload.xaml
    /// </summary>
    public partial class HomeTopDownload : UserControl
    {
        private readonly AppStoreGuiManager guiManager;
        private readonly MxAppOverview app;

        public HomeTopDownload(AppStoreGuiManager guiManager, MxAppOverview app, int ranking)
        {
            InitializeComponent();

            this.guiManager = guiManager;
            this.app = app;

            // The rank is printed as given with a trailing period, so a ranking of 3 shows as
            // "3.".
            this.txtRank.Text = ranking.ToString() + ".";
            this.txtName.Text = app.Name;
            // Collapsed rather than Hidden, so public apps reserve no space for the icon.
            this.privateIcon.Visibility = app.IsPrivate ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.guiManager.OpenApp(app.AppId);
        }
    }
}
