/*
 * Dock host for the project explorer. Its selected-object provider is the
 * ProjectExplorerProvider's content, when that content implements ISelectedObjectProvider. After
 * Init, it follows active editor changes and keeps the explorer's active document in step whenever
 * KeepActiveDocumentSelected is on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xaml;
using System.Windows.Forms.Integration;

using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Projects.ProjectExplorers;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
    public class ProjectExplorerHostControl : ModelerDockHostControl
    {
        private readonly IProjectExplorerManager projectExplorerManager;
        private readonly IModelerSettingsManager modelerSettingsManager;
        private readonly IDocumentControlManager documentControlManager;

        protected override string ProviderId => "ProjectExplorer";

        public ProjectExplorerHostControl(
            IEnumerable<IToolWindowProvider> toolWindowProviders,
            IProjectExplorerManager projectExplorerManager,
            IModelerSettingsManager modelerSettingsManager,
            IDocumentControlManager documentControlManager) 
            : base(toolWindowProviders)
        {
            this.projectExplorerManager = projectExplorerManager;
            this.modelerSettingsManager = modelerSettingsManager;
            this.documentControlManager = documentControlManager;
            // This stays null when no provider is a ProjectExplorerProvider, or when that
            // provider's content does not implement ISelectedObjectProvider.
            SelectedObjectProvider = toolWindowProviders.FirstOrDefault(p => p is ProjectExplorerProvider)?.ContentViewModel.Content as ISelectedObjectProvider;
        }

        protected override void ActiveEditorChanged(ITabbedEditor activeEditor)
        {
            // The setting is checked on every editor change, so toggling it takes effect on the
            // next switch. A null editor passes a null document to SetActiveDocument.
            if (modelerSettingsManager.Settings.KeepActiveDocumentSelected)
            {
                var document = activeEditor?.Document;
                projectExplorerManager.SetActiveDocument(document);
            }
        }

        /// <summary>
        /// base.Init is not called here. DockControlContainer is set directly and the handler is
        /// subscribed, so each further Init call would add the handler again.
        /// </summary>
        public override void Init(IDockControlContainer container) 
        {
            DockControlContainer = container;
            documentControlManager.ActiveTabbedEditorChanged += ActiveEditorChanged;
        }

    }
}
