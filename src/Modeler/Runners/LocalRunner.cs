/*
 * Tracks one local run through three statuses and does its work on a pool thread. Run deploys the
 * app, starts the runtime process, waits until the admin interface answers, sends the stored log
 * level and starts the app. A separate thread then polls the runtime's log and raises
 * LogMessageReceived for each message. The run counter ties each log thread to one run: Stop and
 * each new Run bump it, so an older thread ends at its next check. When starting fails with one of
 * the caught error types, the process is killed, the status is reset and an error is shown on the
 * GUI thread.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Deployment;
using Zenranix.Modeler.Deployment.Local;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Gui;
using Zenranix.Modeler.Utility.Logging;

namespace Zenranix.Modeler.Runners
{
	public enum LocalRuntimeStatus
	{
		NotRunning,
		Launching,
		Running
	}

	public interface ILocalRunner
	{
		LocalRuntimeStatus RuntimeStatus { get; }
		event Action RuntimeLaunching;
		event Action RuntimeStarted;
		event Action RuntimeStopped;
		event Action NativePackagerLaunching;
		event Action NativePackagerStarted;
		event Action NativePackagerStopped;
		/// <summary>The lowest level of the runtime's log messages that the Console shows.</summary>
		LogLevel AutoSubscribeLogLevel { get; set; }
		/// <summary>The admin interface of the running runtime, or null.</summary>
		M2EEClient Client { get; }
		/// <summary>Deploys the app and starts its runtime with the active configuration; returns once it runs or failed.</summary>
		Task Run(IProject project);
		void Stop();
	}

	/// <summary>
	/// Runs the open app on this machine: deploys it, starts the runtime through the launcher, and passes its log to the Console.
	/// </summary>
	[Service]
	class LocalRunner : ILocalRunner, IRuntimeController
	{
		static readonly ILogger logger = LogManager.GetCurrentClassLogger();
		readonly IDeployAndRunUtil deployAndRunUtil;
		readonly ILaunchConfigFactory launchConfigFactory;
		readonly IRuntimeLauncher runtimeLauncher;
		readonly Lazy<IToolWindowManager> toolWindowManager;
		readonly IGuiThreadExecutor guiThreadExecutor;
		readonly IDialogs dialogs;
		LogLevel logLevel = LogLevel.Info;
		/// <summary>
		/// Counts runs. PollLog keeps polling only while this still equals the value taken when its
		/// run began.
		/// </summary>
		int run;

		public LocalRunner(IDeployAndRunUtil deployAndRunUtil, ILaunchConfigFactory launchConfigFactory, IRuntimeLauncher runtimeLauncher,
			Lazy<IToolWindowManager> toolWindowManager, IGuiThreadExecutor guiThreadExecutor, IDialogs dialogs, IApplicationManager applicationManager)
		{
			// Hooking Stop to application close sends the running runtime its shutdown request.
			// Stop does nothing when the runtime is not running.
			applicationManager.Closed += Stop;
			this.deployAndRunUtil = deployAndRunUtil;
			this.launchConfigFactory = launchConfigFactory;
			this.runtimeLauncher = runtimeLauncher;
			this.toolWindowManager = toolWindowManager;
			this.guiThreadExecutor = guiThreadExecutor;
			this.dialogs = dialogs;
		}

		public LocalRuntimeStatus RuntimeStatus { get; private set; }
		public M2EEClient Client { get; private set; }
		public event Action RuntimeLaunching;
		public event Action RuntimeStarted;
		public event Action RuntimeStopped;
		public event Action<string> LogMessageReceived;

		/// <summary>This program builds no native apps locally, so it runs no native packager.</summary>
		public event Action NativePackagerLaunching { add { } remove { } }
		public event Action NativePackagerStarted { add { } remove { } }
		public event Action NativePackagerStopped { add { } remove { } }

		public LogLevel AutoSubscribeLogLevel
		{
			get => logLevel;
			set
			{
				logLevel = value;
				// While launching, the new level is only stored; Run sends the stored level once
				// the runtime answers.
				if (RuntimeStatus == LocalRuntimeStatus.Running) Client.Request("set_log_level", new { level = value.ToString() });
			}
		}

		public Task Run(IProject project)
		{
			// A second Run while one is launching or running is ignored, and the returned task is
			// already complete.
			if (RuntimeStatus != LocalRuntimeStatus.NotRunning) return Task.CompletedTask;
			SetStatus(LocalRuntimeStatus.Launching, RuntimeLaunching);
			// Taken before the task starts, so PollLog can tell whether Stop or a later Run has
			// superseded this run.
			var current = ++run;
			guiThreadExecutor.Execute(() =>
			{
				toolWindowManager.Value.InitConsoleDock(null, this);
				toolWindowManager.Value.ActivateConsoleDock();
			});
			return Task.Run(() =>
			{
				System.Diagnostics.Process process = null;
				try
				{
					deployAndRunUtil.Deploy(project, false);
					var launchConfig = launchConfigFactory.CreateLaunchConfig(project.Settings.ConfigurationSettings.ActiveConfiguration, null);
					Client = new M2EEClient($"http://127.0.0.1:{launchConfig.ServerPort}/", launchConfig.ServerPassword);
					process = runtimeLauncher.StartM2EEServer(launchConfig, Path.Combine(launchConfig.M2EELogDir, "m2ee_log.txt"));
					// Retries with 100 ms pauses until the admin interface answers. A process that
					// exits meanwhile ends the wait with an M2EEException, which the catch below
					// handles.
					while (!Client.Ping(1000))
					{
						if (process.HasExited) throw new M2EEException("The runtime stopped while starting.");
						Thread.Sleep(100);
					}
					// Sends the level stored by AutoSubscribeLogLevel, since the setter only
					// forwards it while the status is Running.
					Client.Request("set_log_level", new { level = logLevel.ToString() });
					Client.Request("start");
					SetStatus(LocalRuntimeStatus.Running, RuntimeStarted);
					PollLog(current);
				}
				catch (Exception e) when (e is M2EEException || e is WebException || e is IOException || e is System.ComponentModel.Win32Exception)
				{
					LoggerUtil.Error(logger, "Could not run the app", e);
					// Kills a runtime that started but never answered, and waits for it to exit
					// before the status becomes NotRunning.
					if (process?.HasExited == false) { process.Kill(); process.WaitForExit(); }
					SetStatus(LocalRuntimeStatus.NotRunning, RuntimeStopped);
					guiThreadExecutor.ExecuteAsync(() => dialogs.Error("The app could not be run: " + e.Message));
				}
			});
		}

		public void Stop()
		{
			// Bumping run before the shutdown request makes the current log thread stop at its
			// next check.
			if (RuntimeStatus == LocalRuntimeStatus.NotRunning) return;
			run++;
			try
			{
				// A runtime that does not answer is only logged; the status goes to NotRunning
				// either way.
				Client.Request("shutdown");
			}
			catch (Exception e) when (e is M2EEException || e is WebException)
			{
				LoggerUtil.Info(logger, "The runtime did not answer the shutdown: " + e.Message);
			}
			SetStatus(LocalRuntimeStatus.NotRunning, RuntimeStopped);
		}

		void PollLog(int current)
		{
			// The log position to ask from. Each answer's "next" value becomes the following
			// request's "since".
			var next = 0;
			new Thread(() =>
			{
				while (run == current)
				{
					try
					{
						var feedback = Client.Request("get_log_messages", new { since = next });
						foreach (var message in feedback["messages"])
							LogMessageReceived?.Invoke($"{message["timestamp"]} {message["level"]} {message["node"]}: {message["message"]}");
						next = (int)feedback["next"];
					}
					catch (Exception e) when (e is M2EEException || e is WebException)
					{
						// A failed log request is taken as the end of the runtime. If this run is
						// still current, Stop runs on the GUI thread to reset the status;
						// otherwise the thread just ends.
						if (run == current) guiThreadExecutor.ExecuteAsync(Stop);
						return;
					}
					Thread.Sleep(300);
				}
			}) { IsBackground = true, Name = "Runtime log" }.Start();
		}

		/// <summary>
		/// The status is set before the event is raised, so handlers read the new RuntimeStatus.
		/// </summary>
		void SetStatus(LocalRuntimeStatus status, Action raise)
		{
			RuntimeStatus = status;
			raise?.Invoke();
		}
	}
}
