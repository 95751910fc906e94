namespace Zenranix.Modeler.UserManagement.Views
{
	/// <summary>
	/// The styles of the shared sign-in views.
	/// </summary>
	public static class SignInStyling
	{
		/// <summary>Registers the styles of this area; no control in the build names one of them, so there are none.</summary>
		public static void Init()
		{
		}
	}
}
