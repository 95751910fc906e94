/*
 * Navigation state that shows an ErrorLoading view. It needs nothing beyond the GUI manager.
 */
using System.Windows.Controls;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class ErrorLoadingState : AppStoreState
    {
        public ErrorLoadingState(AppStoreGuiManager guiManager)
            : base(guiManager)
        { }

        protected override UserControl CreateContentControl()
        {
            return new ErrorLoading();
        }
    }
}
