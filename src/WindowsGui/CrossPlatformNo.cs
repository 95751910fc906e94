/*
 * Reports the Windows GUI as not cross-platform, and so as the legacy UI.
 */
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui;

[Service]
class CrossPlatformNo : ICrossPlatformYesNo
{
    public bool IsCrossPlatform => false;
    public bool IsLegacyUI => !IsCrossPlatform;
}
