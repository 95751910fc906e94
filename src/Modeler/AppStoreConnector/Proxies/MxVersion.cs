/*
 * Holds one release: version number, framework version, release notes and date.
 */
using System;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
	public class MxVersion
	{
		public string VersionNumber { get; set; }
		public string FrameworkVersion { get; set; }
		public string ReleaseNotes { get; set; }
		public DateTime Date { get; set; }
	}
}
