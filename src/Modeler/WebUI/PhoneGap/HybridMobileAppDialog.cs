using System.Collections.Generic;
using Eto.Forms;
using Zenranix.Modeler.Analytics.Events;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Runners;
using Zenranix.Modeler.Utility.Help;
using Zenranix.Modeler.WebUI.Navigation;
using Zenranix.Modeler.WebUI.Projects;

namespace Zenranix.Modeler.WebUI.PhoneGap
{
	/// <summary>
	/// Whether the hybrid app on the device signs in by itself, kept in the app's plug-in settings.
	/// </summary>
	public class AutoSignInSettingsProvider
	{
		readonly IDictionary<string, string> settings;

		public AutoSignInSettingsProvider(IDictionary<string, string> settings)
		{
			this.settings = settings;
		}

		public bool AutoSignIn
		{
			get => settings.TryGetValue("AutoSignIn", out var value) && value == "true";
			set => settings["AutoSignIn"] = value ? "true" : "false";
		}
	}

	public class HybridMobileAppDialog : MobileAppTab
	{
		public HybridMobileAppDialog(IRunProfileManager runProfileManager, IProject project, AutoSignInSettingsProvider settings, IGuiThreadExecutor guiThreadExecutor,
			IHelpPageOpener helpPageOpener, IAnalyticsEventManager analyticsEventManager)
			: base("Hybrid app", "Enter this address in the hybrid app on your device:", runProfileManager, project, ProfileKind.HybridPhone, null)
		{
			var autoSignIn = new CheckBox { Text = "Sign in automatically", Checked = settings.AutoSignIn };
			autoSignIn.CheckedChanged += (s, e) => settings.AutoSignIn = autoSignIn.Checked == true;
			var help = new LinkButton { Text = "Read more about hybrid apps" };
			help.Click += (s, e) => helpPageOpener.OpenHelpPage("hybrid-mobile", new ExternalLinkClickedEvent());
			Layout.Items.Add(autoSignIn);
			Layout.Items.Add(help);
		}
	}
}
