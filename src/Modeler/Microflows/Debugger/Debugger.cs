/*
 * Connects to the locally running app's runtime through its admin client, sends the breakpoint
 * list, then polls for paused microflows every 300 ms on a background thread. The calling thread
 * and the poller share the connection state: the loop runs while IsConnected is true, and
 * SetConnected(false) ends it, whether it comes from Disconnect, a stopped runtime or a failed
 * request. Step commands go to the microflow the poller last selected, and all UI updates are sent
 * to the GUI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.M2EEConnector;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Microflows.Debugger
{
	public enum DebuggerCommand
	{
		StepInto,
		StepOver,
		StepOut,
		Continue
	}

	/// <summary>
	/// A microflow of the running app that stopped at a breakpoint.
	/// </summary>
	public class PausedMicroflow
	{
		public string Id { get; set; }
		public string Microflow { get; set; }
		public int Step { get; set; }
	}

	public interface IDebuggerController
	{
		bool IsConnected { get; }
		event Action IsConnectedChanged;
		void Connect();
		void Disconnect();
	}

	public interface IDebuggerUI
	{
		event Action<PausedMicroflow> OnSelectedPausedMicroflowChanged;
		void ExecuteCommand(DebuggerCommand command);
		/// <summary>The microflows paused at breakpoints now.</summary>
		IEnumerable<PausedMicroflow> PausedMicroflows { get; }
		void StopDebugging();
	}

	/// <summary>
	/// Debugs the app that runs on this machine through the runtime's admin interface; while connected it follows the paused microflows,
	/// shown in the Debugger tool window, the first of them selected.
	/// </summary>
	[Service]
	class Debugger : IDebuggerController, IDebuggerUI
	{
		readonly ILocalRunner localRunner;
		readonly IGuiThreadExecutor guiThreadExecutor;
		readonly IDialogs dialogs;
		readonly Lazy<IToolWindowManager> toolWindowManager;
		/// <summary>
		/// The first paused microflow of the last poll, or null; step commands target it.
		/// </summary>
		PausedMicroflow selected;

		public Debugger(ILocalRunner localRunner, IGuiThreadExecutor guiThreadExecutor, IDialogs dialogs, Lazy<IToolWindowManager> toolWindowManager)
		{
			this.localRunner = localRunner;
			this.guiThreadExecutor = guiThreadExecutor;
			this.dialogs = dialogs;
			this.toolWindowManager = toolWindowManager;
			// A stopped runtime drops the connection state without sending a disconnect request.
			localRunner.RuntimeStopped += () => SetConnected(false);
		}

		public bool IsConnected { get; private set; }
		public event Action IsConnectedChanged;
		public event Action<PausedMicroflow> OnSelectedPausedMicroflowChanged;
		public IEnumerable<PausedMicroflow> PausedMicroflows { get; private set; } = new List<PausedMicroflow>();

		public void StopDebugging() => Disconnect();

		public void Connect()
		{
			// Only a running local runtime can be debugged; otherwise the user is told and nothing
			// is sent.
			if (localRunner.RuntimeStatus != LocalRuntimeStatus.Running)
			{
				dialogs.Info("Run the app locally before connecting the debugger.");
				return;
			}
			localRunner.Client.Request("debugger_connect");
			SetConnected(true);
			// Removing the handler before adding it keeps a single handler when the debugger
			// connects again.
			Breakpoints.BreakpointsChanged -= SetBreakpoints;
			Breakpoints.BreakpointsChanged += SetBreakpoints;
			SetBreakpoints();
			toolWindowManager.Value.ActivateDebuggerDock();
			// A background thread does not keep the process alive on exit.
			new Thread(Follow) { IsBackground = true, Name = "Debugger" }.Start();
		}

		BreakpointsViewModel Breakpoints => toolWindowManager.Value.GetToolWindowViewModel<BreakpointsViewModel>();

		void SetBreakpoints()
		{
			// Breakpoint changes made while disconnected are not sent; the next Connect sends the
			// full list.
			if (IsConnected) localRunner.Client.Request("set_breakpoints", new { microflows = Breakpoints.BreakpointMicroflows });
		}

		public void Disconnect()
		{
			if (!IsConnected) return;
			localRunner.Client.Request("debugger_disconnect");
			SetConnected(false);
		}

		public void ExecuteCommand(DebuggerCommand command)
		{
			// With no paused microflow selected, the command is dropped.
			if (selected != null) localRunner.Client.Request("debugger_command", new { id = selected.Id, command = command.ToString() });
		}

		void Follow()
		{
			while (IsConnected)
			{
				try
				{
					var paused = localRunner.Client.Request("debugger_status")["paused"].ToObject<List<PausedMicroflow>>();
					PausedMicroflows = paused;
					var first = paused.FirstOrDefault();
					// The selection changes when the first entry's id or step differs from the
					// last one; for example, a microflow that moves from step 3 to step 4 updates
					// the message, while an empty poll after an empty poll changes nothing.
					if (first?.Id != selected?.Id || first?.Step != selected?.Step)
					{
						selected = first;
						guiThreadExecutor.ExecuteAsync(() =>
						{
							toolWindowManager.Value.GetToolWindowViewModel<DebuggerViewModel>().Show(first == null ? "Connected; no microflow is paused." : $"Paused: {first.Microflow}, step {first.Step}");
							OnSelectedPausedMicroflowChanged?.Invoke(first);
						});
					}
				}
				catch (Exception e) when (e is M2EEException || e is WebException)
				{
					// An admin or network failure ends the connection, and the loop stops after
					// its sleep.
					SetConnected(false);
				}
				Thread.Sleep(300);
			}
		}

		void SetConnected(bool connected)
		{
			// A call with the state already in place does nothing, so the events fire only on a
			// real change.
			if (IsConnected == connected) return;
			IsConnected = connected;
			// These are cleared on the calling thread before the UI update is queued, so the next
			// poll starts from no selection.
			if (!connected) { selected = null; PausedMicroflows = new List<PausedMicroflow>(); }
			guiThreadExecutor.ExecuteAsync(() =>
			{
				toolWindowManager.Value.GetToolWindowViewModel<DebuggerViewModel>().Show(connected ? "Connected; no microflow is paused." : "Not connected to a running app.");
				if (!connected) OnSelectedPausedMicroflowChanged?.Invoke(null);
				IsConnectedChanged?.Invoke();
			});
		}
	}
}
