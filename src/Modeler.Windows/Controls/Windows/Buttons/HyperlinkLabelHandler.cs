/*
 * Shows the HyperlinkLabel widget on WPF as a text block holding one hyperlink. The hyperlink's
 * single run carries the text. A click on the link is reported to the widget's callback.
 */
using System;
using System.Windows.Controls;
using System.Windows.Documents;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.Buttons.HyperlinkLabel;

namespace Zenranix.Modeler.Controls.Windows.Buttons
{
	/// <summary>
	/// The WPF HyperlinkLabel: a text block holding one hyperlink.
	/// </summary>
	public class HyperlinkLabelHandler : WpfControlHandler<TextBlock, HyperlinkLabel, HyperlinkLabel.ICallback>, IHyperlinkLabelHandler
	{
		/// <summary>
		/// The run is a field so that Text can read and replace the link's text after construction.
		/// </summary>
		readonly Run run = new Run();

		public HyperlinkLabelHandler()
		{
			var hyperlink = new Hyperlink(run);
			hyperlink.Click += (s, e) => Callback.OnClick(Widget, EventArgs.Empty);
			Control = new TextBlock(hyperlink);
		}

		public string Text
		{
			get => run.Text;
			set => run.Text = value;
		}
	}
}
