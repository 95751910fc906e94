using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	/// <summary>
	/// My Apps: new and open app buttons, the recent and Team Server apps with a search, and the Discover links.
	/// Hovering an app raises AppHovered with it, and with null when the mouse leaves it.
	/// </summary>
	public partial class MyAppsView : UserControl
	{
		public event Action NewAppClicked;

		public event Action OpenAppClicked;

		public event Action SignInClicked;

		public event Action<AppDescription> AppHovered;

		public event Action<AppDescription> AppActivated;

		public event Action<string> ProjectDashboardActivated;

		public MyAppsView()
		{
			InitializeComponent();
		}

		private MyAppsViewModel ViewModel => (MyAppsViewModel)DataContext;

		private static AppDescription App(object sender) => ((MyApp)((FrameworkElement)sender).DataContext).AppDescription;

		private void OnNewAppClicked(object sender, RoutedEventArgs e) => NewAppClicked?.Invoke();

		private void OnOpenAppClicked(object sender, RoutedEventArgs e) => OpenAppClicked?.Invoke();

		private void OnSignInClicked(object sender, MouseButtonEventArgs e) => SignInClicked?.Invoke();

		private void OnAppMouseEnter(object sender, MouseEventArgs e) => AppHovered?.Invoke(App(sender));

		private void OnAppMouseLeave(object sender, MouseEventArgs e) => AppHovered?.Invoke(null);

		private void OnAppClicked(object sender, MouseButtonEventArgs e) => AppActivated?.Invoke(App(sender));

		/// <summary>The link lies on the app's tile: handling the click keeps the tile from opening the app.</summary>
		private void OnProjectDashboardClicked(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
			ProjectDashboardActivated?.Invoke(App(sender).SprintrProjectId);
		}

		private void OnShowAllAppsClicked(object sender, RoutedEventArgs e) => ViewModel.ShowAllApps = true;

		private void OnDiscoverLinkClicked(object sender, MouseButtonEventArgs e) =>
			ViewModel.OpenUrl(((DiscoverZenranixLink)((FrameworkElement)sender).DataContext).Url);
	}
}
