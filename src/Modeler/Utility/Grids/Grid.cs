using System.Windows.Forms;

namespace Zenranix.Modeler.Utility.Grids
{
	/// <summary>
	/// The WinForms data grid of the program, drawn in the colours the program gives once at start-up.
	/// </summary>
	public class Grid : DataGridView
	{
		static ProfessionalColorTable colors;

		public static void InitColors(ProfessionalColorTable colorTable)
		{
			colors = colorTable;
		}

		public Grid()
		{
			if (colors == null)
				return;
			BackgroundColor = colors.ToolStripContentPanelGradientBegin;
			GridColor = colors.SeparatorDark;
			EnableHeadersVisualStyles = false;
			ColumnHeadersDefaultCellStyle.BackColor = colors.ToolStripGradientBegin;
			DefaultCellStyle.SelectionBackColor = colors.MenuItemSelected;
			DefaultCellStyle.SelectionForeColor = DefaultCellStyle.ForeColor;
		}
	}
}
