// Stand-in for TD.SandDock (not available here): the dockable controls (tool windows and tabbed documents) the main form opens, activates and closes.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TD.SandDock
{
	/// <summary>
	/// What Close does with the control after it has left the screen.
	/// </summary>
	public enum DockControlCloseAction
	{
		/// <summary>The control is kept and can be opened again.</summary>
		HideOnly,
		/// <summary>The control is disposed (the default of tabbed documents).</summary>
		Dispose
	}

	/// <summary>
	/// Where a dock control currently is; None while it is closed.
	/// </summary>
	public enum DockSituation
	{
		None,
		Docked,
		Document,
		Floating
	}

	public enum WindowOpenMethod
	{
		/// <summary>Opens the control if it is closed, and activates it either way.</summary>
		ActivateIfOpen
	}

	/// <summary>
	/// A control shown as a tab in a dock container, the document area or a floating window. It is
	/// open while a tab host holds it; Open, Activate and Close go through its manager, which raises
	/// the activation and closing events.
	/// </summary>
	public class DockControl : ContainerControl
	{
		/// <summary>
		/// Drawn on the strip of a collapsed group to expand it again. The main form replaces it by
		/// reflection (as the only static non-public Image field of this type).
		/// </summary>
		private static Image expandImage = CreateExpandImage();

		private SandDockManager manager;
		private string tabText;
		private Image tabImage;

		internal static Image ExpandImage => expandImage;

		public SandDockManager Manager
		{
			get => manager;
			set
			{
				if (manager == value)
				{
					return;
				}
				manager?.Unregister(this);
				manager = value;
				manager?.Register(this);
			}
		}

		/// <summary>
		/// Identifies the control in saved layouts.
		/// </summary>
		public Guid Guid { get; set; } = Guid.NewGuid();

		public DockControlCloseAction CloseAction { get; set; } = DockControlCloseAction.HideOnly;

		public bool AllowClose { get; set; } = true;

		/// <summary>
		/// The tab label; the control's Text while none is set.
		/// </summary>
		public string TabText
		{
			get => string.IsNullOrEmpty(tabText) ? Text : tabText;
			set
			{
				tabText = value;
				Host?.Redraw();
			}
		}

		public Image TabImage
		{
			get => tabImage;
			set
			{
				tabImage = value;
				Host?.Redraw();
			}
		}

		public DockSituation DockSituation => Host?.Situation ?? DockSituation.None;

		public event EventHandler Closed;

		/// <summary>The tab host that shows the control while it is open.</summary>
		internal TabHost Host { get; private set; }

		/// <summary>Where the control was last shown, so Open can put it back there.</summary>
		internal DockSituation LastSituation { get; private set; } = DockSituation.Docked;

		/// <summary>The docked group the control last belonged to.</summary>
		internal ControlLayoutSystem HomeLayout { get; private set; }

		internal void SetHost(TabHost host)
		{
			Host = host;
			if (host == null)
			{
				return;
			}
			LastSituation = host.Situation;
			if (host.Group != null)
			{
				HomeLayout = host.Group;
				if (Manager == null && host.Group.Container?.Manager != null)
				{
					Manager = host.Group.Container.Manager;
				}
			}
		}

		public virtual void Open()
		{
			Open(WindowOpenMethod.ActivateIfOpen);
		}

		public void Open(WindowOpenMethod openMethod)
		{
			if (Host == null)
			{
				if (Manager == null)
				{
					return;
				}
				Reopen();
			}
			if (Host != null)
			{
				Activate();
			}
		}

		/// <summary>
		/// Puts a closed control back on screen; tabbed documents go to the document area.
		/// </summary>
		internal virtual void Reopen()
		{
			Manager.Documents.Items.Add(this);
		}

		/// <summary>
		/// Shows the control's tab (opening it if needed), focuses it and raises DockControlActivated.
		/// </summary>
		public void Activate()
		{
			if (Host == null)
			{
				Open();
				return;
			}
			if (Host.Group != null && Host.Group.Collapsed)
			{
				Host.Group.Collapsed = false;
			}
			Host.ShowItem(this);
			Manager?.NotifyActivated(this, false);
			if (!ContainsFocus)
			{
				Select();
			}
		}

		/// <summary>
		/// Raises DockControlClosing; unless a handler cancels, removes the control from the screen,
		/// raises Closed and applies CloseAction. Returns false when the close was cancelled.
		/// </summary>
		public bool Close()
		{
			if (Host == null)
			{
				return true;
			}
			var args = new DockControlClosingEventArgs(this);
			Manager?.OnDockControlClosing(args);
			if (args.Cancel)
			{
				return false;
			}
			var host = Host;
			if (host == null)
			{
				return true;
			}
			bool wasSelected = host.Selected == this;
			host.Items.Remove(this);
			Manager?.ForgetActive(this);
			Closed?.Invoke(this, EventArgs.Empty);
			// The document that takes the closed one's place becomes the active one.
			if (wasSelected && host.Situation == DockSituation.Document && host.Selected != null)
			{
				host.Selected.Activate();
			}
			if (CloseAction == DockControlCloseAction.Dispose)
			{
				Dispose();
			}
			return true;
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			Manager?.NotifyActivated(this, true);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Host?.Redraw();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// While the whole tab host is being torn down there is nothing left to update.
				if (Host != null && !Host.Disposing && !Host.IsDisposed)
				{
					Host.Items.Remove(this);
				}
				Manager = null;
			}
			base.Dispose(disposing);
		}

		private static Image CreateExpandImage()
		{
			var bitmap = new Bitmap(16, 16);
			using (var graphics = Graphics.FromImage(bitmap))
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(5, 3), new Point(11, 8), new Point(5, 13) });
			}
			return bitmap;
		}
	}

	/// <summary>
	/// A tool window: docked in a container group by default, and movable to a floating window or the
	/// document area. Closing only hides it.
	/// </summary>
	public class DockableWindow : DockControl
	{
		public bool AllowCollapse { get; set; } = true;

		/// <summary>
		/// Whether the docked group holding the window is collapsed to a strip; false when not docked.
		/// </summary>
		public bool Collapsed
		{
			get => Host?.Group?.Collapsed ?? false;
			set
			{
				if (Host?.Group != null)
				{
					Host.Group.Collapsed = value;
				}
			}
		}

		public void OpenDocked()
		{
			if (Manager == null)
			{
				return;
			}
			if (DockSituation != DockSituation.Docked)
			{
				DockHome();
			}
			Activate();
		}

		public void OpenFloating()
		{
			if (Manager == null)
			{
				return;
			}
			if (DockSituation != DockSituation.Floating)
			{
				Float(null);
			}
			Activate();
		}

		public void OpenDocument(WindowOpenMethod openMethod)
		{
			if (Manager == null)
			{
				return;
			}
			if (DockSituation != DockSituation.Document)
			{
				Manager.Documents.Items.Add(this);
			}
			Activate();
		}

		internal override void Reopen()
		{
			switch (LastSituation)
			{
				case DockSituation.Document:
					Manager.Documents.Items.Add(this);
					break;
				case DockSituation.Floating:
					Float(null);
					break;
				default:
					DockHome();
					break;
			}
		}

		/// <summary>
		/// Back into the docked group it last belonged to, or floating when it never was docked.
		/// </summary>
		private void DockHome()
		{
			if (HomeLayout?.Container != null)
			{
				HomeLayout.Controls.Add(this);
			}
			else
			{
				Float(null);
			}
		}

		internal void Float(Rectangle? bounds)
		{
			var size = Size.Width > 50 && Size.Height > 50 ? Size : new Size(300, 300);
			var form = new FloatingForm(Manager);
			form.Host.Items.Add(this);
			form.Bounds = bounds ?? new Rectangle(Cursor.Position.X - 20, Cursor.Position.Y - 10, size.Width + 16, size.Height + TabHost.StripSize + 32);
			form.Show();
		}
	}

	/// <summary>
	/// A document shown as a tab of the document area. Closing disposes it unless CloseAction says
	/// otherwise.
	/// </summary>
	public class TabbedDocument : DockControl
	{
		public TabbedDocument()
		{
			CloseAction = DockControlCloseAction.Dispose;
		}
	}

	/// <summary>
	/// A tabbed document holding the application's own content.
	/// </summary>
	public class UserTabbedDocument : TabbedDocument
	{
	}
}
