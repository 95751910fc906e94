using System;
using Zenranix.Modeler.SprintrConnector;

namespace Zenranix.Modeler.Sprintr
{
	/// <summary>
	/// Tells when a Team Server app's details have been loaded again.
	/// </summary>
	public interface ISprintrProjectUpdater
	{
		event Action<ISprintrProject> SprintrProjectUpdated;
	}
}
