// Stand-in for the Actipro WPF docking library (not available here): the docking windows and the
// window switcher that src/WindowsGui's DialoglessStandardSwitcher derives from. DockControlManager
// only imports the namespace.
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Docking
{
    /// <summary>
    /// A tool or document window. It is a WPF tab item, so inside a TabControl (the tabbed host)
    /// it really holds its content and setting IsSelected really brings it to the front.
    /// </summary>
    public abstract class DockingWindow : TabItem
    {
    }

    /// <summary>A document window, the kind DialoglessStandardSwitcher selects.</summary>
    public class DocumentWindow : DockingWindow
    {
    }

    /// <summary>
    /// Switches between docking windows (alt-tab style). Changing SelectedWindow calls
    /// OnSelectedWindowChanged, which by default selects the new window.
    /// </summary>
    public class StandardSwitcher : Control
    {
        public static readonly DependencyProperty SelectedWindowProperty = DependencyProperty.Register(
            nameof(SelectedWindow), typeof(DockingWindow), typeof(StandardSwitcher),
            new PropertyMetadata(null, (d, e) => ((StandardSwitcher)d).OnSelectedWindowChanged((DockingWindow)e.OldValue, (DockingWindow)e.NewValue)));

        public DockingWindow SelectedWindow
        {
            get => (DockingWindow)GetValue(SelectedWindowProperty);
            set => SetValue(SelectedWindowProperty, value);
        }

        protected virtual void OnSelectedWindowChanged(DockingWindow oldValue, DockingWindow newValue)
        {
            if (newValue != null)
            {
                newValue.IsSelected = true;
            }
        }
    }
}
