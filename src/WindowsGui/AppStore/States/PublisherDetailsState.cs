/*
 * Navigation state for a publisher page. It keeps the publisher type and number given at
 * construction and passes both to PublisherDetails when the view is first built.
 */
using System.Windows.Controls;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore.States
{
    public class PublisherDetailsState : AppStoreState
    {
        readonly PublisherType publisherType;
        readonly long publisherNumber;

        public PublisherDetailsState(AppStoreGuiManager guiManager, PublisherType publisherType, long publisherNumber)
            : base(guiManager)
        {
            this.publisherType = publisherType;
            this.publisherNumber = publisherNumber;
        }

        protected override UserControl CreateContentControl()
        {
            return new PublisherDetails(GuiManager, publisherType, publisherNumber);
        }
    }
}
