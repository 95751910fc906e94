using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Settings
{
	/// <summary>
	/// The app's settings document: its languages and configurations.
	/// </summary>
	public interface IProjectSettings : IDocument
	{
	}
}
