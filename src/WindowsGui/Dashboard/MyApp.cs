using System.Windows.Media;
using Zenranix.Modeler.Main;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	/// <summary>
	/// One app in My Apps: a recent app on disk or one of the user's Team Server apps.
	/// </summary>
	class MyApp
	{
		public AppDescription AppDescription { get; set; }
		public ImageSource Image { get; set; }
	}
}
