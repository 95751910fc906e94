using System;

namespace Zenranix.Modeler.M2EEConnector
{
	/// <summary>
	/// Controls a running app's runtime; tells each line of its log.
	/// </summary>
	public interface IRuntimeController
	{
		event Action<string> LogMessageReceived;
	}
}
