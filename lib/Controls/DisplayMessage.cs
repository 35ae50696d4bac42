// DisplayMessage: the program's message box. Show(...) opens a small modal RoundForm with the icon, the text and
// the buttons asked for, in the colours and font of the owner window, and returns the DialogResult of the button
// pressed (Cancel when closed; None when the given timeout ran out first). Called from another thread it shows
// the box on the owner's thread.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>
	/// Every Show overload funnels into the private show method. That method drops an owner that is
	/// disposed or has no handle, re-enters itself on the owner's thread through Invoke when
	/// needed, and then builds a DisplayMessageForm with the owner form's font and, for a RoundForm
	/// owner, its border and caption colours. The form lays out the icon, the label and one
	/// ImgButton per result in its constructor. It starts its timeout timer only once it is shown,
	/// and it records the pressed button in Result, which show reads back after ShowDialog returns.
	/// When the owner form is missing or hidden, the box is centred on the screen.
	/// </summary>
	public sealed class DisplayMessage
	{
		/// <summary>
		/// The private constructor keeps the class static-only: callers use Show, never an
		/// instance.
		/// </summary>
		private DisplayMessage()
		{
		}

		public static DialogResult Show(string text, IWin32Window owner)
		{
			return show(text, null, owner, MessageBoxButtons.OK, MessageBoxIcon.None, 0, null, true);
		}

		public static DialogResult Show(string text, IWin32Window owner, MessageBoxButtons buttons)
		{
			return show(text, null, owner, buttons, MessageBoxIcon.None, 0, null, true);
		}

		public static DialogResult Show(string text, IWin32Window owner, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return show(text, null, owner, buttons, icon, 0, null, true);
		}

		/// <summary>Closes by itself after timeout milliseconds (then returns DialogResult.None).</summary>
		public static DialogResult Show(string text, IWin32Window owner, MessageBoxButtons buttons, MessageBoxIcon icon, int timeout)
		{
			return show(text, null, owner, buttons, icon, timeout, null, true);
		}

		/// <summary>With a keyword (of the error) shown under the text, to look it up with support.</summary>
		public static DialogResult Show(string text, IWin32Window owner, MessageBoxButtons buttons, MessageBoxIcon icon, string searchKeyword)
		{
			return show(text, null, owner, buttons, icon, 0, searchKeyword, true);
		}

		/// <summary>With a caption in the title bar.</summary>
		public static DialogResult Show(string text, string caption, IWin32Window owner, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return show(text, caption, owner, buttons, icon, 0, null, true);
		}

		/// <summary>A message without buttons that closes after timeout milliseconds.</summary>
		public static DialogResult ShowWithoutButtton(string text, IWin32Window owner, MessageBoxButtons buttons, MessageBoxIcon icon, int timeout)
		{
			// A box without buttons always gets a timeout, so it cannot stay open with nothing to
			// press: a timeout of 0 becomes 3000 ms, and 5000 stays 5000. The buttons argument has
			// no effect here because withButtons is false.
			return show(text, null, owner, buttons, icon, timeout > 0 ? timeout : 3000, null, false);
		}

		/// <summary>
		/// Has the same signature as show, so Control.Invoke can call show again on the owner's
		/// thread with the same arguments.
		/// </summary>
		private delegate DialogResult ShowDelegate(string text, string caption, IWin32Window owner, MessageBoxButtons buttons,
			MessageBoxIcon icon, int timeout, string keyword, bool withButtons);

		private static DialogResult show(string text, string caption, IWin32Window owner, MessageBoxButtons buttons,
			MessageBoxIcon icon, int timeout, string keyword, bool withButtons)
		{
			Control ctlOwner = owner as Control;
			// An owner that is disposed or has no handle can neither be invoked on nor own a
			// dialog, so it is dropped and the box is shown without an owner.
			if (ctlOwner != null && (ctlOwner.IsDisposed || !ctlOwner.IsHandleCreated))
			{
				ctlOwner = null;
				owner = null;
			}
			// Called from another thread, the call runs show on the owner's thread and blocks
			// until the box closes; the boxed DialogResult it returns is unboxed here.
			if (ctlOwner != null && ctlOwner.InvokeRequired)
				return (DialogResult)ctlOwner.Invoke(new ShowDelegate(show), new object[] { text, caption, owner, buttons, icon, timeout, keyword, withButtons });

			// Without buttons, (MessageBoxButtons)(-1) falls to the default case of resultsFor,
			// which gives an empty button list. The using disposes the form, and with it the
			// timer, after ShowDialog returns.
			using (DisplayMessageForm frm = new DisplayMessageForm(text, caption, withButtons ? buttons : (MessageBoxButtons)(-1), icon, keyword, ctlOwner == null ? null : ctlOwner.FindForm()))
			{
				frm.Timeout = timeout;
				Form frmOwner = ctlOwner == null ? null : ctlOwner.FindForm();
				// Only a visible owner form is passed to ShowDialog. The box copies that owner's
				// TopMost so it is not hidden behind a topmost owner.
				if (frmOwner != null && frmOwner.Visible)
				{
					frm.TopMost = frmOwner.TopMost;
					frm.ShowDialog(owner);
				}
				else
				{
					frm.StartPosition = FormStartPosition.CenterScreen;
					frm.ShowDialog();
				}
				// Result is returned instead of ShowDialog's value, because after a timeout
				// ShowDialog gives Cancel while Result holds None.
				return frm.Result;
			}
		}
	}

	/// <summary>The window of DisplayMessage. Pressing one of its buttons sets Result and closes it.</summary>
	public class DisplayMessageForm : RoundForm
	{
		private const int BUTTON_WIDTH = 80;
		private const int BUTTON_HEIGHT = 24;

		private ArrayList m_alButtons = new ArrayList();
		/// <summary>
		/// Starts as Cancel, so a box closed other than by one of its buttons reports Cancel.
		/// </summary>
		private DialogResult m_enResult = DialogResult.Cancel;
		private Timer m_tmrTimeout = null;
		private int m_intTimeout = 0;

		/// <param name="buttons">the buttons; an undefined value (-1) gives no buttons</param>
		/// <param name="lookFrom">window whose font and colours the box takes (may be null)</param>
		public DisplayMessageForm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string keyword, Form lookFrom)
		{
			this.ShowInTaskbar = false;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.AllowResize = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.KeyPreview = true;
			if (lookFrom != null)
			{
				this.Font = lookFrom.Font;
				RoundForm rf = lookFrom as RoundForm;
				if (rf != null)
				{
					this.BorderColor = rf.BorderColor;
					this.BorderFillColor = rf.BorderFillColor;
					this.CaptionTextColor = rf.CaptionTextColor;
					this.CaptionImage = rf.CaptionImage;
				}
			}
			this.BackColor = Color.White;
			// An empty or null caption falls back to the owner's title, then to the application's
			// product name.
			this.Text = (caption != null && caption.Length > 0) ? caption : (lookFrom != null ? lookFrom.Text : Application.ProductName);

			// icon
			int left = 16;
			// Content starts 16 px from the left and 16 px below DockPadding.Top.
			int top = this.DockPadding.Top + 16;
			Icon ico = iconFor(icon);
			if (ico != null)
			{
				PictureBox pb = new PictureBox();
				pb.Image = ico.ToBitmap();
				pb.SizeMode = PictureBoxSizeMode.AutoSize;
				pb.BackColor = Color.Transparent;
				pb.Location = new Point(left, top);
				this.Controls.Add(pb);
				// The text is shifted past a 32-px icon slot plus a 12-px gap, so it starts at x =
				// 60 instead of 16.
				left += 32 + 12;
			}

			// text
			string message = text == null ? "" : text;
			if (keyword != null && keyword.Trim().Length > 0)
				message += "\n\n(" + keyword.Trim() + ")";
			// The text is measured wrapped at 420 px. Its width plus 8 is then clamped to
			// 180..430, and its height plus 4 is raised to at least 32. A 50-px line gives 58,
			// which is raised to 180.
			Size szText = TextRenderer.MeasureText(message, this.Font, new Size(420, 0), TextFormatFlags.WordBreak);
			szText.Width = Math.Min(Math.Max(szText.Width + 8, 180), 430);
			szText.Height = Math.Max(szText.Height + 4, 32);
			Label lbl = new Label();
			lbl.Name = "lblMessage";
			// Turned off so an ampersand in the message is shown as typed, instead of underlining
			// the letter after it.
			lbl.UseMnemonic = false;
			lbl.BackColor = Color.Transparent;
			lbl.Text = message;
			lbl.Location = new Point(left, top);
			lbl.Size = szText;
			lbl.TextAlign = ContentAlignment.MiddleLeft;
			this.Controls.Add(lbl);

			// buttons
			DialogResult[] results = resultsFor(buttons);
			// The width is the larger of the content width and the room the buttons need. With an
			// icon and 180-px text the content needs 60 + 180 + 16 = 256, three buttons need 3 *
			// 88 + 24 = 288, so the width is 288.
			int width = Math.Max(left + szText.Width + 16, results.Length * (BUTTON_WIDTH + 8) + 24);
			int height = top + szText.Height + 16;
			if (results.Length > 0)
			{
				// Right-aligns the buttons 16 px from the edge. Each button takes 88 px with its
				// gap, and the last gap is added back. For width 288 and three buttons, x = 288 -
				// 16 - 264 + 8 = 16, so the buttons start at 16, 104 and 192, and the last one
				// ends at 272.
				int x = width - 16 - results.Length * (BUTTON_WIDTH + 8) + 8;
				for (int i = 0; i < results.Length; i++)
				{
					ImgButton btn = new ImgButton();
					btn.Caption = captionFor(results[i]);
					// The Tag carries the DialogResult, so onButtonClick and findButton read the
					// result from the button itself.
					btn.Tag = results[i];
					btn.Font = this.Font;
					btn.BackColor = this.BorderFillColor;
					btn.Size = new Size(BUTTON_WIDTH, BUTTON_HEIGHT);
					btn.Location = new Point(x, height);
					btn.TabIndex = i;
					btn.Click += new EventHandler(onButtonClick);
					this.Controls.Add(btn);
					m_alButtons.Add(btn);
					x += BUTTON_WIDTH + 8;
				}
				// Leaves a 14-px margin below the button row; a box without buttons ends 16 px
				// under the text.
				height += BUTTON_HEIGHT + 14;
			}
			this.ClientSize = new Size(width, height);
		}

		/// <summary>The result of the button pressed (Cancel when closed, None when timed out).</summary>
		public DialogResult Result
		{
			get { return m_enResult; }
		}

		/// <summary>Milliseconds after which the box closes by itself (0: never).</summary>
		public int Timeout
		{
			get { return m_intTimeout; }
			set { m_intTimeout = value; }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Focusing the first button makes it the default for Enter and Space.
			if (m_alButtons.Count > 0)
				((ImgButton)m_alButtons[0]).Focus();
			// The timer is created here, not in the constructor, so the countdown starts when the
			// box appears. The timeout must therefore be set before ShowDialog, as show does.
			if (m_intTimeout > 0)
			{
				m_tmrTimeout = new Timer();
				m_tmrTimeout.Interval = m_intTimeout;
				m_tmrTimeout.Tick += new EventHandler(onTimeout);
				m_tmrTimeout.Start();
			}
		}

		/// <summary>
		/// The timer is stopped first so it fires only once. Result is set to None to tell a
		/// timeout from the user's Cancel, while DialogResult = Cancel ends the modal loop.
		/// </summary>
		private void onTimeout(object sender, EventArgs e)
		{
			m_tmrTimeout.Stop();
			m_enResult = DialogResult.None;
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Setting DialogResult ends ShowDialog's modal loop with the result stored in the pressed
		/// button's Tag.
		/// </summary>
		private void onButtonClick(object sender, EventArgs e)
		{
			m_enResult = (DialogResult)((Control)sender).Tag;
			this.DialogResult = m_enResult;
			this.Close();
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape presses Cancel, else No, else the only button. For YesNo it presses No, and
			// for OK it presses OK. With no buttons it just closes the box, and Result stays
			// Cancel.
			if (keyData == Keys.Escape)
			{
				ImgButton cancel = findButton(DialogResult.Cancel);
				if (cancel == null) cancel = findButton(DialogResult.No);
				if (cancel == null && m_alButtons.Count == 1) cancel = (ImgButton)m_alButtons[0];
				if (cancel != null)
					cancel.PerformClick();
				else
					this.Close();
				return true;
			}
			if (keyData == Keys.Enter && m_alButtons.Count > 0)
			{
				ImgButton btn = this.ActiveControl as ImgButton;
				// When focus is not on one of the box's buttons, Enter presses the first button.
				if (btn == null || !m_alButtons.Contains(btn))
					btn = (ImgButton)m_alButtons[0];
				btn.PerformClick();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		private ImgButton findButton(DialogResult result)
		{
			foreach (ImgButton btn in m_alButtons)
				if ((DialogResult)btn.Tag == result)
					return btn;
			return null;
		}

		/// <summary>
		/// The timer exists only if OnShown started it, so a box closed before it was shown has
		/// nothing to dispose here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && m_tmrTimeout != null)
			{
				m_tmrTimeout.Dispose();
				m_tmrTimeout = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lists the results in left-to-right button order. Any value not listed, including -1 for
		/// no buttons, gives an empty array.
		/// </summary>
		private static DialogResult[] resultsFor(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OK: return new DialogResult[] { DialogResult.OK };
				case MessageBoxButtons.OKCancel: return new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
				case MessageBoxButtons.YesNo: return new DialogResult[] { DialogResult.Yes, DialogResult.No };
				case MessageBoxButtons.YesNoCancel: return new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
				case MessageBoxButtons.RetryCancel: return new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
				case MessageBoxButtons.AbortRetryIgnore: return new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
				default: return new DialogResult[0];
			}
		}

		/// <summary>
		/// Each caption puts an ampersand before its first letter. Other results fall back to the
		/// enum name.
		/// </summary>
		private static string captionFor(DialogResult result)
		{
			switch (result)
			{
				case DialogResult.OK: return "&OK";
				case DialogResult.Cancel: return "&Cancel";
				case DialogResult.Yes: return "&Yes";
				case DialogResult.No: return "&No";
				case DialogResult.Retry: return "&Retry";
				case DialogResult.Abort: return "&Abort";
				case DialogResult.Ignore: return "&Ignore";
				default: return result.ToString();
			}
		}

		/// <summary>
		/// Only four icon kinds give a picture. Hand and Stop share Error's value, Exclamation
		/// shares Warning's, and Asterisk shares Information's, so those map too. None, or a
		/// failure, gives null, and then no picture box is added.
		/// </summary>
		private static Icon iconFor(MessageBoxIcon icon)
		{
			try
			{
				switch (icon)
				{
					case MessageBoxIcon.Error: return SystemIcons.Error;
					case MessageBoxIcon.Warning: return SystemIcons.Warning;
					case MessageBoxIcon.Information: return SystemIcons.Information;
					case MessageBoxIcon.Question: return SystemIcons.Question;
					default: return null;
				}
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
