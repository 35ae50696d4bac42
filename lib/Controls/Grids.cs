// The program's grids (System.Windows.Forms.DataGrid, styled through DataGridTableStyle by the screens) and
// their column styles:
// ZMDataGrid: a plain grid. CustomDataGrid: DisableTAB makes Tab leave the grid instead of walking its cells.
// FlexDatagrid: ScrollUpToRow/ScrollDownToRow bring a row to the top/bottom of the view.
// DataGridFlatTextBoxColumn: text cells the screen formats row by row (FormatCellEvent: font, fill, indent).
// DataGridIconColumn: cells showing the icon a CellIconDelegate picks. DataGridLabelColumn: read-only text.
// DataGridComboBoxColumn: cells edited with a FlexComboBox the screen fills (ComboBoxFill) where the screen wants
// one (ComboSelectControl), else with the text box. DataGridLinkColumn: link cells raising LinkClicked with a
// GridLinkData holding the row.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	public class ZMDataGrid : DataGrid
	{
		// Mono's DataGrid.OnLeave ends the edit of its CurrencyManager, which is null until a DataSource is set
		// (a screen that fills its grid later loses the focus when it is shown as an MDI client).
		protected override void OnLeave(EventArgs e)
		{
			if (DataSource != null)
				base.OnLeave(e);
		}
	}

	public class CustomDataGrid : DataGrid
	{
		private bool m_blnDisableTAB = false;

		/// <summary>Tab leaves the grid for the next control instead of moving between cells.</summary>
		public bool DisableTAB
		{
			get { return m_blnDisableTAB; }
			set { m_blnDisableTAB = value; }
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (m_blnDisableTAB && (keyData & Keys.KeyCode) == Keys.Tab && (keyData & (Keys.Control | Keys.Alt)) == Keys.None)
			{
				Control parent = this.Parent;
				if (parent != null)
					parent.SelectNextControl(this, (keyData & Keys.Shift) == Keys.None, true, true, true);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
	}

	public class FlexDatagrid : DataGrid
	{
		/// <summary>Scrolls so that the row is the first one shown.</summary>
		public void ScrollUpToRow(int row)
		{
			scrollTo(row);
		}

		/// <summary>Scrolls so that the row is the last one shown.</summary>
		public void ScrollDownToRow(int row)
		{
			scrollTo(row - Math.Max(1, this.VisibleRowCount) + 1);
		}

		private void scrollTo(int firstRow)
		{
			if (firstRow < 0)
				firstRow = 0;
			try
			{
				GridVScrolled(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, firstRow));
			}
			catch (Exception)
			{
				// no rows / not shown yet
			}
		}
	}

	/// <summary>What a FormatCellEvent handler may change for one cell.</summary>
	public class DataGridFlatTextBoxEventArgs : EventArgs
	{
		private int m_intRow;
		private int m_intCol;
		private Font m_fntCell;
		private Color m_clrFill;
		private int m_intPrefixSpace = 0;

		public DataGridFlatTextBoxEventArgs(int row, int col, Font cellFont, Color fillColor)
		{
			m_intRow = row;
			m_intCol = col;
			m_fntCell = cellFont;
			m_clrFill = fillColor;
		}

		public int Row
		{
			get { return m_intRow; }
		}

		public int Col
		{
			get { return m_intCol; }
		}

		public Font CellFont
		{
			get { return m_fntCell; }
			set { m_fntCell = value; }
		}

		public Color FillColor
		{
			get { return m_clrFill; }
			set { m_clrFill = value; }
		}

		/// <summary>Indent level of the text (each level is 10 pixels).</summary>
		public int PrefixSpace
		{
			get { return m_intPrefixSpace; }
			set { m_intPrefixSpace = value; }
		}
	}

	public class DataGridFlatTextBoxColumn : DataGridTextBoxColumn
	{
		private const int INDENT = 10;
		private int m_intColumn;
		private Color m_clrBack;

		/// <summary>Raised before each cell is drawn.</summary>
		public event FormatCellDelegate FormatCellEvent;

		public DataGridFlatTextBoxColumn(int column, string mappingName, string headerText, int width, Color backColor)
		{
			m_intColumn = column;
			m_clrBack = backColor;
			this.MappingName = mappingName;
			this.HeaderText = headerText;
			this.Width = width;
			this.TextBox.BackColor = backColor;
			this.TextBox.BorderStyle = BorderStyle.None;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			Font font = this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null ? this.DataGridTableStyle.DataGrid.Font : Control.DefaultFont;
			SolidBrush solid = backBrush as SolidBrush;
			DataGridFlatTextBoxEventArgs e = new DataGridFlatTextBoxEventArgs(rowNum, m_intColumn, font, solid != null ? solid.Color : m_clrBack);
			if (FormatCellEvent != null)
				FormatCellEvent(this, e);

			using (SolidBrush br = new SolidBrush(e.FillColor))
				g.FillRectangle(br, bounds);
			string text = cellText(source, rowNum);
			Rectangle rc = new Rectangle(bounds.X + 2 + Math.Max(0, e.PrefixSpace) * INDENT, bounds.Y + 2, Math.Max(0, bounds.Width - 4 - Math.Max(0, e.PrefixSpace) * INDENT), bounds.Height - 2);
			using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
			{
				sf.Trimming = StringTrimming.EllipsisCharacter;
				if (alignToRight)
					sf.Alignment = StringAlignment.Far;
				g.DrawString(text, e.CellFont != null ? e.CellFont : font, foreBrush, rc, sf);
			}
		}

		private string cellText(CurrencyManager source, int rowNum)
		{
			object value = GetColumnValueAtRow(source, rowNum);
			if (value == null || value == DBNull.Value)
				return this.NullText;
			return value.ToString();
		}
	}

	public class DataGridIconColumn : DataGridColumnStyle
	{
		private int m_intColumn;
		private CellIconDelegate m_delIcon;

		public DataGridIconColumn(int column, CellIconDelegate iconPicker)
		{
			m_intColumn = column;
			m_delIcon = iconPicker;
			this.ReadOnly = true;
		}

		protected override void Abort(int rowNum)
		{
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			return true;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
		}

		protected override int GetMinimumHeight()
		{
			return 16;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return 18;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			return new Size(20, 18);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Color back = Color.White;
			if (this.DataGridTableStyle != null)
				back = this.DataGridTableStyle.BackColor;
			using (SolidBrush br = new SolidBrush(back))
				Paint(g, bounds, source, rowNum, br, Brushes.Black, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			g.FillRectangle(backBrush, bounds);
			if (m_delIcon == null)
				return;
			Icon icn = null;
			bool stretch = false;
			m_delIcon(rowNum, m_intColumn, ref icn, ref stretch);
			if (icn == null)
				return;
			Rectangle rc;
			if (stretch)
				rc = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 2, bounds.Height - 2);
			else
			{
				int h = Math.Min(icn.Height, bounds.Height - 2);
				int w = icn.Height > 0 ? Math.Min(bounds.Width - 2, icn.Width * h / icn.Height) : h;
				rc = new Rectangle(bounds.X + (bounds.Width - w) / 2, bounds.Y + (bounds.Height - h) / 2, w, h);
			}
			if (rc.Width > 0 && rc.Height > 0)
				g.DrawIcon(icn, rc);
		}
	}

	public class DataGridLabelColumn : DataGridTextBoxColumn
	{
		public DataGridLabelColumn()
		{
			this.ReadOnly = true;
		}

		/// <summary>Labels are not edited: no text box appears.</summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
		}
	}

	public class DataGridComboBoxColumn : DataGridTextBoxColumn
	{
		private int m_intColumn;
		private FlexComboBox m_cmbCell;
		private CurrencyManager m_cmSource = null;
		private int m_intEditRow = -1;
		private bool m_blnComboEditing = false;
		private bool m_blnFilling = false;

		/// <summary>Asks the screen to fill the combo for the cell being edited.</summary>
		public event ComboFillDelegate ComboBoxFill;
		/// <summary>Asks the screen whether the cell is edited with the combo (true) or the text box.</summary>
		public event ComboControlSelectDelegate ComboSelectControl;

		public DataGridComboBoxColumn(int column)
		{
			m_intColumn = column;
			m_cmbCell = new FlexComboBox();
			m_cmbCell.Visible = false;
			m_cmbCell.SelectedIndexChanged += new EventHandler(onComboSelected);
			m_cmbCell.Leave += new EventHandler(onComboLeave);
		}

		/// <summary>The combo shown over the cell being edited.</summary>
		public FlexComboBox CellComboBox
		{
			get { return m_cmbCell; }
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			bool useCombo = false;
			if (ComboSelectControl != null)
				ComboSelectControl(rowNum, m_intColumn, out useCombo, this.TextBox);
			DataGrid grid = this.DataGridTableStyle != null ? this.DataGridTableStyle.DataGrid : null;
			if (!useCombo || readOnly || this.ReadOnly || !cellIsVisible || grid == null)
			{
				hideCombo();
				base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
				return;
			}

			m_cmSource = source;
			m_intEditRow = rowNum;
			m_blnFilling = true;
			try
			{
				if (ComboBoxFill != null)
					ComboBoxFill(m_cmbCell);
				object value = GetColumnValueAtRow(source, rowNum);
				string strValue = (value == null || value == DBNull.Value) ? "" : value.ToString();
				m_cmbCell.SelectedIndex = -1;
				for (int i = 0; i < m_cmbCell.Items.Count; i++)
				{
					FlexListItem item = m_cmbCell.Items[i] as FlexListItem;
					if (item != null && (string.Compare(item.ItemValue, strValue, true) == 0 || string.Compare(item.ItemText, strValue, true) == 0))
					{
						m_cmbCell.SelectedIndex = i;
						break;
					}
				}
			}
			finally
			{
				m_blnFilling = false;
			}
			if (m_cmbCell.Parent != grid)
				grid.Controls.Add(m_cmbCell);
			m_cmbCell.Bounds = bounds;
			m_cmbCell.Visible = true;
			m_cmbCell.BringToFront();
			m_cmbCell.Focus();
			m_blnComboEditing = true;
		}

		private void onComboSelected(object sender, EventArgs e)
		{
			if (!m_blnFilling && m_blnComboEditing)
				ColumnStartedEditing(m_cmbCell);
		}

		private void onComboLeave(object sender, EventArgs e)
		{
			if (m_blnComboEditing && m_cmSource != null)
				Commit(m_cmSource, m_intEditRow);
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			if (!m_blnComboEditing)
				return base.Commit(dataSource, rowNum);
			try
			{
				FlexListItem item = m_cmbCell.SelectedItem as FlexListItem;
				if (item != null && m_cmSource != null && m_intEditRow >= 0 && m_intEditRow < m_cmSource.Count)
					SetColumnValueAtRow(m_cmSource, m_intEditRow, item.ItemValue);
			}
			finally
			{
				hideCombo();
			}
			return true;
		}

		protected override void Abort(int rowNum)
		{
			if (m_blnComboEditing)
				hideCombo();
			else
				base.Abort(rowNum);
		}

		protected override void ConcedeFocus()
		{
			hideCombo();
			base.ConcedeFocus();
		}

		private void hideCombo()
		{
			m_blnComboEditing = false;
			if (m_cmbCell.Visible)
				m_cmbCell.Visible = false;
		}
	}

	/// <summary>What a DataGridLinkColumn's link carries: the row (DataRowView) of the cell clicked.</summary>
	public class GridLinkData
	{
		private object m_objValue;
		private int m_intRow;

		public GridLinkData(object value, int row)
		{
			m_objValue = value;
			m_intRow = row;
		}

		public object Value
		{
			get { return m_objValue; }
		}

		public int Row
		{
			get { return m_intRow; }
		}
	}

	public class DataGridLinkColumn : DataGridTextBoxColumn
	{
		private int m_intColumn;

		/// <summary>Raised when a cell is clicked; e.Link.LinkData is a GridLinkData.</summary>
		public event LinkLabelLinkClickedEventHandler LinkClicked;

		public DataGridLinkColumn(int column)
		{
			m_intColumn = column;
			this.ReadOnly = true;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			g.FillRectangle(backBrush, bounds);
			object value = GetColumnValueAtRow(source, rowNum);
			string text = (value == null || value == DBNull.Value) ? this.NullText : value.ToString();
			Color link = this.DataGridTableStyle != null ? this.DataGridTableStyle.LinkColor : Color.Blue;
			Font font = this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null ? this.DataGridTableStyle.DataGrid.Font : Control.DefaultFont;
			using (Font underline = new Font(font, font.Style | FontStyle.Underline))
			using (SolidBrush br = new SolidBrush(link))
			using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
			{
				sf.Trimming = StringTrimming.EllipsisCharacter;
				g.DrawString(text, underline, br, new RectangleF(bounds.X + 2, bounds.Y + 2, bounds.Width - 4, bounds.Height - 2), sf);
			}
		}

		/// <summary>A click on the cell (the grid starts editing it) follows the link.</summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			if (LinkClicked == null || Control.MouseButtons != MouseButtons.Left || rowNum < 0 || rowNum >= source.Count)
				return;
			object value = GetColumnValueAtRow(source, rowNum);
			string text = (value == null || value == DBNull.Value) ? "" : value.ToString();
			LinkLabel.Link link = new LinkLabel.Link(0, text.Length, new GridLinkData(source.List[rowNum], rowNum));
			LinkClicked(this, new LinkLabelLinkClickedEventArgs(link));
		}
	}
}
