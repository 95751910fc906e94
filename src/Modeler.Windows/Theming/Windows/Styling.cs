using System.Windows.Forms;

namespace Zenranix.Modeler.Theming.Windows
{
	/// <summary>
	/// The look of the Windows program's WinForms parts.
	/// </summary>
	public static class Styling
	{
		/// <summary>
		/// Draws every tool strip, menu and context menu that has no renderer of its own with the
		/// program's colours (CustomProfessionalColors), square-cornered. The main form's menu bar sets its
		/// own renderer.
		/// </summary>
		public static void Init()
		{
			if (ToolStripManager.Renderer is ToolStripProfessionalRenderer current && current.ColorTable == CustomProfessionalColors.Instance)
				return;
			ToolStripManager.Renderer = new ToolStripProfessionalRenderer(CustomProfessionalColors.Instance) { RoundedEdges = false };
		}
	}
}
