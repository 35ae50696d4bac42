/*
 * Shows a small fixed-size dialog that offers phone book updates from up to three sources: an
 * Outlook row, a SIM row and a third row. The constructor builds the controls, then InitControls
 * fills in localized text, skin fonts and images, and decides which rows are enabled or visible.
 * That decision uses the active SIM plugin, the connected network, whether Outlook is present and
 * the edition/OEM flags. The SIM button hands the request on to the main form's plugin action, and
 * Cancel closes the dialog.
 */
namespace CyreZo
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog offering phone book updates.
    /// </summary>
    public class frmPhoneBookUpdate : RoundForm
    {
        private FlexButton flexButton1;
        private ZMLabel lblLNUpdate;
        private ZMLabel lblSimUpdate;
        private FlexButton flexButtonSimUpdate;
        private ZMLabel lblOutlookUpdate;
        private FlexButton flexButtonOutlookUpdate;
        private ImgButton imgButtonCancel;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public frmPhoneBookUpdate()
        {
            // InitializeComponent must run first because InitControls reads and sets properties on
            // the controls it creates; swapping the calls would dereference null fields.
            this.InitializeComponent();
            this.InitControls();

            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        }

        #region Function Section ------------------

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here, and only on the disposing path;
            // base.Dispose runs in both cases.
            if (disposing)
                if (this.components != null) components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// To get the desired language Strings
        /// </summary>	
        private void InitControls()
        {
            // The last argument is derived from the form's current Height, so it follows the size
            // set in InitializeComponent.
            GUIFuncLib.initDialogImages(this, true, "Phone Book Updates", 50, this.Height - 65);

            Text = GUIContext.ActiveLang.getString(Common.PhoneBookUpdate_Title);
            imgButtonCancel.Caption = "&" + GUIContext.ActiveLang.getString(Common.SendSMS_Close);

            GUIFuncLib.initImgButton28(imgButtonCancel);

            lblOutlookUpdate.Text = GUIContext.ActiveLang.getString(Common.PhoneBookUpdate_Out_Update);

            lblSimUpdate.Text = GUIContext.ActiveLang.getString(Common.PhoneBookUpdate_SIM_Update);
            lblLNUpdate.Text = GUIContext.ActiveLang.getString(Common.PhoneBookUpdate_LNUpdate);
            // The chained assignment gives all three labels the same skin data font.
            lblOutlookUpdate.Font = lblSimUpdate.Font = lblLNUpdate.Font = GUIContext.ActiveSkin.FONTS_DATA;
            flexButtonOutlookUpdate.CaptionImage = GUIContext.ActiveSkin.IMAGES_OUTLOOK_UPDATES;

            flexButtonSimUpdate.CaptionImage = GUIContext.ActiveSkin.IMAGES_SIM_UPDATES;

            flexButton1.CaptionImage = GUIContext.ActiveSkin.IMAGES_LOTUS_UPDATES;

            DevicePlugin plugin;
            plugin = GUIFuncLib.GetActivePlugin(typeof(ISIM));
            // The SIM row is enabled only when a SIM plugin is found, reports IsReady and a true
            // SIM status, and the network is neither EVDO nor FIU_LDU; with no plugin it stays
            // disabled.
            if (plugin != null)
                lblSimUpdate.Enabled = flexButtonSimUpdate.Enabled = plugin.IsReady && ((ISIM)plugin).SIMStatus.getStatus(SIMStateType.SIM)
                    && !(GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.EVDO || GUIContext.Instance.MainForm.ConnectedNetwork == NetworkType.FIU_LDU);
            else
                lblSimUpdate.Enabled = flexButtonSimUpdate.Enabled = false;
            // When Outlook is not found, the label is also given DimGray text on top of being
            // disabled.
            lblOutlookUpdate.Enabled = flexButtonOutlookUpdate.Enabled = GUIFuncLib.OutlookExists();
            if (!lblOutlookUpdate.Enabled)
                lblOutlookUpdate.ForeColor = System.Drawing.Color.DimGray;
            // The third row is hidden in every case, whatever the designer settings say.
            lblLNUpdate.Visible = false;
            flexButton1.Visible = false;
            // For Edition2 with the DORBEREL OEM flag, the Outlook row is hidden too, which leaves
            // only the SIM row and Cancel.
            if (GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Edition2 &&
                GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.DORBEREL)
            {
                lblOutlookUpdate.Visible = false;
                flexButtonOutlookUpdate.Visible = false;

            }
        }

        private void StartOutlookUpdate()
        {
        }

        private void StartSIMUpdate()
        {
            // Passes code 800 and a single string argument to the main form's plugin dispatcher;
            // this dialog stays open afterwards.
            GUIContext.Instance.MainForm.PerformPluginAct(800, new object[] { "SHOWIMPEXPSIM" });
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPhoneBookUpdate));
            this.imgButtonCancel = new ImgButton();
            this.flexButton1 = new CyreZo.FlexButton();
            this.lblLNUpdate = new CyreZo.ZMLabel();
            this.lblSimUpdate = new CyreZo.ZMLabel();
            this.flexButtonSimUpdate = new CyreZo.FlexButton();
            this.lblOutlookUpdate = new CyreZo.ZMLabel();
            this.flexButtonOutlookUpdate = new CyreZo.FlexButton();
            this.SuspendLayout();
            // 
            // imgButtonCancel
            // 
            this.imgButtonCancel.Caption = "Cancel";
            this.imgButtonCancel.CaptionAtBottom = false;
            this.imgButtonCancel.ImageOff = null;
            this.imgButtonCancel.ImageOn = null;
            this.imgButtonCancel.Location = new System.Drawing.Point(202, 175);
            this.imgButtonCancel.Name = "imgButtonCancel";
            this.imgButtonCancel.ShowFocusRect = false;
            this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
            this.imgButtonCancel.TabIndex = 12;
            this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
            // 
            // flexButton1
            // 
            this.flexButton1.ActiveBorderColor = System.Drawing.Color.Black;
            this.flexButton1.Caption = "";
            this.flexButton1.CaptionImage = ((System.Drawing.Image)(resources.GetObject("flexButton1.CaptionImage")));
            this.flexButton1.Direction = CyreZo.CaptionDirection.Left;
            this.flexButton1.Enabled = false;
            this.flexButton1.Location = new System.Drawing.Point(32, 120);
            this.flexButton1.Margin = 4;
            this.flexButton1.Name = "flexButton1";
            this.flexButton1.Size = new System.Drawing.Size(32, 32);
            this.flexButton1.TabIndex = 18;
            // 
            // lblLNUpdate
            // 
            this.lblLNUpdate.BackColor = System.Drawing.Color.Transparent;
            this.lblLNUpdate.Location = new System.Drawing.Point(75, 128);
            this.lblLNUpdate.Name = "lblLNUpdate";
            this.lblLNUpdate.Size = new System.Drawing.Size(193, 18);
            this.lblLNUpdate.TabIndex = 17;
            this.lblLNUpdate.Text = "Check for Lotus Notes Update";
            // 
            // lblSimUpdate
            // 
            this.lblSimUpdate.BackColor = System.Drawing.Color.Transparent;
            this.lblSimUpdate.Location = new System.Drawing.Point(75, 90);
            this.lblSimUpdate.Name = "lblSimUpdate";
            this.lblSimUpdate.Size = new System.Drawing.Size(193, 18);
            this.lblSimUpdate.TabIndex = 16;
            this.lblSimUpdate.Text = "Check for SIM Updates";
            // 
            // flexButtonSimUpdate
            // 
            this.flexButtonSimUpdate.ActiveBorderColor = System.Drawing.Color.Black;
            this.flexButtonSimUpdate.Caption = "";
            this.flexButtonSimUpdate.CaptionImage = ((System.Drawing.Image)(resources.GetObject("flexButtonSimUpdate.CaptionImage")));
            this.flexButtonSimUpdate.Direction = CyreZo.CaptionDirection.Left;
            this.flexButtonSimUpdate.Location = new System.Drawing.Point(32, 80);
            this.flexButtonSimUpdate.Margin = 4;
            this.flexButtonSimUpdate.Name = "flexButtonSimUpdate";
            this.flexButtonSimUpdate.Size = new System.Drawing.Size(32, 32);
            this.flexButtonSimUpdate.TabIndex = 15;
            this.flexButtonSimUpdate.Click += new System.EventHandler(this.flexButtonSimUpdate_Click);
            // 
            // lblOutlookUpdate
            // 
            this.lblOutlookUpdate.BackColor = System.Drawing.Color.Transparent;
            this.lblOutlookUpdate.Location = new System.Drawing.Point(75, 48);
            this.lblOutlookUpdate.Name = "lblOutlookUpdate";
            this.lblOutlookUpdate.Size = new System.Drawing.Size(193, 18);
            this.lblOutlookUpdate.TabIndex = 14;
            this.lblOutlookUpdate.Text = "Check for Outlook Update";
            // 
            // flexButtonOutlookUpdate
            // 
            this.flexButtonOutlookUpdate.ActiveBorderColor = System.Drawing.Color.Black;
            this.flexButtonOutlookUpdate.Caption = "";
            this.flexButtonOutlookUpdate.CaptionImage = ((System.Drawing.Image)(resources.GetObject("flexButtonOutlookUpdate.CaptionImage")));
            this.flexButtonOutlookUpdate.Direction = CyreZo.CaptionDirection.Left;
            this.flexButtonOutlookUpdate.Location = new System.Drawing.Point(32, 40);
            this.flexButtonOutlookUpdate.Margin = 4;
            this.flexButtonOutlookUpdate.Name = "flexButtonOutlookUpdate";
            this.flexButtonOutlookUpdate.Size = new System.Drawing.Size(32, 32);
            this.flexButtonOutlookUpdate.TabIndex = 13;
            this.flexButtonOutlookUpdate.Click += new System.EventHandler(this.flexButtonOutlookUpdate_Click);
            this.flexButtonOutlookUpdate.Paint += new System.Windows.Forms.PaintEventHandler(this.flexButtonOutlookUpdate_Paint);
            // 
            // frmPhoneBookUpdate
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(332, 214);
            this.Controls.Add(this.flexButton1);
            this.Controls.Add(this.lblLNUpdate);
            this.Controls.Add(this.lblSimUpdate);
            this.Controls.Add(this.flexButtonSimUpdate);
            this.Controls.Add(this.lblOutlookUpdate);
            this.Controls.Add(this.flexButtonOutlookUpdate);
            this.Controls.Add(this.imgButtonCancel);
            this.DockPadding.Top = 24;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmPhoneBookUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmPhoneBookUpdate";
            this.Controls.SetChildIndex(this.imgButtonCancel, 0);
            this.Controls.SetChildIndex(this.flexButtonOutlookUpdate, 0);
            this.Controls.SetChildIndex(this.lblOutlookUpdate, 0);
            this.Controls.SetChildIndex(this.flexButtonSimUpdate, 0);
            this.Controls.SetChildIndex(this.lblSimUpdate, 0);
            this.Controls.SetChildIndex(this.lblLNUpdate, 0);
            this.Controls.SetChildIndex(this.flexButton1, 0);
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Section --------------
        private void flexButtonOutlookUpdate_Click(object sender, System.EventArgs e)
        {
            this.StartOutlookUpdate();
        }

        private void flexButtonSimUpdate_Click(object sender, System.EventArgs e)
        {
            this.StartSIMUpdate();
        }

        private void imgButtonCancel_Click(object sender, System.EventArgs e)
        {
            // Closing the form leads into Dispose, which releases the components container.
            this.Close();
        }

        private void flexButtonOutlookUpdate_Paint(object sender, PaintEventArgs e)
        {

        }
        #endregion

    }
}
