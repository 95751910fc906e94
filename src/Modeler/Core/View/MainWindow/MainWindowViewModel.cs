/*
 * Supplies the main window's title and its MxDock buttons. The title joins the current app caption
 * from IMainWindowManager to the product name and version, and TitleChanged is passed on from the
 * manager. The buttons are gathered from all IMxDockButtonProvider services and sorted by
 * priority. WindowFlasher blinks a window's title to get the user's attention.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eto.Drawing;
using Eto.Forms;
using Zenranix.Modeler.Controls.ViewModels;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Core.View.MainWindow
{
	public class MxDockCommand : Command
	{
		public MxDockCommand(Action action)
		{
			// Each execution of the command runs the given action.
			Executed += (s, e) => action();
		}
	}

	public class MxDockButtonViewModel : ViewModel
	{
		bool isVisible;

		public MxDockCommand Command { get; set; }
		public Image Icon { get; set; }
		public string ToolTip { get; set; }

		public bool IsVisible
		{
			get => isVisible;
			// SetField raises PropertyChanged, which is what the main window's button listens to
			// in order to show or hide itself.
			set => SetField(ref isVisible, value);
		}
	}

	/// <summary>
	/// Adds buttons to the MxDock, the button bar under the menu.
	/// </summary>
	public interface IMxDockButtonProvider
	{
		IEnumerable<(MxDockButtonViewModel button, int priority)> GetDockButtons();
	}

	public interface IMainWindowViewModel
	{
		/// <summary>The window title: the app's caption, the product and its version.</summary>
		string Title { get; }
		event Action TitleChanged;
		IEnumerable<MxDockButtonViewModel> GetDockButtons();
	}

	[Service]
	class MainWindowViewModel : IMainWindowViewModel
	{
		const string ProductName = "Zenranix Studio Pro";
		readonly IMainWindowManager mainWindowManager;
		readonly IEnumerable<IMxDockButtonProvider> dockButtonProviders;

		public MainWindowViewModel(IMainWindowManager mainWindowManager, IEnumerable<IMxDockButtonProvider> dockButtonProviders)
		{
			this.mainWindowManager = mainWindowManager;
			this.dockButtonProviders = dockButtonProviders;
			// The title the manager passes along is ignored; listeners read Title again instead.
			mainWindowManager.TitleChanged += title => TitleChanged?.Invoke();
		}

		public event Action TitleChanged;

		public string Title
		{
			get
			{
				// Trim drops the trailing space when the version is empty. When the manager's
				// title is just the product name the result is "Zenranix Studio Pro V"; when it is
				// "MyApp" the result is "MyApp - Zenranix Studio Pro V", V being the version.
				var product = (ProductName + " " + mainWindowManager.Version).Trim();
				return mainWindowManager.Title == ProductName ? product : mainWindowManager.Title + " - " + product;
			}
		}

		public IEnumerable<MxDockButtonViewModel> GetDockButtons() =>
			dockButtonProviders.SelectMany(p => p.GetDockButtons()).OrderBy(b => b.priority).Select(b => b.button).ToList();
	}

	public interface IWindowFlasher
	{
		void FlashWindow(Window window);
	}

	/// <summary>
	/// Draws the user's attention by blinking the window's title a few times while the window is in the background.
	/// </summary>
	[Service]
	class WindowFlasher : IWindowFlasher
	{
		/// <summary>
		/// Ticks every half second: odd ticks show the title with "* " in front and even ticks show
		/// it plain. Blinking stops after the sixth tick, three seconds in, or on the first tick
		/// that finds the window focused, and the original title is then put back.
		/// </summary>
		public void FlashWindow(Window window)
		{
			var title = window.Title;
			var count = 0;
			var timer = new UITimer { Interval = 0.5 };
			timer.Elapsed += (s, e) =>
			{
				window.Title = ++count % 2 == 1 ? "* " + title : title;
				if (count < 6 && !window.HasFocus) return;
				window.Title = title;
				timer.Stop();
			};
			timer.Start();
		}
	}
}
