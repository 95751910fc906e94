namespace Zenranix.Modeler.M2EEConnector
{
	/// <summary>
	/// Controls a running app's runtime.
	/// </summary>
	public interface IRuntimeController
	{
	}
}
