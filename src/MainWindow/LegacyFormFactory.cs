/*
 * Creates the index editing form by platform: EditIndexForm on Windows, and
 * CrossPlatformEditIndexForm elsewhere, which also receives the dialog manager. Both forms get the
 * index and the isNew flag unchanged.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Core.View.LegacyForms;
using Zenranix.Modeler.Utility.Platform;
using Zenranix.Modeler.Core.View.DomainModels;
using Zenranix.Modeler.DomainModels;
using Zenranix.Modeler.UIFramework;

namespace Zenranix.Modeler.MainWindow
{
    [Service]
    class LegacyFormFactory : ILegacyFormFactory
    {
        private readonly IDialogManager dialogManager;
        private readonly IPlatformProvider platformProvider;

        public LegacyFormFactory(IDialogManager dialogManager, IPlatformProvider platformProvider)
        {
            this.dialogManager = dialogManager;
            this.platformProvider = platformProvider;
        }

        public ILegacyForm CreateEditIndexForm(Index index, bool isNew)
        {
            // The platform is checked on every call, not once at construction.
            if (platformProvider.IsWindows)
            {
                return new EditIndexForm(index, isNew);
            }
            else
            {
                return new CrossPlatformEditIndexForm(dialogManager, index, isNew);
            }
        }
    }
}
