/*
 * Builds the My Apps list for the dashboard. Recent local project paths from settings and online
 * projects from the Sprintr connector become MyApp entries, which are filtered by a
 * case-insensitive caption search and cut to six unless ShowAllApps is set. UpdateApps is the one
 * refresh path: it runs at construction, on recent-project and online-project changes, and
 * whenever SearchText or ShowAllApps is set. Sign-in state follows the sign-in manager's events,
 * and a list of help links is filtered by market restriction flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zenranix.Common;
using Zenranix.Modeler.Controls.ViewModels;
using Zenranix.Modeler.Core.Gui;
using Zenranix.Modeler.Main;
using Zenranix.Modeler.SprintrConnector;
using Zenranix.Modeler.UserManagement;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.Utility.Settings;

namespace Zenranix.Modeler.WindowsGui.Dashboard
{
	[Service]
	internal class MyAppsViewModel : ViewModel
	{
		/// <summary>
		/// The Lazy caches only the iterator that InitializeDiscoverZenranixLinks returns. Each
		/// enumeration runs it again, so the restriction flags, resolved URLs and icon templates
		/// are read afresh every time.
		/// </summary>
		private readonly Lazy<IEnumerable<DiscoverZenranixLink>> discoverZenranixLinks;

		private readonly IModelerSettingsManager settingsManager;

		private readonly ISprintrConnector sprintrConnector;

		private readonly ISignInManager signInManager;

		private readonly IUrlOpener urlOpener;

		private readonly IAppDescriptionProvider appDescriptionProvider;

		private readonly IGuiThreadExecutor guiThreadExecutor;

		private readonly IMarketRestrictions marketRestrictions;

		private readonly IUrlResolver urlResolver;

		private bool _showAllApps;

		private IList<MyApp> _myApps;

		private string _searchText = "";

		private bool _noApps;

		private bool _isSignedIn;

		private string _showAllAppsText;

		private bool _showShowAllAppsButton;

		private bool _noSearchResults;

		/// <summary>
		/// Shared fallback image for projects without image data and for recent paths with no
		/// matching online project.
		/// </summary>
		private static readonly ImageSource defaultAppImage = ImageConversions.FromUrl("pack://application:,,,/studiopro;component/Resources/Dashboard/DefaultAppImage.png");

		/// <summary>
		/// Turns a recent project file path into its MyApp; CleanUpdateApps replaces it with a new
		/// wrapper, so any results held from before a change are dropped.
		/// </summary>
		private Func<string, MyApp> myAppFromRecentProject;

		/// <summary>
		/// Number of entries shown before the user asks for all of them, and the base of the "more"
		/// count in the button text.
		/// </summary>
		private const int INITIAL_NUMBER_OF_APPS = 6;

		public bool AppStoreAccessDenied => marketRestrictions.AppStoreAccessDenied;

		public bool NoApps
		{
			get
			{
				return _noApps;
			}
			private set
			{
				SetField(ref _noApps, value, "NoApps");
			}
		}

		public bool ShowAllApps
		{
			get
			{
				return _showAllApps;
			}
			set
			{
				// The six-item cut and the button's visibility depend on this flag, so the list is
				// rebuilt at once.
				SetField(ref _showAllApps, value, "ShowAllApps");
				UpdateApps();
			}
		}

		public IList<MyApp> MyApps
		{
			get
			{
				return _myApps;
			}
			private set
			{
				SetField(ref _myApps, value, "MyApps");
			}
		}

		public string SearchText
		{
			get
			{
				return _searchText;
			}
			set
			{
				SetField(ref _searchText, value, "SearchText");
				// A new search collapses the list back to the first six matches.
				ShowAllApps = false;
				UpdateApps();
			}
		}

		public bool NoSearchResults
		{
			get
			{
				return _noSearchResults;
			}
			set
			{
				SetField(ref _noSearchResults, value, "NoSearchResults");
			}
		}

		public bool IsSignedIn
		{
			get
			{
				return _isSignedIn;
			}
			// Set only by UpdateIsSignedIn, which runs on the sign-in manager's sign-in and
			// sign-out events.
			set
			{
				SetField(ref _isSignedIn, value, "IsSignedIn");
			}
		}

		public bool ShowShowAllAppsButton
		{
			get
			{
				return _showShowAllAppsButton;
			}
			set
			{
				SetField(ref _showShowAllAppsButton, value, "ShowShowAllAppsButton");
			}
		}

		public string ShowAllAppsText
		{
			get
			{
				return _showAllAppsText;
			}
			set
			{
				SetField(ref _showAllAppsText, value, "ShowAllAppsText");
			}
		}

		public IEnumerable<DiscoverZenranixLink> DiscoverZenranixLinks => discoverZenranixLinks.Value;

		public MyAppsViewModel([NotNull] IModelerSettingsManager settingsManager, [NotNull] ISprintrConnector sprintrConnector, [NotNull] ISignInManager signInManager, [NotNull] IUrlOpener urlOpener, IAppDescriptionProvider appDescriptionProvider, IGuiThreadExecutor guiThreadExecutor, [NotNull] IMarketRestrictions marketRestrictions, [NotNull] IUrlResolver urlResolver)
		{
			if (settingsManager == null)
			{
				throw new ArgumentNullException("settingsManager");
			}
			this.settingsManager = settingsManager;
			if (sprintrConnector == null)
			{
				throw new ArgumentNullException("sprintrConnector");
			}
			this.sprintrConnector = sprintrConnector;
			if (signInManager == null)
			{
				throw new ArgumentNullException("signInManager");
			}
			this.signInManager = signInManager;
			if (urlOpener == null)
			{
				throw new ArgumentNullException("urlOpener");
			}
			this.urlOpener = urlOpener;
			this.appDescriptionProvider = appDescriptionProvider;
			this.guiThreadExecutor = guiThreadExecutor;
			if (marketRestrictions == null)
			{
				throw new ArgumentNullException("marketRestrictions");
			}
			this.marketRestrictions = marketRestrictions;
			if (urlResolver == null)
			{
				throw new ArgumentNullException("urlResolver");
			}
			this.urlResolver = urlResolver;
			// Must be assigned before the first UpdateApps below, which reads it through
			// GetAllApps.
			myAppFromRecentProject = FuncUtil.Memoize<string, MyApp>(FromRecentApp);
			discoverZenranixLinks = new Lazy<IEnumerable<DiscoverZenranixLink>>(InitializeDiscoverZenranixLinks);
			// Project-list changes rebuild the path mapping and the list, while sign-in changes
			// only update IsSignedIn.
			settingsManager.Settings.RecentProjectsChanged += CleanUpdateApps;
			sprintrConnector.ProjectsChanged += CleanUpdateApps;
			signInManager.UserSignedIn += UpdateIsSignedIn;
			signInManager.UserSignedOut += UpdateIsSignedIn;
			UpdateApps();
		}

		public void OpenUrl(string url)
		{
			urlOpener.OpenUrlWithModelerQuery(url, null);
		}

		private void UpdateIsSignedIn()
		{
			IsSignedIn = signInManager.IsUserSignedIn;
		}

		private void CleanUpdateApps()
		{
			myAppFromRecentProject = FuncUtil.Memoize<string, MyApp>(FromRecentApp);
			UpdateApps();
		}

		private void UpdateApps()
		{
			// allApps is filled inside the delegate and read right after Execute returns, so the
			// steps below need Execute to have run the delegate by then; otherwise allApps is
			// still null.
			List<MyApp> allApps = null;
			guiThreadExecutor.Execute(delegate
			{
				allApps = GetAllApps().ToList();
			});
			// NoApps looks at the unfiltered list and NoSearchResults at the filtered one, so the
			// view can tell "no apps at all" apart from "search found nothing".
			NoApps = !allApps.Any();
			List<MyApp> filteredApps = GetFilteredApps(allApps).ToList();
			NoSearchResults = !filteredApps.Any();
			// Example: with 10 matches and ShowAllApps false, MyApps holds the first 6 and the
			// button shows. With search text set, the button reads "Show all results (4 more)".
			// With 6 or fewer matches the button is hidden.
			MyApps = (ShowAllApps ? filteredApps : filteredApps.Take(INITIAL_NUMBER_OF_APPS).ToList());
			ShowAllAppsText = ((SearchText == "") ? "Show more Apps" : $"Show all results ({filteredApps.Count - INITIAL_NUMBER_OF_APPS} more)");
			ShowShowAllAppsButton = !ShowAllApps && filteredApps.Count > INITIAL_NUMBER_OF_APPS;
		}

		/// <summary>
		/// Yields links in a fixed order. Documentation and the closing Zenranix link are always
		/// included; each other link appears only when its restriction flag is off. Both resolved
		/// URLs come from urlResolver when the sequence is enumerated.
		/// </summary>
		private IEnumerable<DiscoverZenranixLink> InitializeDiscoverZenranixLinks()
		{
			if (!marketRestrictions.MyAppsTrainingDisabled)
			{
				yield return DiscoverZenranixLink("TrainingIcon", "Training", "https://developers.vendor.example/training/");
			}
			yield return DiscoverZenranixLink("DocumentationIcon", "Documentation", urlResolver.ResolveDocumentationUrl());
			if (!marketRestrictions.MyAppsForumDisabled)
			{
				yield return DiscoverZenranixLink("ForumIcon", "Forum", "https://forum.vendor.example/");
			}
			if (!marketRestrictions.MyAppsAtlasUIDisabled)
			{
				yield return DiscoverZenranixLink("AtlasUIIcon", "Atlas UI", "https://atlas.vendor.example");
			}
			if (!marketRestrictions.MyAppsSupportDisabled)
			{
				yield return DiscoverZenranixLink("SupportIcon", "Support", "https://support.vendor.example/");
			}
			if (!marketRestrictions.MyAppsBlogDisabled)
			{
				yield return DiscoverZenranixLink("BlogIcon", "Blog", "https://www.vendor.example/blog/");
			}
			if (!marketRestrictions.MyAppsDownloadDisabled)
			{
				yield return DiscoverZenranixLink("DownloadIcon", "Download latest version", "https://appstore.home.vendor.example/link/modelers/");
			}
			yield return DiscoverZenranixLink("ZenranixIcon", "Zenranix", urlResolver.ResolveMyAppsUrl());
		}

		/// <summary>
		/// Loads the icon dictionary from a relative path on every call and casts the entry stored
		/// under name to the DataTemplate for the link.
		/// </summary>
		private static DiscoverZenranixLink DiscoverZenranixLink(string name, string text, string url)
		{
			return new DiscoverZenranixLink((DataTemplate)new ResourceDictionary
			{
				Source = new Uri("\\Dashboard\\Views\\Icons.xaml", UriKind.Relative)
			}[name], text, url);
		}

		private IEnumerable<MyApp> GetAllApps()
		{
			// Recent local projects come first, then online projects, each in source order;
			// nothing is removed, so a project in both lists appears twice.
			IEnumerable<MyApp> recentApps = settingsManager.Settings.GetRecentProjects().Select(myAppFromRecentProject);
			IEnumerable<MyApp> onlineApps = sprintrConnector.Projects.Select(FromSprintrProject);
			return recentApps.Concat(onlineApps);
		}

		private IEnumerable<MyApp> GetFilteredApps(IEnumerable<MyApp> allApps)
		{
			// Both sides are lowered with the invariant culture, so the search "shop" matches the
			// caption "WebShop". An empty search keeps every app.
			string lowerSearchText = SearchText.ToLowerInvariant();
			return allApps.Where((MyApp a) => string.IsNullOrEmpty(lowerSearchText) || a.AppDescription.Caption.ToLowerInvariant().Contains(lowerSearchText));
		}

		/// <summary>
		/// A recent path that the connector maps to an online project borrows that project's image,
		/// but its description is always read from disk with the "Local project" label.
		/// </summary>
		private MyApp FromRecentApp(string projectFilePath)
		{
			ImageSource imageSource = defaultAppImage;
			ISprintrProject sprintrProject = sprintrConnector.GetSprintrProject(projectFilePath);
			if (sprintrProject != null)
			{
				imageSource = GetImageSource(sprintrProject);
			}
			return new MyApp
			{
				AppDescription = appDescriptionProvider.GetOnDiskAppDescription(projectFilePath, "Local project"),
				Image = imageSource
			};
		}

		private MyApp FromSprintrProject(ISprintrProject sprintrProject)
		{
			return new MyApp
			{
				AppDescription = appDescriptionProvider.GetOnlineAppDescription(sprintrProject),
				Image = GetImageSource(sprintrProject)
			};
		}

		/// <summary>
		/// Decodes the Base64 text into a bitmap; Convert.FromBase64String throws FormatException
		/// if the text is malformed. An empty or null string falls back to the default image.
		/// </summary>
		private static ImageSource GetImageSource(ISprintrProject sprintrProject)
		{
			if (string.IsNullOrEmpty(sprintrProject.Base64Image))
			{
				return defaultAppImage;
			}
			BitmapImage bitmapImage = new BitmapImage();
			bitmapImage.BeginInit();
			bitmapImage.StreamSource = new MemoryStream(Convert.FromBase64String(sprintrProject.Base64Image));
			bitmapImage.EndInit();
			return bitmapImage;
		}
	}
}
