using System.Windows.Forms;

namespace Zenranix.Modeler.M2EEGui
{
	/// <summary>
	/// The tool strip with which the Windows program's console controls the runtime, drawn in the
	/// colours the program gives once at start-up.
	/// </summary>
	public class M2EERuntimeControl : ToolStrip
	{
		static ProfessionalColorTable colors;

		public static void InitColors(ProfessionalColorTable colorTable)
		{
			colors = colorTable;
		}

		public M2EERuntimeControl()
		{
			GripStyle = ToolStripGripStyle.Hidden;
			if (colors != null)
				Renderer = new ToolStripProfessionalRenderer(colors) { RoundedEdges = false };
		}
	}
}
