/*
 * Reads the informational version attribute of the assembly that holds ModelerVersion; the
 * provider hands out that same text through all three of its methods, so the display, real and
 * plain versions never differ.
 */
using System.Reflection;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
	public static class ModelerVersion
	{
		public static string GetVersionText() => typeof(ModelerVersion).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
	}

	[Service]
	class ModelerVersionProvider : IModelerVersionProvider
	{
		public string GetDisplayVersion() => ModelerVersion.GetVersionText();

		public string GetRealVersionText() => ModelerVersion.GetVersionText();

		public string GetVersionText() => ModelerVersion.GetVersionText();
	}
}

namespace Zenranix.Modeler.Utility
{
	public interface IModelerVersionProvider
	{
		string GetDisplayVersion();
		string GetRealVersionText();
		string GetVersionText();
	}
}
