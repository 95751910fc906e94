using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Projects.Export
{
	public interface INativeAppExporter
	{
		/// <summary>Writes the app's native app source, for the native packager to bundle; returns its folder.</summary>
		string Export(IProject project);
	}
}
