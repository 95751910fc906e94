/*
 * Displays one App Store entry and handles the actions a user can take on it. The constructor
 * resolves the sign-in and URL-opening services, then BeginLoadData starts two independent
 * background loads: the app record, shown by ShowApp through the Build* helpers, and its version
 * list, shown by ShowAllVersions; a failure in either goes to ShowError. ShowApp stores the loaded
 * record in the app field, which the click handlers read later and treat as "not loaded yet" while
 * it is null. Downloading, rating and requesting information require a successful sign-in first.
 * Rating reloads the whole page afterwards, and the remote calls run through SafeProgressDo, which
 * turns a ProgressException into an error dialog and a failed Result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Zenranix.Common;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.UIFramework.Progress;
using Zenranix.Modeler.UserManagement.Windows;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Progress;
using Zenranix.Modeler.WindowsGui.AppStore.States;
using Zenranix.Modeler.Utility.DIContainer;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public partial class AppDetails
    {
        private readonly ISignInManager signInManager;
        private readonly IUrlOpener urlOpener;
        private readonly AppStoreGuiManager guiManager;
        /// <summary>
        /// Stays null until ShowApp receives a non-null record, so every handler that depends on it
        /// checks for null or runs only after loading.
        /// </summary>
        private MxApp app;

        public AppDetails(AppStoreGuiManager guiManager, string appId)
        {
            InitializeComponent();

            signInManager = ServiceLocator.Resolve<ISignInManager>();
            urlOpener = ServiceLocator.Resolve<IUrlOpener>();

            this.guiManager = guiManager;

            BeginLoadData(appId);
            // Reviews stay hidden until grpComments_DataLoaded finds that the group actually holds
            // items.
            grpReviews.Visibility = System.Windows.Visibility.Collapsed;

            MyDataContext = new AppDetailsDataContext();
            DataContext = MyDataContext;
        }


        public AppDetailsDataContext MyDataContext { get; }

        /// <summary>
        /// Resets the visible fields to placeholders before loading, because
        /// rateButton_MouseLeftButtonDown calls this again on an already populated page.
        /// </summary>
        private void BeginLoadData(string appId)
        {
            txtName.Text = "Loading...";
            txtDescription.Text = "";
            txtPublisher.Text = "";
            txtReleaseDate.Text = "";
            txtFrameworkVersion.Text = "";
            txtReleaseNotes.Text = "";

            lblDownloadButton.Content = "";

            privateIcon.Visibility = System.Windows.Visibility.Collapsed;

            // GetAwaiter().GetResult() blocks the background delegate on the async call, so the
            // delegate returns the MxApp itself for ShowApp to receive.
            BackgroundUtil.Do(
                () => guiManager.DataManager.GetAppAsync(appId).GetAwaiter().GetResult(),
                ShowApp,
                ShowError);
            // The version list loads separately, so it may appear before or after the app details
            // and does not depend on that load succeeding.
            BackgroundUtil.Do(() => LoadAllVersions(appId), ShowAllVersions, ShowError);
        }

        private void ShowApp(MxApp zeeApp)
        {
            // A null record leaves the "Loading..." placeholder in place and leaves app unchanged.
            if (zeeApp == null)
                return;

            // Must be assigned before the Build* calls, since several of them read the app field
            // rather than their parameter.
            app = zeeApp;

            BuildGeneralInformation(zeeApp);
            BuildDownloadButton(zeeApp);
            BuildReleaseNotes(zeeApp);
            BuildRating(zeeApp);
            BuildReviews(zeeApp);
            BuildCategories(zeeApp);
            BuildTags(zeeApp);
            BuildScreenshots(zeeApp);
            BuildDocumentation(zeeApp);

            MyDataContext.SetGitHubInfo(zeeApp.GitHubInfo);
        }

        private void BuildGeneralInformation(MxApp zeeApp)
        {
            txtName.Text = zeeApp.Name;
            txtDescription.Text = zeeApp.Description;
            txtPublisher.Text = zeeApp.PublisherName;
            txtReleaseDate.Text = zeeApp.PublishDate.ToShortDateString();

            // Sprintr projects show their own version number; every other type shows the framework
            // version it targets.
            if (app.Type == AppType.SprintrProject)
            {
                lblFrameworkVersion.Content = "App Version:";
                txtFrameworkVersion.Text = zeeApp.VersionNumber;
            }
            else
            {
                lblFrameworkVersion.Content = "Zenranix Version:";
                txtFrameworkVersion.Text = zeeApp.FrameworkVersion;
            }

            txtType.Text = zeeApp.Type.ToString();
            txtPricing.Text = zeeApp.Pricing.GetCaption();
            imgLogo.Source = ImageConversions.FromUrl(zeeApp.LogoUrl);
            privateIcon.Visibility = app.IsPrivate ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

            // With no support type name, both the label and its header are collapsed, and the
            // method returns before any color is applied.
            if (string.IsNullOrEmpty(zeeApp.ContentSupportType?.Name))
            {
                SupportCategoryLabel.Visibility = System.Windows.Visibility.Collapsed;
                SupportCategoryHeader.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }

            SupportCategoryLabel.Content = zeeApp.ContentSupportType.Name;

            // ColorConverter throws FormatException for a string it cannot parse; that is
            // swallowed so the label keeps its default background.
            object backgroundColor = null;
            try
            {
                backgroundColor = ColorConverter.ConvertFromString(zeeApp.ContentSupportType.Color);
            }
            catch (FormatException)
            {
            }

            if (backgroundColor != null)
            {
                SupportCategoryLabel.Background = new SolidColorBrush((Color)backgroundColor);
            }
        }

        private void BuildDownloadButton(MxApp zeeApp)
        {
            // Pricing is tested first, so a Sprintr project priced as request-for-information
            // shows "Request info" rather than "Connect".
            lblDownloadButton.Content = app.Pricing == PricingType.RequestForInformation ? "Request info" :
                app.Type == AppType.SprintrProject ? "Connect" : "Download";

            var handlerInfo = new HandlerInfo
            {
                Name = app.Name,
                DownloadId = app.AppId,
                AppId = app.AppId,
                Type = app.Type,
                FrameworkVersion = app.FrameworkVersion
            };

            // Only the fields needed for the compatibility check are filled here; the full
            // HandlerInfo is built at download time.
            var isAppCompatible = guiManager.AppStoreAppImporter.IsAppCompatible(handlerInfo);
            // Request-for-information apps keep the button visible even when incompatible, because
            // that button sends a request instead of downloading.
            var visibility = isAppCompatible.Successful || (zeeApp.Pricing == PricingType.RequestForInformation);

            btnDownload.Visibility = visibility ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            txtDownloadMessage.Visibility = visibility ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            // The text is always set but shown only when the button is hidden.
            txtDownloadMessage.Text = isAppCompatible.ErrorMessage;
        }

        private void BuildReleaseNotes(MxApp zeeApp)
        {
            // Only an exact empty string gets the fallback text.
            txtReleaseNotes.Text = (zeeApp.ReleaseNotes != "") ?
                zeeApp.ReleaseNotes : "No release notes.";

            // A missing or whitespace-only website hides the row by forcing both its minimum and
            // its actual height to zero.
            if (zeeApp.Website == null || zeeApp.Website.Trim() == "")
            {
                rowWebsite.MinHeight = 0;
                rowWebsite.Height = new System.Windows.GridLength(0);
            }
            else
            {
                txtWebsite.Text = zeeApp.Website;
            }
        }

        private void BuildRating(MxApp zeeApp)
        {
            // All six rating images are hidden first so that exactly one ends up visible; any
            // value outside 1 to 5, such as 0 or 7, shows rating0.
            rating0.Visibility = System.Windows.Visibility.Collapsed;
            rating1.Visibility = System.Windows.Visibility.Collapsed;
            rating2.Visibility = System.Windows.Visibility.Collapsed;
            rating3.Visibility = System.Windows.Visibility.Collapsed;
            rating4.Visibility = System.Windows.Visibility.Collapsed;
            rating5.Visibility = System.Windows.Visibility.Collapsed;

            switch (zeeApp.Rating)
            {
                case 1: rating1.Visibility = System.Windows.Visibility.Visible; break;
                case 2: rating2.Visibility = System.Windows.Visibility.Visible; break;
                case 3: rating3.Visibility = System.Windows.Visibility.Visible; break;
                case 4: rating4.Visibility = System.Windows.Visibility.Visible; break;
                case 5: rating5.Visibility = System.Windows.Visibility.Visible; break;
                default: rating0.Visibility = System.Windows.Visibility.Visible; break;
            }
        }

        private void BuildReviews(MxApp zeeApp)
        {
            // The handler reveals the reviews group once its data has loaded and it holds items.
            grpReviews.DataLoaded += grpComments_DataLoaded;

            // The lambda defers the query until the group loads, and reviews with null or empty
            // text are left out.
            var source = new ObjectDataSource<MxReview>(() => zeeApp.Comments.Where(r => !String.IsNullOrEmpty(r.Text)));
            grpReviews.Init(source, o => new AppDetailsComment(guiManager, o), MxAppStoreGroupBoxStyle.List, 0);
        }

        private void BuildCategories(MxApp zeeApp)
        {
            pnlCategories.Children.Clear();

            // The counter marks the last subcategory; with three entries, only the one at i = 2
            // gets lastcat set to true.
            int i = 0;
            foreach (MxSubcategory subcategoriesProxy in app.Subcategories)
            {
                bool lastcat = ((app.Subcategories.Count - 1) == i);
                var categoryCntrl = new SubCategoryLinkItem(subcategoriesProxy, lastcat);
                categoryCntrl.OnClick += categoryCntrl_OnClick;
                pnlCategories.Children.Add(categoryCntrl);
                i++;
            }
        }

        private void BuildTags(MxApp zeeApp)
        {
            pnlTags.Children.Clear();

            int i = 0;
            foreach (MxTag zeeTag in app.Tags)
            {
                var tagCntrl = new TagLinkItem(zeeTag);
                tagCntrl.OnClick += tagCntrl_OnClick;
                pnlTags.Children.Add(tagCntrl);

                // Separators go only between tags, so three tags produce tag, ",", tag, ",", tag.
                if (i < (app.Tags.Count - 1))
                {
                    var textItem = new TextItem(guiManager, " , ");
                    pnlTags.Children.Add(textItem);
                }

                i++;
            }
        }

        private void BuildScreenshots(MxApp zeeApp)
        {
            List<MxScreenshot> screenshots = new List<MxScreenshot>();
            foreach (var imageUrl in zeeApp.ScreenshotUrls)
            {
                // The suffix is appended verbatim, so it forms a query parameter only when the
                // screenshot URL already contains a query string.
                var thumbUrl = imageUrl + "&thumb=false";
                MxScreenshot screenshot = new MxScreenshot(ImageConversions.FromUrl(thumbUrl));
                screenshots.Add(screenshot);
            }

            pnlScreenshots.Children.Clear();
            foreach (MxScreenshot screenshot in screenshots)
            {
                AppDetailsScreenshot screenshotCntrl = new AppDetailsScreenshot(screenshot);
                pnlScreenshots.Children.Add(screenshotCntrl);
            }
        }

        private void BuildDocumentation(MxApp zeeApp)
        {
            // The literal "not found" is treated the same as an absent URL.
            if (!string.IsNullOrEmpty(zeeApp.DocumentationUrl) && zeeApp.DocumentationUrl != "not found")
            {
                browserDocumentation.Navigate(new Uri(zeeApp.DocumentationUrl));
                tabDocumentation.Content = browserDocumentation;
            }
            else
            {
                const string noDocumentationMessage = "Documentation is not available";
                // NavigateToString raises a Navigating event with a null Uri, which
                // OnDocumentationNavigating ignores.
                browserDocumentation.NavigateToString(noDocumentationMessage);
            }
        }

        void OnDocumentationNavigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            //This event also fires when content is loaded in a webbrowser using navigateToString (it navigates to e.Uri = null)
            //Ignore navigation event when this happens
            if (e.Uri == null || app.DocumentationUrl == null)
                return;

            // Navigating to the documentation page itself stays in the embedded browser; the
            // comparison ignores case and escaping differences.
            if (Uri.Compare(e.Uri, new Uri(app.DocumentationUrl), UriComponents.AbsoluteUri, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0)
                return; //Ignore this navigation to the Web browser

            // Any other link is handed to the external opener, and the embedded navigation is
            // cancelled.
            urlOpener.OpenUrl(e.Uri.AbsoluteUri);
            e.Cancel = true;
        }

        /// <summary>
        /// Runs on the background side of BackgroundUtil.Do, and its list is passed to
        /// ShowAllVersions.
        /// </summary>
        private List<MxVersion> LoadAllVersions(string appId)
        {
            return guiManager.DataManager.GetAllVersions(appId);
        }

        private void ShowAllVersions(List<MxVersion> versions)
        {
            // Rating reloads the page, so the versions of the previous load are removed first.
            allVersionsPanel.Children.Clear();
            foreach (var v in versions)
            {
                var versionCntrl = new AppDetailsVersion(guiManager, v);
                allVersionsPanel.Children.Add(versionCntrl);
            }
        }

        private void ShowError(Exception ex)
        {
            // The exception is not shown; either failed load puts only this message in the name
            // field.
            txtName.Text = "Unable to connect to the Zenranix AppStore.";
        }

        private void grpComments_DataLoaded()
        {
            if (!grpReviews.IsEmpty)
                grpReviews.Visibility = System.Windows.Visibility.Visible;
        }

        private void categoryCntrl_OnClick(MxSubcategory obj)
        {
            // Clicking a subcategory or a tag switches the store to that item's detail state
            // through guiManager.
            guiManager.EnterState(new SubcategoryDetailsState(guiManager, obj));
        }

        private void tagCntrl_OnClick(MxTag obj)
        {
            guiManager.EnterState(new TagDetailsState(guiManager, obj));
        }

        private void downloadButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Sign-in is attempted only once the app is loaded; if SignIn returns false, the click
            // does nothing.
            if (app == null || !signInManager.SignIn())
                return;

            if (app.Pricing == PricingType.RequestForInformation)
            {
                RequestInformation(app);
                return;
            }

            // The download identifies the app by AppId in several fields at once, and by
            // SourceFileName as both file name and path.
            var handlerInfo = new HandlerInfo
            {
                Name = app.Name,
                DownloadId = app.AppId,
                AppId = app.AppId,
                VersionId = app.AppId,
                Type = app.Type,
                FrameworkVersion = app.FrameworkVersion,
                AppFileName = app.SourceFileName,
                FilePath = app.SourceFileName,
                Version = app.VersionNumber,
                PackageId = app.PackageId
            };

            guiManager.Download(handlerInfo);
        }

        private void txtPublisher_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the publisher's page using the publisher type and number from the loaded
            // record.
            guiManager.EnterState(new PublisherDetailsState(guiManager, app.PublisherType, app.PublisherNumber));
        }

        private void txtWebsite_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            urlOpener.OpenUrl(txtWebsite.Text);
        }

        private void rateButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (app == null || !signInManager.SignIn())
                return;

            // The page reloads after Rate returns, whether the review was submitted, cancelled or
            // failed, so an updated rating and review become visible.
            Rate(app.AppId);
            BeginLoadData(app.AppId);
        }

        void OnRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            urlOpener.OpenUrl(e.Uri.ToString());
        }

        private void RequestInformation(MxApp mxApp)
        {
            var popup = new RequestInfoPopup(mxApp);

            // Centers the popup on the main form; for example, a middle point of (800, 450) and a
            // 400-wide popup give Left = 600.
            var centerPoint = ModelerGui.Instance.MainForm.Bounds.GetMiddlePoint();
            popup.Left = centerPoint.X - popup.Width / 2;
            popup.Top = centerPoint.Y - popup.Height / 2;
            WpfDialogUtils.ShowDialog(popup);

            // A null or false DialogResult means the user closed or cancelled the popup, so
            // nothing is sent.
            if (popup.DialogResult == null || popup.DialogResult.Value != true)
                return;

            // A missing user name or access token is passed as the default value rather than
            // stopping the request.
            SafeProgressDo("Submitting request for information...", () => guiManager.DataManager.RequestInformation(mxApp.AppId, popup.Subject, popup.Message, signInManager.RetrieveUserName().ValueOrDefault(), signInManager.RetrieveAccessToken().ValueOrDefault()));
        }

        private void Rate(string appId)
        {
            MxReview review = null;
            // The closure assigns review as a side effect; if the lookup fails, the method stops
            // before any popup is shown.
            var result = SafeProgressDo("Obtaining current review...", () => review = guiManager.DataManager.GetReview(appId, signInManager.RetrieveUserName().ValueOrDefault()));
            if (!result.Successful)
                return;

            RatingPopup popup;
            // Without an existing review the popup opens empty; otherwise it is pre-filled with
            // the user's previous rating and text.
            if (review == null)
                popup = new RatingPopup();
            else
                popup = new RatingPopup(review.Rating, review.Text);

            var centerPoint = ModelerGui.Instance.MainForm.Bounds.GetMiddlePoint();
            popup.Left = centerPoint.X - popup.Width / 2;
            popup.Top = centerPoint.Y - popup.Height / 2;
            WpfDialogUtils.ShowDialog(popup);

            if (popup.DialogResult == null || popup.DialogResult.Value != true)
                return;

            // Submission goes through the same progress wrapper, so a failure shows the error
            // dialog but the caller still reloads the page.
            SafeProgressDo("Submitting review...", () => guiManager.DataManager.SubmitReview(appId, popup.Rating, popup.ReviewText, signInManager.RetrieveUserName().ValueOrDefault(), signInManager.RetrieveAccessToken().ValueOrDefault()));
        }

        /// <summary>
        /// Only ProgressException is caught, and the inner exception supplies the dialog details
        /// and the failure message, which may be null; other exceptions reach the caller.
        /// </summary>
        private static Result SafeProgressDo(string message, Action action)
        {
            try
            {
                ProgressUtil.Do(message, action);
                return Result.Success();
            }
            catch (ProgressException e)
            {
                Dialogs.Error("An error occurred while connecting to the Zenranix App Store.", e.InnerException?.ToString());
                return Result.Failure(e.InnerException?.Message);
            }
        }

        private void OnSupportCategoryLabelClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The null-conditional check covers both a page still loading and an app with no
            // support type.
            if (app?.ContentSupportType == null)
                return;

            string url = app.ContentSupportType.Link;
            
            // Opens the support type's link with a null second argument to the query-adding
            // opener.
            urlOpener.OpenUrlWithModelerQuery(url, null);
        }
    }
}
