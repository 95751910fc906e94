namespace Zenranix.Modeler.Microflows
{
	/// <summary>
	/// An element of a microflow.
	/// </summary>
	public interface IMicroflowObject
	{
	}
}
