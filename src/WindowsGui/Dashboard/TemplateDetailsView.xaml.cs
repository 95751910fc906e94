/*
 * Code-behind for the template details pane. It raises BackToTemplateChooserClicked on the back
 * click, and on the use-template click it raises TemplateActivated with an AppTemplate built from
 * the shown NewAppTemplate.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Zenranix.Modeler.ProjectHandling.Creators;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	public partial class TemplateDetailsView : UserControl
	{
		public event Action BackToTemplateChooserClicked;
		public event Action<AppTemplate> TemplateActivated;

		public TemplateDetailsView()
		{
			InitializeComponent();
			DashboardControl.DisableFocusVisualStyle(this);
		}

		/// <summary>
		/// Cast from DataContext on every access; a DataContext of any other type throws
		/// InvalidCastException.
		/// </summary>
		private TemplateDetailsViewModel ViewModel => (TemplateDetailsViewModel)DataContext;

		private void OnBackToTemplatesClicked(object sender, MouseButtonEventArgs e)
		{
			BackToTemplateChooserClicked?.Invoke();
		}

		private void OnUseThisTemplateClicked(object sender, RoutedEventArgs e)
		{
			NewAppTemplate template = ViewModel.Template;
			// Blank and FromDisk need no data, and AppStore passes the version ID and version set
			// when the tile was built. Any other source raises nothing.
			switch(template.TemplateSource)
			{
				case TemplateSource.Blank:
					TemplateActivated?.Invoke(AppTemplate.Blank);
					break;

				case TemplateSource.AppStore:
					TemplateActivated?.Invoke(AppTemplate.ForApp(template.AppVersionId, template.AppZenranixVersion));
					break;
				case TemplateSource.FromDisk:
					TemplateActivated?.Invoke(AppTemplate.FromDisk());
					break;
			}
		}
	}
}
