using System.Windows.Forms.Integration;
using Eto.Forms;
using Zenranix.Modeler.Core.View.StatusBars;

namespace Zenranix.Modeler.WindowsGui.StatusBar
{
	/// <summary>
	/// Shows the shared (Eto) status bar at the bottom of the WinForms main form, through its WPF element.
	/// </summary>
	internal class StatusBarHost : ElementHost
	{
		public StatusBarHost(IStatusBarFactory statusBarFactory)
		{
			Child = statusBarFactory.Create().ToNative(true);
		}
	}
}
