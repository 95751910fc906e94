/*
 * Registers an NLog layout renderer so that the ${modeler-version} token in a log layout writes
 * the modeler's version text into each log event.
 */
using Zenranix.Modeler.Main;
using NLog;
using NLog.LayoutRenderers;
using System.Text;

namespace Zenranix.Modeler.MainWindow.Logging
{
	[LayoutRenderer("modeler-version")]
	public class ModelerVersionLayoutRenderer : NLog.LayoutRenderers.LayoutRenderer
	{
		override protected void Append(StringBuilder builder, LogEventInfo logEvent)
		{
			builder.Append(ModelerVersion.GetVersionText());
		}
	}
}
