/*
 * Navigation state for a subcategory page. It builds SubCategoryDetails from the subcategory and
 * the state's current privacy type.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class SubcategoryDetailsState : AppStoreState
    {
        readonly MxSubcategory subCategory;

        public SubcategoryDetailsState(AppStoreGuiManager guiManager, MxSubcategory subCategory)
            : base(guiManager)
        {
            this.subCategory = subCategory;
        }

        protected override UserControl CreateContentControl()
        {
            // The constructor never sets privacyType. The value comes from SetPrivacyType if that
            // was called before this first build, and otherwise stays at the enum default.
            return new SubCategoryDetails(GuiManager, subCategory, privacyType);
        }
    }
}
