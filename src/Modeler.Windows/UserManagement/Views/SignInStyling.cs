namespace Zenranix.Modeler.UserManagement.Views
{
	/// <summary>
	/// The styles of the shared sign-in views.
	/// </summary>
	public static class SignInStyling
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
