/*
 * Provides the run, stop and publish actions of the MxDock and the Run and Stop buttons that call
 * them. Run and publish set the run mode on IRunProfileManager and then start the project. The two
 * buttons switch their visibility as the local runtime starts and stops and as projects open and
 * close.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.MainWindow
{
	/// <summary>
	/// The MxDock's run commands: run the app locally, stop it, publish it to its sandbox.
	/// </summary>
	public interface IMxDockViewModel
	{
		Action StartCommand { get; }
		Action StopCommand { get; }
		Action PublishCommand { get; }
	}

	[Service]
	class MxDockViewModel : IMxDockViewModel, IMxDockButtonProvider
	{
		readonly IRunProfileManager runProfileManager;
		readonly ILocalRunner localRunner;
		readonly IProjectManager projectManager;

		public MxDockViewModel(IRunProfileManager runProfileManager, ILocalRunner localRunner, IProjectManager projectManager)
		{
			this.runProfileManager = runProfileManager;
			this.localRunner = localRunner;
			this.projectManager = projectManager;
		}

		public Action StartCommand => () => Run(ProjectRunMode.Local);
		/// <summary>
		/// The delegate is bound to localRunner.Stop, and each read of the property creates a new
		/// delegate.
		/// </summary>
		public Action StopCommand => localRunner.Stop;
		public Action PublishCommand => () => Run(ProjectRunMode.Sandbox);

		void Run(ProjectRunMode mode)
		{
			// The mode has to be set before RunProject, which runs the project in whatever mode is
			// active.
			runProfileManager.ActiveRunMode = mode;
			runProfileManager.RunProject();
		}

		/// <summary>
		/// Being an iterator, none of this runs until the result is enumerated; each enumeration
		/// makes new buttons and adds another set of event handlers.
		/// </summary>
		public IEnumerable<(MxDockButtonViewModel button, int priority)> GetDockButtons()
		{
			var run = new MxDockButtonViewModel { Command = new MxDockCommand(StartCommand), ToolTip = "Run Locally" };
			var stop = new MxDockButtonViewModel { Command = new MxDockCommand(StopCommand), ToolTip = "Stop" };
			Action update = () =>
			{
				// Run shows only when a project is open and nothing runs locally, while Stop shows
				// whenever the runtime is in any other state.
				run.IsVisible = projectManager.Project != null && localRunner.RuntimeStatus == LocalRuntimeStatus.NotRunning;
				stop.IsVisible = localRunner.RuntimeStatus != LocalRuntimeStatus.NotRunning;
			};
			localRunner.RuntimeLaunching += update;
			localRunner.RuntimeStopped += update;
			projectManager.ProjectOpened += (p, n) => update();
			projectManager.ProjectClosed += (p, c) => update();
			update();
			yield return (run, 3);
			yield return (stop, 4);
		}
	}
}
