using System.Windows;
using System.Windows.Controls;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.Containers.FlatExpander;
using EtoControl = Eto.Forms.Control;
using WpfHelpers = Eto.Forms.WpfHelpers;

namespace Zenranix.Modeler.Controls.Windows.Containers
{
	/// <summary>
	/// The WPF FlatExpander: an expander without border or padding around the WPF element of the
	/// widget's Content.
	/// </summary>
	public class FlatExpanderHandler : WpfControlHandler<Expander, FlatExpander, EtoControl.ICallback>, IFlatExpanderHandler
	{
		EtoControl content;

		public FlatExpanderHandler()
		{
			Control = new Expander { BorderThickness = new Thickness(0), Padding = new Thickness(0) };
		}

		public string Header
		{
			get => Control.Header as string;
			set => Control.Header = value;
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

		public bool Expanded
		{
			get => Control.IsExpanded;
			set => Control.IsExpanded = value;
		}
	}
}
