// Stand-in for TD.SandDock (not available here): the manager of one dock system (its containers, document area, events and saved layouts), with the event types it raises.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using TD.SandDock.Rendering;

namespace TD.SandDock
{
	public enum ContainerDockLocation
	{
		Right,
		Bottom
	}

	public enum DocumentOverflowMode
	{
		/// <summary>Tabs that do not fit are cut off.</summary>
		None,
		/// <summary>A button on the document strip raises ShowActiveFilesList when tabs do not fit.</summary>
		Popup
	}

	public class DockControlEventArgs : EventArgs
	{
		public DockControlEventArgs(DockControl dockControl)
		{
			DockControl = dockControl;
		}

		public DockControl DockControl { get; }
	}

	public class DockControlClosingEventArgs : DockControlEventArgs
	{
		public DockControlClosingEventArgs(DockControl dockControl) : base(dockControl)
		{
		}

		public bool Cancel { get; set; }
	}

	/// <summary>
	/// A right click on a tab; Position is in the dock control's client coordinates.
	/// </summary>
	public class ShowControlContextMenuEventArgs : DockControlEventArgs
	{
		public ShowControlContextMenuEventArgs(DockControl dockControl, Point position) : base(dockControl)
		{
			Position = position;
		}

		public Point Position { get; }
	}

	/// <summary>
	/// The overflow button of the document strip was clicked: Windows are the open documents in tab
	/// order, Position is in Control's client coordinates.
	/// </summary>
	public class ActiveFilesListEventArgs : EventArgs
	{
		public ActiveFilesListEventArgs(DockControl[] windows, Control control, Point position)
		{
			Windows = windows;
			Control = control;
			Position = position;
		}

		public DockControl[] Windows { get; }

		public Control Control { get; }

		public Point Position { get; }
	}

	public delegate void DockControlEventHandler(object sender, DockControlEventArgs e);

	public delegate void DockControlClosingEventHandler(object sender, DockControlClosingEventArgs e);

	public delegate void ShowControlContextMenuEventHandler(object sender, ShowControlContextMenuEventArgs e);

	public delegate void ActiveFilesListEventHandler(object sender, ActiveFilesListEventArgs e);

	/// <summary>
	/// Knows the dock controls and containers given to it, puts documents in a document area it adds
	/// to DockSystemContainer, raises the events of the whole system and saves or restores where the
	/// tool windows are.
	/// </summary>
	public class SandDockManager : Component
	{
		private readonly List<DockControl> dockControls = new List<DockControl>();
		private readonly List<DockContainer> containers = new List<DockContainer>();
		private DocumentContainer documents;
		private DockControl active;

		/// <summary>
		/// The licence check. The stand-in has no licences: every key is refused with a LicenseException,
		/// which the Windows program's start reports before it shuts down.
		/// </summary>
		public static bool ActivateProduct(string licenseKey)
		{
			throw new LicenseException(typeof(SandDockManager), null, "The SandDock licence key was refused.");
		}

		public Rendering.BorderStyle BorderStyle { get; set; }

		/// <summary>The control (usually the form) the document area is added to.</summary>
		public Control DockSystemContainer { get; set; }

		public DocumentOverflowMode DocumentOverflow { get; set; }

		public bool IntegralClose { get; set; }

		/// <summary>The largest content size a dock container takes.</summary>
		public int MaximumDockContainerSize { get; set; } = int.MaxValue;

		/// <summary>Owner of the floating windows.</summary>
		public Form OwnerForm { get; set; }

		public RendererBase Renderer { get; set; }

		public event DockControlEventHandler DockControlActivated;

		public event DockControlClosingEventHandler DockControlClosing;

		public event ShowControlContextMenuEventHandler ShowControlContextMenu;

		public event ActiveFilesListEventHandler ShowActiveFilesList;

		/// <summary>
		/// The open controls in the given situation; documents in tab order.
		/// </summary>
		public DockControl[] GetDockControls(DockSituation dockSituation)
		{
			if (dockSituation == DockSituation.Document)
			{
				return documents == null ? new DockControl[0] : documents.Items.ToArray();
			}
			return dockControls.Where(c => c.DockSituation == dockSituation).ToArray();
		}

		public DockContainer FindDockContainer(ContainerDockLocation location)
		{
			var dock = location == ContainerDockLocation.Right ? DockStyle.Right : DockStyle.Bottom;
			return containers.FirstOrDefault(c => c.Dock == dock);
		}

		/// <summary>
		/// An XML description of the open tool windows (by Guid): their container group, tab order,
		/// selected tab and collapsed state, floating bounds or document tab order, and the containers'
		/// sizes.
		/// </summary>
		public string GetLayout()
		{
			var root = new XElement("DockLayout");
			foreach (var container in containers)
			{
				root.Add(new XElement("Container",
					new XAttribute("Location", container.Dock),
					new XAttribute("ContentSize", container.ContentSize)));
			}
			foreach (var container in containers)
			{
				int group = 0;
				foreach (var layout in container.ControlLayouts)
				{
					foreach (var window in layout.Controls.OfType<DockableWindow>())
					{
						root.Add(WindowElement(window,
							new XAttribute("Container", container.Dock),
							new XAttribute("Group", group),
							new XAttribute("Selected", layout.Host.Selected == window),
							new XAttribute("Collapsed", layout.Collapsed)));
					}
					group++;
				}
			}
			foreach (var window in dockControls.OfType<DockableWindow>().Where(w => w.DockSituation == DockSituation.Floating))
			{
				var bounds = window.FindForm().Bounds;
				root.Add(WindowElement(window,
					new XAttribute("Bounds", string.Join(",", bounds.X, bounds.Y, bounds.Width, bounds.Height))));
			}
			foreach (var window in GetDockControls(DockSituation.Document).OfType<DockableWindow>())
			{
				root.Add(WindowElement(window));
			}
			return root.ToString(SaveOptions.DisableFormatting);
		}

		private static XElement WindowElement(DockableWindow window, params object[] attributes)
		{
			return new XElement("Window",
				new XAttribute("Guid", window.Guid),
				new XAttribute("Situation", window.DockSituation),
				attributes);
		}

		/// <summary>
		/// Puts the tool windows where a GetLayout string says; tool windows it does not name are
		/// closed (without closing events, like every move here). An empty or unreadable string
		/// changes nothing.
		/// </summary>
		public void SetLayout(string layout)
		{
			if (string.IsNullOrEmpty(layout))
			{
				return;
			}
			XElement root;
			try
			{
				root = XElement.Parse(layout);
			}
			catch (XmlException)
			{
				return;
			}
			DockSystemContainer?.SuspendLayout();
			try
			{
				foreach (var element in root.Elements("Container"))
				{
					var container = FindContainer((string)element.Attribute("Location"));
					if (container != null)
					{
						container.ContentSize = (int?)element.Attribute("ContentSize") ?? container.ContentSize;
					}
				}
				var windows = dockControls.OfType<DockableWindow>().ToList();
				foreach (var layoutSystem in containers.SelectMany(c => c.ControlLayouts))
				{
					layoutSystem.Collapsed = false;
				}
				foreach (var window in windows)
				{
					window.Host?.Items.Remove(window);
				}
				foreach (var element in root.Elements("Window"))
				{
					var guid = (string)element.Attribute("Guid");
					var window = windows.FirstOrDefault(w => w.Guid.ToString() == guid);
					if (window != null)
					{
						Restore(window, element);
					}
				}
			}
			finally
			{
				DockSystemContainer?.ResumeLayout();
			}
		}

		private void Restore(DockableWindow window, XElement element)
		{
			switch ((string)element.Attribute("Situation"))
			{
				case nameof(DockSituation.Docked):
					var group = FindContainer((string)element.Attribute("Container"))?.ControlLayouts
						.ElementAtOrDefault((int?)element.Attribute("Group") ?? 0);
					if (group == null)
					{
						return;
					}
					group.Controls.Add(window);
					if ((bool?)element.Attribute("Selected") == true)
					{
						group.Host.ShowItem(window);
					}
					if ((bool?)element.Attribute("Collapsed") == true)
					{
						group.Collapsed = true;
					}
					break;
				case nameof(DockSituation.Floating):
					var numbers = ((string)element.Attribute("Bounds") ?? "").Split(',');
					Rectangle? bounds = null;
					if (numbers.Length == 4 && numbers.All(text => int.TryParse(text, out _)))
					{
						var values = numbers.Select(int.Parse).ToArray();
						bounds = new Rectangle(values[0], values[1], values[2], values[3]);
					}
					window.Float(bounds);
					break;
				case nameof(DockSituation.Document):
					Documents.Items.Add(window);
					break;
			}
		}

		private DockContainer FindContainer(string dock)
		{
			return containers.FirstOrDefault(c => c.Dock.ToString() == dock);
		}

		/// <summary>
		/// The document area, added (filling the rest) to DockSystemContainer when first needed.
		/// </summary>
		internal DocumentContainer Documents
		{
			get
			{
				if (documents == null || documents.IsDisposed)
				{
					if (DockSystemContainer == null)
					{
						throw new InvalidOperationException("Set SandDockManager.DockSystemContainer before opening documents.");
					}
					documents = new DocumentContainer { Dock = DockStyle.Fill };
					DockSystemContainer.Controls.Add(documents);
					documents.BringToFront();
				}
				return documents;
			}
		}

		internal void Register(DockControl dockControl)
		{
			if (!dockControls.Contains(dockControl))
			{
				dockControls.Add(dockControl);
			}
		}

		internal void Unregister(DockControl dockControl)
		{
			dockControls.Remove(dockControl);
			ForgetActive(dockControl);
		}

		internal void AddContainer(DockContainer container)
		{
			if (!containers.Contains(container))
			{
				containers.Add(container);
			}
		}

		internal void RemoveContainer(DockContainer container)
		{
			containers.Remove(container);
		}

		/// <summary>
		/// Raises DockControlActivated; with onlyIfChanged (focus entering a control) only when
		/// another control was the active one.
		/// </summary>
		internal void NotifyActivated(DockControl dockControl, bool onlyIfChanged)
		{
			if (onlyIfChanged && active == dockControl)
			{
				return;
			}
			active = dockControl;
			DockControlActivated?.Invoke(this, new DockControlEventArgs(dockControl));
		}

		internal void ForgetActive(DockControl dockControl)
		{
			if (active == dockControl)
			{
				active = null;
			}
		}

		internal void OnDockControlClosing(DockControlClosingEventArgs e)
		{
			DockControlClosing?.Invoke(this, e);
		}

		internal void OnShowControlContextMenu(ShowControlContextMenuEventArgs e)
		{
			ShowControlContextMenu?.Invoke(this, e);
		}

		internal void OnShowActiveFilesList(ActiveFilesListEventArgs e)
		{
			ShowActiveFilesList?.Invoke(this, e);
		}
	}
}
