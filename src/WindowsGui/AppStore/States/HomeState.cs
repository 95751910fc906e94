/*
 * Navigation state for the App Store home page, created with a privacy type that is handed to the
 * Home view.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class HomeState : AppStoreState
    {
        public HomeState(AppStoreGuiManager guiManager, PrivacyType privacyType) : base(guiManager)
        {
            this.privacyType = privacyType;
        }

        protected override UserControl CreateContentControl()
        {
            return new Home(GuiManager, PrivacyType);
        }

        public override void SetPrivacyType(PrivacyType privacyType)
        {
            base.SetPrivacyType(privacyType);
            ((Home)ContentControl).RefreshPrivacyType(privacyType);
        }
    }
}
