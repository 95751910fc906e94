using Eto.Drawing;
using Eto.Forms;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.InfoWindow
{
	public interface IInfoWindowViewModel
	{
		string Title { get; }
		string Text { get; }
	}

	public class SplashScreenViewModel : IInfoWindowViewModel
	{
		public string Title => "Zenranix Studio Pro";
		public string Text => "Version " + ModelerVersion.GetVersionText() + "\nStarting…";
	}

	public class AboutWindowViewModel : IInfoWindowViewModel
	{
		readonly IModelerVersionProvider modelerVersionProvider;

		public AboutWindowViewModel(IModelerVersionProvider modelerVersionProvider, IUrlOpener urlOpener, IDialogs dialogs)
		{
			this.modelerVersionProvider = modelerVersionProvider;
		}

		public string Title => "Zenranix Studio Pro";
		public string Text => "Version " + modelerVersionProvider.GetDisplayVersion();
	}

	/// <summary>
	/// Builds the borderless window that shows the product's name while it starts, and the About window.
	/// </summary>
	public static class InfoWindowProvider
	{
		public static Form Create(IInfoWindowViewModel viewModel) => new Form
		{
			Title = viewModel.Title,
			WindowStyle = WindowStyle.None,
			Resizable = false,
			ShowInTaskbar = true,
			Size = new Size(480, 240),
			Content = CreateContent(viewModel)
		};

		public static void ShowModal(IInfoWindowViewModel viewModel, Window owner)
		{
			var close = new Button { Text = "Close" };
			using (var dialog = new Dialog { Title = "About", Resizable = false, Size = new Size(480, 240), AbortButton = close, DefaultButton = close })
			{
				close.Click += (s, e) => dialog.Close();
				var content = CreateContent(viewModel);
				content.Items.Add(close);
				dialog.Content = content;
				dialog.ShowModal(owner);
			}
		}

		static StackLayout CreateContent(IInfoWindowViewModel viewModel) => new StackLayout
		{
			Padding = 24,
			Spacing = 12,
			Items =
			{
				new Label { Text = viewModel.Title, Font = SystemFonts.Bold(20) },
				new Label { Text = viewModel.Text }
			}
		};
	}
}
