using System;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui
{
    /// <summary>
    /// The Windows program's GUI: the main form with the app's open and close events and the active editor tab.
    /// </summary>
    public interface IModelerGui
    {
        ModelerSettings Settings { get; }
        IMainForm MainForm { get; }
        event Action<IProject, bool> ProjectClosed;
        event Action<IProject> ProjectChanged;
        void Init(IMainForm mainForm);
        void UpdateTabs();
        void UpdateForActiveTab(bool force);
        void RaiseActiveEditorTabChanged(ITabbedEditor editor);
        bool CloseProject(bool modelerIsClosing);
        IDocument GetActiveDocument();
    }

    [Service]
    public class ModelerGui : IModelerGui
    {
        readonly IModelerSettingsManager modelerSettingsManager;
        readonly IProjectCloser projectCloser;
        readonly IDockControlManager dockControlManager;

        public ModelerGui(IModelerSettingsManager modelerSettingsManager, IProjectManager projectManager, IProjectCloser projectCloser,
            IDockControlManager dockControlManager)
        {
            this.modelerSettingsManager = modelerSettingsManager;
            this.projectCloser = projectCloser;
            this.dockControlManager = dockControlManager;
            projectManager.ProjectOpened += (project, isNewProject) => ProjectChanged?.Invoke(project);
            projectManager.ProjectClosed += (project, modelerIsClosing) => ProjectClosed?.Invoke(project, modelerIsClosing);
            Instance = this;
        }

        public static ModelerGui Instance { get; private set; }

        public ModelerSettings Settings => modelerSettingsManager.Settings;

        public IMainForm MainForm { get; private set; }

        /// <summary>The closed app, and whether the modeler is closing.</summary>
        public event Action<IProject, bool> ProjectClosed;

        /// <summary>Raised when an app has been opened.</summary>
        public event Action<IProject> ProjectChanged;

        public void Init(IMainForm mainForm)
        {
            MainForm = mainForm;
        }

        /// <summary>Tab titles follow their editor's title and modified state.</summary>
        public void UpdateTabs()
        {
            MainForm.UpdateTabTitles();
        }

        /// <summary>Forcing also tells the listeners of the active editor's selection to read it again.</summary>
        public void UpdateForActiveTab(bool force)
        {
            UpdateTabs();
            if (force)
            {
                dockControlManager.RaiseSelectedObjectChanged();
            }
        }

        public void RaiseActiveEditorTabChanged(ITabbedEditor editor)
        {
            dockControlManager.RaiseActiveEditorChanged(editor);
        }

        /// <summary>False when the user cancels closing the open app.</summary>
        public bool CloseProject(bool modelerIsClosing)
        {
            return projectCloser.CloseProject(modelerIsClosing);
        }

        public IDocument GetActiveDocument()
        {
            return MainForm.GetActiveTabbedEditorControl()?.Document;
        }
    }
}
