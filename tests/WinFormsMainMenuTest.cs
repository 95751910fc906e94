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
			viewModel.Init();
			var menuStrip = new MenuStrip();
			WinFormsMainMenu.Fill(menuStrip, viewModel);
			var file = (ToolStripMenuItem)menuStrip.Items[0];
			Assert.Equal("&File", file.Text);
			var closeApp = file.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Close A&pp");
			Assert.False(closeApp.Enabled);

			OpenNewBlankApp();
			Application.DoEvents();
			Assert.True(closeApp.Enabled);
			closeApp.PerformClick();
			Assert.Null(Get<IProjectManager>().Project);
		}
	}
}
