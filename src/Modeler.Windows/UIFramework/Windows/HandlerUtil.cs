using System;
using Eto.Forms;

namespace Zenranix.Modeler.UIFramework.Windows
{
	/// <summary>
	/// Hooks into the Eto platform of the Windows program.
	/// </summary>
	public static class HandlerUtil
	{
		static bool dialogHandlersRegistered;

		/// <summary>
		/// Makes every Eto dialog shown without an owner a dialog of the program's active window (the
		/// WinForms main form, which Eto cannot name as an owner), centred on it. Call once after the
		/// platform is detected and before any dialog is created; later calls do nothing.
		/// </summary>
		public static void RegisterDialogHandlers()
		{
			if (dialogHandlersRegistered)
				return;
			dialogHandlersRegistered = true;
			Eto.Style.Add<Dialog>(null, dialog => dialog.PreLoad += OnDialogPreLoad);
		}

		/// <summary>PreLoad is raised by ShowModal before the native window is shown, after ShowModal(owner) has set Owner.</summary>
		static void OnDialogPreLoad(object sender, EventArgs e)
		{
			var dialog = (Dialog)sender;
			if (dialog.Owner != null || !(dialog.ControlObject is System.Windows.Window window))
				return;
			var parent = WpfDialogUtils.SetOwnerWindow(window);
			WpfDialogUtils.SetStartupLocation(window, parent);
		}
	}
}
