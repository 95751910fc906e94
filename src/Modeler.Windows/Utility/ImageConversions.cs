using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zenranix.Modeler.Utility
{
	public static class ImageConversions
	{
		/// <summary>The image at the URL (web or pack), loaded as it is shown; null for no URL.</summary>
		public static ImageSource FromUrl(string url) => string.IsNullOrEmpty(url) ? null : new BitmapImage(new Uri(url));
	}
}
