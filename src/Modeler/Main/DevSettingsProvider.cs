using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
	public interface IDevSettingsProvider
	{
		bool IsDevModeEnabled { get; }
		int? ImpersonatedVersion { get; }
	}

	/// <summary>
	/// Dev mode and the impersonated version are the user's settings (DevModeEnabled, ImpersonatedVersion).
	/// </summary>
	[Service]
	class DevSettingsProvider : IDevSettingsProvider
	{
		readonly IModelerSettingsManager modelerSettingsManager;

		public DevSettingsProvider(IModelerSettingsManager modelerSettingsManager)
		{
			this.modelerSettingsManager = modelerSettingsManager;
		}

		public bool IsDevModeEnabled => modelerSettingsManager.Settings.DevModeEnabled;

		public int? ImpersonatedVersion => modelerSettingsManager.Settings.ImpersonatedVersion;
	}
}
