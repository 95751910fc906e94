using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Zenranix.Modeler
{
	/// <summary>
	/// Shows WPF windows as dialogs of the Windows program, whose main window is a WinForms form: a
	/// WPF window does not find that form as its owner by itself.
	/// </summary>
	public static class WpfDialogUtils
	{
		static System.Windows.Forms.Form mainForm;

		/// <summary>The form that owns WPF dialogs when no other window of the program is active.</summary>
		public static void Init(System.Windows.Forms.Form mainForm)
		{
			WpfDialogUtils.mainForm = mainForm ?? throw new ArgumentNullException(nameof(mainForm));
		}

		/// <summary>
		/// Gives the window an owner, unless it has one: the active WPF window, else the active WinForms
		/// form, else the main form. Returns the owner's handle, or IntPtr.Zero when there is none (before
		/// the main form is shown).
		/// </summary>
		public static IntPtr SetOwnerWindow(Window window)
		{
			if (window == null)
				throw new ArgumentNullException(nameof(window));

			var helper = new WindowInteropHelper(window);
			if (window.Owner != null)
				return new WindowInteropHelper(window.Owner).Handle;
			if (helper.Owner != IntPtr.Zero)
				return helper.Owner;

			var activeWpfWindow = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w != window && w.IsActive && w.IsVisible);
			if (activeWpfWindow != null)
			{
				window.Owner = activeWpfWindow;
				return new WindowInteropHelper(activeWpfWindow).Handle;
			}

			var ownerForm = ActiveOwnForm() ?? mainForm;
			if (ownerForm == null || !ownerForm.IsHandleCreated || ownerForm.IsDisposed)
				return IntPtr.Zero;
			helper.Owner = ownerForm.Handle;
			return ownerForm.Handle;
		}

		/// <summary>
		/// Centres the window on its owner, or on the screen when there is no owner or it is minimized. A
		/// window that already has a position (Left and Top set) keeps it.
		/// </summary>
		public static void SetStartupLocation(Window window, IntPtr parent)
		{
			if (window == null)
				throw new ArgumentNullException(nameof(window));
			if (window.WindowStartupLocation == WindowStartupLocation.Manual && !double.IsNaN(window.Left) && !double.IsNaN(window.Top))
				return;

			window.WindowStartupLocation = parent != IntPtr.Zero && !IsIconic(parent)
				? WindowStartupLocation.CenterOwner
				: WindowStartupLocation.CenterScreen;
		}

		/// <summary>
		/// Shows the window modally over the program's windows, where the caller placed it, and returns
		/// its DialogResult.
		/// </summary>
		public static bool? ShowDialog(Window window)
		{
			if (window == null)
				throw new ArgumentNullException(nameof(window));
			SetOwnerWindow(window);
			return window.ShowDialog();
		}

		/// <summary>The active form if it belongs to this program (Form.ActiveForm is null when another program is active).</summary>
		static System.Windows.Forms.Form ActiveOwnForm()
		{
			var form = System.Windows.Forms.Form.ActiveForm;
			return form != null && form.IsHandleCreated && !form.IsDisposed && form.Visible ? form : null;
		}

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		static extern bool IsIconic(IntPtr hWnd);
	}
}
