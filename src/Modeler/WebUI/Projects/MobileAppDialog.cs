using Eto.Drawing;
using Eto.Forms;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.WebUI.Navigation;

namespace Zenranix.Modeler.WebUI.Projects
{
	/// <summary>
	/// View on Your Device: one tab per kind of mobile app, each with the address to open on the device.
	/// </summary>
	public class MobileAppDialog : Dialog
	{
		readonly TabControl tabs = new TabControl();

		public MobileAppDialog(ILocalRunner localRunner)
		{
			Title = "View on Your Device";
			Padding = 10;
			var close = new Button { Text = "Close" };
			close.Click += (s, e) => Close();
			AbortButton = close;
			var status = localRunner.RuntimeStatus == LocalRuntimeStatus.Running ? "The app runs on this machine." : "Run the app locally first.";
			Content = new StackLayout { Spacing = 8, HorizontalContentAlignment = HorizontalAlignment.Stretch, Items = { status, new StackLayoutItem(tabs, true), close } };
			Size = new Size(520, 320);
		}

		public void AddTab(TabPage tab) => tabs.Pages.Add(tab);
	}

	/// <summary>
	/// A tab showing the app's address for a profile, with a button that opens it here.
	/// </summary>
	public abstract class MobileAppTab : TabPage
	{
		protected MobileAppTab(string title, string text, IRunProfileManager runProfileManager, IProject project, ProfileKind profile, IBrowserOpener browserOpener)
		{
			Text = title;
			Padding = 10;
			var url = BrowserOpener.GetUrl(runProfileManager.AppUrl, false, profile);
			Layout = new StackLayout { Spacing = 8, Items = { text, new TextBox { Text = url, ReadOnly = true, Width = 460 } } };
			Content = Layout;
			if (browserOpener == null) return;
			var open = new Button { Text = "Open in browser" };
			open.Click += (s, e) => browserOpener.OpenBrowser(project.GetNavigation(), runProfileManager.AppUrl, false, profile);
			Layout.Items.Add(open);
		}

		protected StackLayout Layout { get; }
	}
}
