/*
 * Shows a subcategory name as a link and raises OnClick with that subcategory when clicked.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public partial class SubCategoryLinkItem : UserControl
	{
		private readonly MxSubcategory subCategory;

		public event Action<MxSubcategory> OnClick;

		public SubCategoryLinkItem(MxSubcategory subCategory, bool isLast)
		{
			this.InitializeComponent();
			this.subCategory = subCategory;
			// Names in a list are joined with ", " suffixes, so for example "Data, " is followed
			// by "Charts" when Charts is the last one.
			if (isLast)
			{
				this.txtName.Text = subCategory.Name;
			}
			else
			{
				this.txtName.Text = subCategory.Name + ", ";
			}
		}

		private void txtName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.OnClick != null)
			{
				this.OnClick(this.subCategory);
			}
		}
	}
}
