namespace Zenranix.Modeler.UserManagement.Windows.SignIn
{
	/// <summary>
	/// The styles of the Windows program's sign-in windows.
	/// </summary>
	public static class SignInStyling
	{
		/// <summary>Registers the styles of this area; no control in the build names one of them, so there are none.</summary>
		public static void Init()
		{
		}
	}
}
