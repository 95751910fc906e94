using System;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.AppStoreIntegration
{
	public interface IAppStoreAppImporter
	{
		/// <summary>Fails, saying why, when the app needs a newer version of Zenranix Studio Pro than this one.</summary>
		Result IsAppCompatible(HandlerInfo info);
	}

	public interface IAppStoreAppImporterUI
	{
		/// <summary>Downloads the app's package from the Marketplace and makes a new app of it, asking its name and folder.</summary>
		void ImportAppStoreApp(HandlerInfo info);
	}

	[Service]
	class AppStoreAppImporter : IAppStoreAppImporter, IAppStoreAppImporterUI
	{
		readonly IAppStoreProjectCreator appStoreProjectCreator;

		public AppStoreAppImporter(IAppStoreProjectCreator appStoreProjectCreator)
		{
			this.appStoreProjectCreator = appStoreProjectCreator;
		}

		public Result IsAppCompatible(HandlerInfo info) =>
			Version.Parse(info.FrameworkVersion) <= Version.Parse(ModelerVersion.GetVersionText())
				? Result.Success()
				: Result.Failure($"This app needs Zenranix Studio Pro {info.FrameworkVersion} or newer.");

		public void ImportAppStoreApp(HandlerInfo info) => appStoreProjectCreator.CreateFromTemplate(info.PackageId, info.Name);
	}
}
