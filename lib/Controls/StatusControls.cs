// Status bar controls of the main window:
// Indicator: an image (CaptionImage) with a small text (Caption, e.g. the count of new SMS) and an optional
// DotImage in its corner; a caption wider than the indicator scrolls until endScroll().
// ctrlStatus: the connection status: an image (ImagePath) and a label (LabelCaption), with a tool tip.
// ZMTicker: the one-line message strip whose Caption scrolls as ScrollDirection says.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Three painted status bar controls. Indicator and ZMTicker scroll text with a Windows Forms
	/// Timer that shifts an offset and invalidates on each tick, so OnPaint draws the text moved.
	/// Indicator creates its timer only while its caption measures wider than the control and
	/// discards it when that no longer holds; the timer's existence also tells OnPaint to draw
	/// shifted rather than centred text. ZMTicker owns one timer for its whole life and restarts it
	/// whenever the caption or the direction changes. ctrlStatus combines a PictureBox docked on
	/// the left with a Label filling the rest and gives one tool tip text to itself and both
	/// children. Each control stops and disposes its own timer, or its tool tip, in Dispose.
	/// </summary>
	public class Indicator : Control
	{
		private string m_strCaption = "";
		private Image m_imgCaption = null;
		private Image m_imgDot = null;
		private Timer m_tmrScroll = null;
		/// <summary>
		/// Pixels the caption is shifted left. It becomes negative after a wrap, so the text
		/// re-enters from the right.
		/// </summary>
		private int m_intScrollOffset = 0;

		public Indicator()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
			this.Size = new Size(24, 24);
		}

		public string Caption
		{
			get { return m_strCaption; }
			// A new caption starts unshifted, and the control checks again whether scrolling is
			// needed.
			set { m_strCaption = value == null ? "" : value; m_intScrollOffset = 0; updateScroll(); Invalidate(); }
		}

		public Image CaptionImage
		{
			get { return m_imgCaption; }
			set { m_imgCaption = value; Invalidate(); }
		}

		/// <summary>Small image drawn in the lower right corner.</summary>
		public Image DotImage
		{
			get { return m_imgDot; }
			set { m_imgDot = value; Invalidate(); }
		}

		/// <summary>Stops the scrolling of the caption (on shutdown).</summary>
		public void endScroll()
		{
			if (m_tmrScroll != null)
			{
				m_tmrScroll.Stop();
				m_tmrScroll.Dispose();
				m_tmrScroll = null;
			}
			m_intScrollOffset = 0;
			Invalidate();
		}

		private void updateScroll()
		{
			bool needed = false;
			// An empty caption or a width of 0 never scrolls.
			if (m_strCaption.Length > 0 && this.Width > 0)
				needed = TextRenderer.MeasureText(m_strCaption, this.Font).Width > this.Width;
			if (needed && m_tmrScroll == null)
			{
				m_tmrScroll = new Timer();
				// 2 px every 150 ms is about 13 px per second.
				m_tmrScroll.Interval = 150;
				m_tmrScroll.Tick += new EventHandler(onScroll);
				m_tmrScroll.Start();
			}
			else if (!needed && m_tmrScroll != null)
				endScroll();
		}

		private void onScroll(object sender, EventArgs e)
		{
			int width = TextRenderer.MeasureText(m_strCaption, this.Font).Width;
			m_intScrollOffset += 2;
			// With a 24 px control and 60 px of text, the offset runs 0, 2, … 62. It then jumps to
			// -24, so the text starts just past the right edge and slides back in.
			if (m_intScrollOffset > width)
				m_intScrollOffset = -this.Width;
			Invalidate();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// A change of width can start or stop the scrolling.
			updateScroll();
		}

		protected override void Dispose(bool disposing)
		{
			// The timer is stopped so no tick reaches a disposed control.
			if (disposing)
				endScroll();
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle rc = this.ClientRectangle;
			int imageBottom = 0;
			if (m_imgCaption != null)
			{
				int w = Math.Min(m_imgCaption.Width, rc.Width);
				int h = Math.Min(m_imgCaption.Height, rc.Height);
				// The image is centred at the top and clipped to the control's size.
				g.DrawImage(m_imgCaption, new Rectangle((rc.Width - w) / 2, 0, w, h));
				imageBottom = h;
			}
			if (m_imgDot != null)
				g.DrawImage(m_imgDot, rc.Width - m_imgDot.Width, rc.Height - m_imgDot.Height, m_imgDot.Width, m_imgDot.Height);
			if (m_strCaption.Length > 0)
			{
				// the caption goes under the image when there is room, else over it
				int top = rc.Height - imageBottom >= this.Font.Height ? imageBottom : 0;
				// The rectangle starts left of the control by the offset and is widened well past
				// it, so the shifted single line has room to the right.
				Rectangle rcText = new Rectangle(-m_intScrollOffset, top, rc.Width + Math.Max(0, m_intScrollOffset) + 400, rc.Height - top);
				TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
				// When there is no timer, the caption fits, so it is centred in the control's
				// width.
				if (m_tmrScroll == null)
				{
					rcText = new Rectangle(0, top, rc.Width, rc.Height - top);
					flags |= TextFormatFlags.HorizontalCenter;
				}
				// A disabled indicator draws its caption in the system's gray text colour.
				TextRenderer.DrawText(g, m_strCaption, this.Font, rcText, this.Enabled ? this.ForeColor : SystemColors.GrayText, flags);
			}
		}
	}

	public class ctrlStatus : UserControl
	{
		private PictureBox m_pbImage;
		private Label m_lblCaption;
		private ToolTip m_toolTip;
		private string m_strToolTip = "";

		public ctrlStatus()
		{
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
			m_pbImage = new PictureBox();
			m_pbImage.BackColor = Color.Transparent;
			m_pbImage.SizeMode = PictureBoxSizeMode.CenterImage;
			m_pbImage.Dock = DockStyle.Left;
			m_pbImage.Width = 32;
			m_lblCaption = new Label();
			m_lblCaption.BackColor = Color.Transparent;
			m_lblCaption.TextAlign = ContentAlignment.MiddleLeft;
			m_lblCaption.Dock = DockStyle.Fill;
			// The Fill label is added before the Left picture box, so the picture box claims its
			// strip first and the label fills what remains.
			this.Controls.Add(m_lblCaption);
			this.Controls.Add(m_pbImage);
			m_toolTip = new ToolTip();
			this.Size = new Size(110, 38);
		}

		/// <summary>The status image (the skin's connected/disconnected image).</summary>
		public Image ImagePath
		{
			get { return m_pbImage.Image; }
			set
			{
				m_pbImage.Image = value;
				if (value != null)
					m_pbImage.Width = value.Width + 4;
			}
		}

		public string LabelCaption
		{
			get { return m_lblCaption.Text; }
			set { m_lblCaption.Text = value; }
		}

		public Font LabelFont
		{
			get { return m_lblCaption.Font; }
			set { m_lblCaption.Font = value; }
		}

		public Color LabelForeColor
		{
			get { return m_lblCaption.ForeColor; }
			set { m_lblCaption.ForeColor = value; }
		}

		/// <summary>Background image of the control (the status bar's image).</summary>
		public Image BackgorundImage
		{
			get { return this.BackgroundImage; }
			set { this.BackgroundImage = value; }
		}

		public string ControlToolTip
		{
			get { return m_strToolTip; }
			set
			{
				m_strToolTip = value == null ? "" : value;
				// Set on the control and on both children, because the children cover the control
				// and receive the mouse themselves.
				m_toolTip.SetToolTip(this, m_strToolTip);
				m_toolTip.SetToolTip(m_pbImage, m_strToolTip);
				m_toolTip.SetToolTip(m_lblCaption, m_strToolTip);
			}
		}

		/// <summary>Shows the online state with the image and caption just set.</summary>
		public void showOnline()
		{
			this.Visible = true;
			Refresh();
		}

		/// <summary>Shows the offline state with the image and caption just set.</summary>
		public void showOffline()
		{
			this.Visible = true;
			Refresh();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_toolTip != null)
			{
				// The ToolTip is not in Controls, so it is disposed here.
				m_toolTip.Dispose();
				m_toolTip = null;
			}
			base.Dispose(disposing);
		}
	}

	public class ZMTicker : Control
	{
		private string m_strCaption = "";
		private ZMScrollDirection m_enDirection = ZMScrollDirection.None;
		private Timer m_tmrScroll;
		/// <summary>
		/// For Horizontal, the x of the text's left edge. For SCROLL_UP, how far the text sits
		/// below its final position.
		/// </summary>
		private int m_intOffset = 0;

		public ZMTicker()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
			this.Size = new Size(300, 20);
			m_tmrScroll = new Timer();
			// A 60 ms tick drives both the sideways and the upward movement.
			m_tmrScroll.Interval = 60;
			m_tmrScroll.Tick += new EventHandler(onTick);
		}

		/// <summary>The message; setting it starts it scrolling again.</summary>
		public string Caption
		{
			get { return m_strCaption; }
			set
			{
				m_strCaption = value == null ? "" : value;
				restart();
			}
		}

		public ZMScrollDirection ScrollDirection
		{
			get { return m_enDirection; }
			set
			{
				m_enDirection = value;
				restart();
			}
		}

		public override string Text
		{
			get { return m_strCaption; }
			// Text maps to Caption, so setting Text also restarts the scrolling.
			set { this.Caption = value; }
		}

		private void restart()
		{
			m_tmrScroll.Stop();
			// Horizontal starts just off the right edge and SCROLL_UP one height below view; any
			// other direction starts in place.
			if (m_enDirection == ZMScrollDirection.Horizontal)
				m_intOffset = this.Width;
			else if (m_enDirection == ZMScrollDirection.SCROLL_UP)
				m_intOffset = this.Height;
			else
				m_intOffset = 0;
			// With None or an empty caption the timer stays stopped and the text is static.
			if (m_enDirection != ZMScrollDirection.None && m_strCaption.Length > 0)
				m_tmrScroll.Start();
			Invalidate();
		}

		private void onTick(object sender, EventArgs e)
		{
			if (m_enDirection == ZMScrollDirection.Horizontal)
			{
				// right to left, round and round
				m_intOffset -= 2;
				// With a 300 px control and 120 px of text, the offset falls from 300 to below
				// -120 and then jumps back to 300.
				if (m_intOffset < -TextRenderer.MeasureText(m_strCaption, this.Font).Width)
					m_intOffset = this.Width;
			}
			else
			{
				// up from the bottom once, then it stays
				m_intOffset -= 1;
				// In a 20 px ticker this takes 20 ticks, about 1.2 s, before the text settles and
				// the timer stops.
				if (m_intOffset <= 0)
				{
					m_intOffset = 0;
					m_tmrScroll.Stop();
				}
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (m_strCaption.Length == 0)
				return;
			Rectangle rc = this.ClientRectangle;
			TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;
			if (m_enDirection == ZMScrollDirection.Horizontal)
				rc = new Rectangle(m_intOffset, 0, TextRenderer.MeasureText(m_strCaption, this.Font).Width + 10, rc.Height);
			else
			{
				rc.Offset(0, m_intOffset);
				// Text that only moves up never scrolls sideways, so a line that is too long ends
				// in an ellipsis.
				flags |= TextFormatFlags.EndEllipsis;
			}
			TextRenderer.DrawText(e.Graphics, m_strCaption, this.Font, rc, this.ForeColor, flags);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_tmrScroll != null)
			{
				m_tmrScroll.Stop();
				m_tmrScroll.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
