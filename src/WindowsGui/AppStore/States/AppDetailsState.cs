/*
 * Navigation state for one app's details page. It keeps the app id and builds an AppDetails view
 * from it only when the content is first requested.
 */
using System.Windows.Controls;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class AppDetailsState : AppStoreState
    {
        readonly string appId;

        public AppDetailsState(AppStoreGuiManager guiManager, string appId)
            : base(guiManager)
        {
            this.appId = appId;
        }

        protected override UserControl CreateContentControl()
        {
            return new AppDetails(GuiManager, appId);
        }
    }
}
