/*
 * Code-behind for the template chooser. Pager and category clicks change the view model's state
 * directly, while back and template clicks are raised as events that the dashboard handles. Each
 * click handler finds its item through the clicked element's DataContext and ignores the click
 * when that DataContext has another type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	public partial class TemplateChooserView : UserControl
	{
		public event Action BackToDashboardClicked;

		public event Action<NewAppTemplate> TemplateSelected;

		public TemplateChooserView()
		{
			InitializeComponent();
			DashboardControl.DisableFocusVisualStyle(this);
		}

		private TemplateChooserViewModel ViewModel => (TemplateChooserViewModel)base.DataContext;

		private void OnBackToDashboardClicked(object sender, MouseButtonEventArgs e)
		{
			BackToDashboardClicked?.Invoke();
		}

		private void OnPagerItemClicked(object sender, MouseButtonEventArgs e)
		{
			if (sender is FrameworkElement frameworkElement && frameworkElement.DataContext is PagerItem pagerItem)
			{
				// The page is chosen by the item's own Index property.
				ViewModel.SetActivePagerItem(pagerItem.Index);
			}
		}

		private void OnTemplateClicked(object sender, MouseButtonEventArgs e)
		{
			if (sender is FrameworkElement frameworkElement && frameworkElement.DataContext is NewAppTemplate template)
			{
				TemplateSelected?.Invoke(template);
			}
		}

		private void OnCategoryClicked(object sender, MouseButtonEventArgs e)
		{
			if (sender is FrameworkElement frameworkElement && frameworkElement.DataContext is Category category)
			{
				ViewModel.ActiveCategoryName = category.Name;
			}
		}
	}
}
