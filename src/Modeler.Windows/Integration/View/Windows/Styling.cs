namespace Zenranix.Modeler.Integration.View.Windows
{
	/// <summary>
	/// The styles of the integration views (data hub) in the Windows program.
	/// </summary>
	public static class Styling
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
