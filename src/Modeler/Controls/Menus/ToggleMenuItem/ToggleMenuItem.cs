/*
 * An Eto control for a menu item that can be switched on or off. Its text and check state live in
 * the platform handler, which reports a change through the shared callback so the control raises
 * CheckedChanged.
 */
using System;
using Eto;
using Eto.Forms;
using ToggleMenuItemHandler = Zenranix.Modeler.Controls.Menus.ToggleMenuItem.IHandler;

namespace Zenranix.Modeler.Controls.Menus.ToggleMenuItem
{
	/// <summary>
	/// Referred to through the ToggleMenuItemHandler alias, since inside the control the bare name
	/// IHandler would mean the inherited Control.IHandler.
	/// </summary>
	public interface IHandler : Control.IHandler
	{
		string Text { get; set; }
		bool Checked { get; set; }
	}

	/// <summary>
	/// An item of a Menu that is switched on or off when clicked, showing a check mark while on.
	/// </summary>
	[Handler(typeof(ToggleMenuItemHandler))]
	public class ToggleMenuItem : Control
	{
		/// <summary>
		/// One callback object is shared by all instances.
		/// </summary>
		static readonly object callback = new Callback();

		new ToggleMenuItemHandler Handler => (ToggleMenuItemHandler)base.Handler;

		public string Text
		{
			get => Handler.Text;
			set => Handler.Text = value;
		}

		public bool Checked
		{
			get => Handler.Checked;
			set => Handler.Checked = value;
		}

		public event EventHandler<EventArgs> CheckedChanged;

		protected virtual void OnCheckedChanged(EventArgs e) => CheckedChanged?.Invoke(this, e);

		protected override object GetCallback() => callback;

		public new interface ICallback : Control.ICallback
		{
			void OnCheckedChanged(ToggleMenuItem widget, EventArgs e);
		}

		protected new class Callback : Control.Callback, ICallback
		{
			public void OnCheckedChanged(ToggleMenuItem widget, EventArgs e) => widget.OnCheckedChanged(e);
		}
	}
}
