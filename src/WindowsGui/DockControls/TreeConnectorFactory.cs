/*
 * Chooses between the newer tree connector and the legacy one each time Create is called, based on
 * the EnableNewConnector setting.
 */
using Zenranix.Modeler.Controls.Tree;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Core.View.ToolWindows;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui.DockControls
{
	[Service]
	internal class TreeConnectorFactory : ITreeConnectorFactory
	{
		private readonly IModelerSettingsManager modelerSettingsManager;
		private readonly IProjectManager projectManager;
		private readonly IDragDropHelper dragDropHelper;
		private readonly IDocumentManager documentManager;
		private readonly IDocumentControlManager documentControlManager;

		public TreeConnectorFactory(IModelerSettingsManager modelerSettingsManager, IProjectManager projectManager, 
			IDragDropHelper dragDropHelper, IDocumentManager documentManager, IDocumentControlManager documentControlManager)
		{
			this.modelerSettingsManager = modelerSettingsManager;
			this.projectManager = projectManager;
			this.dragDropHelper = dragDropHelper;
			this.documentManager = documentManager;
			this.documentControlManager = documentControlManager;
		}

		/// <summary>
		/// The setting is read at creation time, so changing it affects only connectors created
		/// later. The newer connector gets the drag-drop helper and the document managers, while
		/// the legacy one gets only the project manager.
		/// </summary>
		public TreeConnectorBase Create()
		{
			return modelerSettingsManager.Settings.EnableNewConnector
				? new TreeConnector(projectManager, dragDropHelper, documentManager, documentControlManager)
				: new LegacyTreeConnector(projectManager) as TreeConnectorBase;
		}
	}
}
