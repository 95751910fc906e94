/*
 * Contract for creating the application's main window.
 */
namespace Zenranix.Modeler.MainWindow
{
	internal interface IMainWindowFactory
	{
		Core.View.MainWindow.MainWindow Create();
	}
}
