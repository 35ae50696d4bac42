// RoundForm: the borderless, round-cornered window every dialog and the main window of the program derive from.
// It draws its own caption strip (Text, CaptionImage, minimize/roll-up/close buttons) in the top DockPadding band,
// moves when the caption is dragged, optionally resizes from the lower right corner, can be rolled up to
// MinimizedHeight (RoundFormState.MINIMIZED) and can show a framed client region with a header text
// (ClientRegionTop/ClientRegionHeight/HeaderText, set by GUIFuncLib.initDialogImages).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Replaces the system frame with a painted one: a caption band, buttons, an outline, an
	/// optional framed region and a rounded window shape, with moving, corner resizing and rolling
	/// up done by its own mouse handling. On mouse down the form records screen and form start
	/// values and picks a resize (on the grip) or a move (on the caption outside the buttons). On
	/// mouse move it applies the pointer's delta to those start values, or, when not dragging,
	/// updates the hot button and the cursor. On mouse up it ends a drag or, if there was none,
	/// presses the button under the pointer. setFormState and OnSizeChanged both keep m_enFormState
	/// and m_enLastWindowState in step and raise WindowStateChanged only on a real change.
	/// applyRegion clips the window to a rounded rectangle whenever the size or the curvature
	/// changes.
	/// </summary>
	public class RoundForm : Form
	{
		/// <summary>
		/// Side of each caption button. The buttons are spaced BUTTON_SIZE + 4 apart from the right
		/// edge.
		/// </summary>
		private const int BUTTON_SIZE = 16;
		/// <summary>
		/// Side of the lower right square that starts a resize and shows the diagonal cursor.
		/// </summary>
		private const int GRIP_SIZE = 12;

		private Color m_clrBorder = Color.FromArgb(96, 112, 140);
		private Color m_clrBorderFill = Color.FromArgb(214, 224, 238);
		private Color m_clrCaptionText = Color.Black;
		private Color m_clrClientRegion = Color.White;
		private Font m_fntCaption = null;
		private Image m_imgCaption = null;
		private string m_strHeaderText = "";
		private int m_intClientRegionTop = 0;
		private int m_intClientRegionHeight = 0;
		private int m_intCurvature = 10;
		private bool m_blnAllowResize = true;
		private bool m_blnShowResizeBorder = true;
		/// <summary>
		/// A value of 0 hides the roll-up button and turns off rolling up by button or by double
		/// click.
		/// </summary>
		private int m_intMinimizedHeight = 0;
		/// <summary>
		/// Height before rolling up, which setFormState(NORMAL) puts back. It is saved only when
		/// entering MINIMIZED from another state, so a second roll-up does not overwrite it with
		/// the rolled height.
		/// </summary>
		private int m_intNormalHeight = 0;
		/// <summary>
		/// Kept apart from WindowState: MINIMIZED here can mean rolled up while WindowState is
		/// still Normal.
		/// </summary>
		private RoundFormState m_enFormState = RoundFormState.NORMAL;
		/// <summary>
		/// The last WindowState seen. OnSizeChanged compares against it to notice minimize,
		/// maximize and restore done by the system.
		/// </summary>
		private FormWindowState m_enLastWindowState = FormWindowState.Normal;

		private bool m_blnMoving = false;
		private bool m_blnResizing = false;
		/// <summary>
		/// Screen coordinates rather than client ones. Client coordinates shift while the form
		/// itself moves, which would make the delta wrong.
		/// </summary>
		private Point m_ptMouseStart;
		private Point m_ptFormStart;
		private Size m_szFormStart;
		/// <summary>
		/// Index of the caption button under the pointer, or -1. It only affects the highlight in
		/// drawButton.
		/// </summary>
		private int m_intHotButton = -1;

		/// <summary>Raised when the form is rolled up/restored (setFormState) or minimized/restored/maximized.</summary>
		public event RoundFormStateChangedHandler WindowStateChanged;

		public RoundForm()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			// Set through base, because the new FormBorderStyle property below ignores every
			// assignment.
			base.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterScreen;
		}

		#region Properties
		/// <summary>Colour of the outline of the form and of its client region.</summary>
		public Color BorderColor
		{
			get { return m_clrBorder; }
			set { m_clrBorder = value; Invalidate(); }
		}

		/// <summary>Colour of the caption strip.</summary>
		public Color BorderFillColor
		{
			get { return m_clrBorderFill; }
			set { m_clrBorderFill = value; Invalidate(); }
		}

		public Color CaptionTextColor
		{
			get { return m_clrCaptionText; }
			set { m_clrCaptionText = value; Invalidate(); }
		}

		/// <summary>Font of the caption text (bold form font when not set).</summary>
		public Font CaptionFont
		{
			get { return m_fntCaption != null ? m_fntCaption : new Font(this.Font, FontStyle.Bold); }
			set { m_fntCaption = value; Invalidate(); }
		}

		/// <summary>Small image drawn at the left of the caption.</summary>
		public Image CaptionImage
		{
			get { return m_imgCaption; }
			set { m_imgCaption = value; Invalidate(); }
		}

		/// <summary>Bold text drawn above the client region.</summary>
		public string HeaderText
		{
			get { return m_strHeaderText; }
			set { m_strHeaderText = value == null ? "" : value; Invalidate(); }
		}

		/// <summary>Top of the framed client region; the region is drawn when ClientRegionHeight &gt; 0.</summary>
		public int ClientRegionTop
		{
			get { return m_intClientRegionTop; }
			set { m_intClientRegionTop = value; Invalidate(); }
		}

		public int ClientRegionHeight
		{
			get { return m_intClientRegionHeight; }
			set { m_intClientRegionHeight = value; Invalidate(); }
		}

		public Color ClientRegionColor
		{
			get { return m_clrClientRegion; }
			set { m_clrClientRegion = value; Invalidate(); }
		}

		/// <summary>Radius of the rounded corners.</summary>
		public int Curvature
		{
			get { return m_intCurvature; }
			// The window region is rebuilt at once, because the window's shape depends on the
			// radius.
			set { m_intCurvature = value; applyRegion(); Invalidate(); }
		}

		/// <summary>Whether the lower right corner can be dragged to resize the form.</summary>
		public bool AllowResize
		{
			get { return m_blnAllowResize; }
			set { m_blnAllowResize = value; Invalidate(); }
		}

		/// <summary>Whether the resize grip is drawn (when AllowResize).</summary>
		public bool ShowResizeBorder
		{
			get { return m_blnShowResizeBorder; }
			set { m_blnShowResizeBorder = value; Invalidate(); }
		}

		/// <summary>Height of the rolled-up form; 0 disables rolling up.</summary>
		public int MinimizedHeight
		{
			get { return m_intMinimizedHeight; }
			set { m_intMinimizedHeight = value; Invalidate(); }
		}

		/// <summary>A RoundForm draws its own frame: it stays borderless whatever a screen asks for.</summary>
		public new FormBorderStyle FormBorderStyle
		{
			get { return base.FormBorderStyle; }
			set { }
		}

		protected int CaptionHeight
		{
			// The caption band is the top DockPadding, but never less than 18 px.
			get { return Math.Max(this.DockPadding.Top, 18); }
		}
		#endregion

		#region State
		/// <summary>Rolls the form up to MinimizedHeight, restores it, or maximizes it.</summary>
		public void setFormState(RoundFormState enState)
		{
			if (enState == RoundFormState.NORMAL)
			{
				// Restores the window first, then the saved height if the form was rolled up.
				if (this.WindowState != FormWindowState.Normal)
					this.WindowState = FormWindowState.Normal;
				if (m_enFormState == RoundFormState.MINIMIZED && m_intNormalHeight > 0)
					this.Height = m_intNormalHeight;
			}
			else if (enState == RoundFormState.MINIMIZED)
			{
				// With rolling up turned off, the call does nothing: no state change and no event.
				if (m_intMinimizedHeight <= 0)
					return;
				if (m_enFormState != RoundFormState.MINIMIZED)
					m_intNormalHeight = this.Height;
				// The form leaves Minimized or Maximized before the roll-up height is applied.
				if (this.WindowState != FormWindowState.Normal)
					this.WindowState = FormWindowState.Normal;
				this.Height = m_intMinimizedHeight;
			}
			else
				this.WindowState = FormWindowState.Maximized;

			m_enLastWindowState = this.WindowState;
			// The event fires only on a change. Repeating a state, or a state that OnSizeChanged
			// has already recorded, raises nothing more.
			if (m_enFormState != enState)
			{
				m_enFormState = enState;
				OnWindowStateChanged(enState);
			}
		}

		protected virtual void OnWindowStateChanged(RoundFormState enState)
		{
			// Handlers receive the RoundFormState value, not the FormWindowState.
			if (WindowStateChanged != null)
				WindowStateChanged(enState);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// Every size change rebuilds the rounded region so it matches the new size.
			applyRegion();
			// Only WindowState changes raise an event here. Plain resizes and roll-ups (which keep
			// Normal) do not.
			if (this.WindowState != m_enLastWindowState)
			{
				m_enLastWindowState = this.WindowState;
				RoundFormState enState = RoundFormState.NORMAL;
				// Minimizing to the taskbar is reported as MINIMIZED, the same value that rolling
				// up uses.
				if (this.WindowState == FormWindowState.Minimized)
					enState = RoundFormState.MINIMIZED;
				else if (this.WindowState == FormWindowState.Maximized)
					enState = RoundFormState.Maximized;
				else if (m_enFormState == RoundFormState.MINIMIZED && this.Height == m_intMinimizedHeight)
					enState = RoundFormState.MINIMIZED;
				m_enFormState = enState;
				OnWindowStateChanged(enState);
			}
		}

		private void applyRegion()
		{
			try
			{
				// Only a normal window with a positive curvature gets a shape. A maximized or
				// minimized window, or a curvature of 0, sets Region to null, so the window is
				// rectangular.
				if (this.WindowState == FormWindowState.Normal && m_intCurvature > 0 && Width > 0 && Height > 0)
				{
					using (GraphicsPath path = ZMDraw.RoundRect(new Rectangle(0, 0, Width, Height), m_intCurvature))
						this.Region = new Region(path);
				}
				else
					this.Region = null;
			}
			catch (Exception)
			{
				// shaped windows are not available everywhere: the form stays rectangular
			}
		}
		#endregion

		#region Caption buttons
		// 0 = close, 1 = minimize, 2 = roll up / restore
		private Rectangle buttonRect(int index)
		{
			// Centres the button vertically; in a 24 px caption its top is 4.
			int top = (CaptionHeight - BUTTON_SIZE) / 2;
			// On a 300 px wide form, close sits at x 276, minimize at 256 and roll-up at 236.
			// Positions are fixed by index even when a button is hidden.
			return new Rectangle(Width - (index + 1) * (BUTTON_SIZE + 4) - 4, top, BUTTON_SIZE, BUTTON_SIZE);
		}

		private bool buttonVisible(int index)
		{
			if (index == 0)
				return this.ControlBox;
			if (index == 1)
				return this.ControlBox && this.MinimizeBox;
			// The roll-up button needs ControlBox and a positive MinimizedHeight.
			return this.ControlBox && m_intMinimizedHeight > 0;
		}

		private int buttonAt(Point pt)
		{
			// Hidden buttons are skipped, so their empty slots neither highlight nor click.
			for (int i = 0; i < 3; i++)
				if (buttonVisible(i) && buttonRect(i).Contains(pt))
					return i;
			return -1;
		}

		private void pressButton(int index)
		{
			if (index == 0)
				this.Close();
			else if (index == 1)
				this.WindowState = FormWindowState.Minimized;
			else if (index == 2)
				setFormState(m_enFormState == RoundFormState.MINIMIZED ? RoundFormState.NORMAL : RoundFormState.MINIMIZED);
		}

		private Rectangle gripRect
		{
			get { return new Rectangle(Width - GRIP_SIZE, Height - GRIP_SIZE, GRIP_SIZE, GRIP_SIZE); }
		}
		#endregion

		#region Mouse
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A minimized or maximized form can be neither dragged nor resized.
			if (e.Button != MouseButtons.Left || this.WindowState != FormWindowState.Normal)
				return;
			m_ptMouseStart = Control.MousePosition;
			m_ptFormStart = this.Location;
			m_szFormStart = this.Size;
			// The grip takes priority over the caption. A rolled-up form cannot be resized.
			if (m_blnAllowResize && gripRect.Contains(e.Location) && m_enFormState != RoundFormState.MINIMIZED)
				m_blnResizing = true;
			else if (e.Y < CaptionHeight && buttonAt(e.Location) < 0)
				m_blnMoving = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Point pt = Control.MousePosition;
			if (m_blnMoving)
				this.Location = new Point(m_ptFormStart.X + pt.X - m_ptMouseStart.X, m_ptFormStart.Y + pt.Y - m_ptMouseStart.Y);
			else if (m_blnResizing)
				this.Size = new Size(Math.Max(this.MinimumSize.Width, Math.Max(100, m_szFormStart.Width + pt.X - m_ptMouseStart.X)),
					Math.Max(this.MinimumSize.Height, Math.Max(CaptionHeight * 2, m_szFormStart.Height + pt.Y - m_ptMouseStart.Y)));
			else
			{
				int hot = buttonAt(e.Location);
				if (hot != m_intHotButton)
				{
					m_intHotButton = hot;
					// Only the caption band is repainted when the hot button changes.
					Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
				}
				this.Cursor = (m_blnAllowResize && gripRect.Contains(e.Location)) ? Cursors.SizeNWSE : Cursors.Default;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Releasing after a move or resize never presses a button, even if the pointer ends on
			// one.
			bool wasDragging = m_blnMoving || m_blnResizing;
			m_blnMoving = m_blnResizing = false;
			if (!wasDragging && e.Button == MouseButtons.Left)
			{
				int btn = buttonAt(e.Location);
				if (btn >= 0)
					pressButton(btn);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (m_intHotButton != -1)
			{
				m_intHotButton = -1;
				Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
			}
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			// The event carries no position, so the current pointer position is converted to
			// client coordinates.
			Point pt = PointToClient(Control.MousePosition);
			if (pt.Y < CaptionHeight && buttonAt(pt) < 0 && m_intMinimizedHeight > 0)
				pressButton(2);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// The caption text is drawn in OnPaint, so a new Text only needs the caption band
			// repainted.
			Invalidate(new Rectangle(0, 0, Width, CaptionHeight));
		}
		#endregion

		#region Painting
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			int caption = CaptionHeight;

			// framed client region with its header
			if (m_intClientRegionHeight > 0)
			{
				// The region is inset 8 px on the left and 9 on the right. Its height is capped to
				// end 4 px above the bottom: with Height 300, a top of 60 and a height of 400, it
				// draws 236.
				Rectangle rcRegion = new Rectangle(8, m_intClientRegionTop, Width - 17, Math.Min(m_intClientRegionHeight, Height - m_intClientRegionTop - 4));
				using (GraphicsPath path = ZMDraw.RoundRect(rcRegion, 8))
				using (SolidBrush br = new SolidBrush(m_clrClientRegion))
				using (Pen pen = new Pen(m_clrBorder))
				{
					g.FillPath(br, path);
					g.DrawPath(pen, path);
				}
				if (m_strHeaderText.Length > 0)
					ZMDraw.Text(g, m_strHeaderText, CaptionFont, this.ForeColor,
						new Rectangle(12, caption, Width - 24, Math.Max(m_intClientRegionTop - caption, 16)), StringAlignment.Near, StringAlignment.Center);
			}

			// caption strip
			using (SolidBrush br = new SolidBrush(m_clrBorderFill))
				g.FillRectangle(br, 0, 0, Width, caption);
			int textLeft = 8;
			if (m_imgCaption != null)
			{
				int h = Math.Min(m_imgCaption.Height, caption - 4);
				// The width keeps the aspect ratio; an image of height 0 falls back to a square.
				int w = m_imgCaption.Height > 0 ? m_imgCaption.Width * h / m_imgCaption.Height : h;
				g.DrawImage(m_imgCaption, new Rectangle(6, (caption - h) / 2, w, h));
				textLeft = 10 + w;
			}
			int buttonsWidth = 0;
			for (int i = 0; i < 3; i++)
			{
				if (!buttonVisible(i))
					continue;
				// The last visible button in the loop is the leftmost, so this ends as the width
				// from that button's left edge to the right border. With all three buttons on a
				// 300 px form it is 64, and the text is limited to stop before it.
				buttonsWidth = Width - buttonRect(i).Left;
				drawButton(g, i);
			}
			ZMDraw.Text(g, this.Text, CaptionFont, m_clrCaptionText,
				new Rectangle(textLeft, 0, Math.Max(0, Width - textLeft - buttonsWidth - 4), caption), StringAlignment.Near, StringAlignment.Center);

			// resize grip
			if (m_blnAllowResize && m_blnShowResizeBorder && m_enFormState != RoundFormState.MINIMIZED)
				ControlPaint.DrawSizeGrip(g, this.BackColor, gripRect);

			// outline
			using (Pen pen = new Pen(m_clrBorder))
			using (GraphicsPath path = ZMDraw.RoundRect(new Rectangle(0, 0, Width - 1, Height - 1), m_intCurvature))
				g.DrawPath(pen, path);
		}

		private void drawButton(Graphics g, int index)
		{
			Rectangle rc = buttonRect(index);
			if (index == m_intHotButton)
				using (SolidBrush br = new SolidBrush(ControlPaint.Light(m_clrBorderFill)))
					g.FillRectangle(br, rc);
			using (Pen pen = new Pen(m_clrCaptionText, 2))
			{
				// The glyph is inset 4 px per side, so a 16 px button holds an 8x8 glyph.
				rc.Inflate(-4, -4);
				if (index == 0)
				{
					g.DrawLine(pen, rc.Left, rc.Top, rc.Right, rc.Bottom);
					g.DrawLine(pen, rc.Left, rc.Bottom, rc.Right, rc.Top);
				}
				else if (index == 1)
					g.DrawLine(pen, rc.Left, rc.Bottom, rc.Right, rc.Bottom);
				else if (m_enFormState == RoundFormState.MINIMIZED)
					g.DrawLines(pen, new Point[] { new Point(rc.Left, rc.Top + 2), new Point(rc.Left + rc.Width / 2, rc.Bottom - 2), new Point(rc.Right, rc.Top + 2) });
				else
					g.DrawLines(pen, new Point[] { new Point(rc.Left, rc.Bottom - 2), new Point(rc.Left + rc.Width / 2, rc.Top + 2), new Point(rc.Right, rc.Bottom - 2) });
			}
		}
		#endregion
	}
}
