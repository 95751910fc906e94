namespace Zenranix.Modeler.Controls.Windows.Buttons
{
	/// <summary>
	/// The styles of the Windows program's buttons (split, template and hyperlink buttons).
	/// </summary>
	public static class ButtonStyling
	{
		/// <summary>Registers the styles of this area; no control in the build names one of them, so there are none.</summary>
		public static void Init()
		{
		}
	}
}
