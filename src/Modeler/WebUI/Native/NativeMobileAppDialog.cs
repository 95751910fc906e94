using Eto.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Utility.Help;
using Zenranix.Modeler.WebUI.Navigation;
using Zenranix.Modeler.WebUI.Projects;

namespace Zenranix.Modeler.WebUI.Native
{
	public class NativeMobileAppDialog : MobileAppTab
	{
		public NativeMobileAppDialog(ILocalRunner localRunner, IRunProfileManager runProfileManager, IProject project, IGuiThreadExecutor guiThreadExecutor, IHelpPageOpener helpPageOpener)
			: base("Native app", "Connect the native app on your device to this runtime:", runProfileManager, project, ProfileKind.Responsive, null)
		{
			var help = new LinkButton { Text = "Read more about native apps" };
			help.Click += (s, e) => helpPageOpener.OpenHelpPage("native-mobile", null);
			Layout.Items.Add(help);
		}
	}
}
