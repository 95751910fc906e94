using ActiproSoftware.Windows.Controls.Docking;

namespace Zenranix.Modeler.WindowsGui
{
    // Customized in order to remove the modal dialog opened during Switching windows (alt-tab) in the environment.
    class DialoglessStandardSwitcher : StandardSwitcher
    {
        /// <summary>
        /// The base behaviour is replaced entirely: picking a document window selects it directly,
        /// and non-document windows are ignored.
        /// </summary>
        protected override void OnSelectedWindowChanged(DockingWindow oldValue, DockingWindow newValue)
        {
            if (newValue is DocumentWindow documentWindow)
            {
                documentWindow.IsSelected = true;
            }
        }
    }
}
