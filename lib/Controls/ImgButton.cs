// ImgButton: the program's push button. Draws ImageOff, or ImageOn while the mouse is over it or it is pressed,
// stretched over the button, with its Caption centred on it or beneath the image (CaptionAtBottom, toolbar
// buttons). Without images it draws a flat button in its BackColor. Click/MouseUp as any control; the
// '&' mnemonic of the caption and Space/Enter press it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CyreZo
{
	public class ImgButton : UserControl
	{
		/// <summary>
		/// BorderSingle adds a solid rectangle in a darker shade of ForeColor around the client
		/// area.
		/// </summary>
		public enum BorderMode
		{
			BorderNone,
			BorderSingle
		}

		private string m_strCaption = "";
		private Image m_imgOn = null;
		private Image m_imgOff = null;
		private bool m_blnCaptionAtBottom = false;
		private bool m_blnShowFocusRect = true;
		private bool m_blnCaptionAlignment = true;
		private BorderMode m_enBorder = BorderMode.BorderNone;
		/// <summary>
		/// These two flags are shared with subclasses. They decide the image in CurrentImage and
		/// the shade of the flat button.
		/// </summary>
		protected bool m_blnMouseOver = false;
		protected bool m_blnPressed = false;

		public ImgButton()
		{
			// Selectable lets the button take focus for the keyboard and the focus rectangle.
			// SupportsTransparentBackColor allows the Transparent default set next.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.Selectable, true);
			this.BackColor = Color.Transparent;
			this.Size = new Size(80, 24);
			this.Cursor = Cursors.Hand;
		}

		/// <summary>Toolbar buttons: caption, normal image, hover image.</summary>
		public ImgButton(string caption, Image imageOff, Image imageOn) : this()
		{
			// Going through Caption turns a null caption into "".
			this.Caption = caption;
			m_imgOff = imageOff;
			m_imgOn = imageOn;
		}

		#region Properties
		public string Caption
		{
			get { return m_strCaption; }
			set { m_strCaption = value == null ? "" : value; Invalidate(); }
		}

		/// <summary>Image shown while the mouse is over the button or it is pressed.</summary>
		public Image ImageOn
		{
			get { return m_imgOn; }
			set { m_imgOn = value; Invalidate(); }
		}

		/// <summary>Image shown normally (and, greyed, when disabled).</summary>
		public Image ImageOff
		{
			get { return m_imgOff; }
			set { m_imgOff = value; Invalidate(); }
		}

		/// <summary>Caption beneath the image instead of over it.</summary>
		public bool CaptionAtBottom
		{
			get { return m_blnCaptionAtBottom; }
			set { m_blnCaptionAtBottom = value; Invalidate(); }
		}

		public bool ShowFocusRect
		{
			get { return m_blnShowFocusRect; }
			set { m_blnShowFocusRect = value; Invalidate(); }
		}

		/// <summary>True: caption centred; false: caption aligned left.</summary>
		public bool CaptionAlignment
		{
			get { return m_blnCaptionAlignment; }
			set { m_blnCaptionAlignment = value; Invalidate(); }
		}

		public new BorderMode BorderStyle
		{
			get { return m_enBorder; }
			set { m_enBorder = value; Invalidate(); }
		}

		/// <summary>
		/// Text maps onto Caption, so code or a designer setting Text changes the drawn caption.
		/// </summary>
		public override string Text
		{
			get { return m_strCaption; }
			set { this.Caption = value; }
		}
		#endregion

		#region Mouse and keyboard
		protected override void OnMouseEnter(EventArgs e)
		{
			m_blnMouseOver = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Leaving also clears the pressed state, so dragging out of the button drops the
			// pressed look.
			m_blnMouseOver = false;
			m_blnPressed = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the left button presses it. Taking focus here moves the focus rectangle and
			// keyboard input to the button.
			if (e.Button == MouseButtons.Left)
			{
				m_blnPressed = true;
				if (this.CanFocus)
					this.Focus();
				Invalidate();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Any button release clears the pressed look.
			m_blnPressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			// The flags are cleared whenever Enabled changes, so a button disabled under the mouse
			// does not keep ImageOn.
			m_blnMouseOver = m_blnPressed = false;
			Invalidate();
			base.OnEnabledChanged(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			Invalidate();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			Invalidate();
			base.OnLostFocus(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Plain Enter and Space count as input keys so they reach OnKeyUp instead of being
			// handled as dialog keys. With Shift or another modifier they are not matched.
			if (keyData == Keys.Enter || keyData == Keys.Space)
				return true;
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// The click fires on key release, and only while the button is enabled.
			if ((e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space) && this.Enabled)
				PerformClick();
		}

		protected override bool ProcessMnemonic(char charCode)
		{
			// IsMnemonic matches the letter after '&' in the caption.
			if (this.Enabled && this.Visible && IsMnemonic(charCode, m_strCaption))
			{
				PerformClick();
				return true;
			}
			return base.ProcessMnemonic(charCode);
		}

		/// <summary>Raises Click as a mouse click would.</summary>
		public void PerformClick()
		{
			if (this.Enabled)
				OnClick(EventArgs.Empty);
		}
		#endregion

		#region Painting
		protected virtual Image CurrentImage
		{
			get
			{
				// ImageOn is used only while enabled and hovered or pressed. Otherwise ImageOff is
				// used, falling back to ImageOn. With neither set the result is null and the flat
				// button is drawn.
				if (this.Enabled && (m_blnMouseOver || m_blnPressed) && m_imgOn != null)
					return m_imgOn;
				return m_imgOff != null ? m_imgOff : m_imgOn;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle rc = this.ClientRectangle;
			Image img = CurrentImage;
			Rectangle rcText = rc;

			if (img != null)
			{
				Rectangle rcImage = rc;
				// Here is a 64x64 button with a 13-pixel font and a 48x48 image. textHeight is 15
				// and h = min(48, 49) = 48, so the image sits at x = 8 and the text strip starts
				// at y = 48. Math.Max(1, …) keeps the image height positive on a button shorter
				// than the text.
				if (m_blnCaptionAtBottom && m_strCaption.Length > 0)
				{
					int textHeight = this.Font.Height + 2;
					int h = Math.Max(1, Math.Min(img.Height, rc.Height - textHeight));
					// The width is scaled to keep the image's aspect ratio and is capped at the
					// button width.
					int w = img.Height > 0 ? Math.Min(rc.Width, img.Width * h / img.Height) : h;
					rcImage = new Rectangle((rc.Width - w) / 2, 0, w, h);
					rcText = new Rectangle(0, h, rc.Width, rc.Height - h);
				}
				if (this.Enabled)
					g.DrawImage(img, rcImage);
				else
					using (Bitmap bmp = new Bitmap(img, Math.Max(1, rcImage.Width), Math.Max(1, rcImage.Height)))
						ControlPaint.DrawImageDisabled(g, bmp, rcImage.X, rcImage.Y, Color.Transparent);
			}
			else
			{
				// plain flat button
				Color back = (this.BackColor == Color.Transparent || this.BackColor.IsEmpty) ? SystemColors.Control : this.BackColor;
				if (this.Enabled && (m_blnMouseOver || m_blnPressed))
					back = m_blnPressed ? ControlPaint.Dark(back, 0.05f) : ControlPaint.Light(back);
				Rectangle rcFill = new Rectangle(0, 0, rc.Width - 1, rc.Height - 1);
				using (SolidBrush br = new SolidBrush(back))
				using (GraphicsPath path = ZMDraw.RoundRect(rcFill, 3))
				using (Pen pen = new Pen(ControlPaint.Dark(back)))
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.FillPath(br, path);
					g.DrawPath(pen, path);
					// Smoothing is reset so the border and caption drawn next are not
					// anti-aliased.
					g.SmoothingMode = SmoothingMode.Default;
				}
			}

			if (m_enBorder == BorderMode.BorderSingle)
				ControlPaint.DrawBorder(g, rc, ZMDraw.Darker(this.ForeColor), ButtonBorderStyle.Solid);

			if (m_strCaption.Length > 0)
			{
				// The caption moves 1 px right and down while pressed.
				if (m_blnPressed)
					rcText.Offset(1, 1);
				Color fore = this.Enabled ? this.ForeColor : SystemColors.GrayText;
				ZMDraw.Text(g, m_strCaption, this.Font, fore, rcText,
					m_blnCaptionAlignment ? StringAlignment.Center : StringAlignment.Near, StringAlignment.Center);
			}

			// The focus rectangle, 3 px inside the edge, is drawn only while focused and while the
			// form shows focus cues.
			if (m_blnShowFocusRect && this.Focused && this.ShowFocusCues)
			{
				Rectangle rcFocus = rc;
				rcFocus.Inflate(-3, -3);
				ControlPaint.DrawFocusRectangle(g, rcFocus);
			}
		}
		#endregion
	}

	/// <summary>ImgButton that can also draw a rectangle round itself (the "use dial-up" button of the connectivity window).</summary>
	public class ImgButtonAdvance : ImgButton
	{
		private bool m_blnShowBorderRect = false;
		/// <summary>
		/// This defaults to the same colour as flexInfoArcPanel's border.
		/// </summary>
		private Color m_clrBorderRect = Color.FromArgb(96, 112, 140);

		public bool ShowBorderRect
		{
			get { return m_blnShowBorderRect; }
			set { m_blnShowBorderRect = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The rectangle is drawn after the base paint, so it lies over the image and caption.
			if (m_blnShowBorderRect)
				using (Pen pen = new Pen(m_clrBorderRect))
					e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
		}
	}
}
