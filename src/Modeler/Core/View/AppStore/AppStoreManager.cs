using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.AppStore
{
	/// <summary>
	/// Shows the Marketplace.
	/// </summary>
	public interface IAppStoreManager
	{
	}

	[Service]
	class AppStoreManager : IAppStoreManager
	{
	}
}
