using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.ProjectHandling.CommandLine
{
	/// <summary>
	/// Shows the app selector before the main window when the program starts.
	/// </summary>
	[Service]
	public class EnableProjectSelector : IOptionDefinition
	{
		public string Name => "enable-project-selector";
		public string Description => "Choose an app to open at start.";
		public bool TakesValue => false;
		public bool IsHidden => false;
	}
}
