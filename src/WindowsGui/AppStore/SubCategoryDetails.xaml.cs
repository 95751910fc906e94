/*
 * Lists the apps in one subcategory, filtered by the given privacy type, as a paged list whose
 * items leave out the publisher.
 */
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Utility;
using System.Windows.Controls;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// Interaction logic for SubCategoryDetails.xaml
    /// </summary>
    public partial class SubCategoryDetails : UserControl
    {
        public SubCategoryDetails(AppStoreGuiManager guiManager, MxSubcategory subCategory, PrivacyType privacyType)
        {
            InitializeComponent();
            this.txtName.Text = "Apps in category '" + subCategory.Name + "'";
           
           // Each app becomes an AppOverviewItem that shows its rating and download count; in List
           // style the tile width of 0 is ignored.
           this.grpApps.Init(guiManager.DataManager.GetAppsDataSource(subCategory, privacyType),
                (o) => { return new AppOverviewItem(guiManager, o, showPublisher: false, showRating: true, showDownloads: true); },
                MxAppStoreGroupBoxStyle.List, 0);
        }
    }
}
