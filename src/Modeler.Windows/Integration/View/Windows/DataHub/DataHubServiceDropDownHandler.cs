using Zenranix.Modeler.Controls.Windows.DropDowns;

namespace Zenranix.Modeler.Integration.View.Windows.DataHub
{
	/// <summary>
	/// The WPF DataHubServiceDropDown: the flat combo box, in which typing the start of a service's name
	/// picks that service.
	/// </summary>
	public class DataHubServiceDropDownHandler : FlatDropDownHandler, Controls.DropDowns.DataHubServiceDropDown.DataHubServiceDropDownHandler
	{
		public DataHubServiceDropDownHandler()
		{
			Control.IsEditable = true;
			Control.IsTextSearchEnabled = true;
		}
	}
}
