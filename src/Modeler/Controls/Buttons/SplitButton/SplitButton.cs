using System;
using System.Collections.ObjectModel;
using Eto;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.Buttons.SplitButton
{
	public interface ISplitButtonHandler : Control.IHandler
	{
		string Text { get; set; }
	}

	/// <summary>
	/// A button with an arrow beside it: clicking the button raises Click, the arrow drops down the
	/// Commands to choose from.
	/// </summary>
	[Handler(typeof(ISplitButtonHandler))]
	public class SplitButton : Control
	{
		static readonly object callback = new Callback();

		new ISplitButtonHandler Handler => (ISplitButtonHandler)base.Handler;

		public string Text
		{
			get => Handler.Text;
			set => Handler.Text = value;
		}

		/// <summary>The choices of the drop-down, read each time it opens.</summary>
		public Collection<Command> Commands { get; } = new Collection<Command>();

		public event EventHandler<EventArgs> Click;

		protected virtual void OnClick(EventArgs e) => Click?.Invoke(this, e);

		protected override object GetCallback() => callback;

		public new interface ICallback : Control.ICallback
		{
			void OnClick(SplitButton widget, EventArgs e);
		}

		protected new class Callback : Control.Callback, ICallback
		{
			public void OnClick(SplitButton widget, EventArgs e) => widget.OnClick(e);
		}
	}
}
