using System;
using Zenranix.Modeler.Analytics.Events;

namespace Zenranix.Modeler.Utility.Help
{
	/// <summary>
	/// An element with its own page in the documentation.
	/// </summary>
	public interface IHelpPageNameProvider
	{
		string GetHelpPageName();
	}

	public interface IHelpPageOpener
	{
		void OpenHelpPage(string pageName, ExternalLinkClickedEvent linkClickedEvent);
		Uri GetHelpPageUri(string pageName);
	}

	[Service]
	class HelpPageOpener : IHelpPageOpener
	{
		readonly IUrlResolver urlResolver;
		readonly IUrlOpener urlOpener;

		public HelpPageOpener(IUrlResolver urlResolver, IUrlOpener urlOpener)
		{
			this.urlResolver = urlResolver;
			this.urlOpener = urlOpener;
		}

		public void OpenHelpPage(string pageName, ExternalLinkClickedEvent linkClickedEvent) =>
			urlOpener.OpenUrlWithModelerQuery(urlResolver.GetAbsoluteHelpPageUrl(pageName), linkClickedEvent);

		public Uri GetHelpPageUri(string pageName) => new Uri(urlResolver.GetAbsoluteHelpPageUrl(pageName));
	}
}
