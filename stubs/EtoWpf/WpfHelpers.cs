// Stand-in for the Eto WPF platform library (not available here): the conversions between Eto
// controls and WPF elements that src/WindowsGui calls (EtoWrapperEditorTab, ToolWindowControlFactory,
// LegacyAboutWindowProvider, LegacyTreeConnector in DockControls and DockControls/Connector).
using System;
using System.Windows;
using Eto.Wpf.Forms;

namespace Eto.Forms
{
    public static class WpfHelpers
    {
        /// <summary>
        /// The WPF element behind an Eto control whose handler is a WPF one. With attach, a control
        /// that has no Eto parent is marked as hosted natively, so it gets its load events.
        /// </summary>
        public static FrameworkElement ToNative(this Control control, bool attach = false)
        {
            if (control == null)
                return null;
            if (attach && control.VisualParent == null && !control.Loaded)
                control.AttachNative();
            return control.ControlObject as FrameworkElement
                ?? throw new InvalidOperationException($"{control.GetType().Name} has no WPF element (its handler is {control.Handler?.GetType().Name ?? "missing"}).");
        }

        /// <summary>The WPF window behind an Eto window.</summary>
        public static System.Windows.Window ToNative(this Window window)
        {
            if (window == null)
                return null;
            return window.ControlObject as System.Windows.Window
                ?? throw new InvalidOperationException($"{window.GetType().Name} has no WPF window (its handler is {window.Handler?.GetType().Name ?? "missing"}).");
        }

        /// <summary>
        /// Wraps a WPF element as an Eto control, so it can be put in Eto containers; the element is
        /// the control's native object, so ToNative gives it back.
        /// </summary>
        public static Control ToEto(this FrameworkElement element)
        {
            if (element == null)
                return null;
            return new WpfElementControl(new WpfElementHandler(element));
        }

        sealed class WpfElementControl : Control
        {
            public WpfElementControl(IHandler handler) : base(handler)
            {
            }
        }

        sealed class WpfElementHandler : WpfControlHandler<FrameworkElement, Control, Control.ICallback>
        {
            public WpfElementHandler(FrameworkElement element)
            {
                Control = element;
            }
        }
    }
}
