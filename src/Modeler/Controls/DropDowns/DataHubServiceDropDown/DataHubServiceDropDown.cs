using Eto;
using Zenranix.Modeler.Controls.DropDowns.FlatDropDown;

namespace Zenranix.Modeler.Controls.DropDowns.DataHubServiceDropDown
{
	public interface DataHubServiceDropDownHandler : IFlatDropDownHandler
	{
	}

	/// <summary>
	/// The flat drop-down that picks a Data Hub service; typing a service's name picks it.
	/// </summary>
	[Handler(typeof(DataHubServiceDropDownHandler))]
	public class DataHubServiceDropDown : FlatDropDown.FlatDropDown
	{
	}
}
