// Replaces the layout part of Infragistics.Win.UltraWinGrid: the grid's DisplayLayout with its bands, columns
// (key, header caption, width, hidden, position, cell appearance), overrides and the enums the screens set.
// Values that only change looks are kept; captions, widths, hidden columns, positions, header visibility,
// row selectors, click action and auto-fit are applied to the grid.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace Infragistics.Win.UltraWinGrid
{
	/// <summary>
	/// Holds the grid's layout model: a layout owns bands, each band owns columns, and each column
	/// owns a header. When a band or column is inserted, it gets a reference back to its owner.
	/// Setting autofit, cell click action, row selectors, header wrapping, header visibility, or a
	/// column's width, hidden flag, caption or position passes a change notice up from column to
	/// band to layout. The layout then calls Grid.SyncColumns, but only once it is attached to a
	/// grid; until then the values are just stored. Other properties are kept and have no effect.
	/// </summary>
	public enum AutoFitStyle { None, ResizeAllColumns }
	public enum Activation { AllowEdit, NoEdit }
	public enum SelectType { Default, None, Single, Extended }
	public enum RowLayoutSizing { None, Horizontal, Vertical, Both }
	public enum ScrollStyle { Deferred, Immediate }
	public enum ScrollBounds { ScrollToLastItem, ScrollToFill, ScrollToBottom }
	public enum CellClickAction { Default, Edit, EditAndSelectText, RowSelect, CellSelect }
	public enum AllowColSizing { Default, None, Free, Synchronized }
	public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }
	public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }
	public enum AllowAddNew { Default, No, Yes }
	public enum LabelPosition { Default, None, Top, Left }
	public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
	public enum FixedRowIndicator { Default, None, Button }
	public enum ColumnAutoSizeMode { Default, None, VisibleRows, AllRowsInBand }
	public enum RowSelectorHeaderStyle { Default, None, SeparateElement }
	public enum RowConnectorStyle { Default, None, Dotted, Solid }
	public enum RowSizing { Default, Fixed, Free, AutoFixed, AutoFree }
	public enum SupportDataErrorInfo { None, RowsOnly, CellsOnly, RowsAndCells, ResetIcon }
	public enum TabNavigation { NextCell, NextControl, Cell }
	public enum ViewStyle { SingleBand, MultiBand }
	public enum Scrollbars { Default, None, Horizontal, Vertical, Both }

	/// <summary>The grid's DisplayLayout.</summary>
	public class UltraGridLayout
	{
		private AutoFitStyle autoFitStyle;
		private BandsCollection bands;
		private UltraGridOverride gridOverride;

		internal UltraGrid Grid;

		public UltraGridLayout()
		{
			bands = new BandsCollection(this);
			gridOverride = new UltraGridOverride(this);
			Appearance = new Appearance();
			CaptionAppearance = new Appearance();
			GroupByBox = new GroupByBox();
		}

		public BandsCollection Bands
		{
			get { return bands; }
		}

		/// <summary>The bands the designer code adds (the same collection as Bands).</summary>
		public BandsCollection BandsSerializer
		{
			get { return bands; }
		}

		public UltraGridOverride Override
		{
			get { return gridOverride; }
		}

		public AutoFitStyle AutoFitStyle
		{
			get { return autoFitStyle; }
			set { autoFitStyle = value; Changed(); }
		}

		public Appearance Appearance { get; set; }
		public Appearance CaptionAppearance { get; set; }
		public GroupByBox GroupByBox { get; private set; }

		// Looks only.
		public UIElementBorderStyle BorderStyle { get; set; }
		public DefaultableBoolean CaptionVisible { get; set; }
		public int MaxColScrollRegions { get; set; }
		public int MaxRowScrollRegions { get; set; }
		public RowConnectorStyle RowConnectorStyle { get; set; }
		public ScrollBounds ScrollBounds { get; set; }
		public ScrollStyle ScrollStyle { get; set; }
		public TabNavigation TabNavigation { get; set; }
		public ViewStyle ViewStyle { get; set; }
		public Scrollbars Scrollbars { get; set; }

		internal void Changed()
		{
			if (Grid != null)
				Grid.SyncColumns();
		}
	}

	public class GroupByBox
	{
		public GroupByBox()
		{
			Appearance = new Appearance();
			BandLabelAppearance = new Appearance();
			PromptAppearance = new Appearance();
			Hidden = true;
		}

		public Appearance Appearance { get; set; }
		public Appearance BandLabelAppearance { get; set; }
		public Appearance PromptAppearance { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public bool Hidden { get; set; }
	}

	/// <summary>Settings for the whole grid (DisplayLayout.Override) or one band (band.Override).</summary>
	public class UltraGridOverride
	{
		private UltraGridLayout layout;
		private CellClickAction cellClickAction;
		private DefaultableBoolean rowSelectors;
		private DefaultableBoolean wrapHeaderText;

		internal UltraGridOverride(UltraGridLayout layout)
		{
			this.layout = layout;
			ActiveCellAppearance = new Appearance();
			ActiveRowAppearance = new Appearance();
			CardAreaAppearance = new Appearance();
			CellAppearance = new Appearance();
			FixedHeaderAppearance = new Appearance();
			GroupByRowAppearance = new Appearance();
			HeaderAppearance = new Appearance();
			RowAppearance = new Appearance();
			SelectedCellAppearance = new Appearance();
			SelectedRowAppearance = new Appearance();
			TemplateAddRowAppearance = new Appearance();
		}

		internal UltraGridLayout Layout
		{
			get { return layout; }
			set { layout = value; }
		}

		public CellClickAction CellClickAction
		{
			get { return cellClickAction; }
			set { cellClickAction = value; Changed(); }
		}

		public DefaultableBoolean RowSelectors
		{
			get { return rowSelectors; }
			set { rowSelectors = value; Changed(); }
		}

		public DefaultableBoolean WrapHeaderText
		{
			get { return wrapHeaderText; }
			set { wrapHeaderText = value; Changed(); }
		}

		public HeaderClickAction HeaderClickAction { get; set; }

		public Appearance ActiveCellAppearance { get; set; }
		public Appearance ActiveRowAppearance { get; set; }
		public Appearance CardAreaAppearance { get; set; }
		public Appearance CellAppearance { get; set; }
		public Appearance FixedHeaderAppearance { get; set; }
		public Appearance GroupByRowAppearance { get; set; }
		public Appearance HeaderAppearance { get; set; }
		public Appearance RowAppearance { get; set; }
		public Appearance SelectedCellAppearance { get; set; }
		public Appearance SelectedRowAppearance { get; set; }
		public Appearance TemplateAddRowAppearance { get; set; }

		// The grid shows data read-only; these are kept only.
		public AllowAddNew AllowAddNew { get; set; }
		public AllowColMoving AllowColMoving { get; set; }
		public AllowColSizing AllowColSizing { get; set; }
		public AllowColSwapping AllowColSwapping { get; set; }
		public DefaultableBoolean AllowDelete { get; set; }
		public DefaultableBoolean AllowRowFiltering { get; set; }
		public DefaultableBoolean AllowUpdate { get; set; }
		public RowLayoutSizing AllowRowLayoutCellSizing { get; set; }
		public RowLayoutSizing AllowRowLayoutLabelSizing { get; set; }
		public UIElementBorderStyle BorderStyleCell { get; set; }
		public UIElementBorderStyle BorderStyleRow { get; set; }
		public int CellPadding { get; set; }
		public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
		public FixedRowIndicator FixedRowIndicator { get; set; }
		public HeaderStyle HeaderStyle { get; set; }
		public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
		public RowSizing RowSizing { get; set; }
		public SelectType SelectTypeCell { get; set; }
		public SelectType SelectTypeCol { get; set; }
		public SelectType SelectTypeRow { get; set; }
		public SupportDataErrorInfo SupportDataErrorInfo { get; set; }

		private void Changed()
		{
			if (layout != null)
				layout.Changed();
		}
	}

	public class BandsCollection : Collection<UltraGridBand>
	{
		private UltraGridLayout layout;

		internal BandsCollection(UltraGridLayout layout)
		{
			this.layout = layout;
		}

		protected override void InsertItem(int index, UltraGridBand item)
		{
			item.Layout = layout;
			base.InsertItem(index, item);
		}
	}

	public class UltraGridBand
	{
		private string key;
		private ColumnsCollection columns;
		private UltraGridOverride bandOverride;
		private UltraGridLayout layout;
		private bool colHeadersVisible = true;
		private RowLayoutsCollection rowLayouts = new RowLayoutsCollection();

		/// <summary>
		/// In this stub, parentIndex is ignored and no band gets a parent band. Infragistics uses
		/// it to link the band to its parent band in a hierarchy.
		/// </summary>
		public UltraGridBand(string key, int parentIndex)
		{
			this.key = key;
			columns = new ColumnsCollection(this);
			bandOverride = new UltraGridOverride(null);
		}

		public string Key
		{
			get { return key; }
		}

		public ColumnsCollection Columns
		{
			get { return columns; }
		}

		public UltraGridOverride Override
		{
			get { return bandOverride; }
		}

		public bool ColHeadersVisible
		{
			get { return colHeadersVisible; }
			set { colHeadersVisible = value; Changed(); }
		}

		public RowLayoutsCollection RowLayouts
		{
			get { return rowLayouts; }
		}

		// Looks only.
		public LabelPosition RowLayoutLabelPosition { get; set; }
		public bool UseRowLayout { get; set; }

		internal UltraGridLayout Layout
		{
			get { return layout; }
			set
			{
				layout = value;
				bandOverride.Layout = value;
			}
		}

		internal void Changed()
		{
			if (layout != null)
				layout.Changed();
		}
	}

	public class ColumnsCollection : Collection<UltraGridColumn>
	{
		private UltraGridBand band;

		internal ColumnsCollection(UltraGridBand band)
		{
			this.band = band;
		}

		public UltraGridColumn this[string key]
		{
			get
			{
				UltraGridColumn column = Find(key);
				if (column == null)
					throw new ArgumentException("No column with key '" + key + "'.", "key");
				return column;
			}
		}

		public bool Exists(string key)
		{
			return Find(key) != null;
		}

		public void AddRange(object[] columns)
		{
			foreach (UltraGridColumn column in columns)
				Add(column);
		}

		internal UltraGridColumn Find(string key)
		{
			foreach (UltraGridColumn column in this)
				if (string.Equals(column.Key, key, StringComparison.OrdinalIgnoreCase))
					return column;
			return null;
		}

		/// <summary>Replaces the columns with the given ones (on binding).</summary>
		internal void Reset(List<UltraGridColumn> columns)
		{
			Items.Clear();
			foreach (UltraGridColumn column in columns)
				Add(column);
		}

		protected override void InsertItem(int index, UltraGridColumn item)
		{
			item.Band = band;
			base.InsertItem(index, item);
		}
	}

	public class UltraGridColumn
	{
		private string key;
		private int width;
		private bool hidden;
		private ColumnHeader header;

		internal UltraGridBand Band;
		internal PropertyDescriptor Descriptor;	// the data source's member shown in this column

		public UltraGridColumn(string key)
		{
			this.key = key;
			header = new ColumnHeader(this);
			CellAppearance = new Appearance();
			RowLayoutColumnInfo = new RowLayoutColumnInfo();
		}

		public string Key
		{
			get { return key; }
		}

		public ColumnHeader Header
		{
			get { return header; }
		}

		public int Index
		{
			get { return Band == null ? -1 : Band.Columns.IndexOf(this); }
		}

		/// <summary>Width in pixels; 0 until set means the grid's default.</summary>
		public int Width
		{
			get { return width; }
			set { width = value; Changed(); }
		}

		public bool Hidden
		{
			get { return hidden; }
			set { hidden = value; Changed(); }
		}

		public Appearance CellAppearance { get; set; }
		public RowLayoutColumnInfo RowLayoutColumnInfo { get; private set; }

		// The grid shows data read-only; these are kept only.
		public Activation CellActivation { get; set; }
		public bool AutoEdit { get; set; }
		public ShowInkButton ShowInkButton { get; set; }

		internal void Changed()
		{
			if (Band != null)
				Band.Changed();
		}
	}

	public class ColumnHeader
	{
		private UltraGridColumn column;
		private string caption;
		private int visiblePosition = -1;

		internal ColumnHeader(UltraGridColumn column)
		{
			this.column = column;
			Appearance = new Appearance();
		}

		public UltraGridColumn Column
		{
			get { return column; }
		}

		/// <summary>The header text; the column key until set.</summary>
		public string Caption
		{
			get { return caption ?? column.Key; }
			set { caption = value; column.Changed(); }
		}

		/// <summary>Position among the shown columns; -1 keeps the data source's order.</summary>
		public int VisiblePosition
		{
			get { return visiblePosition; }
			set { visiblePosition = value; column.Changed(); }
		}

		public Appearance Appearance { get; set; }
		public bool Fixed { get; set; }
	}

	/// <summary>Designer-stored row layout (looks only).</summary>
	public class RowLayout
	{
		private RowLayoutColumnInfosCollection columnInfos = new RowLayoutColumnInfosCollection();

		public RowLayout(string key)
		{
			Key = key;
		}

		public string Key { get; private set; }
		public LabelPosition RowLayoutLabelPosition { get; set; }

		public RowLayoutColumnInfosCollection ColumnInfos
		{
			get { return columnInfos; }
		}
	}

	public class RowLayoutColumnInfo
	{
		public RowLayoutColumnInfo()
		{
		}

		public RowLayoutColumnInfo(string columnKey, int groupIndex, DefaultableBoolean visible)
		{
			ColumnKey = columnKey;
		}

		public string ColumnKey { get; private set; }
		public int OriginX { get; set; }
		public int OriginY { get; set; }
		public Size PreferredCellSize { get; set; }
		public RowLayoutSizing AllowCellSizing { get; set; }
	}

	public class RowLayoutsCollection : Collection<RowLayout>
	{
		public void AddRange(RowLayout[] layouts)
		{
			foreach (RowLayout layout in layouts)
				Add(layout);
		}
	}

	public class RowLayoutColumnInfosCollection : Collection<RowLayoutColumnInfo>
	{
		public void AddRange(RowLayoutColumnInfo[] infos)
		{
			foreach (RowLayoutColumnInfo info in infos)
				Add(info);
		}
	}
}
