/*
 * Starts a local runtime process for an app configuration. The factory gathers the ports from the
 * configuration, the deployment folder from its project, a log folder under it and a fresh admin
 * password. The launcher turns the "RuntimeCommand" setting into a program and arguments, appends
 * the launch options, and passes the password through an environment variable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using Zenranix.Common;
using Zenranix.Modeler.Settings;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment.Local
{
	/// <summary>
	/// How a runtime is started for a configuration of an app.
	/// </summary>
	public class LaunchConfig
	{
		public int ServerPort { get; set; }
		public int RuntimePort { get; set; }
		public SecureString ServerPassword { get; set; }
		public string DeploymentDir { get; set; }
		/// <summary>
		/// The factory sets this to the "log" folder inside the deployment folder.
		/// </summary>
		public string M2EELogDir { get; set; }
		public string JavaExePath { get; set; }
	}

	public interface ILaunchConfigFactory
	{
		LaunchConfig CreateLaunchConfig(IConfiguration configuration, string javaExePath);
	}

	[Service]
	class LaunchConfigFactory : ILaunchConfigFactory
	{
		public LaunchConfig CreateLaunchConfig(IConfiguration configuration, string javaExePath)
		{
			var deploymentDir = configuration.GetProject().DeploymentDir;
			// Each call makes a new random password of 32 hex digits (the "N" GUID format), so two
			// launch configs never share one.
			return new LaunchConfig
			{
				ServerPort = configuration.AdminPortNumber,
				RuntimePort = configuration.RuntimePortNumber,
				ServerPassword = Guid.NewGuid().ToString("N").ToSecureString(),
				DeploymentDir = deploymentDir,
				M2EELogDir = Path.Combine(deploymentDir, "log"),
				JavaExePath = javaExePath
			};
		}
	}

	public interface IRuntimeLauncher
	{
		/// <summary>Starts the runtime of the launch config; it writes its log to the file.</summary>
		Process StartM2EEServer(LaunchConfig launchConfig, string logFile);
	}

	/// <summary>
	/// Starts the runtime program named by the setting "RuntimeCommand" ("{BaseDirectory}" stands for this program's folder, with the separator after it).
	/// </summary>
	[Service]
	class RuntimeLauncher : IRuntimeLauncher
	{
		readonly IConfigurationProvider configurationProvider;

		public RuntimeLauncher(IConfigurationProvider configurationProvider)
		{
			this.configurationProvider = configurationProvider;
		}

		public Process StartM2EEServer(LaunchConfig launchConfig, string logFile)
		{
			// Creates the log file's folder before the process starts.
			Directory.CreateDirectory(Path.GetDirectoryName(logFile));
			// Splits at the first space only, into the program and the rest of its arguments.
			// Example: base directory "/opt/app/" is trimmed to "/opt/app" and given one
			// separator, so "{BaseDirectory}run.sh -v" becomes "/opt/app/run.sh" and "-v".
			var command = configurationProvider.GetSetting("RuntimeCommand").Replace("{BaseDirectory}", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + Path.DirectorySeparatorChar).Split(new[] { ' ' }, 2);
			// Without a space in the setting, the arguments start with a blank before
			// "--admin-port". The paths are quoted so folders with spaces stay one argument.
			var startInfo = new ProcessStartInfo(command[0],
				$"{(command.Length > 1 ? command[1] : "")} --admin-port {launchConfig.ServerPort} --port {launchConfig.RuntimePort} --deployment-dir \"{launchConfig.DeploymentDir}\" --log \"{logFile}\"")
			{
				UseShellExecute = false,
				CreateNoWindow = true
			};
			// UseShellExecute is false, which is required for EnvironmentVariables to reach the
			// child process.
			startInfo.EnvironmentVariables["M2EE_ADMIN_PASS"] = launchConfig.ServerPassword.ToPlainString();
			return Process.Start(startInfo);
		}
	}
}
