using System;
using System.Collections.Generic;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.VersionControl.Status
{
	/// <summary>
	/// Keeps the documents that are being merged.
	/// </summary>
	public interface IMergingDocumentsManager
	{
		bool IsDocumentMerging(Guid documentId);
	}

	[Service]
	class MergingDocumentsManager : IMergingDocumentsManager
	{
		/// <summary>This version starts no merge, so it holds no document.</summary>
		readonly HashSet<Guid> mergingDocuments = new HashSet<Guid>();

		public bool IsDocumentMerging(Guid documentId) => mergingDocuments.Contains(documentId);
	}
}
