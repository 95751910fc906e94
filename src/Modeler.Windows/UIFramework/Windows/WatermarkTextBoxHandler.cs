/*
 * Backs Eto's TextBox on WPF with a grid that lays a grey text block over a text box; the block
 * shows only while the text is empty and ignores hit tests, so clicks reach the box. The text box
 * carries the text, selection and editing properties, while the font goes on the grid. Text
 * changes toggle the watermark before notifying the widget's callback, and keyboard focus applies
 * the auto-select mode.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using Eto.Wpf.Forms;
using Mouse = System.Windows.Input.Mouse;
using MouseButtonState = System.Windows.Input.MouseButtonState;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using TextElement = System.Windows.Documents.TextElement;
using Thickness = System.Windows.Thickness;
using Visibility = System.Windows.Visibility;
using WpfAlignment = System.Windows.TextAlignment;
using WpfColor = System.Windows.Media.Color;
using WpfGrid = System.Windows.Controls.Grid;
using WpfTextBlock = System.Windows.Controls.TextBlock;
using WpfTextBox = System.Windows.Controls.TextBox;

namespace Zenranix.Modeler.UIFramework.Windows
{
	/// <summary>
	/// The Windows program's Eto TextBox: a WPF text box that shows the PlaceholderText greyed in it as a
	/// watermark while it is empty.
	/// </summary>
	public class WatermarkTextBoxHandler : WpfControlHandler<WpfGrid, TextBox, TextBox.ICallback>, TextBox.IHandler
	{
		readonly WpfTextBox textBox = new WpfTextBox { VerticalContentAlignment = System.Windows.VerticalAlignment.Center };
		readonly WpfTextBlock watermark = new WpfTextBlock
		{
			Foreground = System.Windows.Media.Brushes.Gray,
			IsHitTestVisible = false,
			Margin = new Thickness(4, 0, 0, 0),
			VerticalAlignment = System.Windows.VerticalAlignment.Center
		};
		Font font;

		public WatermarkTextBoxHandler()
		{
			Control = new WpfGrid { Children = { textBox, watermark } };
			textBox.TextChanged += (s, e) =>
			{
				// Runs on every change, including Text set in code, so the watermark follows the
				// text however it changes.
				watermark.Visibility = textBox.Text.Length == 0 ? Visibility.Visible : Visibility.Hidden;
				Callback.OnTextChanged(Widget, EventArgs.Empty);
			};
			// OnFocus selects all when the focus comes from the keyboard, Always also on a click.
			textBox.GotKeyboardFocus += (s, e) =>
			{
				// A pressed left button means the focus came from a click, so OnFocus skips the
				// select-all then; && binds before ||.
				if (AutoSelectMode == AutoSelectMode.Always || AutoSelectMode == AutoSelectMode.OnFocus && Mouse.LeftButton == MouseButtonState.Released)
					textBox.SelectAll();
			};
		}

		public string Text
		{
			get => textBox.Text;
			// A null becomes empty, so Text never returns null and the watermark shows.
			set => textBox.Text = value ?? "";
		}

		public string PlaceholderText
		{
			get => watermark.Text;
			set => watermark.Text = value;
		}

		public Color TextColor
		{
			// Eto's FromArgb takes red, green, blue, then alpha, unlike WPF's alpha-first FromArgb
			// in the setter; a brush that is not solid reads as black.
			get => textBox.Foreground is SolidColorBrush brush ? Color.FromArgb(brush.Color.R, brush.Color.G, brush.Color.B, brush.Color.A) : Colors.Black;
			set => textBox.Foreground = new SolidColorBrush(WpfColor.FromArgb((byte)value.Ab, (byte)value.Rb, (byte)value.Gb, (byte)value.Bb));
		}

		/// <summary>Set on the grid, so the watermark gets the text's font too.</summary>
		public Font Font
		{
			get => font;
			set
			{
				font = value;
				TextElement.SetFontFamily(Control, new System.Windows.Media.FontFamily(value.FamilyName));
				// Eto sizes fonts in points and WPF in device-independent pixels of 1/96 inch: a
				// 9-point font becomes 9 * 96 / 72 = 12.
				TextElement.SetFontSize(Control, value.Size * 96 / 72);
			}
		}

		public bool ReadOnly
		{
			get => textBox.IsReadOnly;
			set => textBox.IsReadOnly = value;
		}

		public int MaxLength
		{
			get => textBox.MaxLength;
			set => textBox.MaxLength = value;
		}

		public int CaretIndex
		{
			get => textBox.CaretIndex;
			set => textBox.CaretIndex = value;
		}

		public Range<int> Selection
		{
			// Eto ranges are inclusive, so End is the last selected index: start 2 and length 3
			// give 2..4, and an empty selection at 5 gives 5..4.
			get => new Range<int>(textBox.SelectionStart, textBox.SelectionStart + textBox.SelectionLength - 1);
			// The inverse of the getter: 2..4 selects 3 characters from 2.
			set => textBox.Select(value.Start, value.End - value.Start + 1);
		}

		public bool ShowBorder
		{
			get => textBox.BorderThickness.Left > 0;
			set => textBox.BorderThickness = new Thickness(value ? 1 : 0);
		}

		public TextAlignment TextAlignment
		{
			get => textBox.TextAlignment == WpfAlignment.Center ? TextAlignment.Center : textBox.TextAlignment == WpfAlignment.Right ? TextAlignment.Right : TextAlignment.Left;
			set => textBox.TextAlignment = value == TextAlignment.Center ? WpfAlignment.Center : value == TextAlignment.Right ? WpfAlignment.Right : WpfAlignment.Left;
		}

		public AutoSelectMode AutoSelectMode { get; set; }

		public bool AlwaysShowSelection
		{
			get => textBox.IsInactiveSelectionHighlightEnabled;
			set => textBox.IsInactiveSelectionHighlightEnabled = value;
		}

		public void SelectAll() => textBox.SelectAll();

		/// <summary>
		/// With snapToText true, a point beyond the text gives the nearest character rather than
		/// -1.
		/// </summary>
		public int GetCharacterIndex(PointF location) => textBox.GetCharacterIndexFromPoint(new System.Windows.Point(location.X, location.Y), true);

		public override void Focus() => textBox.Focus();
	}
}
