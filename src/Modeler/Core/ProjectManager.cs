using System;
using System.Collections.Generic;
using Zenranix.Modeler.Storage;

namespace Zenranix.Modeler.Core
{
	public interface IProject
	{
		string FilePath { get; }
		IDictionary<Guid, IStorageUnit> BuildUnitDictionary();
	}

	public interface IDocument : IStorageUnit
	{
	}

	public interface IProjectManager
	{
		IProject Project { get; }
		event Action<IProject, bool> ProjectOpened;
		event Action<IProject, bool> ProjectClosed;
	}

}
