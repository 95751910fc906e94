/*
 * Wraps the store control in a dockable WPF tab and forwards the opening of a subcategory or app,
 * and privacy type changes, to it. The control is created and initialized in the constructor, so
 * these calls work as soon as the tab exists.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.AppStoreIntegration;
using Zenranix.Modeler.Core.ViewModel;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.Core.View.AppStore;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	internal class AppStoreTab : WpfModelerTab
	{
		private readonly AppStoreControl appStoreControl;
		private System.ComponentModel.IContainer components;

		public AppStoreTab(IAppStoreAppImporter appStoreAppImporter, IAppStoreDataManagerFactory appStoreDataManagerFactory, ISignInManager signInManager, IAppStoreAppImporterUI appStoreAppImporterUI)
		{
			InitializeComponent();

			appStoreControl = new AppStoreControl();
			appStoreControl.Init(appStoreAppImporter, appStoreDataManagerFactory, signInManager, appStoreAppImporterUI);
			SetTabContent(appStoreControl);
		}

		public void OpenSubCategory(MxSubcategory subCategory) => appStoreControl.OpenSubCategory(subCategory);

		public void OpenApp(string appId) => appStoreControl.OpenApp(appId);

		public void SetPrivacyType(PrivacyType privacyType) => appStoreControl.SetPrivacyType(privacyType);

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the tab title and makes closing the tab only hide it, so the same tab instance,
		/// with its store navigation, can be shown again.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// AppStoreTab
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CloseAction = TD.SandDock.DockControlCloseAction.HideOnly;
			this.Name = "AppStoreTab";
			this.Text = "App Store";
			this.ResumeLayout(false);

		}
	}
}
