namespace Zenranix.Modeler.UIFramework.WebView
{
	/// <summary>
	/// Starts the embedded browser engine of the Windows program, and shuts it down when the program closes.
	/// </summary>
	public interface ICefInitializer
	{
		void Initialize(string versionText);
		void OnApplicationClosed();
	}
}
