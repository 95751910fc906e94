using System;
using System.IO;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Deployment
{
	public interface IJavaLocationProvider
	{
		/// <summary>The java program that runtimes are launched with.</summary>
		string JavaExePath { get; }
	}

	/// <summary>
	/// The java of JAVA_HOME when it is set, else the one on the PATH.
	/// </summary>
	[Service]
	class JavaLocationProvider : IJavaLocationProvider
	{
		public string JavaExePath
		{
			get
			{
				var javaHome = Environment.GetEnvironmentVariable("JAVA_HOME");
				var exe = Path.DirectorySeparatorChar == '\\' ? "java.exe" : "java";
				return string.IsNullOrEmpty(javaHome) ? exe : Path.Combine(javaHome, "bin", exe);
			}
		}
	}
}
