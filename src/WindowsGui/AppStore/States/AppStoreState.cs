/*
 * Abstract base for the App Store's navigation states. Each state holds the GUI manager and a
 * privacy type, and builds its view on the first read of ContentControl through the derived
 * CreateContentControl. The built control is then cached and reused.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public abstract class AppStoreState
    {
        AppStoreGuiManager guiManager;
        /// <summary>
        /// Stays null until ContentControl is first read, then holds that one view for the life of
        /// the state.
        /// </summary>
        UserControl contentControl;
        /// <summary>
        /// Protected so that derived constructors can set it directly. SetPrivacyType changes it
        /// later.
        /// </summary>
        protected PrivacyType privacyType;

        public AppStoreState(AppStoreGuiManager guiManager)
        {
            this.guiManager = guiManager;
            contentControl = null;
        }

        public AppStoreGuiManager GuiManager
        {
            get { return guiManager; }
        }

        // Lazily calls the CreateContentControl method, so this can be implemented using virtual methods
        // without the derived class constructors being called.
        public UserControl ContentControl
        {
            get
            {
                return contentControl ?? (contentControl = CreateContentControl());
            }
        }

        public PrivacyType PrivacyType
        {
            get { return privacyType; }
        }

        protected abstract UserControl CreateContentControl();

        public virtual void SetPrivacyType(PrivacyType privacyType)
        {
            this.privacyType = privacyType;
        }

        /// <summary>
        /// True unless a derived state overrides it; none of the states shown here do.
        /// </summary>
        public virtual bool EnablePrivacyType => true;
    }
}
