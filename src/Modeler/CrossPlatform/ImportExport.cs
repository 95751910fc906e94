using Eto.Drawing;
using Zenranix.Modeler.Common;
using Zenranix.Modeler.UIFramework;

namespace Zenranix.Modeler.CrossPlatform
{
	public static class ImportExport
	{
		/// <summary>Writes what the editor shows to a PNG file that the user chooses.</summary>
		public static void ExportAsImage(ITabbedEditor editor)
		{
			if (!(editor is ICreateImage imageCreator)) return;
			var path = Dialogs.SaveFile("Export as Image", "PNG image (*.png)|*.png", editor.Document.Name + ".png");
			if (path == null) return;
			using (var image = imageCreator.CreateImage())
				image.Save(path, ImageFormat.Png);
		}
	}
}
