// Stand-in for TD.SandDock (not available here): dock containers at the form's edges and the layout systems (split and tabbed groups) inside them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TD.SandDock
{
	/// <summary>
	/// A strip docked at one edge of the form holding a split layout of tabbed groups. It hides while
	/// no group holds an open window, shrinks to a strip while every group is collapsed, and its inner
	/// edge can be dragged to change ContentSize.
	/// </summary>
	public class DockContainer : Control
	{
		private const int Grip = 4;
		private const int MinimumContentSize = 20;

		private SandDockManager manager;
		private SplitLayoutSystem layoutSystem;
		private int contentSize = 250;
		private bool resizing;
		private Point dragStart;
		private int dragStartSize;

		public SandDockManager Manager
		{
			get => manager;
			set
			{
				manager?.RemoveContainer(this);
				manager = value;
				manager?.AddContainer(this);
				if (manager != null)
				{
					foreach (var window in ControlLayouts.SelectMany(l => l.Controls))
					{
						window.Manager = manager;
					}
				}
				UpdateState();
			}
		}

		/// <summary>
		/// Width (left or right edge) or height (top or bottom edge) of the content, without the grip.
		/// </summary>
		public int ContentSize
		{
			get => contentSize;
			set
			{
				contentSize = Math.Max(MinimumContentSize, value);
				UpdateState();
			}
		}

		public SplitLayoutSystem LayoutSystem
		{
			get => layoutSystem;
			set
			{
				if (layoutSystem != null)
				{
					Controls.Remove(layoutSystem.View);
					layoutSystem.SetContainer(null);
				}
				layoutSystem = value;
				if (layoutSystem != null)
				{
					layoutSystem.SetContainer(this);
					layoutSystem.View.Dock = DockStyle.Fill;
					Controls.Add(layoutSystem.View);
					// Windows added to the container directly join its first group.
					foreach (var stray in Controls.OfType<DockControl>().ToList())
					{
						ControlLayouts.FirstOrDefault()?.Controls.Add(stray);
					}
					if (manager != null)
					{
						Manager = manager;
					}
				}
				UpdateState();
			}
		}

		internal IEnumerable<ControlLayoutSystem> ControlLayouts =>
			layoutSystem?.ControlLayouts() ?? Enumerable.Empty<ControlLayoutSystem>();

		private bool Horizontal => Dock == DockStyle.Left || Dock == DockStyle.Right;

		private bool Collapsed
		{
			get
			{
				var groups = ControlLayouts.Where(l => l.HasContent).ToList();
				return groups.Count > 0 && groups.All(l => l.Collapsed);
			}
		}

		/// <summary>
		/// Shows or hides the container and sizes it after its groups changed.
		/// </summary>
		internal void UpdateState()
		{
			bool hasContent = ControlLayouts.Any(l => l.HasContent);
			Visible = hasContent;
			bool collapsed = Collapsed;
			int size = collapsed
				? TabHost.StripSize
				: Math.Min(contentSize, manager?.MaximumDockContainerSize ?? int.MaxValue) + Grip;
			switch (Dock)
			{
				case DockStyle.Left:
					Padding = new Padding(0, 0, collapsed ? 0 : Grip, 0);
					Width = size;
					break;
				case DockStyle.Right:
					Padding = new Padding(collapsed ? 0 : Grip, 0, 0, 0);
					Width = size;
					break;
				case DockStyle.Top:
					Padding = new Padding(0, 0, 0, collapsed ? 0 : Grip);
					Height = size;
					break;
				case DockStyle.Bottom:
					Padding = new Padding(0, collapsed ? 0 : Grip, 0, 0);
					Height = size;
					break;
			}
			layoutSystem?.View.PerformLayout();
		}

		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged(e);
			UpdateState();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control is DockControl dockControl && layoutSystem != null)
			{
				ControlLayouts.FirstOrDefault()?.Controls.Add(dockControl);
			}
		}

		// The container's own surface is only the grip on its inner edge.
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left && !Collapsed)
			{
				resizing = true;
				dragStart = Cursor.Position;
				dragStartSize = contentSize;
				Capture = true;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (Collapsed)
			{
				return;
			}
			Cursor = Horizontal ? Cursors.VSplit : Cursors.HSplit;
			if (!resizing)
			{
				return;
			}
			var now = Cursor.Position;
			int delta;
			switch (Dock)
			{
				case DockStyle.Left: delta = now.X - dragStart.X; break;
				case DockStyle.Right: delta = dragStart.X - now.X; break;
				case DockStyle.Top: delta = now.Y - dragStart.Y; break;
				default: delta = dragStart.Y - now.Y; break;
			}
			ContentSize = dragStartSize + delta;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			resizing = false;
			Capture = false;
		}
	}

	/// <summary>
	/// A node of a dock container's layout.
	/// </summary>
	public abstract class LayoutSystemBase
	{
		internal LayoutSystemBase(SizeF workingSize)
		{
			WorkingSize = workingSize;
		}

		/// <summary>The node's share of its split, relative to its siblings.</summary>
		internal SizeF WorkingSize { get; }

		internal DockContainer Container { get; private set; }

		internal abstract Control View { get; }

		internal abstract bool HasContent { get; }

		internal abstract bool IsCollapsed { get; }

		internal abstract IEnumerable<ControlLayoutSystem> ControlLayouts();

		internal virtual void SetContainer(DockContainer container)
		{
			Container = container;
		}
	}

	/// <summary>
	/// Lays out its child layouts side by side (Vertical) or one above the other (Horizontal), each
	/// by its working size; collapsed groups take only a strip.
	/// </summary>
	public class SplitLayoutSystem : LayoutSystemBase
	{
		private readonly LayoutSystemBase[] children;
		private readonly SplitView view;

		public SplitLayoutSystem(SizeF workingSize, Orientation splitMode, LayoutSystemBase[] layoutSystems) : base(workingSize)
		{
			children = layoutSystems ?? new LayoutSystemBase[0];
			view = new SplitView(children, splitMode == Orientation.Vertical);
		}

		internal override Control View => view;

		internal override bool HasContent => children.Any(c => c.HasContent);

		internal override bool IsCollapsed => children.Where(c => c.HasContent).All(c => c.IsCollapsed);

		internal override IEnumerable<ControlLayoutSystem> ControlLayouts() => children.SelectMany(c => c.ControlLayouts());

		internal override void SetContainer(DockContainer container)
		{
			base.SetContainer(container);
			foreach (var child in children)
			{
				child.SetContainer(container);
			}
		}

		private sealed class SplitView : Control
		{
			private readonly LayoutSystemBase[] children;
			private readonly bool sideBySide;

			public SplitView(LayoutSystemBase[] children, bool sideBySide)
			{
				this.children = children;
				this.sideBySide = sideBySide;
				foreach (var child in children)
				{
					child.View.Dock = DockStyle.None;
					Controls.Add(child.View);
				}
			}

			protected override void OnLayout(LayoutEventArgs levent)
			{
				base.OnLayout(levent);
				var shown = children.Where(c => c.HasContent).ToList();
				foreach (var child in children)
				{
					child.View.Visible = child.HasContent;
				}
				int total = sideBySide ? Width : Height;
				int free = total - shown.Count(c => c.IsCollapsed) * TabHost.StripSize;
				float weights = shown.Where(c => !c.IsCollapsed).Sum(c => Math.Max(1f, sideBySide ? c.WorkingSize.Width : c.WorkingSize.Height));
				int position = 0;
				for (int i = 0; i < shown.Count; i++)
				{
					var child = shown[i];
					int length = child.IsCollapsed
						? TabHost.StripSize
						: (int)(free * Math.Max(1f, sideBySide ? child.WorkingSize.Width : child.WorkingSize.Height) / weights);
					if (i == shown.Count - 1)
					{
						length = total - position;
					}
					child.View.Bounds = sideBySide
						? new Rectangle(position, 0, length, Height)
						: new Rectangle(0, position, Width, length);
					child.View.PerformLayout();
					position += length;
				}
			}
		}
	}

	/// <summary>
	/// A group of dock controls shown as tabs, one at a time; Controls lists them in tab order.
	/// </summary>
	public class ControlLayoutSystem : LayoutSystemBase
	{
		public ControlLayoutSystem(SizeF workingSize, DockControl[] windows, DockControl selectedControl) : base(workingSize)
		{
			Host = new TabHost(DockSituation.Docked, this);
			Host.Changed = () => Container?.UpdateState();
			foreach (var window in windows ?? new DockControl[0])
			{
				Host.Items.Add(window);
			}
			if (selectedControl != null && Host.Items.Contains(selectedControl))
			{
				Host.ShowItem(selectedControl);
			}
		}

		public Collection<DockControl> Controls => Host.Items;

		internal TabHost Host { get; }

		/// <summary>Whether the group is shrunk to a strip of its tab names.</summary>
		internal bool Collapsed
		{
			get => Host.Collapsed;
			set
			{
				if (Host.Collapsed == value)
				{
					return;
				}
				Host.Collapsed = value;
				Container?.UpdateState();
			}
		}

		internal override Control View => Host;

		internal override bool HasContent => Host.Items.Count > 0;

		internal override bool IsCollapsed => Collapsed;

		internal override IEnumerable<ControlLayoutSystem> ControlLayouts()
		{
			yield return this;
		}
	}

	public static class LayoutUtilities
	{
		/// <summary>
		/// The first tabbed group of the container's layout, or null.
		/// </summary>
		public static ControlLayoutSystem FindControlLayoutSystem(DockContainer container)
		{
			return container?.ControlLayouts.FirstOrDefault();
		}
	}
}
