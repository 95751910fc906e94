/*
 * Navigation state for a tag page. It keeps the given tag and builds a TagDetails view from it
 * when the content is first requested.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class TagDetailsState : AppStoreState
    {
        private readonly MxTag tag;

        public TagDetailsState(AppStoreGuiManager guiManager, MxTag tag) : base(guiManager)
        {
            this.tag = tag;
        }

        protected override UserControl CreateContentControl()
        {
            return new TagDetails(GuiManager, tag);
        }
    }
}
