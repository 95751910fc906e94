/*
 * Shows a fixed piece of text, such as a separator or a detail value, inside the AppStore rows.
 */
using System.Windows.Controls;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public partial class TextItem : UserControl
	{
		private AppStoreGuiManager guiManager;

		public TextItem(AppStoreGuiManager guiManager, string text)
		{
			this.InitializeComponent();
			this.guiManager = guiManager;
			this.txtText.Text = text;
		}
	}
}
