/*
 * Bindable holder for the template shown in the details pane; changes notify through SetField.
 */
using Zenranix.Modeler.Controls.ViewModels;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	class TemplateDetailsViewModel : ViewModel
	{
		private NewAppTemplate _template;

		public NewAppTemplate Template
		{
			get => _template;
			set => SetField(ref _template, value);
		}
	}
}
