/*
 * Marks the running UI as cross-platform, which makes IsLegacyUI always false.
 */
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MainWindow.Platform
{
    [Service]
    class CrossPlatformYes : ICrossPlatformYesNo
    {
        public bool IsCrossPlatform => true;

        public bool IsLegacyUI => !IsCrossPlatform;

    }
}
