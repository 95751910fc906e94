/*
 * Lists the apps that match a search string under a caption echoing it. When a load returns no
 * items, the list is replaced by a "Nothing found" message.
 */
using Zenranix.Modeler.AppStoreConnector.DataSources;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// Interaction logic for SearchResults.xaml
    /// </summary>
    public partial class SearchResults : System.Windows.Controls.UserControl
    {
        private const int PAGE_SIZE = 10;
        private AppStoreGuiManager guiManager;

        private readonly string searchString;
        private readonly AppOverviewDataSource dsApps;

        public SearchResults(AppStoreGuiManager guiManager, string searchString)
        {
            InitializeComponent();

            this.guiManager = guiManager;

            this.searchString = searchString;
            this.txtCaption.Text = "Search results for '" + searchString + "'";
                       
            // Subscribed before Init, which starts the first load, so the empty check runs for it.
            this.grpApps.DataLoaded += grpApps_DataLoaded;

            this.dsApps = guiManager.DataManager.GetAppsDataSource(searchString);
            this.grpApps.Init(dsApps, (a) => { return new AppOverviewItem(guiManager, a, showPublisher: true, showRating: true, showDownloads: true); },
                MxAppStoreGroupBoxStyle.List, 0);
        }

        private void grpApps_DataLoaded()
        {
            // A load that returns items leaves the list and the message as they are.
            if (this.grpApps.IsEmpty)
            {
                this.txtMessage.Text = "Nothing found for '" + searchString + "'";
                this.txtMessage.Visibility = System.Windows.Visibility.Visible;
                // Collapsed so the empty list frame does not show alongside the message.
                this.grpApps.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
