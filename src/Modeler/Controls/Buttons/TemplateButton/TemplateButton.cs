/*
 * An Eto control whose face is whatever Content holds, stored in the platform handler rather than
 * here. A click reported by the handler goes through the shared callback to OnClick, which raises
 * Click.
 */
using System;
using Eto;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.Buttons.TemplateButton
{
	public interface ITemplateButtonHandler : Control.IHandler
	{
		Control Content { get; set; }
	}

	/// <summary>
	/// A button whose face is any control (a picture with a name, say): clicking it raises Click.
	/// </summary>
	[Handler(typeof(ITemplateButtonHandler))]
	public class TemplateButton : Control
	{
		static readonly object callback = new Callback();

		new ITemplateButtonHandler Handler => (ITemplateButtonHandler)base.Handler;

		public Control Content
		{
			get => Handler.Content;
			set => Handler.Content = value;
		}

		public event EventHandler<EventArgs> Click;

		protected virtual void OnClick(EventArgs e) => Click?.Invoke(this, e);

		/// <summary>
		/// Handlers reach OnClick only through the object returned here, which is one for all
		/// instances.
		/// </summary>
		protected override object GetCallback() => callback;

		public new interface ICallback : Control.ICallback
		{
			void OnClick(TemplateButton widget, EventArgs e);
		}

		protected new class Callback : Control.Callback, ICallback
		{
			public void OnClick(TemplateButton widget, EventArgs e) => widget.OnClick(e);
		}
	}
}
