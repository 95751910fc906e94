using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Eto.Wpf.Forms;
using Zenranix.Modeler.Controls.Buttons.SplitButton;

namespace Zenranix.Modeler.Controls.Windows.Buttons
{
	/// <summary>
	/// The WPF SplitButton: a button and an arrow button side by side; the arrow opens a context menu of
	/// the widget's commands below it.
	/// </summary>
	public class SplitButtonHandler : WpfControlHandler<StackPanel, SplitButton, SplitButton.ICallback>, ISplitButtonHandler
	{
		readonly Button button = new Button();

		public SplitButtonHandler()
		{
			var arrow = new Button { Content = "\u25BE" };
			button.Click += (s, e) => Callback.OnClick(Widget, EventArgs.Empty);
			arrow.Click += (s, e) => ShowCommands(arrow);
			Control = new StackPanel { Orientation = Orientation.Horizontal, Children = { button, arrow } };
		}

		public string Text
		{
			get => button.Content as string;
			set => button.Content = value;
		}

		void ShowCommands(Button arrow)
		{
			var menu = new ContextMenu { PlacementTarget = arrow, Placement = PlacementMode.Bottom };
			foreach (var command in Widget.Commands)
			{
				var item = new MenuItem { Header = command.MenuText, IsEnabled = command.Enabled };
				item.Click += (s, e) => command.Execute();
				menu.Items.Add(item);
			}
			menu.IsOpen = true;
		}
	}
}
