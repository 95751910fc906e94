/*
 * Shows one category name with a panel of its subcategory controls. A click on the name raises
 * OnCategoryClick and expands the panel. A click on a subcategory is passed on through
 * OnSubCategoryClick. The owning page calls Highlight, Dehighlight and Collapse to show the
 * current selection.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	/// <summary>
	/// Interaction logic for HomeCategory.xaml
	/// </summary>
	public partial class HomeCategory : UserControl
	{
		private AppStoreGuiManager guiManager;
		private readonly MxCategory category;

		public event Action<MxCategory> OnCategoryClick;

		public event Action<MxSubcategory> OnSubCategoryClick;

		public HomeCategory(AppStoreGuiManager guiManager, MxCategory category)
		{
			InitializeComponent();
			this.category = category;
			this.txtName.Text = category.Name;
			this.guiManager = guiManager;

			foreach (var subCategory in category.SubCategories)
			{
				var subControl = new HomeSubCategory(this, subCategory);
				subControl.OnClick += subControl_OnClick;
				this.subPanel.Children.Add(subControl);
			}
		}

		public MxCategory Category
		{
			get { return this.category; }
		}

		private void subControl_OnClick(MxSubcategory obj)
		{
			// The event is only raised when a handler is attached. With no handler, the click is
			// dropped.
			if (this.OnSubCategoryClick != null)
			{
				this.OnSubCategoryClick(obj);
			}
		}

		public void Collapse()
		{
			this.subPanel.Visibility = Visibility.Collapsed;
		}

		private void txtName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.OnCategoryClick != null)
			{
				this.OnCategoryClick(this.category);
			}

			// The panel opens only when there are subcategories, so a category that has none stays
			// collapsed.
			if (this.category.SubCategories.Count > 0)
			{
				this.subPanel.Visibility = Visibility.Visible;
			}
		}

		public void Dehighlight()
		{
			this.txtName.FontWeight = FontWeights.Normal;

			// The Cast relies on the constructor adding only HomeSubCategory children to subPanel.
			foreach (var subControl in this.subPanel.Children.Cast<HomeSubCategory>())
			{
				subControl.Dehighlight();
			}
		}

		public void Highlight()
		{
			this.txtName.FontWeight = FontWeights.Bold;
		}

		/// <summary>
		/// No other subcategory is unbolded here, so callers run Dehighlight first to leave only
		/// one bold.
		/// </summary>
		public void Highlight(MxSubcategory category)
		{
			foreach (var subControl in this.subPanel.Children.Cast<HomeSubCategory>())
			{
				if (subControl.Subcategory.Equals(category))
				{
					subControl.Highlight();
				}
			}
		}
	}
}
