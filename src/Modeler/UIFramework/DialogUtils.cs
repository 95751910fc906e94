using Eto.Forms;

namespace Zenranix.Modeler.UIFramework
{
	public static class DialogUtils
	{
		/// <summary>Shows the dialog over the main window, then disposes it.</summary>
		public static void ShowDialog(Dialog dialog)
		{
			using (dialog) dialog.ShowModal(Application.Instance.MainForm);
		}
	}
}
