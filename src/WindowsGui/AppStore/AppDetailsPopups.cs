using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// Asks the user's rating (1 to 5 stars) and review of an app, starting from an earlier review if there is one;
    /// OK is enabled once a rating is chosen.
    /// </summary>
    public class RatingPopup : Window
    {
        readonly ComboBox cmbRating = new ComboBox { ItemsSource = Enumerable.Range(1, 5).ToList(), Width = 60, HorizontalAlignment = HorizontalAlignment.Left };
        readonly TextBox txtReview = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Height = 120 };

        public RatingPopup()
        {
            Title = "Rate this app";
            var ok = Popups.Build(this, new Label { Content = "Rating (stars):" }, cmbRating, new Label { Content = "Review:" }, txtReview);
            ok.IsEnabled = false;
            cmbRating.SelectionChanged += (s, e) => ok.IsEnabled = true;
        }

        public RatingPopup(int rating, string text) : this()
        {
            cmbRating.SelectedItem = rating;
            txtReview.Text = text;
        }

        public int Rating => (int)cmbRating.SelectedItem;

        public string ReviewText => txtReview.Text;
    }

    /// <summary>Asks the subject and message of a request for information about an app.</summary>
    public class RequestInfoPopup : Window
    {
        readonly TextBox txtSubject = new TextBox();
        readonly TextBox txtMessage = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Height = 120 };

        public RequestInfoPopup(MxApp app)
        {
            Title = "Request information about " + app.Name;
            Popups.Build(this, new Label { Content = "Subject:" }, txtSubject, new Label { Content = "Message:" }, txtMessage);
        }

        public string Subject => txtSubject.Text;

        public string Message => txtMessage.Text;
    }

    static class Popups
    {
        /// <summary>Lays out the popup's controls above its OK and Cancel buttons and returns the OK button, which closes it with true.</summary>
        public static Button Build(Window popup, params UIElement[] controls)
        {
            popup.Width = 400;
            popup.Height = 300;
            popup.ResizeMode = ResizeMode.NoResize;
            popup.WindowStartupLocation = WindowStartupLocation.Manual;
            var ok = new Button { Content = "OK", Width = 75, IsDefault = true, Margin = new Thickness(0, 0, 6, 0) };
            ok.Click += (s, e) => popup.DialogResult = true;
            var panel = new StackPanel { Margin = new Thickness(10) };
            foreach (var control in controls)
                panel.Children.Add(control);
            panel.Children.Add(new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 10, 0, 0),
                Children = { ok, new Button { Content = "Cancel", Width = 75, IsCancel = true } }
            });
            popup.Content = panel;
            return ok;
        }
    }
}
