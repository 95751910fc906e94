using System;

namespace Zenranix.Modeler.Utility
{
	/// <summary>
	/// Where Studio Pro is installed.
	/// </summary>
	public static class Locations
	{
		/// <summary>The folder of the running program.</summary>
		public static string ZenranixInstallDir => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
	}

	/// <summary>
	/// Paths written for programs that expect forward slashes.
	/// </summary>
	public static class PathExtensions
	{
		public static string ToUnixStyle(this string path) => path.Replace('\\', '/');
	}
}
