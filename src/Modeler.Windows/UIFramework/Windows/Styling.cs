namespace Zenranix.Modeler.UIFramework.Windows
{
	/// <summary>
	/// The styles of the UI framework's Windows controls.
	/// </summary>
	public static class Styling
	{
		/// <summary>Registers the styles of this area; no control in the build names one of them, so there are none.</summary>
		public static void Init()
		{
		}
	}
}
