/*
 * Shows one publisher's name, logo, profile text and, when present, a link to its organisation,
 * together with a list of that publisher's apps. The details and the app list load independently:
 * the details through BackgroundUtil into ShowPublisher or ShowError, and the list through the
 * group box, which stays hidden until it reports a non-empty load. Clicking the organisation link
 * enters a new details state for that organisation.
 */
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsGui.AppStore.States;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// Interaction logic for PublisherDetails.xaml
    /// </summary>
    public partial class PublisherDetails : UserControl
    {
        private const int PAGE_SIZE = 5;
        private readonly AppStoreGuiManager guiManager;

        public PublisherDetails(AppStoreGuiManager guiManager, PublisherType publisherType, long publisherId)
        {
            InitializeComponent();

            this.guiManager = guiManager;
            this.BeginLoadData(publisherType, publisherId);
            // Hidden before Init starts the load, so an empty or failed list is never shown; a
            // failed load raises no DataLoaded and the list stays hidden.
            this.grpApps.Visibility = Visibility.Collapsed;
            this.grpApps.Init(
                this.guiManager.DataManager.GetPublisherAppsDataSource(publisherId),
                (o) => { return new AppOverviewItem(guiManager, o, showPublisher: true, showRating: true, showDownloads: false); },
                MxAppStoreGroupBoxStyle.List,
                0);
        }

        private void BeginLoadData(PublisherType publisherType, long publisherId)
        {
            // Placeholder text until ShowPublisher or ShowError replaces it.
            this.txtName.Text = "Loading...";
            this.txtMission.Text = "";

            BackgroundUtil.Do(
                () => LoadData(publisherType, publisherId),
                ShowPublisher,
                ShowError);
        }

        private MxPublisher LoadData(PublisherType publisherType, long publisherId)
        {
            return this.guiManager.DataManager.GetPublisher(publisherType, publisherId);
        }

        private void ShowPublisher(MxPublisher publisher)
        {
            this.txtName.Text = publisher.Name;
            this.imgLogo.Source = ImageConversions.FromUrl(publisher.LogoUrl);
            // Only an exact empty string hides the profile block; any other text, whitespace
            // included, is shown.
            if (publisher.Profile == "")
                this.txtMission.Visibility = Visibility.Collapsed;
            else
                this.txtMission.Text = publisher.Profile;

            // An organisation number of 0 is treated as having no organisation; otherwise a link
            // opens it as a paid publisher.
            if (publisher.OrganisationNumber != 0)
            {
                var item = new PublisherLinkItem(guiManager, PublisherType.PaidPublisher, publisher.OrganisationNumber, publisher.OrganisationName);
                item.OnClick += publisherLinkItem_OnClick;
                this.pnlOrganisation.Children.Add(item);
            }
            else
                this.pnlOrganisation.Visibility = Visibility.Collapsed;
        }

        private void ShowError(Exception ex)
        {
            // Only the name line shows the error; the logo, profile and organisation panel are
            // left as they were.
            this.txtName.Text = "Unable to connect to the Zenranix AppStore.";
        }

        private void publisherLinkItem_OnClick(PublisherType publisherType, long publisherId)
        {
            // Opens a new details state instead of reloading this control.
            this.guiManager.EnterState(new PublisherDetailsState(guiManager, publisherType, publisherId));
        }

        private void grpApps_DataLoaded()
        {
            if (!grpApps.IsEmpty)
                grpApps.Visibility = Visibility.Visible;
        }
    }
}
