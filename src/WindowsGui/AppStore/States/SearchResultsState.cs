/*
 * Navigation state for a search results page, holding the search string and the privacy type
 * chosen when searching.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class SearchResultsState : AppStoreState
    {
        readonly string searchString;

        public SearchResultsState(AppStoreGuiManager guiManager, string searchString, PrivacyType privacyType)
            : base(guiManager)
        {
            this.searchString = searchString;
            this.privacyType = privacyType;
        }

        protected override UserControl CreateContentControl()
        {
            // The view is built from the search string alone. The privacy type stays readable
            // through the state's PrivacyType property.
            return new SearchResults(GuiManager, searchString);
        }
    }
}
