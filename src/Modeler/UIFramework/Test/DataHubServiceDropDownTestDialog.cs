using Eto.Forms;
using Zenranix.Modeler.Controls.DropDowns.DataHubServiceDropDown;

namespace Zenranix.Modeler.UIFramework.Test
{
	/// <summary>
	/// A dev dialog that tries the Data Hub service drop-down: it lists some services and shows the one picked.
	/// </summary>
	public class DataHubServiceDropDownTestDialog : Dialog
	{
		public DataHubServiceDropDownTestDialog()
		{
			Title = "DataHubServiceDropDown";
			Padding = 12;
			var services = new[] { "Customers", "Orders", "Products" };
			var picked = new Label { Text = "Pick a service." };
			var dropDown = new DataHubServiceDropDown { DataStore = services };
			dropDown.SelectedIndexChanged += (s, e) => picked.Text = dropDown.SelectedIndex < 0 ? "Pick a service." : "Picked: " + services[dropDown.SelectedIndex];
			Content = new StackLayout { Spacing = 6, Items = { dropDown, picked } };
		}
	}
}
