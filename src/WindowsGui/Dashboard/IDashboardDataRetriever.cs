/*
 * Dashboard data access through callbacks. Each call reports results to onSuccess or reports a
 * collection of exceptions to onFailure, instead of returning a value. It fetches either
 * subcategories or the template overviews for a named category.
 */
using System;
using System.Collections.Generic;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
    interface IDashboardDataRetriever
    {
        void GetCategories(Action<IEnumerable<MxSubcategory>> onSuccess, Action<IEnumerable<Exception>> onFailure);

        void GetTemplates(string templateCategoryName, Action<IEnumerable<AppTemplateOverviewDataSource>> onSuccess, Action<IEnumerable<Exception>> onFailure);
    }
}
