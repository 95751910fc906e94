/*
 * Shows the product name and a line of text in a window, either as a borderless form built by
 * Create or as a modal About dialog built by ShowModal. Both paths wrap their window in an
 * InfoWindowProvider and call Init, which sets the title, a fixed size and two labels taken from
 * an IInfoWindowViewModel. The two view models differ only in their text: the start-up one reads
 * the version from the static ModelerVersion and adds a second line, while the About one asks an
 * injected IModelerVersionProvider.
 */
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
	/// Fills a window with the product's name and a text: the borderless window shown while it starts, and the About window.
	/// </summary>
	public class InfoWindowProvider
	{
		readonly Window window;

		protected InfoWindowProvider(Window window)
		{
			this.window = window;
		}

		/// <summary>
		/// Init replaces whatever content the window had and fixes it at 480 by 240 pixels, a size
		/// the user can't change.
		/// </summary>
		protected void Init(IInfoWindowViewModel viewModel)
		{
			window.Title = viewModel.Title;
			window.Resizable = false;
			window.Size = new Size(480, 240);
			window.Content = CreateContent(viewModel);
		}

		public static Form Create(IInfoWindowViewModel viewModel)
		{
			// WindowStyle None drops the title bar and border, so ShowInTaskbar is what keeps the
			// form reachable from the taskbar.
			var form = new Form { WindowStyle = WindowStyle.None, ShowInTaskbar = true };
			new InfoWindowProvider(form).Init(viewModel);
			return form;
		}

		public static void ShowModal(IInfoWindowViewModel viewModel, Window owner)
		{
			var close = new Button { Text = "Close" };
			// The same button is both the Escape and the Enter button, and the using block
			// disposes the dialog once ShowModal returns after it closes.
			using (var dialog = new Dialog { AbortButton = close, DefaultButton = close })
			{
				new InfoWindowProvider(dialog).Init(viewModel);
				dialog.Title = "About";
				// The cast on the next line holds because Init has just set Content to the
				// StackLayout from CreateContent, so the Close button lands under the two labels.
				close.Click += (s, e) => dialog.Close();
				((StackLayout)dialog.Content).Items.Add(close);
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
