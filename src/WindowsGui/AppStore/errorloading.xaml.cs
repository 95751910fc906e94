/*
 * Shows a fixed message saying the AppStore could not be reached.
 */
using System.Windows.Controls;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public partial class ErrorLoading : UserControl
	{
		public ErrorLoading()
		{
			InitializeComponent();

			this.txtError.Text = "Unable to connect to the Zenranix AppStore.";
		}
	}
}
