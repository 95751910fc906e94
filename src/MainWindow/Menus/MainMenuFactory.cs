/*
 * Builds the main menu: Create initialises the injected view model and wraps it in a MainMenu,
 * running Init again on that same instance at each call.
 */
using Zenranix.Modeler.Core.View.Menus;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.MainWindow.Menus;

[Service]
internal class MainMenuFactory : IMainMenuFactory
{
	private readonly IMainMenuViewModel mainMenuViewModel;

	public MainMenuFactory(IMainMenuViewModel mainMenuViewModel)
	{
		this.mainMenuViewModel = mainMenuViewModel;
	}

	public MainMenu Create()
	{
		mainMenuViewModel.Init();
		return new MainMenu(mainMenuViewModel);
	}
}
