using System;
using Eto.Forms;

namespace Zenranix.Modeler.UIFramework.CustomControls
{
	/// <summary>
	/// Sizes scaled by the display scaling of the main screen.
	/// </summary>
	public static class DpiUtil
	{
		/// <summary>The size in device pixels of the given size in logical pixels.</summary>
		public static int DpiAware(int size) => (int)Math.Round(size * (Screen.PrimaryScreen?.LogicalPixelSize ?? 1f));
	}
}
