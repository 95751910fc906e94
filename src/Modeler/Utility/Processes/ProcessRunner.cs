using System.Diagnostics;
using Eto;

namespace Zenranix.Modeler.Utility.Processes
{
	public interface IProcessRunner
	{
		void OpenFolderInWindowsExplorer(string folder);
	}

	[Service]
	class ProcessRunner : IProcessRunner
	{
		public void OpenFolderInWindowsExplorer(string folder) => Open(folder);

		/// <summary>Opens a folder, file or URL with the desktop's program for it (xdg-open outside Windows).</summary>
		internal static void Open(string target)
		{
			if (EtoEnvironment.Platform.IsWindows) Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
			else Process.Start(new ProcessStartInfo("xdg-open", "\"" + target + "\"") { UseShellExecute = false });
		}
	}
}
