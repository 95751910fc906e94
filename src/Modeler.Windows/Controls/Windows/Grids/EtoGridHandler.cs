/*
 * Backs Eto's GridView on Windows with a WPF DataGrid. The columns are rebuilt from the widget's
 * columns whenever that collection changes, and each one is a text column whose text comes from
 * the CellText converter. Selection, editing and double-click events of the DataGrid are forwarded
 * to the widget's callback. GetCellAt climbs from the hit-tested element up to the cell under a
 * point, and both double clicks and drag info use it. Row indices are positions in the DataGrid's
 * Items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Eto.Forms;
using Eto.Wpf.Forms;
using Binding = System.Windows.Data.Binding;
using GridView = Eto.Forms.GridView;
using IValueConverter = System.Windows.Data.IValueConverter;
using DependencyObject = System.Windows.DependencyObject;
using DragEventArgs = Eto.Forms.DragEventArgs;
using MouseButtons = Eto.Forms.MouseButtons;
using PointF = Eto.Drawing.PointF;
using Thickness = System.Windows.Thickness;
using Visual = System.Windows.Media.Visual;
using WpfPoint = System.Windows.Point;

namespace Zenranix.Modeler.Controls.Windows.Grids
{
	/// <summary>
	/// The Windows program's Eto GridView: a read-only WPF data grid with a text column per Eto column,
	/// showing what the column's TextBoxCell binding gives for each row (other cells show the row itself).
	/// </summary>
	public class EtoGridHandler : WpfControlHandler<DataGrid, GridView, GridView.ICallback>, GridView.IHandler
	{
		IEnumerable<object> dataStore;
		/// <summary>
		/// Only the getter returns this value. The DataGrid itself just gets a border thickness of
		/// 0 or 1.
		/// </summary>
		BorderType border = BorderType.Bezel;

		public EtoGridHandler()
		{
			// The grid is read-only and has no new-item row, so it shows only the data store's
			// items. Single selection stays until AllowMultipleSelection changes it.
			Control = new DataGrid
			{
				AutoGenerateColumns = false,
				IsReadOnly = true,
				CanUserAddRows = false,
				HeadersVisibility = DataGridHeadersVisibility.Column,
				SelectionMode = DataGridSelectionMode.Single
			};
			// If empty selection is not allowed and the selection becomes empty while rows remain,
			// the first row is selected instead of reporting an empty selection.
			Control.SelectionChanged += (s, e) =>
			{
				// Selecting the first row raises this event again, which reports the change.
				if (!AllowEmptySelection && Control.SelectedItems.Count == 0 && Control.Items.Count > 0)
					Control.SelectedIndex = 0;
				else
					Callback.OnSelectionChanged(Widget, EventArgs.Empty);
			};
			// IsEditing is true between WPF's BeginningEdit and CellEditEnding.
			Control.BeginningEdit += (s, e) => IsEditing = true;
			Control.CellEditEnding += (s, e) => IsEditing = false;
			// A double click off any row, such as on a header or on empty space, hits no cell.
			// GetCellAt then returns row index -1 and no event is raised.
			Control.MouseDoubleClick += (s, e) =>
			{
				var position = e.GetPosition(Control);
				var cell = GetCellAt(new PointF((float)position.X, (float)position.Y));
				if (cell.RowIndex >= 0)
					Callback.OnCellDoubleClick(Widget, new GridCellMouseEventArgs(cell.Column, cell.RowIndex, cell.ColumnIndex, cell.Item, MouseButtons.Primary, Keyboard.Modifiers, new PointF((float)position.X, (float)position.Y)));
			};
		}

		protected override void Initialize()
		{
			base.Initialize();
			// The widget's columns are read here, after base initialization, and again on every
			// change of the collection.
			Widget.Columns.CollectionChanged += (s, e) => UpdateColumns();
			UpdateColumns();
		}

		/// <summary>
		/// Every change clears and re-adds all columns, so the DataGrid's columns match the
		/// widget's in count and order. GetCellAt relies on that to map a DataGrid column index to
		/// Widget.Columns.
		/// </summary>
		void UpdateColumns()
		{
			Control.Columns.Clear();
			foreach (var column in Widget.Columns)
				Control.Columns.Add(new DataGridTextColumn { Header = column.HeaderText, Binding = new Binding { Converter = new CellText(column) } });
		}

		/// <summary>
		/// The same sequence is handed to WPF as ItemsSource. The field only serves the getter.
		/// </summary>
		public IEnumerable<object> DataStore
		{
			get => dataStore;
			set
			{
				dataStore = value;
				Control.ItemsSource = value;
			}
		}

		/// <summary>
		/// The selection is copied into a list, so later selection changes do not alter the
		/// returned sequence.
		/// </summary>
		public IEnumerable<object> SelectedItems => Control.SelectedItems.Cast<object>().ToList();

		public IEnumerable<int> SelectedRows
		{
			// Each selected item maps back to its position in Items. If the same object appears
			// twice, IndexOf gives its first position.
			get => Control.SelectedItems.Cast<object>().Select(Control.Items.IndexOf).ToList();
			set
			{
				// The selection is cleared first so the given rows replace it. In single mode each
				// SelectRow replaces the previous row, which leaves only the last row selected.
				Control.UnselectAll();
				foreach (var row in value)
					SelectRow(row);
			}
		}

		public bool ShowHeader
		{
			get => Control.HeadersVisibility != DataGridHeadersVisibility.None;
			set => Control.HeadersVisibility = value ? DataGridHeadersVisibility.Column : DataGridHeadersVisibility.None;
		}

		public int RowHeight
		{
			// A NaN row height is reported as 0, and fractional heights are truncated, so 22.7
			// gives 22.
			get => double.IsNaN(Control.RowHeight) ? 0 : (int)Control.RowHeight;
			set => Control.RowHeight = value;
		}

		public bool AllowColumnReordering
		{
			get => Control.CanUserReorderColumns;
			set => Control.CanUserReorderColumns = value;
		}

		public bool AllowMultipleSelection
		{
			get => Control.SelectionMode == DataGridSelectionMode.Extended;
			set => Control.SelectionMode = value ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single;
		}

		/// <summary>
		/// The SelectionChanged handler reads this. When it is false, an empty selection is
		/// replaced by the first row.
		/// </summary>
		public bool AllowEmptySelection { get; set; } = true;

		public GridLines GridLines
		{
			// All maps to Both, and any visibility other than All, Horizontal or Vertical reads as
			// None.
			get => Control.GridLinesVisibility == DataGridGridLinesVisibility.All ? GridLines.Both
				: Control.GridLinesVisibility == DataGridGridLinesVisibility.Horizontal ? GridLines.Horizontal
				: Control.GridLinesVisibility == DataGridGridLinesVisibility.Vertical ? GridLines.Vertical : GridLines.None;
			set => Control.GridLinesVisibility = value == GridLines.Both ? DataGridGridLinesVisibility.All
				: value == GridLines.Horizontal ? DataGridGridLinesVisibility.Horizontal
				: value == GridLines.Vertical ? DataGridGridLinesVisibility.Vertical : DataGridGridLinesVisibility.None;
		}

		public BorderType Border
		{
			get => border;
			set
			{
				border = value;
				// Every border type other than None gives a thickness of 1.
				Control.BorderThickness = new Thickness(value == BorderType.None ? 0 : 1);
			}
		}

		public bool IsEditing { get; private set; }

		/// <summary>In single selection the row replaces the selection.</summary>
		public void SelectRow(int row)
		{
			// In extended mode the row is added to the existing selection. The row must be a valid
			// index into Items.
			if (Control.SelectionMode == DataGridSelectionMode.Single)
				Control.SelectedIndex = row;
			else
				Control.SelectedItems.Add(Control.Items[row]);
		}

		public void UnselectRow(int row)
		{
			// In single mode the selection is cleared only when row is the selected one. A
			// SelectedIndex of -1 means nothing is selected.
			if (Control.SelectionMode == DataGridSelectionMode.Extended)
				Control.SelectedItems.Remove(Control.Items[row]);
			else if (Control.SelectedIndex == row)
				Control.SelectedIndex = -1;
		}

		public void SelectAll() => Control.SelectAll();

		public void UnselectAll() => Control.UnselectAll();

		public void BeginEdit(int row, int column)
		{
			// The cell is made current first because DataGrid.BeginEdit edits the current cell.
			Control.CurrentCell = new DataGridCellInfo(Control.Items[row], Control.Columns[column]);
			Control.BeginEdit();
		}

		public bool CommitEdit() => Control.CommitEdit();

		public bool CancelEdit() => Control.CancelEdit();

		public void ScrollToRow(int row) => Control.ScrollIntoView(Control.Items[row]);

		/// <summary>
		/// Refresh re-reads all items, so every row's text is recomputed through the CellText
		/// converters.
		/// </summary>
		public void ReloadData(IEnumerable<int> rows) => Control.Items.Refresh();

		/// <summary>The data cell at a point of the grid; outside the rows, a cell of type None.</summary>
		public GridCell GetCellAt(PointF location)
		{
			// InputHitTest returns the innermost element, often a text element inside the cell.
			// The loop therefore climbs through visual parents for visuals and logical parents for
			// content elements until it reaches a DataGridCell.
			var element = Control.InputHitTest(new WpfPoint(location.X, location.Y)) as DependencyObject;
			while (element != null && !(element is DataGridCell))
				element = element is Visual ? VisualTreeHelper.GetParent(element) : System.Windows.LogicalTreeHelper.GetParent(element);
			// No ancestor was a cell, so the point lies on a header, on empty space or outside the
			// rows.
			if (!(element is DataGridCell cell))
				return new GridCell(null, -1, -1, GridCellType.None, null);
			var columnIndex = Control.Columns.IndexOf(cell.Column);
			// A cell's DataContext is its row item, and the item's position in Items gives the row
			// index.
			return new GridCell(Widget.Columns[columnIndex], columnIndex, Control.Items.IndexOf(cell.DataContext), GridCellType.Data, cell.DataContext);
		}

		public GridViewDragInfo GetDragInfo(DragEventArgs args)
		{
			var cell = GetCellAt(args.Location);
			// A drop outside the rows gives no drag info. A drop on a row is always reported as
			// Over.
			return cell.RowIndex < 0 ? null : new GridViewDragInfo(Widget, cell.Item, cell.RowIndex, GridDragPosition.Over);
		}

		/// <summary>A row's text in a column.</summary>
		sealed class CellText : IValueConverter
		{
			readonly GridColumn column;

			public CellText(GridColumn column)
			{
				this.column = column;
			}

			/// <summary>
			/// Only a TextBoxCell's binding supplies the text. For other cell types the row's
			/// ToString is shown. A null row or a missing binding gives null.
			/// </summary>
			public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
				column.DataCell is TextBoxCell cell ? cell.Binding?.GetValue(value) : value?.ToString();

			/// <summary>
			/// The grid is read-only, so converting back leaves the source unchanged.
			/// </summary>
			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
		}
	}
}
