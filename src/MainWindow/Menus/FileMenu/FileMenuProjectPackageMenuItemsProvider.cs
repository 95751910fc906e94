/*
 * Adds "Export App Package" and "Import App Package" to the File menu at orders 14 and 15 and
 * hands the work to the exporter and importer UI services. Export is built as a
 * ProjectEnabledMenuItemViewModel tied to the project manager, while import is a plain
 * MenuItemViewModel.
 */
using Zenranix.Modeler.Controls.Menus;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Packages;
using Zenranix.Modeler.ProjectHandling.Packages;
using Zenranix.Modeler.UIFramework;
using Zenranix.Modeler.Utility;
using System.Collections.Generic;
using System.IO;

namespace Zenranix.Modeler.MainWindow.Menus.FileMenu
{
    [Service]
    internal class FileMenuProjectPackageMenuItemsProvider : IMenuItemsProvider
    {
        private readonly MenuItemViewModel exportProjectPackageItem;
        private readonly MenuItemViewModel importProjectPackageItem;
        private readonly IProjectPackageExporterUI projectPackageExporterUI;
        private readonly IProjectPackageImporterUI projectPackageImporterUI;

        public FileMenuProjectPackageMenuItemsProvider(
            IProjectManager projectManager,
            IProjectPackageExporterUI _projectPackageExporterUI,
            IProjectPackageImporterUI _projectPackageImporterUI)
        {
            projectPackageExporterUI = _projectPackageExporterUI;
            projectPackageImporterUI = _projectPackageImporterUI;

            exportProjectPackageItem = new ProjectEnabledMenuItemViewModel(projectManager, TopLevelMenu.File, 14, "Export App Pac&kage…", ExportProjectPackage);
            importProjectPackageItem = new MenuItemViewModel(TopLevelMenu.File, 15, "&Import App Package…", ImportProjectPackage);

        }

        public IEnumerable<IMenuItemViewModel> GetMenuItems()
        {
            yield return exportProjectPackageItem;
            yield return importProjectPackageItem;
        }


        private void ImportProjectPackage()
        {
            // The filter lists *.mpk files first and all files second. When the dialog returns
            // null, nothing is imported.
            var path = Dialogs.OpenFile("Import App Package", "Zenranix Apps (*.mpk)|*.mpk|All Files (*.*)|*.*", null);
            if (path != null)
            {
                // The second argument is the file name without its extension, so "apps/Shop.mpk"
                // yields "Shop".
                projectPackageImporterUI.Import(path, Path.GetFileNameWithoutExtension(path), false, "Import App Package From File");
            }
        }

        private void ExportProjectPackage()
        {
            // The project is read from ModelerCore.Instance at click time, because the
            // constructor's projectManager is not stored.
            projectPackageExporterUI.Export(ModelerCore.Instance.Project);
        }
    }
}
