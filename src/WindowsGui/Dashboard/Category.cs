/*
 * Bindable category entry for the template chooser; name and selection changes go through
 * SetField, so bound views update.
 */
using Zenranix.Modeler.Controls.ViewModels;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	sealed class Category : ViewModel
	{
		private bool isSelected;
		private string name;

		public string Name
		{
			get => name;
			set => SetField(ref name, value);
		}

		public bool IsSelected
		{
			get => isSelected;
			set => SetField(ref isSelected, value);
		}
	}
}
