using Zenranix.Modeler.Core;

namespace Zenranix.Modeler.Documentation
{
	/// <summary>
	/// Writes the documentation of an app's modules to one HTML file.
	/// </summary>
	public interface IDocumentationExporter
	{
		void Export(IProject project, string filePath);
	}
}
