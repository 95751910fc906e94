/*
 * Adds a "NativeUI" group to the developer menu, and its only entry opens a native bundling
 * dialog. The provider keeps the packager, exporter and project manager it was constructed with.
 * It passes the packager and a deferred export of the current project to the dialog, so no export
 * happens until the dialog invokes that callback.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Projects.Export;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Deployment.Native;
using Zenranix.Modeler.WebUI.Native.Export;

namespace Zenranix.Modeler.WebUI
{
    [Service]
    public class NativeUIDevMenuProvider : IDevMenuProvider
    {
        private readonly INativePackager packager;
        private readonly INativeAppExporter nativeAppExporter;
        private readonly IProjectManager projectManager;

        public NativeUIDevMenuProvider(INativePackager packager, INativeAppExporter nativeAppExporter, IProjectManager projectManager)
        {
            this.packager = packager;
            this.nativeAppExporter = nativeAppExporter;
            this.projectManager = projectManager;
        }

        /// <summary>
        /// Yields one top-level item. The sub-items are materialized with ToArray because this
        /// ToolStripMenuItem constructor takes an array of child items.
        /// </summary>
        public IEnumerable<ToolStripItem> CreateItems()
        {
            yield return new ToolStripMenuItem("NativeUI", null, CreateSubItems().ToArray());
        }

        private IEnumerable<ToolStripItem> CreateSubItems()
        {
            yield return DevMenuPlugin.CreateItem("Bundle Native App", Keys.None, () =>
            {
                // projectManager.Project is read inside the callback, so the export uses whatever
                // project is open when the dialog runs it, not the one open when the menu was
                // built.
                DialogUtils.ShowDialog(new BundleNativeDialog(packager, () => nativeAppExporter.Export(projectManager.Project)));
            });
        }

    }
}
