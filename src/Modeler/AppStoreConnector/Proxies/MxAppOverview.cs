using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
	/// <summary>
	/// A Marketplace app as the App Store lists it; its subcategories and tags are filled in by <see cref="AppStoreDataManager"/>.
	/// </summary>
	public class MxAppOverview
	{
		public string AppId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string LogoUrl { get; set; }
		public AppType Type { get; set; }
		public PricingType Pricing { get; set; }
		public bool IsPrivate { get; set; }
		public int Rating { get; set; }
		public int NumberOfReviews { get; set; }
		public long NumberOfDownloads { get; set; }
		public long PublisherNumber { get; set; }
		public string PublisherName { get; set; }
		public PublisherType PublisherType { get; set; }
		[JsonIgnore] public List<MxSubcategory> Subcategories { get; set; }
		[JsonIgnore] public List<MxTag> Tags { get; set; }
	}

	public enum AppType
	{
		Module,
		Connector,
		Widget,
		Theme,
		Template,
		SprintrProject
	}

	public enum PricingType
	{
		Free,
		Paid,
		RequestForInformation
	}

	/// <summary>Platform, Partner and Community publishers publish apps; a PaidPublisher is the organisation a publisher belongs to.</summary>
	public enum PublisherType
	{
		Platform,
		Partner,
		Community,
		PaidPublisher
	}
}
