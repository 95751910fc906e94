/*
 * Declares the "teamserver" command-line option, which takes a value and appears in usage text;
 * CommandLineHandler reads it as a Team Server project ID.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.ProjectHandling.CommandLine
{
	[Service]
	class TeamServerOption : IOptionDefinition
	{
		public string Name => "teamserver";
		public string Description => "Open a project from the Team Server.";
		public bool TakesValue => true;
		public bool IsHidden => false;
	}
}
