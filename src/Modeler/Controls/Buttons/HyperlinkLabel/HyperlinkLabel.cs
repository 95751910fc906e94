/*
 * An Eto control whose platform handler draws and stores the text. The handler reports clicks
 * through the shared callback, which calls OnClick on the widget it is given, so the control
 * raises Click.
 */
using System;
using Eto;
using Eto.Forms;

namespace Zenranix.Modeler.Controls.Buttons.HyperlinkLabel
{
	public interface IHyperlinkLabelHandler : Control.IHandler
	{
		string Text { get; set; }
	}

	/// <summary>
	/// A text that looks and acts as a link: clicking it raises Click.
	/// </summary>
	[Handler(typeof(IHyperlinkLabelHandler))]
	public class HyperlinkLabel : Control
	{
		/// <summary>
		/// One callback object serves every instance, since each call names its widget.
		/// </summary>
		static readonly object callback = new Callback();

		new IHyperlinkLabelHandler Handler => (IHyperlinkLabelHandler)base.Handler;

		public string Text
		{
			get => Handler.Text;
			set => Handler.Text = value;
		}

		public event EventHandler<EventArgs> Click;

		protected virtual void OnClick(EventArgs e) => Click?.Invoke(this, e);

		protected override object GetCallback() => callback;

		public new interface ICallback : Control.ICallback
		{
			void OnClick(HyperlinkLabel widget, EventArgs e);
		}

		protected new class Callback : Control.Callback, ICallback
		{
			public void OnClick(HyperlinkLabel widget, EventArgs e) => widget.OnClick(e);
		}
	}
}
