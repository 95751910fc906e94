/*
 * Reports, through Eto's platform detection, whether the program runs on Windows.
 */
using Eto;

namespace Zenranix.Modeler.Utility.Platform
{
	public interface IPlatformProvider
	{
		bool IsWindows { get; }
	}

	[Service]
	class PlatformProvider : IPlatformProvider
	{
		public bool IsWindows => EtoEnvironment.Platform.IsWindows;
	}
}
