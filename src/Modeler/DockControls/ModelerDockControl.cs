using System.ComponentModel;
using System.Windows.Forms;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.DockControls
{
	/// <summary>
	/// A panel of the Windows program's main form. Init hands it the form and lets it follow the active editor and
	/// the closing of the app; the form asks it before its dock closes.
	/// </summary>
	public class ModelerDockControl : UserControl
	{
		public IDockControlContainer DockControlContainer { get; protected set; }

		public ISelectedObjectProvider SelectedObjectProvider { get; protected set; }

		public virtual void Init(IDockControlContainer container)
		{
			DockControlContainer = container;
			ServiceLocator.Resolve<ITabbedEditorManager>().ActiveEditorChanged += ActiveEditorChanged;
			ServiceLocator.Resolve<IProjectManager>().ProjectClosed += (project, modelerIsClosing) => ProjectClosed(project);
		}

		protected virtual void ActiveEditorChanged(ITabbedEditor activeEditor)
		{
		}

		protected virtual void ProjectClosed(IProject project)
		{
		}

		protected virtual void DockClosing(CancelEventArgs eventArgs)
		{
		}

		public void RaiseDockClosing(CancelEventArgs eventArgs) => DockClosing(eventArgs);
	}
}
