// FlexPanel: a container panel drawing DrawImage stretched over its BackColor, with a border in BorderColor that is
// rectangular (Rectangle), rounded (CUSTOM_SHAPE) or absent (None).
// flexInfoArcPanel: a round-cornered panel with an optional header strip (HeaderCaptionImage, HeaderCaptionText on
// HeaderBackColor[..HeaderBackColor2]), used for the framed areas of the screens and the status bar.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyreZo
{
	public class FlexPanel : Panel
	{
		private Color m_clrBorder = SystemColors.Control;
		private Image m_imgDraw = null;
		private FlexPanelShape m_enShape = FlexPanelShape.Rectangle;

		public FlexPanel()
		{
			// UserPaint with AllPaintingInWmPaint leaves all drawing to OnPaint, and DoubleBuffer
			// keeps it from flickering. ResizeRedraw repaints the whole panel on every resize,
			// which the stretched image and the border need because both follow the client size.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
		}

		public Color BorderColor
		{
			get { return m_clrBorder; }
			set { m_clrBorder = value; Invalidate(); }
		}

		/// <summary>Image stretched over the whole panel.</summary>
		public Image DrawImage
		{
			get { return m_imgDraw; }
			set { m_imgDraw = value; Invalidate(); }
		}

		public FlexPanelShape PanelShape
		{
			get { return m_enShape; }
			set { m_enShape = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The base paints the BackColor first, then the image is stretched over it. The border
			// comes last, so it lies on top of the image.
			base.OnPaint(e);
			Graphics g = e.Graphics;
			if (m_imgDraw != null)
				g.DrawImage(m_imgDraw, this.ClientRectangle);
			// With None only the image is drawn.
			if (m_enShape == FlexPanelShape.None)
				return;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			// Rectangle passes radius 0 and CUSTOM_SHAPE passes radius 10 to the same path
			// builder. The path runs to Width - 1 and Height - 1 so that the one-pixel pen stays
			// on the last visible column and row.
			using (Pen pen = new Pen(m_clrBorder))
			using (GraphicsPath path = ZMDraw.RoundRect(new Rectangle(0, 0, Width - 1, Height - 1), m_enShape == FlexPanelShape.CUSTOM_SHAPE ? 10 : 0))
				g.DrawPath(pen, path);
		}
	}

	public class flexInfoArcPanel : Panel
	{
		private Color m_clrBorder = Color.FromArgb(96, 112, 140);
		private float m_fltBorderWidth = 1f;
		private int m_intCurvature = 10;
		/// <summary>
		/// This hides Panel.BorderStyle. OnPaint only compares it with None.
		/// </summary>
		private BorderStyle m_enBorderStyle = BorderStyle.FixedSingle;
		private bool m_blnShowHeader = true;
		private Color m_clrHeaderBack = Color.FromArgb(214, 224, 238);
		/// <summary>
		/// While this is Color.Empty the header is a solid fill in HeaderBackColor.
		/// </summary>
		private Color m_clrHeaderBack2 = Color.Empty;
		private Color m_clrHeaderBorder = Color.FromArgb(214, 224, 238);
		private Image m_imgHeaderCaption = null;
		private string m_strHeaderCaption = null;

		public flexInfoArcPanel()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
		}

		#region Properties
		public Color BorderColor
		{
			get { return m_clrBorder; }
			set { m_clrBorder = value; Invalidate(); }
		}

		public float BorderWidth
		{
			get { return m_fltBorderWidth; }
			set { m_fltBorderWidth = value; Invalidate(); }
		}

		/// <summary>Radius of the rounded corners.</summary>
		public int Curvature
		{
			get { return m_intCurvature; }
			set { m_intCurvature = value; Invalidate(); }
		}

		/// <summary>None: no outline; otherwise the rounded outline in BorderColor (the panel never draws a square border).</summary>
		public new BorderStyle BorderStyle
		{
			get { return m_enBorderStyle; }
			set { m_enBorderStyle = value; Invalidate(); }
		}

		public bool ShowHeader
		{
			get { return m_blnShowHeader; }
			set { m_blnShowHeader = value; Invalidate(); }
		}

		public Color HeaderBackColor
		{
			get { return m_clrHeaderBack; }
			set { m_clrHeaderBack = value; Invalidate(); }
		}

		/// <summary>Second colour of a vertical gradient in the header (none when empty).</summary>
		public Color HeaderBackColor2
		{
			get { return m_clrHeaderBack2; }
			set { m_clrHeaderBack2 = value; Invalidate(); }
		}

		public Color HeaderBorderColor
		{
			get { return m_clrHeaderBorder; }
			set { m_clrHeaderBorder = value; Invalidate(); }
		}

		public Image HeaderCaptionImage
		{
			get { return m_imgHeaderCaption; }
			set { m_imgHeaderCaption = value; Invalidate(); }
		}

		public string HeaderCaptionText
		{
			get { return m_strHeaderCaption; }
			set { m_strHeaderCaption = value; Invalidate(); }
		}

		/// <summary>
		/// The height is 0 while the header is hidden. Otherwise it is the larger of image height +
		/// 4 and Font.Height + 8. For example, a 13-pixel font with no image gives 21, and a
		/// 24-pixel image gives 28.
		/// </summary>
		[Browsable(false)]
		public int HeaderHeight
		{
			get
			{
				if (!m_blnShowHeader)
					return 0;
				int h = m_imgHeaderCaption != null ? m_imgHeaderCaption.Height + 4 : 0;
				return Math.Max(h, this.Font.Height + 8);
			}
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rc = new Rectangle(0, 0, Width - 1, Height - 1);
			int header = HeaderHeight;
			// The header is skipped when it is hidden or the panel has no height.
			if (header > 0 && rc.Height > 0)
			{
				// The strip is clamped so a panel shorter than the header is filled only down to
				// its own height.
				Rectangle rcHeader = new Rectangle(0, 0, rc.Width, Math.Min(header, rc.Height));
				// Clipping to the same rounded outline the border uses keeps the strip's square
				// corners out of the rounded corners. The old clip is saved here and restored
				// after the caption, so the border drawn below is not clipped.
				GraphicsPath clip = ZMDraw.RoundRect(rc, m_intCurvature);
				Region old = g.Clip;
				g.SetClip(clip, CombineMode.Intersect);
				Brush br;
				if (m_clrHeaderBack2.IsEmpty)
					br = new SolidBrush(m_clrHeaderBack);
				else
					br = new LinearGradientBrush(new Rectangle(0, 0, Math.Max(1, rcHeader.Width), Math.Max(1, rcHeader.Height + 1)), m_clrHeaderBack, m_clrHeaderBack2, LinearGradientMode.Vertical);
				g.FillRectangle(br, rcHeader);
				br.Dispose();
				// A line in HeaderBorderColor separates the header from the body.
				using (Pen pen = new Pen(m_clrHeaderBorder))
					g.DrawLine(pen, 0, rcHeader.Bottom, rc.Width, rcHeader.Bottom);
				// The caption starts 8 px in when there is no image. With an image at x = 6, the
				// text starts 6 px after it; a 16-pixel image gives text at x = 28.
				int textLeft = 8;
				if (m_imgHeaderCaption != null)
				{
					// The image is centred vertically in the header. A 24-pixel image in a
					// 28-pixel header lands at y = 2.
					g.DrawImage(m_imgHeaderCaption, 6, (header - m_imgHeaderCaption.Height) / 2, m_imgHeaderCaption.Width, m_imgHeaderCaption.Height);
					textLeft = 12 + m_imgHeaderCaption.Width;
				}
				if (m_strHeaderCaption != null && m_strHeaderCaption.Length > 0)
					using (Font fnt = new Font(this.Font, FontStyle.Bold))
						ZMDraw.Text(g, m_strHeaderCaption, fnt, this.ForeColor, new Rectangle(textLeft, 0, Math.Max(0, rc.Width - textLeft - 4), header), StringAlignment.Near, StringAlignment.Center);
				g.Clip = old;
				clip.Dispose();
			}
			// The outline is drawn after the clip is restored, so it lies over the header edge. A
			// width of 0 or less skips it.
			if (m_enBorderStyle != BorderStyle.None && m_fltBorderWidth > 0)
			{
				using (Pen pen = new Pen(m_clrBorder, m_fltBorderWidth))
				using (GraphicsPath path = ZMDraw.RoundRect(rc, m_intCurvature))
					g.DrawPath(pen, path);
			}
		}
	}
}
