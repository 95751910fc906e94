/*
 * Defines a command-line option, registered as a service, that takes no value, is marked hidden
 * and switches on the performance bot.
 */
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.CommandLine;

namespace Zenranix.Modeler.MxAssist.StaticAssist.StaticCodeAnalysis.View.FeatureFlags
{
	/// <summary>Hidden option that adds the performance bot panel.</summary>
	[Service]
	public class StaticPerformanceAssistOption : IOptionDefinition
	{
		public string Name => "static-performance-assist";
		public string Description => "Show the performance bot.";
		public bool TakesValue => false;
		public bool IsHidden => true;
	}
}
