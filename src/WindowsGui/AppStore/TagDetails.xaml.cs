/*
 * Lists the apps that carry one tag, under a caption naming the tag.
 */
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// Interaction logic for TagDetails.xaml
    /// </summary>
    public partial class TagDetails : System.Windows.Controls.UserControl
    {
        private const int PAGE_SIZE = 10;
        private AppStoreGuiManager guiManager;
        private MxTag tag;

        public TagDetails(AppStoreGuiManager guiManager, MxTag tag)
        {
            InitializeComponent();

            this.guiManager = guiManager;
            this.tag = tag;
            this.txtName.Text = "Apps with tag '" + tag.Caption + "'";

            // The flags are positional: read against the order used in the named calls elsewhere
            // (showPublisher, showRating, showDownloads), true, false, true shows the publisher
            // and downloads but hides the rating.
            this.grpApps.Init(guiManager.DataManager.GetAppsDataSource(tag),
                (o) => { return new AppOverviewItem(guiManager, o, true, false, true); },
                MxAppStoreGroupBoxStyle.List, 0);
        }
    }
}
