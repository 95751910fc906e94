/*
 * Checks that the File menu, built from the shared menu model onto a WinForms menu strip, disables
 * Close App until an app is open, and that clicking it leaves the project manager with no project.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zenranix.Modeler.Core;
using Zenranix.Modeler.Core.View.Menus;

namespace Zenranix.Modeler.Tests
{
	/// <summary>The Windows program's menu bar is the shared menu model as a WinForms menu strip.</summary>
	public class WinFormsMainMenuTest : AppTest
	{
		[Fact]
		public void FileMenuCloseAppIsEnabledWithAnAppAndClosesIt()
		{
			var viewModel = Get<IMainMenuViewModel>();
			// The strip is built on the UI thread, and the found item is returned so later checks
			// can read it there too.
			var closeApp = TestEnvironment.OnUi(() =>
			{
				viewModel.Init();
				var menuStrip = new MenuStrip();
				WinFormsMainMenu.Fill(menuStrip, viewModel);
				var file = (ToolStripMenuItem)menuStrip.Items[0];
				Assert.Equal("&File", file.Text);
				return file.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Close A&pp");
			});
			Assert.False(TestEnvironment.OnUi(() => closeApp.Enabled));

			OpenNewBlankApp();
			// DoEvents pumps pending window messages before Enabled is read.
			Assert.True(TestEnvironment.OnUi(() => { Application.DoEvents(); return closeApp.Enabled; }));
			// PerformClick returns nothing, so the lambda returns 0 to fit OnUi's result-returning
			// form.
			TestEnvironment.OnUi(() => { closeApp.PerformClick(); return 0; });
			Assert.Null(Get<IProjectManager>().Project);
		}
	}
}
