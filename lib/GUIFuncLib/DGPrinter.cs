// DGPrinter: prints the rows of a DataGrid's table page by page through a PrintDocument.
// The caller resets PageNumber/RowCount, then calls DrawDataGrid from PrintPage until it returns false.
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Keeps paging state between PrintPage calls: m_rowCount is the index of the next row to draw.
	/// DrawDataGrid never changes m_pageNumber, so the footer shows whatever PageNumber the caller
	/// last set.
	/// </summary>
	public class DGPrinter
	{
		private DataGrid m_grid;
		private PrintDocument m_doc;
		private DataTable m_table;
		private int m_pageNumber = 1;
		private int m_rowCount = 0;

		public DGPrinter(DataGrid grid, PrintDocument doc, DataTable table)
		{
			m_grid = grid;
			m_doc = doc;
			m_table = table;
		}

		public int PageNumber
		{
			get { return m_pageNumber; }
			set { m_pageNumber = value; }
		}

		// Rows printed so far (the next page starts at this row).
		public int RowCount
		{
			get { return m_rowCount; }
			set { m_rowCount = value; }
		}

		// Draws one page; true while rows are left for another page.
		public bool DrawDataGrid(Graphics g)
		{
			// Bounds and margins are in hundredths of an inch. For example, a page 850 wide with
			// 100 margins on each side gives left = 100 and width = 650.
			Rectangle bounds = m_doc.DefaultPageSettings.Bounds;
			Margins margins = m_doc.DefaultPageSettings.Margins;
			float left = bounds.Left + margins.Left;
			float top = bounds.Top + margins.Top;
			float width = bounds.Width - margins.Left - margins.Right;
			float bottom = bounds.Bottom - margins.Bottom;

			string[] columns = ColumnNames();
			string[] headers = ColumnHeaders(columns);
			// With no columns, nothing is drawn and false ends printing. This check also keeps the
			// division below from dividing by zero.
			if (columns.Length == 0)
				return false;
			// Columns share the width equally. For example, 650 over 5 columns gives 130 each,
			// with text inset 2 on each side.
			float colWidth = width / columns.Length;

			Font font = m_grid != null ? m_grid.Font : Control.DefaultFont;
			Font headerFont = m_grid != null ? m_grid.HeaderFont : font;
			// The 4 extra units pad the row, and text is drawn 2 units below the row top.
			float rowHeight = font.GetHeight(g) + 4;
			StringFormat format = new StringFormat();
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.FormatFlags = StringFormatFlags.NoWrap;

			float y = top;
			// Each call starts again at the top, so the caption and header row repeat on every
			// page.
			if (m_grid != null && m_grid.CaptionText != null && m_grid.CaptionText.Length > 0)
			{
				g.DrawString(m_grid.CaptionText, headerFont, Brushes.Black, left, y);
				y += headerFont.GetHeight(g) + 6;
			}
			g.FillRectangle(Brushes.LightGray, left, y, width, rowHeight);
			for (int c = 0; c < headers.Length; c++)
				g.DrawString(headers[c], headerFont, Brushes.Black, new RectangleF(left + c * colWidth + 2, y + 2, colWidth - 4, rowHeight), format);
			y += rowHeight;

			int rows = m_table == null ? 0 : m_table.Rows.Count;
			float footer = font.GetHeight(g) + 4;
			// A row is drawn only if it ends above the footer band. With bottom 1000, footer 20
			// and rowHeight 20, a row starting at y = 961 would end at 981, which is past 980, so
			// it moves to the next page.
			while (m_rowCount < rows && y + rowHeight <= bottom - footer)
			{
				DataRow row = m_table.Rows[m_rowCount];
				for (int c = 0; c < columns.Length; c++)
				{
					// A styled column that the table lacks prints as a blank cell.
					object value = m_table.Columns.Contains(columns[c]) ? row[columns[c]] : null;
					g.DrawString(value == null ? "" : value.ToString(), font, Brushes.Black, new RectangleF(left + c * colWidth + 2, y + 2, colWidth - 4, rowHeight), format);
				}
				g.DrawLine(Pens.Gainsboro, left, y + rowHeight, left + width, y + rowHeight);
				y += rowHeight;
				m_rowCount++;
			}
			g.DrawString("Page " + m_pageNumber.ToString(), font, Brushes.Black, left, bottom - footer + 2);
			return m_rowCount < rows;
		}

		// The columns shown by the grid's table style, or else every column of the table.
		private string[] ColumnNames()
		{
			// Only the first table style is read. Columns whose style width is 0 are hidden in the
			// grid and are left out of the print.
			if (m_grid != null && m_grid.TableStyles.Count > 0 && m_grid.TableStyles[0].GridColumnStyles.Count > 0)
			{
				GridColumnStylesCollection styles = m_grid.TableStyles[0].GridColumnStyles;
				System.Collections.ArrayList names = new System.Collections.ArrayList();
				foreach (DataGridColumnStyle style in styles)
				{
					if (style.Width > 0)
						names.Add(style.MappingName);
				}
				return (string[])names.ToArray(typeof(string));
			}
			if (m_table == null)
				return new string[0];
			string[] all = new string[m_table.Columns.Count];
			for (int i = 0; i < all.Length; i++)
				all[i] = m_table.Columns[i].ColumnName;
			return all;
		}

		private string[] ColumnHeaders(string[] columns)
		{
			// Headers default to the column names; a missing style or empty HeaderText keeps that
			// name.
			string[] headers = (string[])columns.Clone();
			if (m_grid != null && m_grid.TableStyles.Count > 0)
			{
				for (int i = 0; i < columns.Length; i++)
				{
					DataGridColumnStyle style = m_grid.TableStyles[0].GridColumnStyles[columns[i]];
					if (style != null && style.HeaderText != null && style.HeaderText.Length > 0)
						headers[i] = style.HeaderText;
				}
			}
			return headers;
		}
	}
}
