using Eto.Drawing;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.Dialogs
{
	/// <summary>
	/// A dialog without a frame or background of its own, such as the About window; a click or a key closes it.
	/// </summary>
	public class TransparentDialog : Dialog
	{
		public TransparentDialog()
		{
			WindowStyle = WindowStyle.None;
			BackgroundColor = Colors.Transparent;
			MouseDown += (s, e) => Close();
			KeyDown += (s, e) => Close();
		}
	}
}
