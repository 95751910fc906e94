/*
 * Supplies 16-by-16 System.Drawing icons and turns any System.Drawing image into an Eto bitmap by
 * way of an in-memory PNG.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Zenranix.Modeler.Theming
{
	/// <summary>
	/// The product's icons as System.Drawing images. The art is not part of this source: each is a blank placeholder.
	/// </summary>
	public static class Icons
	{
		public static Image Desktop => Blank();
		public static Image DesktopOffline => Blank();
		public static Image Tablet => Blank();
		public static Image TabletOffline => Blank();
		public static Image Phone => Blank();
		public static Image PhoneOffline => Blank();
		public static Image HybridTablet => Blank();
		public static Image HybridPhone => Blank();
		public static Image HybridMobile => Blank();
		public static Image WebModeler => Blank();
		public static Image Information_Double => Blank();
		public static Image ExpandTab => Blank();
		public static Image Cart => Blank();
		public static Image Document => Blank();

		/// <summary>
		/// Each property read builds a new Bitmap, so two reads of the same icon give two separate
		/// images; Bitmap is disposable, and whoever keeps one is the one to dispose it.
		/// </summary>
		static Image Blank() => new Bitmap(16, 16);
	}

	public static class ImageConverter
	{
		public static Eto.Drawing.Image ToEtoImage(Image image)
		{
			using (var stream = new MemoryStream())
			{
				// PNG keeps the alpha channel, so transparent pixels stay transparent in the Eto
				// image.
				image.Save(stream, ImageFormat.Png);
				// Save leaves the stream at its end; without rewinding, the Eto Bitmap would read
				// from the end and find no image data.
				stream.Position = 0;
				return new Eto.Drawing.Bitmap(stream);
			}
		}
	}
}
