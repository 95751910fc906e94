using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenranix.Modeler.Theming
{
	/// <summary>
	/// Sizes of the Windows program scaled for the display's DPI setting (96 DPI is 100%).
	/// </summary>
	public static class DpiUtil
	{
		static readonly Lazy<float> scale = new Lazy<float>(() =>
		{
			using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
				return graphics.DpiX / 96f;
		});

		public static int DpiAware(this int size) => (int)Math.Round(size * scale.Value);

		/// <summary>The working areas of the displays, in pixels.</summary>
		public static IEnumerable<System.Windows.Rect> DisplayWorkingAreas =>
			Screen.AllScreens.Select(s => new System.Windows.Rect(s.WorkingArea.X, s.WorkingArea.Y, s.WorkingArea.Width, s.WorkingArea.Height));
	}
}
