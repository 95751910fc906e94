using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.VersionControl.Status
{
	/// <summary>
	/// Keeps the documents that are being merged.
	/// </summary>
	public interface IMergingDocumentsManager
	{
	}

	[Service]
	class MergingDocumentsManager : IMergingDocumentsManager
	{
	}
}
