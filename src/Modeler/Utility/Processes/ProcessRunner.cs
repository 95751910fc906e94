/*
 * Opens an existing folder with the desktop's own program, throwing first when the folder is
 * missing. Windows uses shell execution, and other platforms run xdg-open.
 */
using System.Diagnostics;
using System.IO;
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
		public void OpenFolderInWindowsExplorer(string folder)
		{
			if (!Directory.Exists(folder)) throw new DirectoryNotFoundException($"The folder '{folder}' does not exist.");
			Open(folder);
		}

		/// <summary>Opens a folder, file or URL with the desktop's program for it (xdg-open outside Windows).</summary>
		internal static void Open(string target)
		{
			// Outside Windows the target is wrapped in quotes so a path with spaces stays one
			// xdg-open argument.
			if (EtoEnvironment.Platform.IsWindows) Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
			else Process.Start(new ProcessStartInfo("xdg-open", "\"" + target + "\"") { UseShellExecute = false });
		}
	}
}
