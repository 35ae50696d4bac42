// ZMNotificatioWindow: the small window that pops up over the lower right corner of the screen with a message
// (Notify) or, as a status window, the current connection and VPN with their durations (DisplayStatus).
// Both calls return when the window has been shown for the given seconds (or clicked away): the callers
// dispose the window right after.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace CyreZo
{
	public class ZMNotificatioWindow : Form
	{
		public enum ClockStates
		{
			None,
			Running
		}

		private const int DEFAULT_SECONDS = 4;

		private bool m_blnStatusWindow;
		private Image m_imgNotification = null;
		private ClockStates m_enClockState = ClockStates.None;
		private string m_strTitle = "";
		private string m_strText = "";
		private bool m_blnClosed = false;

		/// <param name="statusWindow">true: the connection status window (DisplayStatus); false: a message.</param>
		public ZMNotificatioWindow(bool statusWindow)
		{
			m_blnStatusWindow = statusWindow;
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.UserPaint, true);
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.StartPosition = FormStartPosition.Manual;
			this.BackColor = Color.FromArgb(236, 241, 248);
			this.Size = statusWindow ? new Size(260, 120) : new Size(240, 100);
			this.Cursor = Cursors.Hand;
		}

		/// <summary>Background image of the window (its size becomes the window's).</summary>
		public Image NotificationImage
		{
			get { return m_imgNotification; }
			set
			{
				m_imgNotification = value;
				if (value != null && value.Width > 16 && value.Height > 16)
					this.Size = value.Size;
			}
		}

		/// <summary>Running while the window is shown.</summary>
		public ClockStates ClockState
		{
			get { return m_enClockState; }
			set { m_enClockState = value; }
		}

		public void Notify(string title, string text)
		{
			Notify(title, text, DEFAULT_SECONDS);
		}

		/// <summary>Shows title and text for the given seconds.</summary>
		public void Notify(string title, string text, int seconds)
		{
			m_strTitle = title == null ? "" : title.Trim();
			m_strText = text == null ? "" : text;
			showFor(seconds);
		}

		/// <summary>Shows the connection and the VPN with their durations for the given seconds.</summary>
		public void DisplayStatus(string transportName, string transportDuration, string vpnName, string vpnDuration, int seconds)
		{
			m_strTitle = transportName + "   " + transportDuration;
			m_strText = vpnName + "   " + vpnDuration;
			showFor(seconds);
		}

		private void showFor(int seconds)
		{
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			this.Location = new Point(area.Right - this.Width - 8, area.Bottom - this.Height - 8);
			m_blnClosed = false;
			m_enClockState = ClockStates.Running;
			this.Show();
			this.Refresh();
			DateTime end = DateTime.Now.AddSeconds(Math.Max(1, seconds));
			while (!m_blnClosed && DateTime.Now < end && !this.IsDisposed)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			m_enClockState = ClockStates.None;
			if (!this.IsDisposed)
				this.Hide();
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			m_blnClosed = true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Rectangle rc = this.ClientRectangle;
			if (m_imgNotification != null)
				g.DrawImage(m_imgNotification, rc);
			using (Pen pen = new Pen(Color.FromArgb(96, 112, 140)))
				g.DrawRectangle(pen, 0, 0, rc.Width - 1, rc.Height - 1);
			int top = 10;
			if (m_strTitle.Length > 0)
			{
				using (Font bold = new Font(this.Font, FontStyle.Bold))
					TextRenderer.DrawText(g, m_strTitle, bold, new Rectangle(10, top, rc.Width - 20, bold.Height + 4), this.ForeColor,
						TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
				top += this.Font.Height + 8;
			}
			TextRenderer.DrawText(g, m_strText, this.Font, new Rectangle(10, top, rc.Width - 20, rc.Height - top - 8), this.ForeColor,
				TextFormatFlags.Left | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
		}
	}
}
