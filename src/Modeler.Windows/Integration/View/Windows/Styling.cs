namespace Zenranix.Modeler.Integration.View.Windows
{
	/// <summary>
	/// The styles of the integration views (data hub) in the Windows program.
	/// </summary>
	public static class Styling
	{
		/// <summary>Registers the styles of this area; no control in the build names one of them, so there are none.</summary>
		public static void Init()
		{
		}
	}
}
