using Eto.Drawing;
using Eto.Forms;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.Core.View.InfoWindow
{
	public class SplashScreenViewModel
	{
		public string Title => "Zenranix Studio Pro";
		public string Text => "Version " + ModelerVersion.GetVersionText() + "\nStarting…";
	}

	/// <summary>
	/// Builds the borderless window that shows the product's name while it starts.
	/// </summary>
	public static class InfoWindowProvider
	{
		public static Form Create(SplashScreenViewModel viewModel) => new Form
		{
			Title = viewModel.Title,
			WindowStyle = WindowStyle.None,
			Resizable = false,
			ShowInTaskbar = true,
			Size = new Size(480, 240),
			Content = new StackLayout
			{
				Padding = 24,
				Spacing = 12,
				Items =
				{
					new Label { Text = viewModel.Title, Font = SystemFonts.Bold(20) },
					new Label { Text = viewModel.Text }
				}
			}
		};
	}
}
