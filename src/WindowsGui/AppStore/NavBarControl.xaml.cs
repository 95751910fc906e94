/*
 * Code-behind for the App Store navigation bar. It turns the home, back and forward images, a
 * privacy-type combo box and a search box into plain .NET events for the owner to handle. The
 * owner pushes navigation state back through UpdateToolbar, which greys out and disables the
 * arrows and can move the combo selection. The search box shows "Search" as a placeholder. The
 * committed field remembers the last submitted text, so that text survives a loss of focus while
 * unsubmitted edits revert to the placeholder.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Zenranix.Common;
using Zenranix.Modeler.AppStoreConnector;
using System.Linq;
using System.Windows.Media;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    public partial class NavBarControl
    {
        public event Action HomeClicked;
        public event Action BackClicked;
        public event Action ForwardClicked;
        public event Action<PrivacyType> ComboboxClicked;
        public event Action<string, PrivacyType> SearchClicked;

        /// <summary>
        /// Last text passed to SearchClicked. TxtSearch_OnLostFocus compares against it to decide
        /// whether the box keeps its text.
        /// </summary>
        private string committed = "";

        public NavBarControl()
        {
            this.InitializeComponent();

            // Each entry wraps a PrivacyType, with EnumUtil.GetCaption supplying its display text.
            // The handlers below cast SelectedValue back to this wrapper to read the value, so
            // every item must be an ItemWrapper<PrivacyType>.
            cmbPrivacyType.Items.Add(new ItemWrapper<PrivacyType>(PrivacyType.Experimental, EnumUtil.GetCaption));
            cmbPrivacyType.Items.Add(new ItemWrapper<PrivacyType>(PrivacyType.Private, EnumUtil.GetCaption));
            cmbPrivacyType.Items.Add(new ItemWrapper<PrivacyType>(PrivacyType.Public, EnumUtil.GetCaption));
            cmbPrivacyType.Items.Add(new ItemWrapper<PrivacyType>(PrivacyType.AppSource, EnumUtil.GetCaption));
            // Starts on the first entry, Experimental, with the search box showing the
            // placeholder.
            cmbPrivacyType.SelectedIndex = 0;
            txtSearch.Text = "Search";
        }

        /// <summary>
        /// An enabled arrow is drawn white and a disabled one DimGray, and the disabled one also
        /// stops taking input.
        /// </summary>
        public void UpdateToolbar(bool backEnabled, bool forwardEnabled, PrivacyType privacyType, bool updatePrivacyType, bool privacyTypeEnabled)
        {
            imgBack.Foreground = backEnabled ? Brushes.White : Brushes.DimGray;
            imgBack.IsEnabled = backEnabled;
            imgForward.Foreground = forwardEnabled ? Brushes.White : Brushes.DimGray;
            imgForward.IsEnabled = forwardEnabled;
            UpdatePrivacyCombobox(privacyType, updatePrivacyType, privacyTypeEnabled);
        }

        public void UpdatePrivacyCombobox(PrivacyType privacyType, bool updatePrivacyType, bool privacyTypeEnabled)
        {
            cmbPrivacyType.IsEnabled = privacyTypeEnabled;
            // The selection moves only when updatePrivacyType is set and the wanted value differs
            // from the current one. A combo that already shows the right value is left untouched.
            if (updatePrivacyType && ((ItemWrapper<PrivacyType>)cmbPrivacyType.SelectedValue).Value != privacyType)
            {
                cmbPrivacyType.SelectedValue = cmbPrivacyType.Items.Cast<ItemWrapper<PrivacyType>>().FirstOrDefault(i => i.Value == privacyType);
            }
        }

        private void TxtSearch_OnGotFocus(object sender, RoutedEventArgs e)
        {
            txtSearch.SelectAll();
        }

        private void RaiseSearchClicked()
        {
            txtSearch.SelectAll();
            // Nothing is raised, and committed is left as it was, when no one subscribes or the
            // box is empty.
            if (SearchClicked != null && !string.IsNullOrEmpty(txtSearch.Text))
            {
                // Recorded before the event fires, so a focus loss during handling already sees
                // this text as committed.
                committed = txtSearch.Text;
                SearchClicked(txtSearch.Text, ((ItemWrapper<PrivacyType>)cmbPrivacyType.SelectedValue).Value);
            }
        }

        private void RaiseComboboxClicked()
        {
            txtSearch.SelectAll();
            if (ComboboxClicked != null)
            {
                ComboboxClicked(((ItemWrapper<PrivacyType>)cmbPrivacyType.SelectedValue).Value);
            }
        }

        private void imgHome_MouseDown(object sender, RoutedEventArgs routedEventArgs)
        {
            if (HomeClicked != null)
            {
                HomeClicked();
            }
            // Marked handled so the mouse press does not route further up the element tree.
            routedEventArgs.Handled = true;
        }

        private void imgBack_MouseDown(object sender, RoutedEventArgs routedEventArgs)
        {
            if (BackClicked != null)
            {
                BackClicked();
            }
            routedEventArgs.Handled = true;
        }

        private void imgForward_MouseDown(object sender, RoutedEventArgs routedEventArgs)
        {
            if (ForwardClicked != null)
            {
                ForwardClicked();
            }
            routedEventArgs.Handled = true;
        }

        private void imgSearch_MouseDown(object sender, MouseButtonEventArgs e)
        {
            RaiseSearchClicked();

            e.Handled = true;
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter submits; every other key goes to the text box as usual.
            if (e.Key == Key.Return)
            { 
                RaiseSearchClicked();
                e.Handled = true;
            }                
        }

        private void CmbPrivacyType_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            RaiseComboboxClicked();
            e.Handled = true;
        }

        private void TxtSearch_OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Example: after a search for "grid", leaving the box keeps "grid". Editing it to
            // "gridx" and leaving restores "Search".
            if (txtSearch.Text == "" || txtSearch.Text != committed)
            {
                txtSearch.Text = "Search";
            }
        }

        private void TxtSearch_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Clears only the placeholder, so real text stays when the box regains focus.
            if (txtSearch.Text == "Search")
            { 
               txtSearch.Text = "";
            } 
        }
    }
}
