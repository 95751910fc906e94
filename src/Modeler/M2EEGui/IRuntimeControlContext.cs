namespace Zenranix.Modeler.M2EEGui
{
	/// <summary>
	/// The context in which the UI controls a runtime.
	/// </summary>
	public interface IRuntimeControlContext
	{
	}
}
