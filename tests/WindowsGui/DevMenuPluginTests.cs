/*
 * Tests the WinForms Dev menu that the GUI plug-in manager adds. With dev mode off, InitUI leaves
 * the strip empty. With it on, a Dev menu appears whose NativeUI submenu holds Bundle Native App.
 * Clicking that item, with the packager directory set to the test's base directory, goes through
 * two dialogs answered from a background task and writes index.bundle under the app's native
 * deployment folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Eto.Forms;
using Xunit;
using Zenranix.Modeler.Deployment.Native;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.Plugins.Gui;
using WinForms = System.Windows.Forms;

namespace Zenranix.Modeler.Tests.WindowsGui
{
	/// <summary>
	/// The Windows program's WinForms Dev menu, added by the plug-in manager in dev mode only.
	/// </summary>
	public class DevMenuPluginTests : AppTest
	{
		[Fact]
		public void DevMenuShowsInDevModeAndBundleNativeAppBundlesTheAppWithItsPackager()
		{
			var settings = Get<IModelerSettingsManager>().Settings;
			var menuStrip = TestEnvironment.OnUi(() => new WinForms.MenuStrip());
			Get<IGuiPluginManager>().InitUI(menuStrip);
			Assert.Empty(menuStrip.Items);

			settings.DevModeEnabled = true;
			Get<IGuiPluginManager>().InitUI(menuStrip);
			// Dev mode is switched off again once the menu exists; the menu items stay on the
			// strip.
			settings.DevModeEnabled = false;
			var nativeUI = (WinForms.ToolStripMenuItem)((WinForms.ToolStripMenuItem)menuStrip.Items.Cast<WinForms.ToolStripItem>().Single(i => i.Text == "&Dev"))
				.DropDownItems.Cast<WinForms.ToolStripItem>().Single(i => i.Text == "NativeUI");
			var project = OpenNewBlankApp();
			settings.GetProjectSpecificPluginSettings(project.FilePath)[NativePackagerManager.PackagerDirKey] = AppDomain.CurrentDomain.BaseDirectory;
			string result = null;
			// Answers are set up on another task before the click: first the Bundle button, then
			// Close, after reading the second label's text.
			var answers = Task.Run(() =>
			{
				Ui.Answer("Bundle Native App", "Bundle").Wait();
				Ui.Answer("Bundle Native App", "Close", dialog => result = dialog.Children.OfType<Label>().ElementAt(1).Text).Wait();
			});

			TestEnvironment.OnUi(() => { nativeUI.DropDownItems.Cast<WinForms.ToolStripItem>().Single(i => i.Text == "Bundle Native App").PerformClick(); return 0; });
			answers.Wait();

			var bundle = Path.Combine(project.DeploymentDir, "native", "index.bundle");
			Assert.Equal("The bundle is " + bundle + ".", result);
			// The bundle must contain the module definition for app.json.
			Assert.Contains("__d(\"app.json\", ", File.ReadAllText(bundle));
		}
	}
}
