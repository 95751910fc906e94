/*
 * Bindable page button for the template chooser, with a fixed zero-based page index and an active
 * flag.
 */
using Zenranix.Modeler.Controls.ViewModels;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	class PagerItem : ViewModel
	{
		private bool _isActive;

		public PagerItem(int index)
		{
			Index = index;
		}

		public int Index { get; }

		public bool IsActive
		{
			get => _isActive;
			set => SetField(ref _isActive, value);
		}
	}
}
