/*
 * Drives the new-app template chooser. It loads App Store categories through the data retriever,
 * then loads App Store templates for the active category, adds the built-in Blank and from-disk
 * entries, and pages the result six at a time. GetCategories sets the active category, whose
 * setter calls GetTemplates, and GetTemplates ends in GetPagerItems and SetActivePagerItem, so
 * each reload runs in that order. When the user is signed out or App Store access is denied, no
 * request is made and only the built-in entries appear. Sign-in and sign-out events restart the
 * chain.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Controls.ViewModels;
using Zenranix.Modeler.ProjectHandling.Creators;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Logging;
using Zenranix.Modeler.Utility.Settings;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	[Service]
	class TemplateChooserViewModel : ViewModel
	{
		private const int NUMBER_OF_TEMPLATES_PER_PAGE = 6;
		private static readonly ILogger logger = LogManager.GetCurrentClassLogger();
		private readonly ISignInManager signInManager;
		private readonly IDashboardDataRetriever dataRetriever;
		private readonly IMarketRestrictions marketRestrictions;
		private string activeCategoryName;
		private bool _isLoadingCategories;
		private bool _isLoadingTemplates;
		private bool _isSignedIn;
		/// <summary>
		/// Both failure flags are reset together at the start of GetCategories, set by the failure
		/// callbacks, and combined into DataRetrievalFailed.
		/// </summary>
		private bool getTemplatesFailed;
		private bool getCategoriesFailed;

		public bool AppStoreAccessDenied { get; }

		/// <summary>
		/// IsLoading is computed, so the two loading setters raise its change notice themselves
		/// instead of using SetField.
		/// </summary>
		public bool IsLoading => IsLoadingCategories || IsLoadingTemplates;

		public bool IsLoadingCategories
		{
			get => _isLoadingCategories;
			set
			{
				_isLoadingCategories = value;
				OnPropertyChanged(nameof(IsLoading));
			}
		}

		public bool IsLoadingTemplates
		{
			get => _isLoadingTemplates;
			set
			{
				_isLoadingTemplates = value;
				OnPropertyChanged(nameof(IsLoading));
			}
		}

		public bool IsSignedIn
		{
			get => _isSignedIn;
			set => SetField(ref _isSignedIn, value);
		}

		public bool IsPagerVisible => PagerItems != null && PagerItems.Count > 1;

		public bool DataRetrievalFailed => getCategoriesFailed || getTemplatesFailed;

		/// <summary>
		/// Setting this always reloads templates, even when the value is unchanged; the getter is
		/// private, so views can only write it.
		/// </summary>
		public string ActiveCategoryName
		{
			private get => activeCategoryName;

			set
			{
				SetField(ref activeCategoryName, value);
				UpdateSelectedCategory();
				GetTemplates();
			}
		}

		public ObservableCollection<Category> Categories { get; }

		public ObservableCollection<NewAppTemplate> Templates { get; }

		public ObservableCollection<NewAppTemplate> VisibleTemplates { get; }

		public ObservableCollection<PagerItem> PagerItems { get; }

		/// <summary>
		/// This is the empty string while Categories is empty, for example during construction and
		/// right after GetCategories clears the list.
		/// </summary>
		private string DefaultCategoryName =>
			Categories.FirstOrDefault()?.Name ?? "";

		public TemplateChooserViewModel(ISignInManager signInManager, IDashboardDataRetriever dataRetriever,
			IMarketRestrictions marketRestrictions)
		{
			this.signInManager = signInManager;
			this.dataRetriever = dataRetriever;
			this.marketRestrictions = marketRestrictions;

			// Both events share one handler because the handler rereads the signed-in state from
			// the manager.
			signInManager.UserSignedIn += UpdateIsSignedIn;
			signInManager.UserSignedOut += UpdateIsSignedIn;

			Templates = new ObservableCollection<NewAppTemplate>();
			VisibleTemplates = new ObservableCollection<NewAppTemplate>();
			PagerItems = new ObservableCollection<PagerItem>();
			Categories = new ObservableCollection<Category>();

			activeCategoryName = DefaultCategoryName;
			AppStoreAccessDenied = marketRestrictions.AppStoreAccessDenied;

			// IsSignedIn is still false here and changes only through the sign-in events, so this
			// first call takes the built-in-templates path.
			GetCategories();
		}

		private void UpdateIsSignedIn()
		{
			// Invoke runs the update synchronously on the application's dispatcher thread, where
			// the bound collections are changed.
			System.Windows.Application.Current.Dispatcher.Invoke(() =>
			{
				IsSignedIn = signInManager.IsUserSignedIn;
				GetCategories();
			});
		}

		private void UpdateSelectedCategory()
		{
			// An unknown name leaves the previous selection as it is; otherwise exactly one
			// category ends up selected, the first one with a matching name.
			var selectedCategory = Categories.FirstOrDefault(c => c.Name == ActiveCategoryName);
			if (selectedCategory != null)
			{
				foreach (var category in Categories)
				{
					category.IsSelected = false;
				}

				selectedCategory.IsSelected = true;
			}
		}

		private void GetPagerItems()
		{
			OnPropertyChanged(nameof(DataRetrievalFailed));
			PagerItems.Clear();
			// Pages are the ceiling of count over six. 13 templates give 3 pages; 0 templates give
			// 0 pages, which hides the pager and leaves the visible list empty.
			var numberOfPages = (int)Math.Ceiling(Templates.Count / (double)NUMBER_OF_TEMPLATES_PER_PAGE);
			for (var i = 0; i < numberOfPages; i++)
			{
				PagerItems.Add(new PagerItem(index: i));
			}
			SetActivePagerItem(index: 0);
		}

		private void GetCategories()
		{
			getTemplatesFailed = false;
			getCategoriesFailed = false;
			OnPropertyChanged(nameof(DataRetrievalFailed));
			Categories.Clear();
			// Writing the field instead of the property skips the setter's template reload; with
			// Categories just cleared, this sets it to the empty string.
			activeCategoryName = DefaultCategoryName;

			if (!IsSignedIn || AppStoreAccessDenied)
			{
				GetTemplates();
				return;
			}

			IsLoadingCategories = true;
			dataRetriever.GetCategories(categories =>
			{
				System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					if (categories != null)
					{
						// Categories are ordered by Number. Assigning ActiveCategoryName
						// afterwards selects the first one and starts its template load.
						foreach (var category in categories.ToList().OrderBy(c => c.Number))
						{
							Categories.Add(new Category() {Name = category.Name});
						}

						ActiveCategoryName = DefaultCategoryName;
					}
					IsLoadingCategories = false;
				});
			}, exceptions =>
			{
				// This is set before dispatching, so DataRetrievalFailed already reads true when
				// the dispatched code raises its change notice.
				getCategoriesFailed = true;
				System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					IsLoadingCategories = false;
					OnDataRetrievalFailed(exceptions);
					// Templates are still requested. The active name and the default name are then
					// both empty, so the built-in entries are added after the callback.
					GetTemplates();
				});
			});
		}

		public void SetActivePagerItem(int index)
		{
			foreach (var pagerItem in PagerItems)
			{
				pagerItem.IsActive = (pagerItem.Index == index);
			}

			VisibleTemplates.Clear();
			// Page index 2 skips 12 templates and takes up to 6. An index past the last page
			// leaves the visible list empty and no pager item active.
			VisibleTemplates.AddRange(Templates
				.Skip(index * NUMBER_OF_TEMPLATES_PER_PAGE)
				.Take(NUMBER_OF_TEMPLATES_PER_PAGE));
			OnPropertyChanged("IsPagerVisible");
			OnPropertyChanged(nameof(VisibleTemplates));
		}

		private void GetTemplates()
		{
			VisibleTemplates.Clear();
			Templates.Clear();

			// Same gate as in GetCategories: without sign-in or App Store access, only the
			// built-in entries are listed and no request is made.
			if (!IsSignedIn || AppStoreAccessDenied)
			{
				AddDefaultTemplates();
				GetPagerItems();
				return;
			}

			IsLoadingTemplates = true;
			dataRetriever.GetTemplates(ActiveCategoryName, templates =>
			{
				System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					if (templates != null)
					{
						foreach (var template in templates.ToList().OrderBy(t => t.SortIndex))
						{
							AddAppStoreTemplate(template);
						}

						// Built-in entries follow the App Store ones only while the first category
						// is the active one; other categories show App Store templates alone.
						if (ActiveCategoryName == DefaultCategoryName)
						{
							AddDefaultTemplates();
						}
					}
					// This runs even when templates is null, so the pager and the visible page are
					// rebuilt from whatever Templates holds.
					GetPagerItems();
					IsLoadingTemplates = false;
				});
			}, exceptions =>
			{
				getTemplatesFailed = true;
				System.Windows.Application.Current.Dispatcher.Invoke(() =>
				{
					IsLoadingTemplates = false;
					OnDataRetrievalFailed(exceptions);
					if (ActiveCategoryName == DefaultCategoryName)
					{
						AddDefaultTemplates();
					}
					// Rebuilds the pager that OnDataRetrievalFailed just cleared, using any
					// built-in entries added above.
					GetPagerItems();
				});
			});
		}

		private void AddAppStoreTemplate(AppTemplateOverviewDataSource appOverview)
		{
			var template = new NewAppTemplate();
			template.TemplateSource = TemplateSource.AppStore;
			template.AppVersionId = appOverview.Uuid;
			template.AppZenranixVersion = appOverview.ModelerVersion;
			template.Name = appOverview.Title;
			template.Description = appOverview.Description;
			// The blank thumbnail is set first, so it remains if loading the logo throws.
			template.Thumbnail = ImageConversions.FromUrl("pack://application:,,,/studiopro;component/Resources/Dashboard/BlankTemplateThumbnail.png");

			var screenshots = new List<System.Windows.Media.ImageSource>();
			try
			{
				template.Thumbnail = ImageConversions.FromUrl(appOverview.LogoUrl);
				// Each screenshot URL is the tuple's first item with "&thumb=false" appended. If
				// any load throws, the list stays empty even when the logo loaded.
				screenshots = appOverview.SchreenshotInfo
					.Select(scr => scr.Item1)
					.Select(url => ImageConversions.FromUrl(url + "&thumb=false"))
					.ToList();
			}
			catch (Exception)
			{
				// ignore image loading errors
			}

			// Falls back to the thumbnail, which is either the logo or the blank image.
			template.Screenshot = screenshots.Any() ? screenshots.First() : template.Thumbnail;

			Templates.Add(template);
		}

		private void AddDefaultTemplates()
		{
			AddBlankTemplate();
			// The from-disk entry depends on the market restriction, so the built-ins add one or
			// two tiles.
			if (!marketRestrictions.FromDiskAppTemplateDisabled)
				AddFromDiskTemplate();
		}

		private void AddBlankTemplate()
		{
			var template = new NewAppTemplate();
			template.TemplateSource = TemplateSource.Blank;
			template.Name = "Blank";
			template.Description = "The Blank starting point is an empty project with a basic theme and no additional modules configured. If you need Free App deployment support, please use one of the other starting points.";
			template.Thumbnail = ImageConversions.FromUrl("pack://application:,,,/studiopro;component/Resources/Dashboard/BlankTemplateThumbnail.png");
			template.Screenshot = ImageConversions.FromUrl("pack://application:,,,/studiopro;component/Resources/Dashboard/BlankTemplateScreenshot.png");

			Templates.Add(template);
		}

		private void AddFromDiskTemplate()
		{
			var template = new NewAppTemplate();
			template.TemplateSource = TemplateSource.FromDisk;
			template.Name = "Using template from disk";
			template.Description = "Create app using template from disk. The app will be based upon the template selected.";
			template.Thumbnail = ImageConversions.FromUrl("pack://application:,,,/studiopro;component/Resources/Dashboard/BlankTemplateThumbnail.png");
			template.Screenshot = ImageConversions.FromUrl("pack://application:,,,/studiopro;component/Resources/Dashboard/BlankTemplateScreenshot.png");

			Templates.Add(template);
		}

		/// <summary>
		/// Logs each exception, then clears the pager and raises change notices for the failure
		/// state; callers rebuild the pages afterwards.
		/// </summary>
		private void OnDataRetrievalFailed(IEnumerable<Exception> exceptions)
		{
			foreach (var exception in exceptions)
			{
				logger.Error("Failed to retrieve data from the App Store", exception);
			}
			PagerItems.Clear();
			OnPropertyChanged(nameof(IsPagerVisible));
			OnPropertyChanged(nameof(DataRetrievalFailed));
		}
	}
}
