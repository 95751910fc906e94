namespace Zenranix.Modeler.WebUI.Native.Navigation
{
	/// <summary>
	/// The navigation of the app's native mobile app.
	/// </summary>
	public class NativeNavigationProfile
	{
		public string Name { get; set; }
	}
}
