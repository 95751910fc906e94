using System;
using System.Windows.Controls;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.Buttons.TemplateButton;
using EtoControl = Eto.Forms.Control;
using WpfHelpers = Eto.Forms.WpfHelpers;

namespace Zenranix.Modeler.Controls.Windows.Buttons
{
	/// <summary>
	/// The WPF TemplateButton: a button whose content is the WPF element of the widget's Content.
	/// </summary>
	public class TemplateButtonHandler : WpfControlHandler<Button, TemplateButton, TemplateButton.ICallback>, ITemplateButtonHandler
	{
		EtoControl content;

		public TemplateButtonHandler()
		{
			Control = new Button();
			Control.Click += (s, e) => Callback.OnClick(Widget, EventArgs.Empty);
		}

		public EtoControl Content
		{
			get => content;
			set
			{
				content = value;
				Control.Content = WpfHelpers.ToNative(value, true);
			}
		}
	}
}
