// MDIClientForm: a screen shown inside the main window (FrmMDI) as a borderless MDI child. It asks the frame for
// the area it is to fill through GetDimensions (when shown and whenever the frame is resized) and draws a caption
// strip (CaptionImage, CaptionText) and a client region (ClientRegionColor, inset by ClientOffset) on its BackColor.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Fits a borderless child window to bounds that its frame supplies through the GetDimensions
	/// event, and keeps it fitted as the frame changes size. hookParent attaches to the Resize
	/// event of the current MdiParent and detaches from the previous parent. OnClosed drops that
	/// subscription. FitToFrame runs on load, when the form becomes visible, on show and on every
	/// parent resize. All painting is user-drawn and double-buffered. Each property setter
	/// invalidates the form, so the next OnPaint uses the new value. CaptionStripHeight decides
	/// whether a caption strip is drawn and how tall it is, and the top of the client region
	/// follows from it.
	/// </summary>
	public class MDIClientForm : Form
	{
		/// <summary>
		/// With None, CaptionStripHeight returns 0, so no caption strip is drawn and the client
		/// region starts right at the offset.
		/// </summary>
		private MDIClientCaptionProperty m_enCaptionProperty = MDIClientCaptionProperty.None;
		private MDIClientFormShape m_enShape = MDIClientFormShape.Normal;
		private Color m_clrClientRegion = Color.White;
		private Color m_clrCaptionBackground = Color.FromArgb(214, 224, 238);
		private Color m_clrCaptionText = Color.Black;
		/// <summary>
		/// Null means ClientCaptionFont falls back to a bold copy of the form's font.
		/// </summary>
		private Font m_fntCaption = null;
		private Image m_imgCaption = null;
		private string m_strCaptionText = "";
		/// <summary>
		/// Pixel inset on every side. Half of it also separates the caption strip from the client
		/// region in OnPaint.
		/// </summary>
		private int m_intClientOffset = 8;
		/// <summary>
		/// The parent whose Resize handler is attached at the moment. It is kept so the handler can
		/// be removed from that same form later.
		/// </summary>
		private Form m_frmParent = null;

		/// <summary>Raised to ask the MDI frame for the bounds this client is to take.</summary>
		public event MDIClientGetDimensionsHandler GetDimensions;

		/// <summary>The skin and the logger of the program, as the client screens use them.</summary>
		protected SkinResources ActiveSkin
		{
			get { return GUIFuncLib.ActiveSkin; }
		}

		protected BugsHandler ActiveBugsHandler
		{
			get { return GUIFuncLib.ActiveBugsHandler; }
		}

		public MDIClientForm()
		{
			// UserPaint with AllPaintingInWmPaint and DoubleBuffer lets OnPaint draw everything
			// without flicker. ResizeRedraw repaints the whole form on a resize, because every
			// rectangle depends on Width and Height.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			// Manual placement, so Windows does not reposition the form over the bounds that
			// FitToFrame sets.
			this.StartPosition = FormStartPosition.Manual;
		}

		#region Properties
		public MDIClientCaptionProperty MdiCaptionProperty
		{
			get { return m_enCaptionProperty; }
			set { m_enCaptionProperty = value; Invalidate(); }
		}

		public MDIClientFormShape MdiClientFormShape
		{
			get { return m_enShape; }
			set { m_enShape = value; Invalidate(); }
		}

		public Color ClientRegionColor
		{
			get { return m_clrClientRegion; }
			set { m_clrClientRegion = value; Invalidate(); }
		}

		public Color CaptionBackgroundColor
		{
			get { return m_clrCaptionBackground; }
			set { m_clrCaptionBackground = value; Invalidate(); }
		}

		public Color CaptionTextColor
		{
			get { return m_clrCaptionText; }
			set { m_clrCaptionText = value; Invalidate(); }
		}

		public Font ClientCaptionFont
		{
			get { return m_fntCaption != null ? m_fntCaption : new Font(this.Font, FontStyle.Bold); }
			set { m_fntCaption = value; Invalidate(); }
		}

		public Image CaptionImage
		{
			get { return m_imgCaption; }
			set { m_imgCaption = value; Invalidate(); }
		}

		public string CaptionText
		{
			get { return m_strCaptionText; }
			// Null is stored as "", so OnPaint can pass the text on without checking it.
			set { m_strCaptionText = value == null ? "" : value; Invalidate(); }
		}

		/// <summary>Distance of the client region from the form's edges.</summary>
		public int ClientOffset
		{
			get { return m_intClientOffset; }
			set { m_intClientOffset = value; Invalidate(); }
		}

		/// <summary>Height of the caption strip (0 when there is none).</summary>
		protected int CaptionStripHeight
		{
			get
			{
				if (m_enCaptionProperty == MDIClientCaptionProperty.None)
					return 0;
				// The strip is as tall as the image plus 4 or the font height plus 10, whichever
				// is larger. With a 16 px image and a 13 px font, that is max(20, 23) = 23.
				int h = m_imgCaption != null ? m_imgCaption.Height + 4 : 0;
				return Math.Max(h, ClientCaptionFont.Height + 10);
			}
		}
		#endregion

		#region Placement
		/// <summary>Asks the frame for the bounds and takes them.</summary>
		public void FitToFrame()
		{
			// Without a handler the form keeps whatever bounds it has.
			if (GetDimensions == null)
				return;
			Rectangle rc = GetDimensions(this);
			// An empty rectangle from the frame is ignored, and a minimized or maximized child is
			// never moved.
			if (rc.Width > 0 && rc.Height > 0 && this.WindowState == FormWindowState.Normal)
				this.Bounds = rc;
		}

		protected override void OnLoad(EventArgs e)
		{
			// Fitting before base.OnLoad means Load handlers already see the bounds the frame
			// supplied.
			FitToFrame();
			base.OnLoad(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// A hidden form is not fitted. It is fitted again once it becomes visible.
			if (this.Visible)
				FitToFrame();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// MdiParent can be set before or after the handle exists, so hooking here and again in
			// OnShown covers both orders.
			hookParent();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			hookParent();
			FitToFrame();
		}

		private void hookParent()
		{
			Form parent = this.MdiParent;
			// If the parent is unchanged, the method returns early, so the same handler is never
			// attached twice.
			if (parent == m_frmParent)
				return;
			if (m_frmParent != null)
				m_frmParent.Resize -= new EventHandler(onParentResize);
			m_frmParent = parent;
			if (m_frmParent != null)
				m_frmParent.Resize += new EventHandler(onParentResize);
		}

		private void onParentResize(object sender, EventArgs e)
		{
			// A resize of the frame can arrive after this form is disposed or while it is hidden.
			// Those cases are skipped, and OnVisibleChanged fits the form later.
			if (!this.IsDisposed && this.Visible)
				FitToFrame();
		}

		protected override void OnClosed(EventArgs e)
		{
			// Detaching here stops the frame from calling back into a closed form.
			if (m_frmParent != null)
				m_frmParent.Resize -= new EventHandler(onParentResize);
			m_frmParent = null;
			base.OnClosed(e);
		}
		#endregion

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			int caption = CaptionStripHeight;
			int off = m_intClientOffset;

			if (caption > 0)
			{
				// With Width 300 and an offset of 8, the strip starts at x 8 and is 284 px wide.
				Rectangle rcCaption = new Rectangle(off, off, Width - 2 * off, caption);
				using (SolidBrush br = new SolidBrush(m_clrCaptionBackground))
				using (GraphicsPath path = ZMDraw.RoundRect(rcCaption, m_enShape == MDIClientFormShape.CUSTOM_FORM ? 8 : 0))
					g.FillPath(br, path);
				// Text starts 6 px into the strip and moves right past the image when there is
				// one.
				int textLeft = rcCaption.Left + 6;
				if (m_imgCaption != null)
				{
					// The image is scaled down to the strip height minus 4, and its width keeps
					// the aspect ratio. A 32x24 image in a 23 px strip is drawn 25x19.
					int h = Math.Min(m_imgCaption.Height, caption - 4);
					int w = m_imgCaption.Height > 0 ? m_imgCaption.Width * h / m_imgCaption.Height : h;
					g.DrawImage(m_imgCaption, new Rectangle(textLeft, rcCaption.Top + (caption - h) / 2, w, h));
					textLeft += w + 6;
				}
				// Max(0, …) keeps the width from going negative when the image and the padding
				// fill the strip.
				Rectangle rcText = new Rectangle(textLeft, rcCaption.Top, Math.Max(0, rcCaption.Right - textLeft - 4), caption);
				ZMDraw.Text(g, m_strCaptionText, ClientCaptionFont, m_clrCaptionText, rcText, StringAlignment.Near, StringAlignment.Center);
			}

			// The Normal shape draws no client region; only BackColor shows.
			if (m_enShape != MDIClientFormShape.Normal)
			{
				// With an offset of 8 and a 23 px caption, the region top is 8 + 23 + 4 = 35. On a
				// 200 px form its height is 200 - 35 - 8 - 1 = 156.
				int top = off + (caption > 0 ? caption + off / 2 : 0);
				// The -1 keeps the outline pen inside the form's pixels.
				Rectangle rc = new Rectangle(off, top, Width - 2 * off - 1, Height - top - off - 1);
				// A large offset can make the rectangle empty; nothing is drawn in that case.
				if (rc.Width > 0 && rc.Height > 0)
				{
					using (SolidBrush br = new SolidBrush(m_clrClientRegion))
					using (Pen pen = new Pen(ZMDraw.Darker(m_clrClientRegion)))
					using (GraphicsPath path = ZMDraw.RoundRect(rc, m_enShape == MDIClientFormShape.CUSTOM_FORM ? 10 : 0))
					{
						g.FillPath(br, path);
						g.DrawPath(pen, path);
					}
				}
			}
		}
		#endregion
	}
}
