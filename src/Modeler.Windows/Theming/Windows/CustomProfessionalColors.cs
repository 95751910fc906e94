/*
 * Supplies a fixed colour table for WinForms professional rendering of tool strips, menus, buttons
 * and status strips. Seven static colours are shared across all the overrides. Every gradient
 * returns the same colour for its begin, middle and end, so surfaces draw as solid fills. The
 * constructor is private and turns off UseSystemColors, and Instance is the only table.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenranix.Modeler.Theming.Windows
{
	/// <summary>
	/// The flat, light colours of the Windows program's WinForms tool strips, menus and grids: white
	/// surfaces, light grey borders and separators, a light blue selection with a blue border. The same
	/// for every user: system colours are not used.
	/// </summary>
	public class CustomProfessionalColors : ProfessionalColorTable
	{
		/// <summary>
		/// Surface fills the tool strip, panel, drop-down and menu strip backgrounds, and the light
		/// half of separators and grips.
		/// </summary>
		static readonly Color Surface = Color.White;
		/// <summary>
		/// Margin is the grey band behind drop-down menu images and the status strip background.
		/// </summary>
		static readonly Color Margin = Color.FromArgb(245, 245, 245);
		/// <summary>
		/// Border draws tool strip borders and the dark half of separators.
		/// </summary>
		static readonly Color Border = Color.FromArgb(233, 233, 233);
		/// <summary>
		/// DarkBorder outlines drop-down menus and draws grips. It is darker than Border.
		/// </summary>
		static readonly Color DarkBorder = Color.FromArgb(204, 204, 204);
		/// <summary>
		/// Selected is the hover colour of menu items and buttons, the background of checked
		/// buttons and the check background.
		/// </summary>
		static readonly Color Selected = Color.FromArgb(229, 241, 251);
		/// <summary>
		/// SelectedBorder outlines hovered and pressed menu items and buttons, and the highlight of
		/// checked buttons.
		/// </summary>
		static readonly Color SelectedBorder = Color.FromArgb(0, 120, 215);
		/// <summary>
		/// Pressed is a step darker than Selected. It is used while a menu item or button is held
		/// down and behind selected or pressed checks.
		/// </summary>
		static readonly Color Pressed = Color.FromArgb(204, 228, 247);

		/// <summary>
		/// Instance is created once, when the class is first used.
		/// </summary>
		public static CustomProfessionalColors Instance { get; } = new CustomProfessionalColors();

		CustomProfessionalColors()
		{
			UseSystemColors = false;
		}

		/// <summary>
		/// Begin, middle and end all return Surface, so the tool strip draws as flat white instead
		/// of a gradient.
		/// </summary>
		public override Color ToolStripGradientBegin => Surface;
		public override Color ToolStripGradientMiddle => Surface;
		public override Color ToolStripGradientEnd => Surface;
		public override Color ToolStripBorder => Border;
		public override Color ToolStripDropDownBackground => Surface;
		public override Color ToolStripContentPanelGradientBegin => Surface;
		public override Color ToolStripContentPanelGradientEnd => Surface;
		public override Color ToolStripPanelGradientBegin => Surface;
		public override Color ToolStripPanelGradientEnd => Surface;

		public override Color MenuStripGradientBegin => Surface;
		public override Color MenuStripGradientEnd => Surface;
		/// <summary>
		/// Drop-down menus get the darker border so they stand out against white surfaces.
		/// </summary>
		public override Color MenuBorder => DarkBorder;
		public override Color MenuItemBorder => SelectedBorder;
		public override Color MenuItemSelected => Selected;
		public override Color MenuItemSelectedGradientBegin => Selected;
		public override Color MenuItemSelectedGradientEnd => Selected;
		public override Color MenuItemPressedGradientBegin => Pressed;
		public override Color MenuItemPressedGradientMiddle => Pressed;
		public override Color MenuItemPressedGradientEnd => Pressed;

		/// <summary>
		/// The image margin is one flat grey band behind menu icons.
		/// </summary>
		public override Color ImageMarginGradientBegin => Margin;
		public override Color ImageMarginGradientMiddle => Margin;
		public override Color ImageMarginGradientEnd => Margin;

		public override Color ButtonSelectedHighlight => Selected;
		public override Color ButtonSelectedHighlightBorder => SelectedBorder;
		public override Color ButtonSelectedBorder => SelectedBorder;
		public override Color ButtonSelectedGradientBegin => Selected;
		public override Color ButtonSelectedGradientMiddle => Selected;
		public override Color ButtonSelectedGradientEnd => Selected;
		public override Color ButtonPressedHighlight => Pressed;
		public override Color ButtonPressedHighlightBorder => SelectedBorder;
		public override Color ButtonPressedBorder => SelectedBorder;
		public override Color ButtonPressedGradientBegin => Pressed;
		public override Color ButtonPressedGradientMiddle => Pressed;
		public override Color ButtonPressedGradientEnd => Pressed;
		public override Color ButtonCheckedHighlight => Selected;
		public override Color ButtonCheckedHighlightBorder => SelectedBorder;
		public override Color ButtonCheckedGradientBegin => Selected;
		public override Color ButtonCheckedGradientMiddle => Selected;
		public override Color ButtonCheckedGradientEnd => Selected;

		public override Color CheckBackground => Selected;
		public override Color CheckSelectedBackground => Pressed;
		public override Color CheckPressedBackground => Pressed;

		/// <summary>
		/// A separator draws a Border line with a light half matching the surface.
		/// </summary>
		public override Color SeparatorDark => Border;
		public override Color SeparatorLight => Surface;
		public override Color GripDark => DarkBorder;
		public override Color GripLight => Surface;

		/// <summary>
		/// The status strip uses Margin grey, which sets it apart from the white tool strips.
		/// </summary>
		public override Color StatusStripGradientBegin => Margin;
		public override Color StatusStripGradientEnd => Margin;
	}
}
