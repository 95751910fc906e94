/*
 * Shows a tag's caption as a link and raises OnClick with that tag when clicked.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Zenranix.Modeler.AppStoreConnector.Proxies;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
	public partial class TagLinkItem : UserControl
	{
		public event Action<MxTag> OnClick;

		private readonly MxTag tag;

		public TagLinkItem(MxTag tag)
		{
			this.InitializeComponent();
			this.tag = tag;
			this.txtName.Text = tag.Caption;
		}

		private void txtName_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A click goes nowhere until a host adds a handler.
			if (this.OnClick != null)
			{
				this.OnClick(this.tag);
			}
		}
	}
}
