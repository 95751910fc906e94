namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
	/// <summary>
	/// A Marketplace app; <see cref="PackageId"/> is its latest version.
	/// </summary>
	public class MxApp
	{
		public string AppId { get; set; }
		public string Name { get; set; }
		public string PackageId { get; set; }
	}
}
