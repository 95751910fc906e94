/*
 * Shows an info window view model in a plain Eto form, without blocking.
 */
using System.Windows;
using Eto.Forms;
using Zenranix.Modeler.Core.View.InfoWindow;

namespace Zenranix.Modeler.WindowsGui;

class LegacySplashScreenProvider : InfoWindowProvider
{
    public static Eto.Forms.Form Show(IInfoWindowViewModel viewModel)
    {
        var infoWindow = new LegacySplashScreen();
        var provider = new LegacySplashScreenProvider(infoWindow);
        provider.Init(viewModel);
        // The caller owns the returned form and must close and dispose it, as App.HideSplashScreen
        // does.
        infoWindow.Show();
        return infoWindow;
    }

    private LegacySplashScreenProvider(Eto.Forms.Window infoWindow)
        : base(infoWindow)
    {
    }

    private class LegacySplashScreen : Eto.Forms.Form
    {
    }
}
