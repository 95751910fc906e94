/*
 * Supplies the phone tab of the device dialog: the base tab turns the run profile's app URL into
 * the phone-profile address, shows it read-only, and adds an open button when given a browser
 * opener.
 */
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.WebUI.Navigation;
using Zenranix.Modeler.WebUI.Projects;

namespace Zenranix.Modeler.WebUI.ProgressiveWebApp
{
	public class ProgressiveWebAppDialog : MobileAppTab
	{
		public ProgressiveWebAppDialog(IRunProfileManager runProfileManager, IProject project, IGuiThreadExecutor guiThreadExecutor, IBrowserOpener browserOpener)
			: base("Progressive web app", "Open this address in the browser of your phone, on the same network:", runProfileManager, project, ProfileKind.Phone, browserOpener)
		{
		}
	}
}
