using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Zenranix.Modeler.WebUI.Native.Navigation;

namespace Zenranix.Modeler.WebUI.Navigation
{
	public class Navigation
	{
		public List<NavigationProfile> Profiles { get; set; } = new List<NavigationProfile>();
		public List<NativeNavigationProfile> NativeProfiles { get; set; } = new List<NativeNavigationProfile>();
		[JsonIgnore] public IEnumerable<NavigationProfile> WebProfiles => Profiles;

		public IEnumerable<NavigationProfile> GetProfiles(params ProfileKind[] kinds) => Profiles.Where(p => kinds.Contains(p.Kind));
	}

	public class NavigationProfile
	{
		public string Name { get; set; }
		public Guid? HomePageId { get; set; }
		/// <summary>The kind that the profile is named after.</summary>
		[JsonIgnore] public ProfileKind Kind => Enum.TryParse(Name, out ProfileKind kind) ? kind : ProfileKind.Responsive;
	}
}
