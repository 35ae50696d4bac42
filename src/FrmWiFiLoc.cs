// The details of one Wi-Fi hotspot of the locator's results (FrmWiFiSearchRes opens it from a location link):
// its 12 fields from WLANLocator/ZM.WDB, read-only, and a Close button.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	public class FrmWiFiLoc : RoundForm
	{
		/// <summary>
		/// One count drives the arrays, the fill loop and the layout: row i sits at y = 64 + 28 *
		/// i, so with 12 rows the last row is at 372, the Close button at 64 + 336 + 8 = 408 and
		/// the client height is 64 + 336 + 48 = 448.
		/// </summary>
		private const int FIELDS = 12;

		/// <summary>
		/// Parallel arrays: index i pairs a caption label, a read-only value box and the i-th
		/// constructor argument.
		/// </summary>
		private ZMLabel[] lblCaptions;
		private ZMTextBox[] txtValues;
		private ImgButton imgButtonClose;

		private System.ComponentModel.Container components = null;

		public FrmWiFiLoc(string strProvider, string strLocation, string strLocType, string strAddress1, string strAddress2,
			string strCity, string strState, string strPostalCode, string strCountryName, string strEmail, string strPhone,
			string strCoverage)
		{
			InitializeComponent();

			// The order must match the captions below entry for entry, and both arrays need FIELDS
			// entries, since the loop indexes them up to FIELDS - 1.
			string[] arrValues = new string[] { strProvider, strLocation, strLocType, strAddress1, strAddress2, strCity,
				strState, strPostalCode, strCountryName, strEmail, strPhone, strCoverage };
			// The fifth caption is empty, so the second address line sits unlabeled under the
			// street address.
			string[] arrCaptions = new string[] {
				GUIContext.ActiveLang.getString(Common.Label_ServiceProvider),
				GUIContext.ActiveLang.getString(Common.Location),
				GUIContext.ActiveLang.getString(Common.Label_LocationType),
				GUIContext.ActiveLang.getString(Common.StreetAddr),
				"",
				GUIContext.ActiveLang.getString(Common.Label_City),
				GUIContext.ActiveLang.getString(Common.State),
				GUIContext.ActiveLang.getString(Common.Label_PostalCode),
				GUIContext.ActiveLang.getString(Common.Label_Country),
				GUIContext.ActiveLang.getString(Common.Email),
				GUIContext.ActiveLang.getString(Common.Phone),
				GUIContext.ActiveLang.getString(Common.Label_Coverage) };

			for (int i = 0; i < FIELDS; i++)
			{
				lblCaptions[i].Text = arrCaptions[i];
				txtValues[i].Text = arrValues[i];
				lblCaptions[i].Font = txtValues[i].Font = GUIContext.ActiveSkin.FONTS_DATA;
			}

			DialogResult = DialogResult.Cancel;
			this.Text = GUIContext.ActiveLang.getString(Common.Location) + " - " + strLocation;
			GUIFuncLib.initDialogImages(this, true, "Location", 50, this.Height - 65);
			GUIFuncLib.initImgButton28(imgButtonClose);
			imgButtonClose.Caption = GUIContext.ActiveLang.getString(Common.Close);

			MaximizeBox = false;
			MinimizeBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblCaptions = new ZMLabel[FIELDS];
			this.txtValues = new ZMTextBox[FIELDS];
			this.imgButtonClose = new ImgButton();
			this.SuspendLayout();
			// 
			// one caption and one read-only value per field, a row each
			// 
			for (int i = 0; i < FIELDS; i++)
			{
				this.lblCaptions[i] = new ZMLabel();
				this.lblCaptions[i].Location = new System.Drawing.Point(16, 64 + i * 28);
				this.lblCaptions[i].Name = "lblCaption" + i;
				this.lblCaptions[i].Size = new System.Drawing.Size(136, 22);
				this.lblCaptions[i].TabIndex = 2 * i;

				this.txtValues[i] = new ZMTextBox();
				this.txtValues[i].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.txtValues[i].Location = new System.Drawing.Point(160, 64 + i * 28);
				this.txtValues[i].Name = "txtValue" + i;
				this.txtValues[i].ReadOnly = true;
				this.txtValues[i].Size = new System.Drawing.Size(280, 22);
				this.txtValues[i].TabIndex = 2 * i + 1;

				this.Controls.Add(this.lblCaptions[i]);
				this.Controls.Add(this.txtValues[i]);
			}
			// 
			// imgButtonClose
			// 
			this.imgButtonClose.AutoSize = false;
			this.imgButtonClose.Caption = "&Close";
			this.imgButtonClose.CaptionAtBottom = false;
			this.imgButtonClose.ImageOff = null;
			this.imgButtonClose.ImageOn = null;
			this.imgButtonClose.Location = new System.Drawing.Point(360, 64 + FIELDS * 28 + 8);
			this.imgButtonClose.Name = "imgButtonClose";
			this.imgButtonClose.ShowFocusRect = true;
			this.imgButtonClose.Size = new System.Drawing.Size(80, 24);
			this.imgButtonClose.TabIndex = 2 * FIELDS;
			this.imgButtonClose.Click += new System.EventHandler(this.imgButtonClose_Click);
			// 
			// FrmWiFiLoc
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(456, 64 + FIELDS * 28 + 48);
			this.Controls.Add(this.imgButtonClose);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmWiFiLoc";
			this.Text = "FrmWiFiLoc";
			this.ResumeLayout(false);
		}
		#endregion

		private void imgButtonClose_Click(object sender, System.EventArgs e)
		{
			// There is nothing to save, so OK only records that the Close button, rather than the
			// window frame, ended the dialog.
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
