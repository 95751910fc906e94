// Stand-in for the Eto WPF platform library (not available here): the base for Eto handlers whose
// native control is a WPF element, held as Control. ToEto (WpfHelpers) uses it to host WPF elements
// in Eto; handlers registered with platform.Add in src/WindowsGui/App.xaml.cs can derive from it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Eto.Drawing;
using Eto.Forms;
using WpfControl = System.Windows.Controls.Control;
using WpfPanel = System.Windows.Controls.Panel;
using Cursor = Eto.Forms.Cursor;
using DataObject = Eto.Forms.DataObject;

namespace Eto.Wpf.Forms
{
    public abstract class WpfControlHandler<TControl, TWidget, TCallback> : WidgetHandler<TControl, TWidget, TCallback>, Eto.Forms.Control.IHandler
        where TControl : FrameworkElement
        where TWidget : Eto.Forms.Control
        where TCallback : Eto.Forms.Control.ICallback
    {
        Cursor cursor;

        public virtual Eto.Drawing.Color BackgroundColor
        {
            get => (Control is WpfControl c ? c.Background : (Control as WpfPanel)?.Background) is SolidColorBrush b
                ? Eto.Drawing.Color.FromArgb(b.Color.R, b.Color.G, b.Color.B, b.Color.A)
                : Eto.Drawing.Colors.Transparent;
            set
            {
                var brush = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)value.Ab, (byte)value.Rb, (byte)value.Gb, (byte)value.Bb));
                if (Control is WpfControl c) c.Background = brush;
                else if (Control is WpfPanel p) p.Background = brush;
            }
        }

        public virtual int Width
        {
            get => (int)(Control.IsLoaded ? Control.ActualWidth : double.IsNaN(Control.Width) ? 0 : Control.Width);
            set => Control.Width = value < 0 ? double.NaN : value;
        }

        public virtual int Height
        {
            get => (int)(Control.IsLoaded ? Control.ActualHeight : double.IsNaN(Control.Height) ? 0 : Control.Height);
            set => Control.Height = value < 0 ? double.NaN : value;
        }

        public virtual Eto.Drawing.Size Size
        {
            get => new Eto.Drawing.Size(Width, Height);
            set { Width = value.Width; Height = value.Height; }
        }

        public virtual bool Enabled { get => Control.IsEnabled; set => Control.IsEnabled = value; }
        public virtual bool HasFocus => Control.IsKeyboardFocusWithin;
        public virtual bool Visible { get => Control.Visibility == Visibility.Visible; set => Control.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        public virtual string ToolTip { get => Control.ToolTip as string; set => Control.ToolTip = value; }
        /// <summary>
        /// The cursor is only stored in this stub and never applied to the WPF element, unlike Eto,
        /// whose WPF handler sets the element's cursor so it shows over the control.
        /// </summary>
        public virtual Cursor Cursor { get => cursor; set => cursor = value; }
        public virtual int TabIndex { get => KeyboardNavigation.GetTabIndex(Control); set => KeyboardNavigation.SetTabIndex(Control, value); }
        public virtual bool TabStop { get => KeyboardNavigation.GetIsTabStop(Control); set => KeyboardNavigation.SetIsTabStop(Control, value); }
        public virtual bool AllowDrop { get => Control.AllowDrop; set => Control.AllowDrop = value; }
        public virtual bool IsMouseCaptured => Control.IsMouseCaptured;
        public virtual IEnumerable<string> SupportedPlatformCommands => Enumerable.Empty<string>();
        public virtual IEnumerable<Eto.Forms.Control> VisualControls => Enumerable.Empty<Eto.Forms.Control>();

        public virtual Eto.Drawing.Point Location
        {
            get
            {
                var parent = VisualTreeHelper.GetParent(Control) as UIElement;
                var p = parent == null ? new System.Windows.Point() : Control.TranslatePoint(new System.Windows.Point(), parent);
                return new Eto.Drawing.Point((int)p.X, (int)p.Y);
            }
        }

        public virtual void Invalidate(bool invalidateChildren) => Control.InvalidateVisual();
        public virtual void Invalidate(Rectangle rect, bool invalidateChildren) => Control.InvalidateVisual();
        public virtual void SuspendLayout() { }
        public virtual void ResumeLayout() { }
        public virtual void UpdateLayout() => Control.UpdateLayout();
        public virtual void Focus() => Control.Focus();
        public virtual void OnPreLoad(EventArgs e) { }
        public virtual void OnLoad(EventArgs e) { }
        public virtual void OnLoadComplete(EventArgs e) { }
        public virtual void OnUnLoad(EventArgs e) { }
        public virtual void SetParent(Container oldParent, Container newParent) { }
        public virtual void MapPlatformCommand(string systemCommand, Command command) { }
        public virtual bool CaptureMouse() => Control.CaptureMouse();
        public virtual void ReleaseMouseCapture() => Control.ReleaseMouseCapture();
        public virtual Eto.Forms.Window GetNativeParentWindow() => null;
        /// <summary>
        /// The context menu is only stored in this stub and never attached to the WPF element,
        /// unlike Eto, which shows it when the control is right-clicked.
        /// </summary>
        public virtual ContextMenu ContextMenu { get; set; }
        public virtual void AddGesture(Gesture gesture) { }
        public virtual void RemoveGesture(Gesture gesture) { }
        public virtual void ClearGestures() { }

        public virtual PointF PointFromScreen(PointF point)
        {
            if (PresentationSource.FromVisual(Control) == null) return point;
            var p = Control.PointFromScreen(new System.Windows.Point(point.X, point.Y));
            return new PointF((float)p.X, (float)p.Y);
        }

        public virtual PointF PointToScreen(PointF point)
        {
            if (PresentationSource.FromVisual(Control) == null) return point;
            var p = Control.PointToScreen(new System.Windows.Point(point.X, point.Y));
            return new PointF((float)p.X, (float)p.Y);
        }

        public virtual SizeF GetPreferredSize(SizeF availableSize)
        {
            Control.Measure(new System.Windows.Size(
                availableSize.Width <= 0 || float.IsInfinity(availableSize.Width) ? double.PositiveInfinity : availableSize.Width,
                availableSize.Height <= 0 || float.IsInfinity(availableSize.Height) ? double.PositiveInfinity : availableSize.Height));
            return new SizeF((float)Control.DesiredSize.Width, (float)Control.DesiredSize.Height);
        }

        /// <summary>
        /// Drag and drop always throws NotSupportedException in this stub, unlike Eto, which starts
        /// a WPF drag-and-drop operation carrying the given data.
        /// </summary>
        public virtual void DoDragDrop(DataObject data, DragEffects allowedEffects, Eto.Drawing.Image image, PointF cursorOffset)
            => throw new NotSupportedException("Drag and drop is not part of this stand-in.");
    }
}
