namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
	/// <summary>
	/// What the App Store hands to the app importer: the app, and <see cref="PackageId"/>, the version whose package is imported.
	/// </summary>
	public class HandlerInfo
	{
		public string Name { get; set; }
		public string DownloadId { get; set; }
		public string AppId { get; set; }
		public string VersionId { get; set; }
		public AppType Type { get; set; }
		public string FrameworkVersion { get; set; }
		public string AppFileName { get; set; }
		public string FilePath { get; set; }
		public string Version { get; set; }
		public string PackageId { get; set; }
	}
}
