// Replaces the row side of Infragistics.Win.UltraWinGrid: the grid's rows and cells (reading and writing the
// bound data), the scroll region and the event arguments the screens handle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Infragistics.Win.UltraWinGrid
{
	public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
	public delegate void RowEventHandler(object sender, RowEventArgs e);

	public class InitializeRowEventArgs : EventArgs
	{
		public InitializeRowEventArgs(UltraGridRow row, bool reInitialize)
		{
			Row = row;
			ReInitialize = reInitialize;
		}

		public UltraGridRow Row { get; private set; }
		public bool ReInitialize { get; private set; }
	}

	public class RowEventArgs : EventArgs
	{
		public RowEventArgs(UltraGridRow row)
		{
			Row = row;
		}

		public UltraGridRow Row { get; private set; }
	}

	public class RowsCollection : IEnumerable<UltraGridRow>
	{
		private List<UltraGridRow> rows;

		internal RowsCollection(List<UltraGridRow> rows)
		{
			this.rows = rows;
		}

		public int Count
		{
			get { return rows.Count; }
		}

		public UltraGridRow this[int index]
		{
			get { return rows[index]; }
		}

		public IEnumerator<UltraGridRow> GetEnumerator()
		{
			return rows.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return rows.GetEnumerator();
		}
	}

	/// <summary>One row of the grid, showing one item of the bound list.</summary>
	public class UltraGridRow
	{
		private UltraGrid grid;
		private int index;
		private object listObject;
		private CellsCollection cells;
		private Appearance appearance;

		internal UltraGridRow(UltraGrid grid, UltraGridBand band, int index, object listObject)
		{
			this.grid = grid;
			this.index = index;
			this.listObject = listObject;
			Band = band;
			cells = new CellsCollection(this);
		}

		public UltraGridBand Band { get; private set; }

		public int Index
		{
			get { return index; }
		}

		/// <summary>The bound item (a DataRowView for tables and views).</summary>
		public object ListObject
		{
			get { return listObject; }
		}

		public CellsCollection Cells
		{
			get { return cells; }
		}

		public Appearance Appearance
		{
			get
			{
				if (appearance == null)
					appearance = new Appearance();
				return appearance;
			}
			set { appearance = value; }
		}

		internal bool HasAppearance
		{
			get { return appearance != null; }
		}

		public bool Selected
		{
			get { return grid.IsRowSelected(index); }
			set { grid.SelectRow(index, value); }
		}

		internal UltraGrid Grid
		{
			get { return grid; }
		}

		/// <summary>Identifies the bound item across list changes.</summary>
		internal object DataKey
		{
			get
			{
				DataRowView view = listObject as DataRowView;
				return view != null ? view.Row : listObject;
			}
		}
	}

	public class CellsCollection
	{
		private UltraGridRow row;
		private Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();

		internal CellsCollection(UltraGridRow row)
		{
			this.row = row;
		}

		public int Count
		{
			get { return row.Band.Columns.Count; }
		}

		public UltraGridCell this[int index]
		{
			get { return this[row.Band.Columns[index]]; }
		}

		public UltraGridCell this[string key]
		{
			get { return this[row.Band.Columns[key]]; }
		}

		public UltraGridCell this[UltraGridColumn column]
		{
			get
			{
				UltraGridCell cell;
				if (!cells.TryGetValue(column, out cell))
				{
					cell = new UltraGridCell(row, column);
					cells[column] = cell;
				}
				return cell;
			}
		}

		internal UltraGridCell Existing(UltraGridColumn column)
		{
			UltraGridCell cell;
			cells.TryGetValue(column, out cell);
			return cell;
		}
	}

	/// <summary>One cell; its value is read from and written to the bound item.</summary>
	public class UltraGridCell
	{
		private Appearance appearance;

		internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
		{
			Row = row;
			Column = column;
		}

		public UltraGridRow Row { get; private set; }
		public UltraGridColumn Column { get; private set; }

		public object Value
		{
			get
			{
				if (Column.Descriptor == null)
					return null;
				return Column.Descriptor.GetValue(Row.ListObject);
			}
			set
			{
				if (Column.Descriptor == null)
					throw new InvalidOperationException("Column '" + Column.Key + "' is not bound.");
				Column.Descriptor.SetValue(Row.ListObject, value);
				Refresh();
			}
		}

		/// <summary>The value as in the bound data (the grid does no editing of its own).</summary>
		public object OriginalValue
		{
			// Unlike UltraGrid, where this is the value from before the cell's pending edit, it
			// always equals Value here, because this stub never has an edit in progress.
			get { return Value; }
		}

		public string Text
		{
			get
			{
				object value = Value;
				return value == null || value is DBNull ? "" : value.ToString();
			}
		}

		public Appearance Appearance
		{
			get
			{
				if (appearance == null)
					appearance = new Appearance();
				return appearance;
			}
			set { appearance = value; }
		}

		internal bool HasAppearance
		{
			get { return appearance != null; }
		}

		public void Refresh()
		{
			Row.Grid.RefreshCell(this);
		}
	}

	public class RowScrollRegion
	{
		private UltraGrid grid;

		internal RowScrollRegion(UltraGrid grid)
		{
			this.grid = grid;
		}

		/// <summary>The first row shown, or null when there is none.</summary>
		public UltraGridRow FirstRow
		{
			// This stub only lets FirstRow be read; in UltraGrid it can also be set, to scroll
			// that row to the top.
			get { return grid.FirstShownRow(); }
		}
	}
}
