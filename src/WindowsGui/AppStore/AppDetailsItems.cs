/*
 * Builds the small WPF controls of the app details page from Marketplace connector data: a review,
 * a line of the version list, and a screenshot. Each control builds its whole Content once, in its
 * constructor, from the object passed in. Text is copied into the TextBlocks as strings, so later
 * changes to the review or version do not reach the page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>A review on the app details page: who gave how many stars, and what they wrote.</summary>
    public class AppDetailsComment : UserControl
    {
        public AppDetailsComment(AppStoreGuiManager guiManager, MxReview review)
        {
            // The bold header joins name and rating, so a user who gave 4 stars reads as "name
            // (4/5)"; the review text below wraps to the available width.
            Content = new StackPanel
            {
                Margin = new Thickness(0, 4, 0, 4),
                Children =
                {
                    new TextBlock { Text = review.UserName + " (" + review.Rating + "/5)", FontWeight = FontWeights.Bold },
                    new TextBlock { Text = review.Text, TextWrapping = TextWrapping.Wrap }
                }
            };
        }
    }

    /// <summary>One line of the app's All versions tab.</summary>
    public class AppDetailsVersion : UserControl
    {
        public AppDetailsVersion(AppStoreGuiManager guiManager, MxVersion version)
        {
            // The header shows the version number, the date in the current culture's short format,
            // and the framework version, each taken as it stands.
            Content = new StackPanel
            {
                Margin = new Thickness(0, 4, 0, 4),
                Children =
                {
                    new TextBlock { Text = "Version " + version.VersionNumber + " (" + version.Date.ToShortDateString() + "), for Zenranix " + version.FrameworkVersion, FontWeight = FontWeights.Bold },
                    new TextBlock { Text = version.ReleaseNotes, TextWrapping = TextWrapping.Wrap }
                }
            };
        }
    }

    /// <summary>A screenshot of an app, loaded from its URL.</summary>
    public class MxScreenshot
    {
        public MxScreenshot(ImageSource image)
        {
            Image = image;
        }

        public ImageSource Image { get; }
    }

    public class AppDetailsScreenshot : UserControl
    {
        public AppDetailsScreenshot(MxScreenshot screenshot)
        {
            // The fixed height of 200 keeps the screenshots level, while the width follows each
            // image's proportions; the right and bottom margins of 10 space neighbouring
            // screenshots.
            Content = new Image { Source = screenshot.Image, Height = 200, Margin = new Thickness(0, 0, 10, 10) };
        }
    }
}
