/*
 * Adapts the base application manager to a main window that is a WinForms form inside a WPF
 * application. WPF Activated and Exit events are forwarded as the base class's activation and
 * close notifications. Show activates the first open WinForms form, and Close runs on the WPF
 * dispatcher thread. Saved window geometry is restored only when its top-left corner lies on a
 * current display working area; otherwise the default size is used, maximized.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.UIFramework.Forms;
using System;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.ExceptionHandling;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility.CrossPlatform;
using System.Windows;
using System.Linq;
using Zenranix.Common;
using Zenranix.Modeler.Theming;

namespace Zenranix.Modeler.WindowsGui;

[Service]
class ApplicationManager : ApplicationManagerBase
{
    #region Constructors

    /// <summary>
    /// The constructor subscribes to Application.Current, so the service can only be built while
    /// the WPF application exists, which is after OnStartup has begun.
    /// </summary>
    public ApplicationManager(
        IModelerVersionProvider modelerVersionProvider,
        IDevSettingsProvider devSettingsProvider,
        IEnvironmentProvider environmentProvider,
        IProjectManager projectManager,
        IModelerSettingsManager modelerSettingsManager,
        IAppDescriptionProvider appDescriptionProvider,
        IProjectCloser projectCloser
    )
        : base(
            modelerVersionProvider,
            devSettingsProvider,
            environmentProvider,
            projectManager,
            modelerSettingsManager,
            appDescriptionProvider,
            projectCloser
        )
    {

        Application.Current.Activated += (s, e) => RaiseActivated();
        Application.Current.Exit += (s, e) => RaiseClosed();
    }

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// The main window is the WinForms main form, which its message loop shows; this brings it to the front.
    /// </summary>
    public override void Show()
    {
        // The first open WinForms form is activated; when no form is open, nothing happens.
        System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault()?.Activate();
    }

    /// <summary>
    /// The main window closes on the UI thread, also when the start's sign-in asks for it from a worker thread.
    /// </summary>
    public override void Close()
    {
        // Dispatcher.Invoke runs base.Close synchronously on the UI thread and waits for it to
        // finish.
        Application.Current.Dispatcher.Invoke(base.Close);
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// A DPI-scaled 20-by-20 square is placed at the saved top-left corner and must fit inside one
    /// working area. On a single 1920-wide display with a scaled size of 20, a saved left of 1910
    /// reaches 1930 and fails the check, so the default geometry applies.
    /// </summary>
    protected override void LoadWindowCoordinates()
    {
        var modelerSettings = modelerSettingsManager.Settings;
        var checkRectangle = new System.Windows.Rect(
            new System.Windows.Point(modelerSettings.MainWindowGeometry.Left, modelerSettings.MainWindowGeometry.Top),
            new System.Windows.Size(DpiUtil.DpiAware(20), DpiUtil.DpiAware(20)));
        if (DpiUtil.DisplayWorkingAreas.Any(w => w.Contains(checkRectangle)))
        {
            this.Left = modelerSettings.MainWindowGeometry.Left;
            this.Top = modelerSettings.MainWindowGeometry.Top;
            this.Width = modelerSettings.MainWindowGeometry.Width;
            this.Height = modelerSettings.MainWindowGeometry.Height;
            this.IsMaximized = modelerSettings.MainWindowGeometry.IsMaximized;
        }
        else
        {
            Left = ModelerSettings.DefaultMainWindowLeft;
            Top = ModelerSettings.DefaultMainWindowTop;
            Width = ModelerSettings.DefaultMainWindowWidth;
            Height = ModelerSettings.DefaultMainWindowHeight;
            // The fallback always opens maximized, whatever the saved flag says.
            IsMaximized = true;
        }
    }

    #endregion Protected Methods
}
