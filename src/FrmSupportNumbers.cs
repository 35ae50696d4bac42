/*
 * Shows support phone numbers in four coloured tables, one each for the AMR, GER, GAR and
 * toll-free lists. The constructor creates the lists. populateSupportNumbers then fills them once
 * from SupportNumbers.txt beside the executable, sorting each line by which localized prefix it
 * starts with. OnPaint draws each table's fill, border and vertical divider, then its row lines
 * through DrawPartitions and its cell text through DrawData. The divider offset in OnPaint matches
 * the midLineDisp passed to DrawData, so the text lines up with the columns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Collections;

namespace CyreZo
{
	public class FrmSupportNumbers : RoundForm
	{
		private ImgButton imgButtonClose;
		private System.ComponentModel.Container components = null;
		Rectangle rectAMR;
		Rectangle rectGER;
		Rectangle rectGAR;
		Rectangle rectTollFree;

		/// <summary>
		/// Each entry is the text after a file line's first comma; DrawData splits it again on
		/// commas into its left and right cells.
		/// </summary>
		ArrayList AMRList;
		ArrayList GERList;
		ArrayList GARList;
		ArrayList TollFreeList;

		public FrmSupportNumbers()
		{
			InitializeComponent();

			AMRList = new ArrayList();
			GERList = new ArrayList();
			GARList = new ArrayList();
			TollFreeList = new ArrayList();

			// The four tables, two by two; OnPaint draws each one's image 30 pixels above it.
			rectAMR = new Rectangle(24, 72, 300, 168);
			rectGER = new Rectangle(350, 72, 300, 168);
			rectGAR = new Rectangle(24, 296, 300, 168);
			rectTollFree = new Rectangle(350, 296, 300, 168);

			// Must follow the list creation above, since it reads AMRList.Count.
			populateSupportNumbers();

			this.Text = GUIFuncLib.ActiveLang.getString(Common.Support);
			GUIFuncLib.initDialogImages(this, true);
			GUIFuncLib.initImgButton28(imgButtonClose);
			imgButtonClose.Caption = GUIFuncLib.ActiveLang.getString(Common.Close);
			MaximizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
		}

		/// <summary>
		/// Loads only while AMRList is empty. Lines matching no prefix are dropped, and any
		/// exception, such as a missing file, is caught and ignored, leaving the lists as far as
		/// they got.
		/// </summary>
		private void populateSupportNumbers()
		{
			if(AMRList.Count == 0)
			{
				try
				{				
					string str = null;
					string path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),"SupportNumbers.txt");
						
					StreamReader reader = File.OpenText(path);
					while((str = reader.ReadLine() )!= null)
					{
						// Keeps everything after the first comma; with no comma IndexOf gives -1,
						// so the whole line is kept. For "X,Office,123", strNo is "Office,123".
						string strNo = str.Substring(str.IndexOf(",") + 1);
						if(str.StartsWith(GUIFuncLib.ActiveLang.getString(Common.AMR)))
						{
							AMRList.Add(strNo);
						}
						else if(str.StartsWith(GUIFuncLib.ActiveLang.getString(Common.GER)))
						{
							GERList.Add(strNo);
						}
						else if(str.StartsWith(GUIFuncLib.ActiveLang.getString(Common.GAR)))
						{
							GARList.Add(strNo);
						}
						else if(str.StartsWith(GUIFuncLib.ActiveLang.getString(Common.TollFree)))
						{
							TollFreeList.Add(strNo);
						}
					}
					reader.Close();
				}
				catch
				{
				}	
			}
		}
		/// <summary>
		/// Draws rows - 1 horizontal lines across rect, splitting it into bands; rows of 0 becomes
		/// 1, which draws none and avoids dividing by zero. The height is divided as integers, so
		/// 168 over 5 rows gives bands of 33, with lines at 33, 66, 99 and 132 below the top.
		/// </summary>
		private void DrawPartitions(Rectangle rect,int rows, PaintEventArgs e, Pen pen)
		{
			if(rows == 0)
				rows = 1;
			float partition = (rect.Height)/rows;
			for(int i = 1; i < rows; i++)
			{
				float y1 = rect.Left;
				float y2 = rect.Left+rect.Width;
				float x1 = rect.Top + i * partition;
				float x2 = x1;
				e.Graphics.DrawLine(pen,y1,x1,y2,x2);
			}
		}
		/// <summary>
		/// Each entry gets a band of the same integer height DrawPartitions uses, with a left cell
		/// of rect.Width/2 + midLineDisp and a right cell for the rest: for AMR with -10, that is
		/// 140 and 160 pixels. Entries with no comma draw nothing.
		/// </summary>
		private void DrawData(Rectangle rect,int midLineDisp,PaintEventArgs e,ArrayList list)
		{
			int num = list.Count;
			if(num > 0)
			{
				float partition = (rect.Height)/num;
				Font font = new Font("Arial",9);
				for(int i = 0;i < num; i++)
				{
					string s = list[i].ToString();
					string[] strArray = s.Split(new char[] {','});
					float y1 = rect.Left;
					float y2 = rect.Left+rect.Width;
					float x1 = rect.Top + i * partition;
					float x2 = x1;

					RectangleF rect1 = new RectangleF(y1,x1,rect.Width/2+midLineDisp,partition);
					RectangleF rect2 = new RectangleF(rect1.Left+rect1.Width,x1,rect.Width-rect1.Width,partition);
					
					
					StringFormat strFormat = new StringFormat();
					strFormat.Alignment = StringAlignment.Center;
					if(strArray.Length > 1)
					{
						// In GAR, row 1's left text is skipped and the other left cells are
						// doubled in height, so row 0's left text spans rows 0 and 1.
						if(rect == rectGAR)
							if(i==1)
							{
							}
							else
							{
							   rect1.Height *=2;
							   e.Graphics.DrawString(strArray[0],font,new SolidBrush(Color.Black),
								rect1,
								strFormat);
							}
						else
							e.Graphics.DrawString(strArray[0],font,new SolidBrush(Color.Black),
							rect1,
							strFormat);

						e.Graphics.DrawString(strArray[1],font,new SolidBrush(Color.Black),
							rect2,
							strFormat);
					}
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Pen pen = new Pen(Color.Black,1);
			Font titleFont = new Font("Arial",14,FontStyle.Bold);

			//AMR
			e.Graphics.DrawImage(GUIFuncLib.ActiveSkin.IMAGES_AMR_BLUE,rectAMR.Left+(rectAMR.Width/2-20),rectAMR.Top-30);
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(254,254,153)),rectAMR);
			e.Graphics.DrawRectangle(pen,rectAMR);
			e.Graphics.DrawLine(pen,rectAMR.Left+rectAMR.Width/2-10,rectAMR.Top,rectAMR.Left+rectAMR.Width/2-10,rectAMR.Top + rectAMR.Height);
			DrawPartitions(rectAMR,AMRList.Count,e,pen);			
			
			DrawData(rectAMR,-10,e,AMRList);

			//Generic EU
			e.Graphics.DrawImage(GUIFuncLib.ActiveSkin.IMAGES_GER_BLUE,rectGER.Left+(rectGER.Width/2-20),rectGER.Top-30);
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(254,102,254)),rectGER);
			e.Graphics.DrawRectangle(pen,rectGER);
			e.Graphics.DrawLine(pen,rectGER.Left+rectGER.Width/2-20,rectGER.Top,rectGER.Left+rectGER.Width/2-20,rectGER.Top + rectGER.Height);
			DrawPartitions(rectGER,GERList.Count,e,pen);
			
			DrawData(rectGER,-20,e,GERList);

			//Generic AR
			e.Graphics.DrawImage(GUIFuncLib.ActiveSkin.IMAGES_GAR_BLUE,rectGAR.Left+(rectGAR.Width/2-20),rectGAR.Top-30);
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(102,254,254)),rectGAR);
			e.Graphics.DrawRectangle(pen,rectGAR);
			e.Graphics.DrawLine(pen,rectGAR.Left+rectGAR.Width/2-20,rectGAR.Top,rectGAR.Left+rectGAR.Width/2-20,rectGAR.Top + rectGAR.Height);
			// Runs from the GAR divider to the right edge, so row lines leave the left column
			// whole for the merged cells.
			Rectangle rectSlip = new Rectangle(rectGAR.Left + rectGAR.Width/2-20,rectGAR.Top,
					rectGAR.Width/2+20,
					rectGAR.Height);
			DrawPartitions(rectSlip,GARList.Count,e,pen);
			
			DrawData(rectGAR,-20,e,GARList);

			//Toll Free

			e.Graphics.DrawImage(GUIFuncLib.ActiveSkin.IMAGES_TOLLFREE_BLUE,rectTollFree.Left+(rectTollFree.Width/2-50),rectTollFree.Top-30);
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(254,153,51)),rectTollFree);
			e.Graphics.DrawRectangle(pen,rectTollFree);
			e.Graphics.DrawLine(pen,rectTollFree.Left+rectTollFree.Width/2,rectTollFree.Top,rectTollFree.Left+rectTollFree.Width/2,rectTollFree.Top + rectTollFree.Height);
			DrawPartitions(rectTollFree,TollFreeList.Count,e,pen);
			
			DrawData(rectTollFree,0,e,TollFreeList);
			
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region "Windows Form Designer generated code"
		
		private void InitializeComponent()
		{
			this.imgButtonClose = new ImgButton();
			this.SuspendLayout();
			// 
			// imgButtonClose
			// 
			this.imgButtonClose.AutoSize = false;
			this.imgButtonClose.Caption = "";
			this.imgButtonClose.CaptionAtBottom = false;
			this.imgButtonClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonClose.ImageOff = null;
			this.imgButtonClose.ImageOn = null;
			this.imgButtonClose.Location = new System.Drawing.Point(560, 480);
			this.imgButtonClose.Name = "imgButtonClose";
			this.imgButtonClose.ShowFocusRect = false;
			this.imgButtonClose.Size = new System.Drawing.Size(64, 24);
			this.imgButtonClose.TabIndex = 15;
			this.imgButtonClose.Click += new System.EventHandler(this.imgButtonClose_Click);
			// 
			// FrmSupportNumbers
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(674, 510);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.imgButtonClose});
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "FrmSupportNumbers";
			this.Text = "FrmSupportNumbers";
			this.ResumeLayout(false);

		}
		#endregion

		private void imgButtonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}		
	}
}
