using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Zenranix.Modeler.AppStoreConnector.Proxies
{
	/// <summary>
	/// A Marketplace app with its details; <see cref="PackageId"/> is its latest version.
	/// </summary>
	public class MxApp : MxAppOverview
	{
		public string PackageId { get; set; }
		public string VersionNumber { get; set; }
		public string FrameworkVersion { get; set; }
		[JsonProperty("createdDate")] public DateTime PublishDate { get; set; }
		public string Website { get; set; }
		public string DocumentationUrl { get; set; }
		public string SourceFileName { get; set; }
		/// <summary>The URL of the app's GitHub repository, if it has one.</summary>
		public string GitHubInfo { get; set; }
		public MxContentSupportType ContentSupportType { get; set; }
		public List<string> ScreenshotUrls { get; set; } = new List<string>();
		public List<MxVersion> Versions { get; set; }
		public string ReleaseNotes => Versions.Last().ReleaseNotes;
		[JsonIgnore] public List<MxReview> Comments { get; set; }
	}

	/// <summary>The kind of support the app's publisher gives, with its colour and the page that explains it.</summary>
	public class MxContentSupportType
	{
		public string Name { get; set; }
		public string Color { get; set; }
		public string Link { get; set; }
	}
}
