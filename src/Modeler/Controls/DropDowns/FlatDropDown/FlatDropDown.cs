using System;
using System.Collections.Generic;
using Eto;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.DropDowns.FlatDropDown
{
	public interface IFlatDropDownHandler : Control.IHandler
	{
		IEnumerable<object> DataStore { get; set; }
		int SelectedIndex { get; set; }
	}

	/// <summary>
	/// A drop-down list drawn flat, without a raised border; it shows each item of DataStore as text.
	/// </summary>
	[Handler(typeof(IFlatDropDownHandler))]
	public class FlatDropDown : Control
	{
		static readonly object callback = new Callback();

		new IFlatDropDownHandler Handler => (IFlatDropDownHandler)base.Handler;

		public IEnumerable<object> DataStore
		{
			get => Handler.DataStore;
			set => Handler.DataStore = value;
		}

		/// <summary>The index of the chosen item in DataStore, -1 when there is none.</summary>
		public int SelectedIndex
		{
			get => Handler.SelectedIndex;
			set => Handler.SelectedIndex = value;
		}

		public event EventHandler<EventArgs> SelectedIndexChanged;

		protected virtual void OnSelectedIndexChanged(EventArgs e) => SelectedIndexChanged?.Invoke(this, e);

		protected override object GetCallback() => callback;

		public new interface ICallback : Control.ICallback
		{
			void OnSelectedIndexChanged(FlatDropDown widget, EventArgs e);
		}

		protected new class Callback : Control.Callback, ICallback
		{
			public void OnSelectedIndexChanged(FlatDropDown widget, EventArgs e) => widget.OnSelectedIndexChanged(e);
		}
	}
}
