/*
 * Sets the banner title from the privacy type: experimental, public and private each map to their
 * own text.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public partial class AppStoreBannerControl : UserControl
	{
		public AppStoreBannerControl()
		{
			InitializeComponent();
		}

		public void ApplyPrivacyType(PrivacyType privacyType)
		{
			// Any other value leaves the current title unchanged.
			switch (privacyType)
			{
				case PrivacyType.Experimental:
					appStoreTitle.Text = "App Store";
					break;
				case PrivacyType.Public:
					appStoreTitle.Text = "Zenranix Community App Store";
					break;
				case PrivacyType.Private:
					appStoreTitle.Text = "Enterprise App Store";
					break;
			}
		}
	}
}
