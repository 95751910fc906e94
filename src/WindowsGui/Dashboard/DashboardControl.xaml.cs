/*
 * Hosts the dashboard view and routes its clicks in two ways. Page changes go to the view model
 * taken from DataContext. App-store, portal, sign-in, open-app, template and app actions are
 * raised as events for the control's owner. The constructor clears focus rectangles across the
 * logical tree once InitializeComponent has built it, using a static walker that the template
 * chooser view also calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.ProjectHandling.Creators;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	public partial class DashboardControl : UserControl
	{
		public event Action AppStoreClicked;

		public event Action DeveloperPortalClicked;

		public event Action<AppTemplate> AppTemplateActivated;

		public event Action OpenAppClicked;

		public event Action SignInClicked;

		public event Action<AppDescription> AppHovered;

		public event Action<AppDescription> AppActivated;

		public event Action<string> ProjectDashboardActivated;

		public DashboardControl()
		{
			InitializeComponent();
			DisableFocusVisualStyle(this);
		}

		/// <summary>
		/// The cast runs on every access, so a replaced DataContext is picked up, but any handler
		/// below needs DataContext to be an IDashboardViewModel by then.
		/// </summary>
		private IDashboardViewModel ViewModel => (IDashboardViewModel)base.DataContext;

		private void OnMyAppsLinkClicked(object sender, MouseButtonEventArgs e)
		{
			ViewModel.SwitchToMyApps();
		}

		private void OnAppStoreLinkClicked(object sender, MouseButtonEventArgs e)
		{
			AppStoreClicked?.Invoke();
		}

		private void OnDeveloperPortalLinkClicked(object sender, MouseButtonEventArgs e)
		{
			DeveloperPortalClicked?.Invoke();
		}

		private void OnBackToDashboardClicked()
		{
			ViewModel.SwitchToMyApps();
		}

		private void OnTemplateSelected(NewAppTemplate template)
		{
			ViewModel.SwitchToTemplateDetails(template);
		}

		private void OnBackToTemplateChooserClicked()
		{
			ViewModel.SwitchToTemplateChooser();
		}

		/// <summary>
		/// New App and the back button from template details both return to the template chooser,
		/// and picking a template there moves on to its details page.
		/// </summary>
		private void OnNewAppClicked()
		{
			ViewModel.SwitchToTemplateChooser();
		}

		private void OnOpenAppClicked()
		{
			OpenAppClicked?.Invoke();
		}

		private void OnSignInClicked()
		{
			SignInClicked?.Invoke();
		}

		private void ActivateTemplate(AppTemplate appTemplate)
		{
			AppTemplateActivated?.Invoke(appTemplate);
		}

		private void OnAppHovered(AppDescription appInfo)
		{
			AppHovered?.Invoke(appInfo);
		}

		private void OnAppActivated(AppDescription appInfo)
		{
			AppActivated?.Invoke(appInfo);
		}

		private void OnProjectDashboardActivated(string sprintrProjectId)
		{
			ProjectDashboardActivated?.Invoke(sprintrProjectId);
		}

		/// <summary>
		/// Recursive walk of the logical tree. A Control has its focus rectangle cleared, and any
		/// DependencyObject has its logical children visited in turn. Plain content such as strings
		/// is neither a Control nor a DependencyObject, so it ends that branch.
		/// </summary>
		public static void DisableFocusVisualStyle(object root)
		{
			if (root is Control control)
			{
				control.FocusVisualStyle = null;
			}
			if (!(root is DependencyObject dependencyObject))
			{
				return;
			}
			foreach (object child in LogicalTreeHelper.GetChildren(dependencyObject))
			{
				DisableFocusVisualStyle(child);
			}
		}

		/// <summary>
		/// Marking the request handled keeps it from reaching ancestor scroll viewers, so they do
		/// not scroll to an element that asks to be shown, for example when a child takes focus.
		/// </summary>
		private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			e.Handled = true;
		}
	}
}
