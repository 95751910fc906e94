// Stand-in for the Eto WPF platform library (not available here): the platform that Eto.Platform.Detect
// finds in the Eto.Wpf assembly on Windows, with the handlers the Windows program's start calls
// (src/WindowsGui/App.xaml.cs): the Eto application attached to the running WPF application, and message
// boxes. The program adds its own control handlers to it.
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Threading;
using Eto.Forms;
using WpfApplication = System.Windows.Application;
using WpfMessageBox = System.Windows.MessageBox;
using WpfMessageBoxButton = System.Windows.MessageBoxButton;
using WpfMessageBoxImage = System.Windows.MessageBoxImage;
using WpfMessageBoxResult = System.Windows.MessageBoxResult;
using WpfWindow = System.Windows.Window;

namespace Eto.Wpf
{
    public class Platform : Eto.Platform
    {
        /// <summary>
        /// This stub registers only the application and message box handlers. The Eto WPF platform
        /// registers a handler for each of its controls, so here any other Eto widget finds a
        /// handler only if one is added to this platform.
        /// </summary>
        public Platform()
        {
            Add<Application.IHandler>(() => new ApplicationHandler());
            Add<MessageBox.IHandler>(() => new MessageBoxHandler());
        }

        public override string ID => "Wpf";
        public override bool IsWpf => true;
        public override bool IsDesktop => true;
    }

    /// <summary>The Eto application over a WPF application: the one it is attached to, else one it runs.</summary>
    public class ApplicationHandler : WidgetHandler<WpfApplication, Application, Application.ICallback>, Application.IHandler
    {
        public void Attach(object context) => Control = context as WpfApplication ?? WpfApplication.Current;

        public void Run()
        {
            Control = WpfApplication.Current ?? new WpfApplication();
            Control.Run();
        }

        public void Quit() => Control.Shutdown();
        public bool QuitIsSupported => true;
        public void Open(string url) => Process.Start(url);
        public void Invoke(Action action) => Control.Dispatcher.Invoke(action);
        public void AsyncInvoke(Action action) => Control.Dispatcher.BeginInvoke(action);
        public void OnMainFormChanged() => Control.MainWindow = Widget.MainForm?.ControlObject as WpfWindow;

        public void Restart()
        {
            Process.Start(WpfApplication.ResourceAssembly.Location);
            Control.Shutdown();
        }

        /// <summary>Handles what is queued on the dispatcher, then returns.</summary>
        public void RunIteration()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }

        public Keys CommonModifier => Keys.Control;
        public Keys AlternateModifier => Keys.Alt;
        public string BadgeLabel { get; set; }
        public bool IsActive => Control.Windows.OfType<WpfWindow>().Any(window => window.IsActive);
        public Theme Theme { get; set; }
    }

    /// <summary>Eto message boxes as WPF message boxes, owned by the parent control's window.</summary>
    public class MessageBoxHandler : MessageBox.IHandler
    {
        public string Text { get; set; }
        public string Caption { get; set; }
        public MessageBoxType Type { get; set; }
        public MessageBoxButtons Buttons { get; set; }
        public MessageBoxDefaultButton DefaultButton { get; set; }

        public DialogResult ShowDialog(Control parent)
        {
            var buttons = Buttons == MessageBoxButtons.OKCancel ? WpfMessageBoxButton.OKCancel
                : Buttons == MessageBoxButtons.YesNo ? WpfMessageBoxButton.YesNo
                : Buttons == MessageBoxButtons.YesNoCancel ? WpfMessageBoxButton.YesNoCancel : WpfMessageBoxButton.OK;
            var image = Type == MessageBoxType.Error ? WpfMessageBoxImage.Error
                : Type == MessageBoxType.Warning ? WpfMessageBoxImage.Warning
                : Type == MessageBoxType.Question ? WpfMessageBoxImage.Question : WpfMessageBoxImage.Information;
            var defaultResult = DefaultButton == MessageBoxDefaultButton.OK ? WpfMessageBoxResult.OK
                : DefaultButton == MessageBoxDefaultButton.Yes ? WpfMessageBoxResult.Yes
                : DefaultButton == MessageBoxDefaultButton.No ? WpfMessageBoxResult.No
                : DefaultButton == MessageBoxDefaultButton.Cancel ? WpfMessageBoxResult.Cancel : WpfMessageBoxResult.None;
            var owner = parent?.ParentWindow?.ControlObject as WpfWindow;
            var result = owner == null
                ? WpfMessageBox.Show(Text, Caption, buttons, image, defaultResult)
                : WpfMessageBox.Show(owner, Text, Caption, buttons, image, defaultResult);
            return result == WpfMessageBoxResult.OK ? DialogResult.Ok
                : result == WpfMessageBoxResult.Yes ? DialogResult.Yes
                : result == WpfMessageBoxResult.No ? DialogResult.No
                : result == WpfMessageBoxResult.Cancel ? DialogResult.Cancel : DialogResult.None;
        }
    }
}
