/*
 * Renders one app listing row from an app overview record: it fills the name, description, logo,
 * review count, rating stars, privacy icon, subcategory and tag links, publisher link, pricing,
 * type and download count. Clicking the logo, name, description or read-more button opens the
 * app's details. Clicking a subcategory, tag or publisher link opens that item's details page.
 * Every navigation goes through the shared gui manager's EnterState with a newly built state
 * object, so the row itself holds no navigation state beyond the app it shows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Common;
using Zenranix.Modeler.AppStoreConnector.Proxies;
using Zenranix.Modeler.Utility;
using Zenranix.Modeler.WindowsGui.AppStore.States;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public partial class AppOverviewItem : UserControl
	{
		/// <summary>
		/// Shared manager that every click handler uses to switch the AppStore view to a new state.
		/// </summary>
		private readonly AppStoreGuiManager guiManager;
		/// <summary>
		/// Kept after construction because the details handlers need its AppId.
		/// </summary>
		private readonly MxAppOverview app;

		/// <summary>
		/// Builds one listing row; the three flags let a host hide publisher, rating or downloads,
		/// and a hidden or empty section collapses its panel so it takes no space.
		/// </summary>
		public AppOverviewItem(AppStoreGuiManager guiManager, MxAppOverview app, bool showPublisher, bool showRating, bool showDownloads)
		{
			InitializeComponent();
			this.guiManager = guiManager;
			this.app = app;

			txtName.Text = app.Name;
			txtDescription.Text = app.Description;
			imgLogo.Source = ImageConversions.FromUrl(app.LogoUrl);
			// The suffix is left off only for exactly one review: 1 gives "1 review", while 0 or 2
			// give "0 reviews" or "2 reviews".
			txtNrOfReviews.Text = app.NumberOfReviews + " review" + (app.NumberOfReviews == 1 ? "" : "s");
			txtNrOfReviews.Visibility = showRating ? Visibility.Visible : Visibility.Collapsed;
			privateIcon.Visibility = app.IsPrivate ? Visibility.Visible : Visibility.Collapsed;

			// Exactly one rating image is shown; any value outside 1 to 5, including 0 or
			// negative, falls to rating0. Without showRating none is shown.
			if (showRating)
			switch (app.Rating)
			{
				case 1:
					rating1.Visibility = Visibility.Visible;
					break;
				case 2:
					rating2.Visibility = Visibility.Visible;
					break;
				case 3:
					rating3.Visibility = Visibility.Visible;
					break;
				case 4:
					rating4.Visibility = Visibility.Visible;
					break;
				case 5:
					rating5.Visibility = Visibility.Visible;
					break;
				default:
					rating0.Visibility = Visibility.Visible;
					break;
			}

			if (app.Subcategories.Count > 0)
			{
				var i = 0;
				foreach (var subCat in app.Subcategories)
				{
					// The last flag is true only when the running index reaches Count - 1, so only
					// the final link goes without a trailing comma; with three subcategories,
					// indexes 0 and 1 end in ", " and index 2 does not.
					var categoryCntrl = new SubCategoryLinkItem(subCat, (app.Subcategories.Count - 1) == i);
					categoryCntrl.OnClick += categoryCntrl_OnClick;
					pnlCategories.Children.Add(categoryCntrl);
					i++;
				}

				if (i == 0)
				{
					pnlCategories.Visibility = Visibility.Collapsed;
				}
			}
			else
			{
				pnlCategories.Visibility = Visibility.Collapsed;
			}

			if (app.Tags.Count > 0)
			{
				var i = 0;
				foreach (var tag in app.Tags)
				{
					var tagCntrl = new TagLinkItem(tag);
					tagCntrl.OnClick += tagCntrl_OnClick;
					pnlTags.Children.Add(tagCntrl);
					// A separator is added after every tag but the last, so three tags produce
					// five children: tag, separator, tag, separator, tag.
					if (i < app.Tags.Count - 1)
					{
						var space = new TextItem(guiManager, " , ");
						pnlTags.Children.Add(space);
					}

					i++;
				}

				if (i == 0)
				{
					pnlTags.Visibility = Visibility.Collapsed;
				}
			}
			else
			{
				pnlTags.Visibility = Visibility.Collapsed;
			}

			if (showPublisher)
			{
				var ctrl = new PublisherLinkItem(guiManager, app.PublisherType, app.PublisherNumber, app.PublisherName);
				ctrl.OnClick += publisherLinkItem_OnClick;
				pnlPublisher.Children.Add(ctrl);
			}
			else
			{
				pnlPublisher.Visibility = Visibility.Collapsed;
			}

			// Pricing and type are always shown; downloads only with showDownloads.
			var pricingText = new TextItem(guiManager, EnumUtil.GetCaption(app.Pricing));
			pnlPricing.Children.Add(pricingText);

			// The type is shown as its plain ToString text, not as a caption, unlike pricing.
			var type = new TextItem(guiManager, app.Type.ToString());
			pnlType.Children.Add(type);

			var download = new TextItem(guiManager, app.NumberOfDownloads.ToString());
			pnlDownloads.Children.Add(download);
			pnlDownloads.Visibility = showDownloads ? Visibility.Visible : Visibility.Collapsed;
		}

		private void publisherLinkItem_OnClick(PublisherType publisherType, long publisherId)
		{
			this.guiManager.EnterState(new PublisherDetailsState(this.guiManager, publisherType, publisherId));
		}

		private void categoryCntrl_OnClick(MxSubcategory obj)
		{
			this.guiManager.EnterState(new SubcategoryDetailsState(this.guiManager, obj));
		}

		private void tagCntrl_OnClick(MxTag obj)
		{
			this.guiManager.EnterState(new TagDetailsState(this.guiManager, obj));
		}

		/// <summary>
		/// Shared target for the logo, name and description clicks.
		/// </summary>
		private void ShowDetails()
		{
			this.guiManager.EnterState(new AppDetailsState(this.guiManager, this.app.AppId));
		}

		private void imgLogo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.ShowDetails();
		}

		private void txtName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.ShowDetails();
		}

		private void txtDescription_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.ShowDetails();
		}

		private void readMoreButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.guiManager.EnterState(new AppDetailsState(this.guiManager, this.app.AppId));
		}
	}
}
