// FlexComboBox: the program's drop-down list, a ComboBox whose items are FlexListItem (text, value, image, object).
// It draws its items itself: the item's image (ImageWidth wide) and text, the selected item in DefaultSelColor /
// ForeSelColor (whole row, or only behind the text with FlexListBoxSelMode.TextOnly), the others on DefaultBGColor.
// The frame and arrow are the system's; BorderColor, IndicatorColor, BackGroundColorDropDown(Two) and CaptionImage
// are kept for the screens that set them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>An item of a FlexComboBox: shown text, value (what the screens store), image and any object.</summary>
	public class FlexListItem
	{
		private string m_strText;
		private string m_strValue;
		private Image m_imgItem;
		private object m_objItem;

		public FlexListItem(string text, string value, Image image) : this(text, value, image, null)
		{
		}

		public FlexListItem(string text, string value, Image image, object itemObject)
		{
			m_strText = text == null ? "" : text;
			m_strValue = value == null ? "" : value;
			m_imgItem = image;
			m_objItem = itemObject;
		}

		public string ItemText
		{
			get { return m_strText; }
			set { m_strText = value == null ? "" : value; }
		}

		public string ItemValue
		{
			get { return m_strValue; }
			set { m_strValue = value == null ? "" : value; }
		}

		public Image ItemImage
		{
			get { return m_imgItem; }
			set { m_imgItem = value; }
		}

		/// <summary>Any object the screen keeps with the item (certificates...).</summary>
		public object ItemObject
		{
			get { return m_objItem; }
			set { m_objItem = value; }
		}

		public override string ToString()
		{
			return m_strText;
		}
	}

	public class FlexComboBox : ComboBox
	{
		private Color m_clrDropDown = SystemColors.Control;
		private Color m_clrDropDownTwo = Color.Empty;
		private Color m_clrBorder = Color.Black;
		private Color m_clrDefaultBG = Color.White;
		private Color m_clrDefaultSel = SystemColors.Highlight;
		private Color m_clrForeSel = SystemColors.HighlightText;
		private Color m_clrIndicator = Color.Black;
		private Image m_imgCaption = null;
		private int m_intHorizontalMargin = 0;
		private int m_intVerticalMargin = 0;
		private int m_intImageWidth = 0;
		private FlexListBoxSelMode m_enSelMode = FlexListBoxSelMode.FullRow;

		public FlexComboBox()
		{
			this.DrawMode = DrawMode.OwnerDrawVariable;
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		#region Properties
		public Color BackGroundColorDropDown
		{
			get { return m_clrDropDown; }
			set { m_clrDropDown = value; Invalidate(); }
		}

		public Color BackGroundColorDropDownTwo
		{
			get { return m_clrDropDownTwo; }
			set { m_clrDropDownTwo = value; Invalidate(); }
		}

		public Color BorderColor
		{
			get { return m_clrBorder; }
			set { m_clrBorder = value; Invalidate(); }
		}

		public Image CaptionImage
		{
			get { return m_imgCaption; }
			set { m_imgCaption = value; Invalidate(); }
		}

		/// <summary>Background of the items that are not selected.</summary>
		public Color DefaultBGColor
		{
			get { return m_clrDefaultBG; }
			set { m_clrDefaultBG = value; Invalidate(); }
		}

		/// <summary>Background of the selected item.</summary>
		public Color DefaultSelColor
		{
			get { return m_clrDefaultSel; }
			set { m_clrDefaultSel = value; Invalidate(); }
		}

		/// <summary>Text colour of the selected item.</summary>
		public Color ForeSelColor
		{
			get { return m_clrForeSel; }
			set { m_clrForeSel = value; Invalidate(); }
		}

		public Color IndicatorColor
		{
			get { return m_clrIndicator; }
			set { m_clrIndicator = value; Invalidate(); }
		}

		public int HorizontalItemMargin
		{
			get { return m_intHorizontalMargin; }
			set { m_intHorizontalMargin = value; Invalidate(); }
		}

		public int VerticalItemMargin
		{
			get { return m_intVerticalMargin; }
			set { m_intVerticalMargin = value; Invalidate(); }
		}

		/// <summary>Width of the column for the items' images (0: no images).</summary>
		public int ImageWidth
		{
			get { return m_intImageWidth; }
			set { m_intImageWidth = value; Invalidate(); }
		}

		public FlexListBoxSelMode ItemSelectionMode
		{
			get { return m_enSelMode; }
			set { m_enSelMode = value; Invalidate(); }
		}

		#endregion

		#region Drawing
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			int h = this.Font.Height + 2 + 2 * m_intVerticalMargin;
			if (m_intImageWidth > 0)
				h = Math.Max(h, Math.Min(m_intImageWidth, 32));
			e.ItemHeight = h;
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle rc = e.Bounds;
			bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
			bool inEdit = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit;

			using (SolidBrush br = new SolidBrush(this.Enabled ? m_clrDefaultBG : SystemColors.Control))
				g.FillRectangle(br, rc);
			if (e.Index < 0 || e.Index >= this.Items.Count)
				return;

			object item = this.Items[e.Index];
			FlexListItem flexItem = item as FlexListItem;
			string text = flexItem != null ? flexItem.ItemText : (item == null ? "" : item.ToString());
			int left = rc.Left + 2 + m_intHorizontalMargin;

			if (m_intImageWidth > 0)
			{
				if (flexItem != null && flexItem.ItemImage != null)
				{
					int h = Math.Min(rc.Height - 2, m_intImageWidth);
					g.DrawImage(flexItem.ItemImage, new Rectangle(left, rc.Top + (rc.Height - h) / 2, m_intImageWidth, h));
				}
				left += m_intImageWidth + 2;
			}

			Rectangle rcText = new Rectangle(left, rc.Top, Math.Max(0, rc.Right - left), rc.Height);
			Color fore = this.Enabled ? this.ForeColor : SystemColors.GrayText;
			if (selected && !inEdit && this.Enabled)
			{
				Rectangle rcSel = rc;
				if (m_enSelMode == FlexListBoxSelMode.TextOnly)
				{
					Size sz = TextRenderer.MeasureText(g, text, this.Font);
					rcSel = new Rectangle(left - 1, rc.Top, Math.Min(sz.Width + 2, rc.Right - left + 1), rc.Height);
				}
				using (SolidBrush br = new SolidBrush(m_clrDefaultSel))
					g.FillRectangle(br, rcSel);
				fore = m_clrForeSel;
			}
			TextRenderer.DrawText(g, text, this.Font, rcText, fore,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
		}
		#endregion
	}
}
