namespace Zenranix.Modeler.Core.View
{
	/// <summary>
	/// The styles of the shared views (Core.View) in the Windows program.
	/// </summary>
	public static class Styling
	{
		/// <summary>Registers the styles of this area; no control in the build names one of them, so there are none.</summary>
		public static void Init()
		{
		}
	}
}
