/*
 * Shows one subcategory's name as a clickable label and reports each click through OnClick with
 * the subcategory it was built for. Highlight and Dehighlight only switch the label between bold
 * and normal weight, so any number of these controls can be marked at once unless the caller
 * clears the others.
 */
using Zenranix.Modeler.AppStoreConnector.Proxies;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// Interaction logic for HomeSubCategory.xaml
    /// </summary>
    public partial class HomeSubCategory : UserControl
    {
        public event Action<MxSubcategory> OnClick;

        private HomeCategory container;
        private readonly MxSubcategory subCategory;

        public HomeSubCategory(HomeCategory container, MxSubcategory subCategory)
        {
            InitializeComponent();

            this.subCategory = subCategory;
            this.txtName.Text = subCategory.Name;
            this.container = container;
        }

        public MxSubcategory Subcategory
        {
            get { return subCategory; }
        }

        private void txtName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no subscribers a click does nothing; subscribers get the stored subcategory,
            // not the sender.
            if (this.OnClick != null)
                this.OnClick(subCategory);
        }

        public void Dehighlight()
        {
            this.txtName.FontWeight = System.Windows.FontWeights.Normal;
        }

        public void Highlight()
        {
            this.txtName.FontWeight = System.Windows.FontWeights.Bold;
        }
    }
}
