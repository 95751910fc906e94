using Eto.Forms;

namespace Zenranix.Modeler.Utility
{
	public interface IDialogs
	{
		bool AskWarning(string question);
	}

	[Service]
	class Dialogs : IDialogs
	{
		public bool AskWarning(string question) =>
			MessageBox.Show(question, "Zenranix Studio Pro", MessageBoxButtons.YesNo, MessageBoxType.Warning) == DialogResult.Yes;
	}
}
