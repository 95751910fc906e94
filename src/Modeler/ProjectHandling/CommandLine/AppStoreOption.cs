/*
 * Declares the "appstore" command-line option, which takes a value and appears in usage text;
 * CommandLineHandler reads it as an App Store app ID.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.ProjectHandling.CommandLine
{
	[Service]
	class AppStoreOption : IOptionDefinition
	{
		public string Name => "appstore";
		public string Description => "Open a project from the App Store.";
		public bool TakesValue => true;
		public bool IsHidden => false;
	}
}
