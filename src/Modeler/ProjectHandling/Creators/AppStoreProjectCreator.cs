/*
 * Turns a Marketplace app or template version into a new local app by handing the package download
 * to the app opener.
 */
using System.Net;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.ProjectHandling.Openers;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.ProjectHandling.Creators
{
	public interface IAppStoreProjectCreator
	{
		/// <summary>Makes a new app of the latest version of a Marketplace app.</summary>
		void CreateAppStoreProject(string appId);

		/// <summary>Makes a new app of a Marketplace template's package.</summary>
		void CreateFromTemplate(string versionId, string name);
	}

	[Service]
	class AppStoreProjectCreator : IAppStoreProjectCreator
	{
		readonly AppStoreDataManager dataManager;
		readonly IProjectOpenerUI projectOpenerUI;
		readonly IDialogs dialogs;

		public AppStoreProjectCreator(IAppStoreDataManagerFactory dataManagerFactory, IProjectOpenerUI projectOpenerUI, IDialogs dialogs)
		{
			dataManager = dataManagerFactory.Create(1);
			this.projectOpenerUI = projectOpenerUI;
			this.dialogs = dialogs;
		}

		public void CreateAppStoreProject(string appId)
		{
			try
			{
				// Blocks on the async lookup; GetAwaiter().GetResult() rethrows the underlying
				// exception rather than an AggregateException, so the WebException catch sees it.
				var app = dataManager.GetAppAsync(appId).GetAwaiter().GetResult();
				CreateFromTemplate(app.PackageId, app.Name);
			}
			catch (WebException e)
			{
				// Only web failures become an error dialog; other exceptions reach the caller.
				dialogs.Error($"The Marketplace app {appId} could not be read: {e.Message}");
			}
		}

		/// <summary>
		/// The download is passed as a delegate, so it runs only when the opener calls it, not
		/// here.
		/// </summary>
		public void CreateFromTemplate(string versionId, string name) =>
			projectOpenerUI.OpenDownloadedProject(name, () => dataManager.DownloadPackage(versionId));
	}
}
