/*
 * Builds the AppStore home page, which has a category list, a ranked list of top free apps and a
 * list of new apps. The category and subcategory controls raise click events, and Home handles
 * them by updating the highlights and reloading the new-apps list with a filtered data source. At
 * most one of selectedCategory and selectedSubCategory is set at a time, because each select
 * method clears the other one. The privacy type filters both app lists, and RefreshPrivacyType
 * applies a new one to whatever selection is current.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector;
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	/// <summary>
	/// Interaction logic for Home.xaml
	/// </summary>
	public partial class Home : UserControl
	{
		private readonly AppStoreGuiManager guiManager;
		/// <summary>
		/// Filled by CreateCategoryControl as grpCategories creates its children, and used to
		/// change the highlight on every category together.
		/// </summary>
		private readonly List<HomeCategory> categoryControls;

		private MxCategory selectedCategory;
		private MxSubcategory selectedSubCategory;
		private PrivacyType selectedPrivacyType;

		public Home(AppStoreGuiManager guiManager, PrivacyType privacyType)
		{
			InitializeComponent();
			this.guiManager = guiManager;
			selectedPrivacyType = privacyType;

			categoryControls = new List<HomeCategory>();

			grpTopFreeApps.DisablePaging();

			RefreshCategories();
			RefreshTopFreeDownloads(guiManager.DataManager.GetTopFreeAppsDataSource(selectedPrivacyType));
			RefreshContents(guiManager.DataManager.GetNewAppsDataSource(selectedPrivacyType));
		}

		private void RefreshCategories()
		{
			// Cleared first so the list only holds controls created for the data source about to
			// be loaded.
			categoryControls.Clear();

			var cds = guiManager.DataManager.GetCategoryDataSource();

			this.grpCategories.Init<MxCategory>(cds, CreateCategoryControl, MxAppStoreGroupBoxStyle.List, 0);
		}

		private HomeCategory CreateCategoryControl(MxCategory category)
		{
			var result = new HomeCategory(guiManager, category);

			result.OnCategoryClick += SelectCategory;
			result.OnSubCategoryClick += SelectSubCategory;

			categoryControls.Add(result);

			return result;
		}

		private void SelectCategory(MxCategory category)
		{
			selectedCategory = category;
			selectedSubCategory = null;

			// The chosen category is made bold and left expanded, and every other category is
			// unbolded and collapsed, which also unbolds any subcategory they had highlighted.
			categoryControls.ForEach(c =>
				{
					if (c.Category.Equals(category))
					{
						c.Highlight();
					}
					else
					{
						c.Dehighlight();
						c.Collapse();
					}
				});

			RefreshContents(guiManager.DataManager.GetNewAppsDataSource(category, selectedPrivacyType));
		}

		private void SelectSubCategory(MxSubcategory subCategory)
		{
			selectedCategory = null;
			selectedSubCategory = subCategory;

			// Every category is unbolded first, and then only the subcategory control equal to the
			// one clicked is bolded, in whichever category holds it.
			categoryControls.ForEach(c =>
				{
					c.Dehighlight();
					c.Highlight(subCategory);
				});

			RefreshContents(guiManager.DataManager.GetNewAppsDataSource(subCategory, selectedPrivacyType));
		}

		private void RefreshContents(AppOverviewDataSource dataSource)
		{
			// The flags hide the publisher and show the rating and download count on each row.
			this.grpApps.Init<MxAppOverview>(dataSource, o => new AppOverviewItem(guiManager, o, false, true, true), MxAppStoreGroupBoxStyle.List, 0);
		}

		private void RefreshTopFreeDownloads(AppOverviewDataSource dataSource)
		{
			// The lambda captures this counter, so each row created gets the next rank: the first
			// is 1, the second 2, and so on.
			var ranking = 1;
			this.grpTopFreeApps.Init<MxAppOverview>(dataSource, o => new HomeTopDownload(guiManager, o, ranking++), MxAppStoreGroupBoxStyle.List, 0);
		}

		public void RefreshPrivacyType(PrivacyType privacyType)
		{
			this.selectedPrivacyType = privacyType;
			// A selected subcategory is checked before a category. With neither selected, the
			// unfiltered new-apps list is reloaded.
			if (selectedSubCategory != null)
			{
				SelectSubCategory(selectedSubCategory);
			}
			else if (selectedCategory != null)
			{
				SelectCategory(selectedCategory);
			}
			else
			{
				RefreshContents(guiManager.DataManager.GetNewAppsDataSource(selectedPrivacyType));
			}
		}
	}
}
