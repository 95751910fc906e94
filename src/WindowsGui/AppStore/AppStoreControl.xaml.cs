/*
 * Hosts the store view: a banner, a navigation bar and a content panel. Init must run before any
 * navigation, because it creates the GUI manager, and the manager's Navigate event swaps the shown
 * content and refreshes the navigation bar. Navigation bar clicks are forwarded to the manager. A
 * privacy type change updates the bar's combobox, the manager's current state and the banner
 * together.
 */
using System.Windows;
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Core.View.AppStore;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.WindowsGui.AppStore.States;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public partial class AppStoreControl : UserControl
	{
		AppStoreGuiManager guiManager;

		public AppStoreControl()
		{
			InitializeComponent();
		}

		public void Init(IAppStoreAppImporter appStoreAppImporter, IAppStoreDataManagerFactory appStoreDataManagerFactory, ISignInManager signInManager, IAppStoreAppImporterUI appStoreAppImporterUI)
		{
			guiManager = new AppStoreGuiManager(appStoreAppImporter, appStoreDataManagerFactory, signInManager, appStoreAppImporterUI);
			guiManager.Navigate += guiManager_Navigate;
		}

		private void guiManager_Navigate(UserControl userControl, PrivacyType privacyType, bool updatePrivacyType, bool enablePrivacyType)
		{
			// Only one content control is shown at a time: the old one is removed before the new
			// one is added and stretched to fill the panel.
			grdContents.Children.Clear();
			grdContents.Children.Add(userControl);
			userControl.HorizontalAlignment = HorizontalAlignment.Stretch;
			userControl.VerticalAlignment = VerticalAlignment.Stretch;
			// Back and forward availability is read after the manager has already switched state,
			// so the buttons match the updated history.
			navBar.UpdateToolbar(guiManager.AllowNavigateBack, guiManager.AllowNavigateForward, privacyType, updatePrivacyType, enablePrivacyType);
		}

		public void OpenSubCategory(MxSubcategory subCategory) => guiManager.OpenSubCategory(subCategory);

		public void OpenApp(string appId) => guiManager.OpenApp(appId);

		private void navBar_HomeClicked()
		{
			guiManager.NavigateHome();
		}

		private void navBar_BackClicked()
		{
			guiManager.NavigateBack();
		}

		private void navBar_ForwardClicked()
		{
			guiManager.NavigateForward();
		}

		private void navBar_SearchClicked(string searchText, PrivacyType privacyType)
		{
			guiManager.EnterState(new SearchResultsState(guiManager, searchText, privacyType));
		}

		private void navBar_ComboboxClicked(PrivacyType privacyType)
		{
			SetPrivacyType(privacyType);
		}

		public void SetPrivacyType(PrivacyType privacyType)
		{
			navBar.UpdatePrivacyCombobox(privacyType, true, true);
			guiManager.ApplyPrivacyType(privacyType);
			banner.ApplyPrivacyType(privacyType);
		}
	}
}
