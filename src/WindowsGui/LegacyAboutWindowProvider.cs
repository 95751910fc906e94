/*
 * Shows an info window view model as a modal transparent dialog, owned by the current owner window
 * and placed relative to it.
 */
using Eto.Forms;
using Zenranix.Modeler.Controls.Dialogs;
using Zenranix.Modeler.Core.View.InfoWindow;
using System.Windows;

namespace Zenranix.Modeler.WindowsGui;

class LegacyAboutWindowProvider : InfoWindowProvider
{
    #region PUBLIC INTERFACE

    private LegacyAboutWindowProvider(Eto.Forms.Window infoWindow)
    : base(infoWindow)
    {
    }

    public static void ShowModal(IInfoWindowViewModel viewModel)
    {
        // The using declaration disposes the dialog once ShowModal returns.
        using var infoWindow = new TransparentDialog();
        var provider = new LegacyAboutWindowProvider(infoWindow);
        provider.Init(viewModel);

        var window = infoWindow.ToNative();
        var parent = WpfDialogUtils.SetOwnerWindow(window);
        WpfDialogUtils.SetStartupLocation(window, parent);

        infoWindow.ShowModal();
    }

    #endregion

}
