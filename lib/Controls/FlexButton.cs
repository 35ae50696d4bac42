// FlexButton: a small image button (CaptionImage) with an optional caption on one side of the image
// (Direction), a Margin round the image and a border in ActiveBorderColor while the mouse is over it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// The button paints itself with double buffering. The mouse and enabled handlers only update
	/// two flags and invalidate, and OnPaint works out the image and caption areas from the current
	/// size, Margin and Direction on each paint. The image is a square whose side is the smaller
	/// client dimension less twice Margin, and it is drawn one pixel down and right while the left
	/// button is held. When the button is disabled, the image is greyed and the caption drawn in
	/// GrayText.
	/// </summary>
	public class FlexButton : Control
	{
		private string m_strCaption = "";
		private Image m_imgCaption = null;
		private CaptionDirection m_enDirection = CaptionDirection.Left;
		private Color m_clrActiveBorder = Color.Black;
		private int m_intMargin = 4;
		private bool m_blnMouseOver = false;
		private bool m_blnPressed = false;

		public FlexButton()
		{
			// SupportsTransparentBackColor must be set before BackColor is set to Transparent on
			// the next line, since WinForms rejects a transparent BackColor on controls without
			// that style.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
			this.Size = new Size(32, 32);
			this.Cursor = Cursors.Hand;
		}

		public string Caption
		{
			get { return m_strCaption; }
			// Null becomes an empty string, so OnPaint can test Length without a null check.
			set { m_strCaption = value == null ? "" : value; Invalidate(); }
		}

		public Image CaptionImage
		{
			get { return m_imgCaption; }
			set { m_imgCaption = value; Invalidate(); }
		}

		/// <summary>Side of the image on which the caption is drawn.</summary>
		public CaptionDirection Direction
		{
			get { return m_enDirection; }
			set { m_enDirection = value; Invalidate(); }
		}

		/// <summary>Border drawn while the mouse is over the button.</summary>
		public Color ActiveBorderColor
		{
			get { return m_clrActiveBorder; }
			set { m_clrActiveBorder = value; Invalidate(); }
		}

		/// <summary>Space in pixels between the edges and the image.</summary>
		public new int Margin
		{
			get { return m_intMargin; }
			set { m_intMargin = value; Invalidate(); }
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			m_blnMouseOver = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Leaving also clears the pressed state, so dragging off the button does not leave the
			// image offset.
			m_blnMouseOver = m_blnPressed = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the left mouse button gives the pressed look.
			m_blnPressed = e.Button == MouseButtons.Left;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			m_blnPressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			// Clearing both flags removes the hover border and the press offset from a disabled
			// button.
			m_blnMouseOver = m_blnPressed = false;
			Invalidate();
			base.OnEnabledChanged(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle rc = this.ClientRectangle;
			// A 32x32 button with Margin 4 gets a 24-px image. Math.Max keeps the side at least 1
			// when the margins exceed the size.
			int side = Math.Max(1, Math.Min(rc.Height, rc.Width) - 2 * m_intMargin);
			Rectangle rcImage;
			Rectangle rcText;
			if (m_strCaption.Length == 0)
			{
				rcImage = new Rectangle((rc.Width - side) / 2, (rc.Height - side) / 2, side, side);
				rcText = Rectangle.Empty;
			}
			else if (m_enDirection == CaptionDirection.Left)
			{
				// With the caption on the left, the image sits flush right. For 100x32 and Margin
				// 4, the image spans x 72..96 and the text spans x 4 with width 64.
				rcImage = new Rectangle(rc.Width - m_intMargin - side, m_intMargin, side, side);
				rcText = new Rectangle(m_intMargin, 0, Math.Max(0, rcImage.Left - 2 * m_intMargin), rc.Height);
			}
			else
			{
				// With the caption on the right, the image sits at the left. For 100x32, the image
				// spans 4..28 and the text starts at 32 with width 100 - 28 - 8 = 64.
				rcImage = new Rectangle(m_intMargin, m_intMargin, side, side);
				rcText = new Rectangle(rcImage.Right + m_intMargin, 0, Math.Max(0, rc.Width - rcImage.Right - 2 * m_intMargin), rc.Height);
			}
			if (m_blnPressed)
				rcImage.Offset(1, 1);

			if (m_imgCaption != null)
			{
				// The disabled image is first scaled into a temporary bitmap of rcImage's size,
				// because DrawImageDisabled draws at the image's own size.
				if (this.Enabled)
					g.DrawImage(m_imgCaption, rcImage);
				else
					using (Bitmap bmp = new Bitmap(m_imgCaption, rcImage.Width, rcImage.Height))
						ControlPaint.DrawImageDisabled(g, bmp, rcImage.X, rcImage.Y, Color.Transparent);
			}
			// The caption is aligned toward the image: at the far edge when it sits left of the
			// image, at the near edge otherwise, and centred vertically.
			if (!rcText.IsEmpty)
				ZMDraw.Text(g, m_strCaption, this.Font, this.Enabled ? this.ForeColor : SystemColors.GrayText, rcText,
					m_enDirection == CaptionDirection.Left ? StringAlignment.Far : StringAlignment.Near, StringAlignment.Center);
			// The border is drawn to Width - 1 and Height - 1, so its right and bottom lines stay
			// inside the client area.
			if (m_blnMouseOver && this.Enabled)
				using (Pen pen = new Pen(m_clrActiveBorder))
					g.DrawRectangle(pen, 0, 0, rc.Width - 1, rc.Height - 1);
		}
	}
}
