namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
	/// <summary>A publisher of Marketplace apps; <see cref="OrganisationNumber"/> is 0 when it belongs to no organisation.</summary>
	public class MxPublisher
	{
		public string Name { get; set; }
		public string LogoUrl { get; set; }
		public string Profile { get; set; }
		public long OrganisationNumber { get; set; }
		public string OrganisationName { get; set; }
	}
}
