namespace Zenranix.Modeler.Controls.Windows.Buttons
{
	/// <summary>
	/// The styles of the Windows program's buttons (split, template and hyperlink buttons).
	/// </summary>
	public static class ButtonStyling
	{
		static bool initialized;

		/// <summary>
		/// Registers the styles of this area, once; later calls do nothing. No control in the build names
		/// one of its styles yet, so there is nothing to register so far.
		/// </summary>
		public static void Init()
		{
			if (initialized)
				return;
			initialized = true;
		}
	}
}
