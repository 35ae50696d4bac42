using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;

namespace CyreZo
{
    /// <summary>
    /// The Class FrmAboutUs. This class is used to display the
    /// version of application and copy right information.
    /// </summary>
    public class FrmAboutUs : RoundForm
    {
        private FlexPanel flexPanelTop;
        private ZMLabel lblVersionProdId;
        /// <summary>
        /// The skin's small logo image, assigned at the end of the constructor.
        /// </summary>
        private System.Drawing.Image m_imgLogo;
        private ZMLabel lblUserInfo;
        private ZMPictureBox pbUserInfo;
        private ImgButton imgButtonLicense;
        private ImgButton imgButtonSystem;
        private ZMLabel lblContactInfo_Title;
        private MelsatiaPrefs zafariprefs;
        private Label lblInternet;
        private Label lblEmail;
        private LinkLabel linkLabelInternet;
        private LinkLabel linkLabelEmail;
        private ImgButton imgBtnOK;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Class Constructor
        /// </summary>
        public FrmAboutUs()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            zafariprefs = new MelsatiaPrefs();
            // Only the Lite edition with one of four OEM flags gets an OEM-specific title; any
            // other edition or flag, including Lite with an unlisted OEM, falls through to the
            // generic About string.
            if ((GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Melsatia_Lite) && (GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.ZENLERA))
                this.Text = GUIContext.ActiveLang.getString(Common.AboutZenlera);
            else if ((GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Melsatia_Lite) && (GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.GARVAVEL))
                this.Text = GUIContext.ActiveLang.getString(Common.AboutGarvavel);
            else if ((GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Melsatia_Lite) && (GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.TELVONOR))
                this.Text = GUIContext.ActiveLang.getString(Common.AboutTelvonor);

            else if ((GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Melsatia_Lite) && (GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.VALDAVIO))
                this.Text = GUIContext.ActiveLang.getString(Common.AboutVALDAVIO);

            else this.Text = GUIContext.ActiveLang.getString(Common.About);


            GUIFuncLib.initDialogImages(this, false);
            BackColor = System.Drawing.Color.White;
            // The top panel is docked across the form's top edge by InitializeComponent and here
            // draws the skin's About banner with no border.
            flexPanelTop.DrawImage = GUIContext.ActiveSkin.IMAGES_ABOUTUS;
            flexPanelTop.BorderStyle = BorderStyle.None;

            lblVersionProdId.Text = GUIFuncLib.getZMVersion() + System.Environment.NewLine + GUIContext.ActiveLang.getString(Common.Copyright);

            lblContactInfo_Title.Text = GUIContext.ActiveLang.getString(Common.Aboutus_ContactInfo_Title);
            lblInternet.Text = GUIFuncLib.ActiveLang.getString(Common.Internet);
            lblEmail.Text = GUIFuncLib.ActiveLang.getString(Common.Email);
            linkLabelInternet.Text = GUIFuncLib.ActiveLang.getString(Common.Website);
            linkLabelEmail.Text = GUIFuncLib.ActiveLang.getString(Common.EmailRemote);

            // The OK and License captions start with an ampersand while System Info does not; all
            // three are passed to initImgButton28 only after their captions are set.
            imgBtnOK.Caption = "&" + GUIContext.ActiveLang.getString(Common.Ok);
            imgButtonLicense.Caption = "&" + GUIContext.ActiveLang.getString(Common.License);
            imgButtonSystem.Caption = GUIContext.ActiveLang.getString(Common.System_Info);
            
            GUIFuncLib.initImgButton28(imgBtnOK);
            GUIFuncLib.initImgButton28(imgButtonLicense);
            GUIFuncLib.initImgButton28(imgButtonSystem);
        // Same edition and OEM branching as the title. Each branch builds one layout with CR LF
        // pairs: the license heading, the registered user from the KeyRegUser setting, a blank
        // line, the registration-number label and the product key. This gives five lines: heading,
        // user, blank, label, key.
        if ((GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Melsatia_Lite) && (GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.ZENLERA))
                lblUserInfo.Text = GUIContext.ActiveLang.getString(Common.Melsatia_Licence_Copy_Zenlera) + Convert.ToChar(13) + Convert.ToChar(10) + AppDataHandler.Instance.ReadKey("KeyRegUser") + Convert.ToChar(13) + Convert.ToChar(10) + Convert.ToChar(13) + Convert.ToChar(10) + GUIContext.ActiveLang.getString(Common.Reg_No) + Convert.ToChar(13) + Convert.ToChar(10) + AppDataHandler.Instance.CriticalDetails.ProductKey;
            else if ((GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Melsatia_Lite) && (GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.GARVAVEL))
                lblUserInfo.Text = GUIContext.ActiveLang.getString(Common.Melsatia_Licence_Copy_Garvavel) + Convert.ToChar(13) + Convert.ToChar(10) + AppDataHandler.Instance.ReadKey("KeyRegUser") + Convert.ToChar(13) + Convert.ToChar(10) + Convert.ToChar(13) + Convert.ToChar(10) + GUIContext.ActiveLang.getString(Common.Reg_No) + Convert.ToChar(13) + Convert.ToChar(10) + AppDataHandler.Instance.CriticalDetails.ProductKey;
            else if ((GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Melsatia_Lite) && (GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.TELVONOR))
                lblUserInfo.Text = GUIContext.ActiveLang.getString(Common.Melsatia_Licence_Copy_Telvonor) + Convert.ToChar(13) + Convert.ToChar(10) + AppDataHandler.Instance.ReadKey("KeyRegUser") + Convert.ToChar(13) + Convert.ToChar(10) + Convert.ToChar(13) + Convert.ToChar(10) + GUIContext.ActiveLang.getString(Common.Reg_No) + Convert.ToChar(13) + Convert.ToChar(10) + AppDataHandler.Instance.CriticalDetails.ProductKey;
            else if ((GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.Melsatia_Lite) && (GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.VALDAVIO))
                lblUserInfo.Text = GUIContext.ActiveLang.getString(Common.Melsatia_Licence_Copy_VALDAVIO) + Convert.ToChar(13) + Convert.ToChar(10) + AppDataHandler.Instance.ReadKey("KeyRegUser") + Convert.ToChar(13) + Convert.ToChar(10) + Convert.ToChar(13) + Convert.ToChar(10) + GUIContext.ActiveLang.getString(Common.Reg_No) + Convert.ToChar(13) + Convert.ToChar(10) + AppDataHandler.Instance.CriticalDetails.ProductKey;
            else
                lblUserInfo.Text = GUIContext.ActiveLang.getString(Common.Melsatia_Licence_Copy) + Convert.ToChar(13) + Convert.ToChar(10) + AppDataHandler.Instance.ReadKey("KeyRegUser") + Convert.ToChar(13) + Convert.ToChar(10) + Convert.ToChar(13) + Convert.ToChar(10) + GUIContext.ActiveLang.getString(Common.Reg_No)  + Convert.ToChar(13) + Convert.ToChar(10) + AppDataHandler.Instance.CriticalDetails.ProductKey;

            m_imgLogo = GUIContext.ActiveSkin.IMAGES_SMALL_LOGO;


            // Fixed dialog border with no minimize or maximize box, matching ControlBox being off
            // in InitializeComponent.
            MaximizeBox = false;
            MinimizeBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }


        /// <summary>
        /// Overloaded Method to clean up any resources being used. This method suppresses
        /// the default base class implementation.
        /// </summary>
        /// <param name="disposing">True if resources must be released</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on an explicit dispose, then lets the base form
            // release the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        ///  Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmAboutUs));
            this.flexPanelTop = new CyreZo.FlexPanel();
            this.lblVersionProdId = new CyreZo.ZMLabel();
            this.pbUserInfo = new CyreZo.ZMPictureBox();
            this.lblUserInfo = new CyreZo.ZMLabel();
            this.imgButtonLicense = new CyreZo.ImgButton();
            this.imgButtonSystem = new CyreZo.ImgButton();
            this.imgBtnOK = new CyreZo.ImgButton();
            this.lblContactInfo_Title = new CyreZo.ZMLabel();
            this.lblInternet = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.linkLabelInternet = new System.Windows.Forms.LinkLabel();
            this.linkLabelEmail = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // flexPanelTop
            // 
            this.flexPanelTop.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.flexPanelTop.DrawImage = null;
            this.flexPanelTop.Location = new System.Drawing.Point(2, 22);
            this.flexPanelTop.Name = "flexPanelTop";
            this.flexPanelTop.PanelShape = CyreZo.FlexPanelShape.None;
            this.flexPanelTop.Size = new System.Drawing.Size(439, 74);
            this.flexPanelTop.TabIndex = 4;
            // 
            // lblVersionProdId
            // 
            this.lblVersionProdId.BackColor = System.Drawing.Color.Transparent;
            this.lblVersionProdId.Location = new System.Drawing.Point(60, 112);
            this.lblVersionProdId.Name = "lblVersionProdId";
            this.lblVersionProdId.Size = new System.Drawing.Size(312, 48);
            this.lblVersionProdId.TabIndex = 6;
            this.lblVersionProdId.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pbUserInfo
            // 
            this.pbUserInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbUserInfo.BackgroundImage")));
            this.pbUserInfo.Location = new System.Drawing.Point(16, 161);
            this.pbUserInfo.Name = "pbUserInfo";
            this.pbUserInfo.Size = new System.Drawing.Size(407, 82);
            this.pbUserInfo.TabIndex = 11;
            this.pbUserInfo.TabStop = false;
            // 
            // lblUserInfo
            // 
            this.lblUserInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(223)), ((System.Byte)(228)));
            this.lblUserInfo.Location = new System.Drawing.Point(22, 170);
            this.lblUserInfo.Name = "lblUserInfo";
            this.lblUserInfo.Size = new System.Drawing.Size(394, 62);
            this.lblUserInfo.TabIndex = 12;
            this.lblUserInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // imgButtonLicense
            // 
            this.imgButtonLicense.AutoSize = false;
            this.imgButtonLicense.Caption = "";
            this.imgButtonLicense.CaptionAtBottom = false;
            this.imgButtonLicense.ImageOff = null;
            this.imgButtonLicense.ImageOn = null;
            this.imgButtonLicense.Location = new System.Drawing.Point(16, 356);
            this.imgButtonLicense.Name = "imgButtonLicense";
            this.imgButtonLicense.ShowFocusRect = false;
            this.imgButtonLicense.Size = new System.Drawing.Size(80, 24);
            this.imgButtonLicense.TabIndex = 9;
            this.imgButtonLicense.Click += new System.EventHandler(this.imgButtonLicense_Click);
            // 
            // imgButtonSystem
            // 
            this.imgButtonSystem.AutoSize = false;
            this.imgButtonSystem.Caption = "";
            this.imgButtonSystem.CaptionAtBottom = false;
            this.imgButtonSystem.ImageOff = null;
            this.imgButtonSystem.ImageOn = null;
            this.imgButtonSystem.Location = new System.Drawing.Point(306, 356);
            this.imgButtonSystem.Name = "imgButtonSystem";
            this.imgButtonSystem.ShowFocusRect = false;
            this.imgButtonSystem.Size = new System.Drawing.Size(120, 24);
            this.imgButtonSystem.TabIndex = 21;
            this.imgButtonSystem.Click += new System.EventHandler(this.imgButtonSystem_Click);
            // 
            // imgBtnOK
            // 
            this.imgBtnOK.AutoSize = false;
            this.imgBtnOK.Caption = "";
            this.imgBtnOK.CaptionAtBottom = false;
            this.imgBtnOK.ImageOff = null;
            this.imgBtnOK.ImageOn = null;
            this.imgBtnOK.Location = new System.Drawing.Point(181, 352);
            this.imgBtnOK.Name = "imgBtnOK";
            this.imgBtnOK.ShowFocusRect = false;
            this.imgBtnOK.Size = new System.Drawing.Size(80, 32);
            this.imgBtnOK.TabIndex = 20;
            this.imgBtnOK.Click += new System.EventHandler(this.imgBtnOK_Click);
            // 
            // lblContactInfo_Title
            // 
            this.lblContactInfo_Title.BackColor = System.Drawing.Color.Transparent;
            this.lblContactInfo_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblContactInfo_Title.Location = new System.Drawing.Point(123, 256);
            this.lblContactInfo_Title.Name = "lblContactInfo_Title";
            this.lblContactInfo_Title.Size = new System.Drawing.Size(186, 24);
            this.lblContactInfo_Title.TabIndex = 15;
            this.lblContactInfo_Title.Text = "label1";
            this.lblContactInfo_Title.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblInternet
            // 
            this.lblInternet.Location = new System.Drawing.Point(96, 288);
            this.lblInternet.Name = "lblInternet";
            this.lblInternet.Size = new System.Drawing.Size(64, 16);
            this.lblInternet.TabIndex = 16;
            this.lblInternet.Text = "label1";
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(96, 311);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(64, 16);
            this.lblEmail.TabIndex = 17;
            this.lblEmail.Text = "label2";
            // 
            // linkLabelInternet
            // 
            this.linkLabelInternet.Location = new System.Drawing.Point(168, 288);
            this.linkLabelInternet.Name = "linkLabelInternet";
            this.linkLabelInternet.Size = new System.Drawing.Size(248, 16);
            this.linkLabelInternet.TabIndex = 18;
            this.linkLabelInternet.TabStop = true;
            this.linkLabelInternet.Text = "linkLabel1";
            this.linkLabelInternet.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelInternet_LinkClicked);
            // 
            // linkLabelEmail
            // 
            this.linkLabelEmail.Location = new System.Drawing.Point(168, 311);
            this.linkLabelEmail.Name = "linkLabelEmail";
            this.linkLabelEmail.Size = new System.Drawing.Size(248, 16);
            this.linkLabelEmail.TabIndex = 19;
            this.linkLabelEmail.TabStop = true;
            this.linkLabelEmail.Text = "linkLabel2";
            this.linkLabelEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelEmail_LinkClicked);
            // 
            // FrmAboutUs
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(442, 408);
            this.ControlBox = false;
            this.Controls.Add(this.imgBtnOK);
            this.Controls.Add(this.imgButtonLicense);
            this.Controls.Add(this.imgButtonSystem);
            this.Controls.Add(this.linkLabelEmail);
            this.Controls.Add(this.linkLabelInternet);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.lblInternet);
            this.Controls.Add(this.lblContactInfo_Title);
            this.Controls.Add(this.lblUserInfo);
            this.Controls.Add(this.pbUserInfo);
            this.Controls.Add(this.lblVersionProdId);
            this.Controls.Add(this.flexPanelTop);
            this.DockPadding.Left = 2;
            this.DockPadding.Right = 1;
            this.DockPadding.Top = 22;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FrmAboutUs";
            this.Text = "FrmAboutUs";
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Closes the dialog, the same as imgBtnOK_Click.
        /// </summary>
        private void imgButtonOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void imgButtonFAQ_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Passes the FAQ address read from the KeyFaqURL setting as the browser's
                // argument; any failure, such as a missing executable, is silently ignored.
                System.Diagnostics.Process.Start("Iexplore.exe", AppDataHandler.Instance.ReadKey("KeyFaqURL"));
            }
            catch (Exception)
            {
            }
        }

        private void imgButtonBuy_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The purchase URL is the KeyBuyURL setting with the user's email appended
                // directly, with no separator; failures are logged.
                System.Diagnostics.Process.Start("Iexplore.exe", AppDataHandler.Instance.ReadKey("KeyBuyURL") + AppDataHandler.Instance.CriticalDetails.UserEmail);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void imgButtonLicense_Click(object sender, System.EventArgs e)
        {
            FrmLicenceAgreement licence = new FrmLicenceAgreement();
            // The license dialog stays on top only when the AlwaysOnTop preference is set, and
            // ShowDialog blocks until it closes.
            if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                licence.TopMost = true;

            licence.ShowDialog(this);
        }

        private void imgButtonSystem_Click(object sender, System.EventArgs e)
        {

            // Shown the same way as the license dialog: on top per the AlwaysOnTop preference and
            // modal to this form.
            FrmSystemInfo systemInfo = new FrmSystemInfo();
            if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                systemInfo.TopMost = true;

            systemInfo.ShowDialog(this);

        }

        private void linkLabelInternet_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The link's own displayed text, the localized Website string, is the address
                // handed to the browser; failures are logged.
                System.Diagnostics.Process.Start("iexplore.exe", (sender as LinkLabel).Text);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }

        }

        private void linkLabelEmail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {

            try
            {
                AsyncEmail asyncEmail = new AsyncEmail();
                // The link's displayed text is the recipient; the subject is "Mail from :"
                // followed by the localized client name, and the body is empty.
                asyncEmail.sendMailViaOutlook((sender as LinkLabel).Text, "Mail from :" + GUIFuncLib.ActiveLang.getString(Common.MobilityClient), "");
            }
            catch (Exception ex)
            {
                // Only messages whose lower-cased text contains "install" past the first character
                // produce a warning box; every other failure is dropped without logging.
                if (ex.Message.ToLower().IndexOf("install") > 0)//Mail client not present
                    DisplayMessage.Show(ex.Message, GUIContext.ActiveLang.getString(Common.MobilityClient), this, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
        }

        private void imgBtnOK_Click(object sender, System.EventArgs e)
        {
            // Wired to the OK button's Click in InitializeComponent.
            Close();
        }
    }
}
