using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WebUI.Navigation;

namespace Zenranix.Modeler.Runners
{
	public interface IBrowserOpener
	{
		/// <summary>Opens the app at its root URL for the profile; false when the app has no such profile.</summary>
		bool OpenBrowser(Navigation navigation, string applicationRootUrl, bool ssoEnabled, ProfileKind profile);
	}

	[Service]
	class BrowserOpener : IBrowserOpener
	{
		readonly IUrlOpener urlOpener;

		public BrowserOpener(IUrlOpener urlOpener)
		{
			this.urlOpener = urlOpener;
		}

		public bool OpenBrowser(Navigation navigation, string applicationRootUrl, bool ssoEnabled, ProfileKind profile)
		{
			if (!navigation.GetProfiles(profile).GetEnumerator().MoveNext()) return false;
			urlOpener.OpenUrl(GetUrl(applicationRootUrl, ssoEnabled, profile));
			return true;
		}

		/// <summary>The page of the app for the profile; with single sign-on it goes through the sign-on page.</summary>
		public static string GetUrl(string applicationRootUrl, bool ssoEnabled, ProfileKind profile) =>
			applicationRootUrl.TrimEnd('/') + (ssoEnabled ? "/sso/" : "/") + "?profile=" + profile;
	}
}
