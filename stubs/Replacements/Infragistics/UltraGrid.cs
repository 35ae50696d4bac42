// Replaces Infragistics.Win.UltraWinGrid.UltraGrid with a read-only grid built on the WinForms DataGridView:
// it shows the rows and columns of the list it is bound to (DataTable, DataView, DataSet + DataMember, IList),
// follows the list's changes, and draws captions, widths, hidden columns, appearances and cell images as the
// DisplayLayout says. ActiveRow/ActiveCell follow the current cell, move the form's CurrencyManager of the bound
// list to the active row and raise AfterRowActivate/AfterCellActivate;
// InitializeRow is raised for every row shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGrid : DataGridView
	{
		private UltraGridLayout layout;
		private object dataSource;
		private string dataMember = "";
		private IList list;
		private IBindingList bindingList;
		private List<UltraGridRow> rows = new List<UltraGridRow>();
		private RowsCollection rowsCollection;
		private RowScrollRegion scrollRegion;
		private UltraGridRow activeRow;
		private UltraGridCell activeCell;
		private int updateLevel;
		private bool refillPending;
		private bool syncing;
		private string sortKey;
		private bool sortDescending;

		public event InitializeRowEventHandler InitializeRow;
		public event RowEventHandler AfterRowInsert;	// rows are only added through the data source, never raised
		public event EventHandler AfterRowActivate;
		public event EventHandler AfterCellActivate;

		public UltraGrid()
		{
			layout = new UltraGridLayout();
			layout.Grid = this;
			rowsCollection = new RowsCollection(rows);
			scrollRegion = new RowScrollRegion(this);

			VirtualMode = true;
			// Unlike UltraGrid, which lets users edit cells by default, this grid never edits.
			// Values change only through Cell.Value or the data source, and users cannot add or
			// delete rows.
			ReadOnly = true;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToResizeRows = false;
			RowHeadersVisible = false;
			MultiSelect = false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			BackgroundColor = SystemColors.Window;
			ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
		}

		public UltraGridLayout DisplayLayout
		{
			get { return layout; }
		}

		public new object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				Bind();
			}
		}

		public new string DataMember
		{
			get { return dataMember; }
			set
			{
				dataMember = value ?? "";
				Bind();
			}
		}

		public new RowsCollection Rows
		{
			get { return rowsCollection; }
		}

		public RowScrollRegion ActiveRowScrollRegion
		{
			get { return scrollRegion; }
		}

		public UltraGridRow ActiveRow
		{
			get { return activeRow; }
			set
			{
				MoveCurrentCell(value, null);
				SetActive(value, null);
			}
		}

		public UltraGridCell ActiveCell
		{
			get { return activeCell; }
			set
			{
				UltraGridRow row = value == null ? activeRow : value.Row;
				MoveCurrentCell(row, value);
				SetActive(row, value);
			}
		}

		/// <summary>Reads the data source again.</summary>
		public void DataBind()
		{
			Bind();
		}

		public void BeginUpdate()
		{
			updateLevel++;
		}

		public void EndUpdate()
		{
			if (updateLevel > 0)
				updateLevel--;
			if (updateLevel == 0 && refillPending)
				FillRows();
		}

		private UltraGridBand Band
		{
			get { return layout.Bands.Count > 0 ? layout.Bands[0] : null; }
		}

		private void Bind()
		{
			if (bindingList != null)
				bindingList.ListChanged -= OnListChanged;
			list = dataSource == null ? null : ListBindingHelper.GetList(dataSource, dataMember) as IList;
			bindingList = list as IBindingList;
			if (bindingList != null)
				bindingList.ListChanged += OnListChanged;
			BuildColumns();
			FillRows();
		}

		/// <summary>One column per member of the list's items, keeping the settings of a column with the same key.</summary>
		private void BuildColumns()
		{
			if (list == null)
				return;
			if (layout.Bands.Count == 0)
				layout.Bands.Add(new UltraGridBand(ListBindingHelper.GetListName(list, null), -1));
			UltraGridBand band = Band;
			List<UltraGridColumn> columns = new List<UltraGridColumn>();
			foreach (PropertyDescriptor descriptor in ListBindingHelper.GetListItemProperties(list))
			{
				if (typeof(IBindingList).IsAssignableFrom(descriptor.PropertyType))
					continue;	// child lists (relations) are not shown
				UltraGridColumn column = band.Columns.Find(descriptor.Name) ?? new UltraGridColumn(descriptor.Name);
				column.Descriptor = descriptor;
				columns.Add(column);
			}
			band.Columns.Reset(columns);
			SyncColumns();
		}

		/// <summary>Brings the shown columns in line with the band's columns and the layout.</summary>
		internal void SyncColumns()
		{
			UltraGridBand band = Band;
			if (band == null || syncing)
				return;
			syncing = true;
			try
			{
				// shown order: by Header.VisiblePosition, the others after them in data order
				List<UltraGridColumn> order = new List<UltraGridColumn>(band.Columns);
				order.Sort(delegate(UltraGridColumn a, UltraGridColumn b)
				{
					int pa = a.Header.VisiblePosition < 0 ? int.MaxValue : a.Header.VisiblePosition;
					int pb = b.Header.VisiblePosition < 0 ? int.MaxValue : b.Header.VisiblePosition;
					return pa != pb ? pa.CompareTo(pb) : a.Index.CompareTo(b.Index);
				});
				bool rebuild = base.Columns.Count != order.Count;
				for (int i = 0; !rebuild && i < order.Count; i++)
					rebuild = base.Columns[i].Tag != order[i];
				if (rebuild)
				{
					base.Columns.Clear();
					foreach (UltraGridColumn column in order)
					{
						DataGridViewTextBoxColumn view = new DataGridViewTextBoxColumn();
						view.Name = column.Key;
						view.Tag = column;
						view.SortMode = DataGridViewColumnSortMode.NotSortable;
						base.Columns.Add(view);
					}
				}

				bool fill = layout.AutoFitStyle == AutoFitStyle.ResizeAllColumns;
				foreach (DataGridViewColumn view in base.Columns)
				{
					UltraGridColumn column = (UltraGridColumn)view.Tag;
					view.HeaderText = column.Header.Caption;
					view.Visible = !column.Hidden;
					int width = column.Width > 0 ? column.Width : 100;
					if (fill)
					{
						view.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
						view.FillWeight = width;
					}
					else
					{
						view.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
						view.Width = width;
					}
					view.HeaderCell.Style.Alignment = Align(Pick(column.Header.Appearance.TextHAlign, layout.Override.HeaderAppearance.TextHAlign),
						Pick(column.Header.Appearance.TextVAlign, layout.Override.HeaderAppearance.TextVAlign));
				}

				// headers tall enough for multi-line captions
				int lines = 1;
				foreach (UltraGridColumn column in band.Columns)
					if (!column.Hidden)
						lines = Math.Max(lines, column.Header.Caption.Split('\n').Length);
				ColumnHeadersHeight = lines * Font.Height + 8;
				ColumnHeadersVisible = band.ColHeadersVisible;
				RowHeadersVisible = Resolve(band.Override.RowSelectors, layout.Override.RowSelectors) == DefaultableBoolean.True;
				ColumnHeadersDefaultCellStyle.WrapMode = layout.Override.WrapHeaderText == DefaultableBoolean.False ? DataGridViewTriState.False : DataGridViewTriState.True;
				SelectionMode = layout.Override.CellClickAction == CellClickAction.CellSelect ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;

				if (rebuild && base.Columns.Count > 0)
					RowCount = rows.Count;
			}
			finally
			{
				syncing = false;
			}
			if (activeRow != null)
				MoveCurrentCell(activeRow, activeCell);
			Invalidate();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			SyncColumns();
		}

		/// <summary>Makes one row per item of the bound list and raises InitializeRow for each.</summary>
		private void FillRows()
		{
			if (updateLevel > 0)
			{
				refillPending = true;
				return;
			}
			refillPending = false;
			object activeKey = activeRow == null ? null : activeRow.DataKey;
			UltraGridColumn activeColumn = activeCell == null ? null : activeCell.Column;

			rows.Clear();
			UltraGridBand band = Band;
			if (list != null && band != null)
				for (int i = 0; i < list.Count; i++)
					rows.Add(new UltraGridRow(this, band, i, list[i]));

			syncing = true;
			try
			{
				if (base.Columns.Count > 0)
					RowCount = rows.Count;
			}
			finally
			{
				syncing = false;
			}

			foreach (UltraGridRow row in rows)
				OnInitializeRow(new InitializeRowEventArgs(row, false));

			// the active row stays on the same item when it is still there
			activeRow = null;
			activeCell = null;
			if (activeKey != null)
				foreach (UltraGridRow row in rows)
					if (object.Equals(row.DataKey, activeKey))
					{
						activeRow = row;
						activeCell = activeColumn == null ? null : row.Cells[activeColumn];
						break;
					}
			MoveCurrentCell(activeRow, activeCell);
			Invalidate();
		}

		private void OnListChanged(object sender, ListChangedEventArgs e)
		{
			if (InvokeRequired && IsHandleCreated)
			{
				BeginInvoke(new ListChangedEventHandler(OnListChanged), sender, e);
				return;
			}
			if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < rows.Count && updateLevel == 0)
			{
				OnInitializeRow(new InitializeRowEventArgs(rows[e.NewIndex], true));
				InvalidateRow(e.NewIndex);
			}
			else if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted ||
				e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
			{
				BuildColumns();
				FillRows();
			}
			else
				FillRows();
		}

		protected virtual void OnInitializeRow(InitializeRowEventArgs e)
		{
			if (InitializeRow != null)
				InitializeRow(this, e);
		}

		#region Active row and cell

		private void MoveCurrentCell(UltraGridRow row, UltraGridCell cell)
		{
			if (syncing)
				return;
			syncing = true;
			try
			{
				if (row == null || row.Index >= base.Rows.Count)
				{
					CurrentCell = null;
					return;
				}
				DataGridViewColumn view = cell == null ? null : ViewOf(cell.Column);
				if (view == null || !view.Visible)
					view = base.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
				if (view != null)
					CurrentCell = base.Rows[row.Index].Cells[view.Index];
			}
			finally
			{
				syncing = false;
			}
		}

		private void SetActive(UltraGridRow row, UltraGridCell cell)
		{
			bool rowChanged = row != activeRow;
			bool cellChanged = cell != activeCell;
			activeRow = row;
			activeCell = cell;
			// as UltraGrid does, the active row is the current item of the form's CurrencyManager of the bound list
			if (row != null && dataSource != null && BindingContext != null && row.Index < BindingContext[dataSource, dataMember].Count)
				BindingContext[dataSource, dataMember].Position = row.Index;
			if (rowChanged && AfterRowActivate != null)
				AfterRowActivate(this, EventArgs.Empty);
			if (cellChanged && cell != null && AfterCellActivate != null)
				AfterCellActivate(this, EventArgs.Empty);
			Invalidate();
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			if (syncing)
				return;
			DataGridViewCell current = CurrentCell;
			if (current == null || current.RowIndex < 0 || current.RowIndex >= rows.Count)
			{
				SetActive(null, null);
				return;
			}
			UltraGridRow row = rows[current.RowIndex];
			SetActive(row, row.Cells[(UltraGridColumn)base.Columns[current.ColumnIndex].Tag]);
		}

		internal bool IsRowSelected(int index)
		{
			return index < base.Rows.Count && base.Rows[index].Selected;
		}

		internal void SelectRow(int index, bool selected)
		{
			if (index < base.Rows.Count)
				base.Rows[index].Selected = selected;
		}

		internal UltraGridRow FirstShownRow()
		{
			int index = FirstDisplayedScrollingRowIndex;
			return index >= 0 && index < rows.Count ? rows[index] : null;
		}

		internal void RefreshCell(UltraGridCell cell)
		{
			int index = rows.IndexOf(cell.Row);
			DataGridViewColumn view = ViewOf(cell.Column);
			if (index >= 0 && view != null)
				InvalidateCell(view.Index, index);
		}

		private DataGridViewColumn ViewOf(UltraGridColumn column)
		{
			foreach (DataGridViewColumn view in base.Columns)
				if (view.Tag == column)
					return view;
			return null;
		}

		#endregion

		#region Sorting by header click

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			base.OnColumnHeaderMouseClick(e);
			HeaderClickAction action = layout.Override.HeaderClickAction;
			DataView view = list as DataView;
			if (view == null || e.ColumnIndex < 0 || (action != HeaderClickAction.SortSingle && action != HeaderClickAction.SortMulti))
				return;
			string key = ((UltraGridColumn)base.Columns[e.ColumnIndex].Tag).Key;
			sortDescending = key == sortKey && !sortDescending;
			sortKey = key;
			// Unlike UltraGrid, which sorts its own rows and leaves the data source's order alone,
			// this sets Sort on the bound DataView, so every other user of that view sees the new
			// order. Nothing is sorted unless the bound list is a DataView. SortMulti acts like
			// SortSingle here: each click replaces the previous sort, and a second click on the
			// same column flips it to descending.
			view.Sort = "[" + key + "]" + (sortDescending ? " DESC" : " ASC");
		}

		#endregion

		#region Drawing

		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
		{
			base.OnCellValueNeeded(e);
			if (e.RowIndex >= 0 && e.RowIndex < rows.Count && e.ColumnIndex >= 0)
				e.Value = rows[e.RowIndex].Cells[(UltraGridColumn)base.Columns[e.ColumnIndex].Tag].Text;
		}

		protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
		{
			base.OnCellPainting(e);
			if (e.Handled || e.RowIndex < 0 || e.RowIndex >= rows.Count || e.ColumnIndex < 0)
				return;

			UltraGridRow row = rows[e.RowIndex];
			UltraGridColumn column = (UltraGridColumn)base.Columns[e.ColumnIndex].Tag;
			UltraGridCell cell = row.Cells.Existing(column);
			bool selected = (e.State & DataGridViewElementStates.Selected) != 0;

			// the appearances that apply, weakest first
			List<Appearance> chain = new List<Appearance>();
			chain.Add(layout.Appearance);
			chain.Add(layout.Override.RowAppearance);
			chain.Add(layout.Override.CellAppearance);
			chain.Add(column.CellAppearance);
			if (row.HasAppearance)
				chain.Add(row.Appearance);
			if (cell != null && cell.HasAppearance)
				chain.Add(cell.Appearance);

			Color back = SystemColors.Window;
			Color fore = ForeColor;
			HAlign textH = HAlign.Default, imageH = HAlign.Default;
			VAlign textV = VAlign.Default, imageV = VAlign.Default;
			Image image = null;
			Font font = Font;
			foreach (Appearance appearance in chain)
			{
				back = Pick(back, appearance.BackColor);
				fore = Pick(fore, appearance.ForeColor);
				textH = Pick(textH, appearance.TextHAlign);
				textV = Pick(textV, appearance.TextVAlign);
				imageH = Pick(imageH, appearance.ImageHAlign);
				imageV = Pick(imageV, appearance.ImageVAlign);
				if (appearance.Image is Image)
					image = (Image)appearance.Image;
				font = appearance.FontData.Apply(font);
			}
			if (selected)
			{
				back = Pick(SystemColors.Highlight, layout.Override.SelectedRowAppearance.BackColor);
				fore = Pick(SystemColors.HighlightText, layout.Override.SelectedRowAppearance.ForeColor);
			}
			if (row == activeRow)
			{
				back = Pick(back, layout.Override.ActiveRowAppearance.BackColor);
				fore = Pick(fore, layout.Override.ActiveRowAppearance.ForeColor);
			}

			Rectangle bounds = e.CellBounds;
			using (SolidBrush brush = new SolidBrush(back))
				e.Graphics.FillRectangle(brush, bounds);
			e.Paint(bounds, DataGridViewPaintParts.Border);

			Rectangle content = new Rectangle(bounds.X + 2, bounds.Y + 1, Math.Max(0, bounds.Width - 5), Math.Max(0, bounds.Height - 3));
			object value = cell != null ? cell.Value : row.Cells[column].Value;
			if (value is Image)
			{
				DrawImage(e.Graphics, (Image)value, content, imageH, imageV);
			}
			else
			{
				if (image != null)
				{
					DrawImage(e.Graphics, image, content, HAlign.Left, imageV);
					int used = Math.Min(content.Width, image.Width + 2);
					content = new Rectangle(content.X + used, content.Y, content.Width - used, content.Height);
				}
				string text = value == null || value is DBNull ? "" : value.ToString();
				TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak;
				flags |= textH == HAlign.Center ? TextFormatFlags.HorizontalCenter : textH == HAlign.Right ? TextFormatFlags.Right : TextFormatFlags.Left;
				flags |= textV == VAlign.Top ? TextFormatFlags.Top : textV == VAlign.Bottom ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter;
				TextRenderer.DrawText(e.Graphics, text, font, content, fore, flags);
			}
			e.Handled = true;
		}

		private static void DrawImage(Graphics graphics, Image image, Rectangle area, HAlign hAlign, VAlign vAlign)
		{
			int width = Math.Min(image.Width, area.Width);
			int height = Math.Min(image.Height, area.Height);
			int x = hAlign == HAlign.Center ? area.X + (area.Width - width) / 2 : hAlign == HAlign.Right ? area.Right - width : area.X;
			int y = vAlign == VAlign.Top ? area.Y : vAlign == VAlign.Bottom ? area.Bottom - height : area.Y + (area.Height - height) / 2;
			graphics.DrawImage(image, new Rectangle(x, y, width, height));
		}

		private static Color Pick(Color current, Color value)
		{
			return value.IsEmpty || value.A == 0 ? current : value;
		}

		private static HAlign Pick(HAlign current, HAlign value)
		{
			return value == HAlign.Default ? current : value;
		}

		private static VAlign Pick(VAlign current, VAlign value)
		{
			return value == VAlign.Default ? current : value;
		}

		private static DefaultableBoolean Resolve(DefaultableBoolean band, DefaultableBoolean grid)
		{
			return band != DefaultableBoolean.Default ? band : grid;
		}

		private static DataGridViewContentAlignment Align(HAlign h, VAlign v)
		{
			int column = h == HAlign.Center ? 1 : h == HAlign.Right ? 2 : 0;
			int line = v == VAlign.Top ? 0 : v == VAlign.Bottom ? 2 : 1;
			DataGridViewContentAlignment[] all =
			{
				DataGridViewContentAlignment.TopLeft, DataGridViewContentAlignment.TopCenter, DataGridViewContentAlignment.TopRight,
				DataGridViewContentAlignment.MiddleLeft, DataGridViewContentAlignment.MiddleCenter, DataGridViewContentAlignment.MiddleRight,
				DataGridViewContentAlignment.BottomLeft, DataGridViewContentAlignment.BottomCenter, DataGridViewContentAlignment.BottomRight
			};
			return all[line * 3 + column];
		}

		#endregion
	}
}
