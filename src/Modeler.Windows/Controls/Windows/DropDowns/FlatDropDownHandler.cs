using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.DropDowns.FlatDropDown;

namespace Zenranix.Modeler.Controls.Windows.DropDowns
{
	/// <summary>
	/// The WPF FlatDropDown: a combo box in the flat style WPF gives combo boxes on tool bars.
	/// </summary>
	public class FlatDropDownHandler : WpfControlHandler<ComboBox, FlatDropDown, FlatDropDown.ICallback>, IFlatDropDownHandler
	{
		IEnumerable<object> dataStore;

		public FlatDropDownHandler()
		{
			Control = new ComboBox();
			Control.SetResourceReference(System.Windows.FrameworkElement.StyleProperty, ToolBar.ComboBoxStyleKey);
			Control.SelectionChanged += (s, e) => Callback.OnSelectedIndexChanged(Widget, EventArgs.Empty);
		}

		public IEnumerable<object> DataStore
		{
			get => dataStore;
			set
			{
				dataStore = value;
				Control.ItemsSource = value;
			}
		}

		public int SelectedIndex
		{
			get => Control.SelectedIndex;
			set => Control.SelectedIndex = value;
		}
	}
}
