using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Operations
{
	/// <summary>
	/// Makes the updaters that change many documents of an app at once.
	/// </summary>
	public interface IUpdaterFactory
	{
	}

	[Service]
	class UpdaterFactory : IUpdaterFactory
	{
	}
}
