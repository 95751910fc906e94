/*
 * Fetches template categories and templates from a Marketplace data manager without blocking the
 * caller. Each request runs on the thread pool and reports back through one of two callbacks, with
 * the data on success or with the exceptions on failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	/// <summary>
	/// Reads the Marketplace's template categories and templates on a worker thread.
	/// </summary>
	[Service]
	class DashboardDataRetriever : IDashboardDataRetriever
	{
		private readonly AppStoreDataManager dataManager;

		public DashboardDataRetriever(IAppStoreDataManagerFactory dataManagerFactory)
		{
			dataManager = dataManagerFactory.Create(100);
		}

		public void GetCategories(Action<IEnumerable<MxSubcategory>> onSuccess, Action<IEnumerable<Exception>> onFailure) =>
			Retrieve<IEnumerable<MxSubcategory>>(dataManager.GetTemplateCategories, onSuccess, onFailure);

		public void GetTemplates(string templateCategoryName, Action<IEnumerable<AppTemplateOverviewDataSource>> onSuccess, Action<IEnumerable<Exception>> onFailure) =>
			Retrieve<IEnumerable<AppTemplateOverviewDataSource>>(() => dataManager.GetTemplates(templateCategoryName), onSuccess, onFailure);

		/// <summary>
		/// ContinueWith uses the current task scheduler, normally the thread pool, so the callbacks
		/// do not come back to a UI thread on their own.
		/// </summary>
		private static void Retrieve<T>(Func<T> retrieve, Action<T> onSuccess, Action<IEnumerable<Exception>> onFailure) =>
			Task.Run(retrieve).ContinueWith(task =>
			{
				// The AggregateException of the faulted task is unwrapped, so onFailure gets the
				// inner exceptions instead of the wrapper.
				if (task.IsFaulted) onFailure(task.Exception.InnerExceptions);
				else onSuccess(task.Result);
			});
	}
}
