/*
 * Shows a publisher name as a link. On click it raises OnClick with the publisher type and id it
 * was built with, and the host turns these into navigation.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public partial class PublisherLinkItem : UserControl
	{
		/// <summary>
		/// Carries the publisher's type and numeric id rather than its name.
		/// </summary>
		public event Action<PublisherType, long> OnClick;

		private AppStoreGuiManager guiManager;
		private readonly PublisherType publisherType;
		private readonly long publisherId;

		public PublisherLinkItem(AppStoreGuiManager guiManager, PublisherType publisherType, long publisherId, string name)
		{
			this.InitializeComponent();
			this.guiManager = guiManager;
			this.publisherType = publisherType;
			this.publisherId = publisherId;
			this.txtName.Text = name;
		}

		private void txtName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Nothing happens on click if no handler is attached.
			if (this.OnClick != null)
			{
				this.OnClick(this.publisherType, this.publisherId);
			}
		}
	}
}
