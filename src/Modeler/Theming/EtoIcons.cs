using Eto.Drawing;

namespace Zenranix.Modeler.Theming
{
	/// <summary>
	/// The product's icons. The art is not part of this source: each is a blank placeholder.
	/// </summary>
	public static class EtoIcons
	{
		public static Image Marketplace => Blank();
		public static Image BuzzXP => Blank();
		public static Image WebXP => Blank();
		public static Image GenericAnnouncement => Blank();

		static Image Blank() => new Bitmap(16, 16, PixelFormat.Format32bppRgba);
	}
}
