/*
 * Tracks which dashboard page is shown by holding a reference to one of three page view models.
 * The views bind to the three Is...Shown flags, which compare that reference by identity.
 */
using Zenranix.Modeler.Controls.ViewModels;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	/// <summary>
	/// The dashboard's pages; one of them is shown, My Apps at first.
	/// </summary>
	[Service]
	class DashboardViewModel : ViewModel, IDashboardViewModel
	{
		private object shownPage;

		public DashboardViewModel(MyAppsViewModel myApps, TemplateChooserViewModel templateChooser)
		{
			MyApps = myApps;
			TemplateChooser = templateChooser;
			shownPage = myApps;
		}

		public MyAppsViewModel MyApps { get; }

		public TemplateChooserViewModel TemplateChooser { get; }

		public TemplateDetailsViewModel TemplateDetails { get; } = new TemplateDetailsViewModel();

		public bool IsMyAppsShown => shownPage == MyApps;

		public bool IsTemplateChooserShown => shownPage == TemplateChooser;

		public bool IsTemplateDetailsShown => shownPage == TemplateDetails;

		public void SwitchToMyApps() => Show(MyApps);

		public void SwitchToTemplateChooser() => Show(TemplateChooser);

		public void SwitchToTemplateDetails(NewAppTemplate template)
		{
			// The template is set before the switch, so the details page already holds it when its
			// flag turns true.
			TemplateDetails.Template = template;
			Show(TemplateDetails);
		}

		private void Show(object page)
		{
			shownPage = page;
			// All three flags are raised on each switch because the old page's flag turns false
			// and the new one's true; going from My Apps to the chooser changes two of them.
			OnPropertyChanged(nameof(IsMyAppsShown));
			OnPropertyChanged(nameof(IsTemplateChooserShown));
			OnPropertyChanged(nameof(IsTemplateDetailsShown));
		}
	}
}
