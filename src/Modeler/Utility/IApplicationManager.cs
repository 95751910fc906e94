using System;

namespace Zenranix.Modeler.Utility
{
	public interface IApplicationManager
	{
		event Action Started;
		event Action Closed;
		void RaiseStarted();
		void RaiseClosed();
		void Show();
		void Close();

		/// <summary>The main window's title: the open app's caption, the product, its version and mode.</summary>
		string Title { get; }
		event Action<string> TitleChanged;
		event Action RequestFlashWindow;
		/// <summary>Raised by <see cref="Close"/> in the Windows program: its main window closes.</summary>
		event Action RequestClose;
		/// <summary>Closes the open app, asking to save it; false when the user cancels, and the main window stays.</summary>
		bool OnMainWindowClosing();
		double Left { get; set; }
		double Top { get; set; }
		double Width { get; set; }
		double Height { get; set; }
		bool IsMaximized { get; set; }
		/// <summary>Keeps the main window's place and size in the settings.</summary>
		void SaveWindowCoordinates();
	}
}
