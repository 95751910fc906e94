using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zenranix.Modeler.WindowsGui
{
	/// <summary>
	/// Puts a borderless window over the whole of a screen, above the task bar.
	/// </summary>
	internal static class FullScreen
	{
		[DllImport("user32.dll")]
		static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

		const uint SWP_SHOWWINDOW = 0x0040;

		public static void SetFullScreen(IntPtr handle, Screen screen)
		{
			var bounds = screen.Bounds;
			SetWindowPos(handle, IntPtr.Zero, bounds.X, bounds.Y, bounds.Width, bounds.Height, SWP_SHOWWINDOW);
		}
	}

	/// <summary>
	/// Flashes a form's task bar button until the form comes to the front.
	/// </summary>
	internal static class FlashWindow
	{
		[StructLayout(LayoutKind.Sequential)]
		struct FLASHWINFO
		{
			public uint cbSize;
			public IntPtr hwnd;
			public uint dwFlags;
			public uint uCount;
			public uint dwTimeout;
		}

		[DllImport("user32.dll")]
		static extern bool FlashWindowEx(ref FLASHWINFO info);

		const uint FLASHW_ALL = 3;
		const uint FLASHW_TIMERNOFG = 12;

		public static void Flash(Form form) => Flash(form.Handle);

		public static void Flash(IntPtr window)
		{
			var info = new FLASHWINFO { hwnd = window, dwFlags = FLASHW_ALL | FLASHW_TIMERNOFG, uCount = uint.MaxValue };
			info.cbSize = (uint)Marshal.SizeOf(info);
			FlashWindowEx(ref info);
		}
	}

	internal static class ApplicationUtil
	{
		/// <summary>Whether one of the program's forms is the active window.</summary>
		public static bool ApplicationHasFocus => Form.ActiveForm != null;
	}

	/// <summary>
	/// A context menu shown once: it disposes itself after it closes.
	/// </summary>
	internal class SingleUseContextMenuStrip : ContextMenuStrip
	{
		protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
		{
			base.OnClosed(e);
			BeginInvoke(new Action(Dispose));
		}
	}

	/// <summary>
	/// Draws the tool strips and menus in the product's colours.
	/// </summary>
	internal class ZenranixToolStripRenderer : ToolStripProfessionalRenderer
	{
		public ZenranixToolStripRenderer()
			: base(Zenranix.Modeler.Theming.Windows.CustomProfessionalColors.Instance)
		{
		}
	}

	/// <summary>
	/// The dock system's renderer; the SandDock stand-in paints with its own colours.
	/// </summary>
	internal class ZenranixSandDockRenderer : TD.SandDock.Rendering.RendererBase
	{
	}
}
