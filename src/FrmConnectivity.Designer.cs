// The designer part of FrmConnectivity (the available-connections window), missing from the first commit:
// InitializeComponent creates the controls the other partial files declare, lays them out and wires the
// handlers they hold; a right-click on the networks list opens the profile context menu.
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace CyreZo
{
    public partial class FrmConnectivity : MDIClientForm
    {
        private MenuItem menuItemBookmarkProfile;
        private MenuItem menuItemUnBookmarkProfile;

        /// <summary>
        /// Clean up any resources being used (the timers).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flexInfoPanelTop = new flexInfoArcPanel();
            this.dgNetworks = new ZMAdvanceDataGrid();
            this.imgButtonConnectNetwork = new ImgButton();
            this.imgButtonProperties = new ImgButton();
            this.imgButtonRefresh = new ImgButton();
            this.imgButtonUseDialup = new ImgButtonAdvance();
            this.imgButtonMore = new ImgButton();
            this.flexInfoPanelBottom = new flexInfoArcPanel();
            this.lblTunnelInfo = new System.Windows.Forms.Label();
            this.txtTunnelName = new System.Windows.Forms.TextBox();
            this.imgButtonConnectVPN = new ImgButton();
            this.ctMenuProfile = new ZMContextMenu();
            this.menuItemAddProfile = new System.Windows.Forms.MenuItem();
            this.menuItemEditProfile = new System.Windows.Forms.MenuItem();
            this.menuItemViewProfile = new System.Windows.Forms.MenuItem();
            this.menuItemBookmarkProfile = new System.Windows.Forms.MenuItem();
            this.menuItemUnBookmarkProfile = new System.Windows.Forms.MenuItem();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.tmrConnect = new System.Windows.Forms.Timer(this.components);
            this.flexInfoPanelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgNetworks)).BeginInit();
            this.flexInfoPanelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexInfoPanelTop
            // 
            this.flexInfoPanelTop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.flexInfoPanelTop.BorderWidth = 1F;
            this.flexInfoPanelTop.Controls.Add(this.dgNetworks);
            this.flexInfoPanelTop.Controls.Add(this.imgButtonConnectNetwork);
            this.flexInfoPanelTop.Controls.Add(this.imgButtonProperties);
            this.flexInfoPanelTop.Controls.Add(this.imgButtonRefresh);
            this.flexInfoPanelTop.Controls.Add(this.imgButtonUseDialup);
            this.flexInfoPanelTop.Controls.Add(this.imgButtonMore);
            this.flexInfoPanelTop.HeaderCaptionImage = null;
            this.flexInfoPanelTop.HeaderCaptionText = GUIContext.ActiveLang.getString(Common.AvailableConnections);
            this.flexInfoPanelTop.Location = new System.Drawing.Point(8, 8);
            this.flexInfoPanelTop.Name = "flexInfoPanelTop";
            this.flexInfoPanelTop.ShowHeader = true;
            this.flexInfoPanelTop.Size = new System.Drawing.Size(744, 290);
            this.flexInfoPanelTop.TabIndex = 0;
            // 
            // dgNetworks
            // 
            this.dgNetworks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.dgNetworks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.dgNetworks.Location = new System.Drawing.Point(8, 32);
            this.dgNetworks.Name = "dgNetworks";
            this.dgNetworks.Size = new System.Drawing.Size(728, 208);
            this.dgNetworks.TabIndex = 0;
            this.dgNetworks.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgNetworks_MouseUp);
            // 
            // imgButtonConnectNetwork
            // 
            this.imgButtonConnectNetwork.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.imgButtonConnectNetwork.AutoSize = false;
            this.imgButtonConnectNetwork.Caption = GUIContext.ActiveLang.getString(Common.Connect);
            this.imgButtonConnectNetwork.CaptionAtBottom = false;
            this.imgButtonConnectNetwork.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonConnectNetwork.ImageOff = null;
            this.imgButtonConnectNetwork.ImageOn = null;
            this.imgButtonConnectNetwork.Location = new System.Drawing.Point(8, 248);
            this.imgButtonConnectNetwork.Name = "imgButtonConnectNetwork";
            this.imgButtonConnectNetwork.ShowFocusRect = false;
            this.imgButtonConnectNetwork.Size = new System.Drawing.Size(120, 32);
            this.imgButtonConnectNetwork.TabIndex = 1;
            this.imgButtonConnectNetwork.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imgButtonConnectNetwork_MouseUp);
            // 
            // imgButtonProperties
            // 
            this.imgButtonProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.imgButtonProperties.AutoSize = false;
            this.imgButtonProperties.Caption = "";
            this.imgButtonProperties.CaptionAtBottom = false;
            this.imgButtonProperties.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonProperties.ImageOff = null;
            this.imgButtonProperties.ImageOn = null;
            this.imgButtonProperties.Location = new System.Drawing.Point(144, 252);
            this.imgButtonProperties.Name = "imgButtonProperties";
            this.imgButtonProperties.ShowFocusRect = false;
            this.imgButtonProperties.Size = new System.Drawing.Size(100, 24);
            this.imgButtonProperties.TabIndex = 2;
            this.imgButtonProperties.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imgButtonProperties_MouseUp);
            // 
            // imgButtonRefresh
            // 
            this.imgButtonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.imgButtonRefresh.AutoSize = false;
            this.imgButtonRefresh.Caption = "";
            this.imgButtonRefresh.CaptionAtBottom = false;
            this.imgButtonRefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonRefresh.ImageOff = null;
            this.imgButtonRefresh.ImageOn = null;
            this.imgButtonRefresh.Location = new System.Drawing.Point(252, 252);
            this.imgButtonRefresh.Name = "imgButtonRefresh";
            this.imgButtonRefresh.ShowFocusRect = false;
            this.imgButtonRefresh.Size = new System.Drawing.Size(110, 24);
            this.imgButtonRefresh.TabIndex = 3;
            this.imgButtonRefresh.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imgButtonRefresh_MouseUp);
            // 
            // imgButtonUseDialup
            // 
            this.imgButtonUseDialup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.imgButtonUseDialup.AutoSize = false;
            this.imgButtonUseDialup.Caption = "";
            this.imgButtonUseDialup.CaptionAtBottom = false;
            this.imgButtonUseDialup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonUseDialup.ImageOff = null;
            this.imgButtonUseDialup.ImageOn = null;
            this.imgButtonUseDialup.Location = new System.Drawing.Point(370, 252);
            this.imgButtonUseDialup.Name = "imgButtonUseDialup";
            this.imgButtonUseDialup.ShowFocusRect = false;
            this.imgButtonUseDialup.Size = new System.Drawing.Size(110, 24);
            this.imgButtonUseDialup.TabIndex = 4;
            this.imgButtonUseDialup.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imgButtonUseDialup_MouseUp);
            // 
            // imgButtonMore
            // 
            this.imgButtonMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.imgButtonMore.AutoSize = false;
            this.imgButtonMore.Caption = "";
            this.imgButtonMore.CaptionAtBottom = false;
            this.imgButtonMore.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonMore.ImageOff = null;
            this.imgButtonMore.ImageOn = null;
            this.imgButtonMore.Location = new System.Drawing.Point(488, 252);
            this.imgButtonMore.Name = "imgButtonMore";
            this.imgButtonMore.ShowFocusRect = false;
            this.imgButtonMore.Size = new System.Drawing.Size(100, 24);
            this.imgButtonMore.TabIndex = 5;
            this.imgButtonMore.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imgButtonMore_MouseUp);
            // 
            // flexInfoPanelBottom
            // 
            this.flexInfoPanelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.flexInfoPanelBottom.BorderWidth = 1F;
            this.flexInfoPanelBottom.Controls.Add(this.lblTunnelInfo);
            this.flexInfoPanelBottom.Controls.Add(this.txtTunnelName);
            this.flexInfoPanelBottom.Controls.Add(this.imgButtonConnectVPN);
            this.flexInfoPanelBottom.HeaderCaptionImage = null;
            this.flexInfoPanelBottom.HeaderCaptionText = GUIContext.ActiveLang.getString(Common.VPN);
            this.flexInfoPanelBottom.Location = new System.Drawing.Point(8, 306);
            this.flexInfoPanelBottom.Name = "flexInfoPanelBottom";
            this.flexInfoPanelBottom.ShowHeader = true;
            this.flexInfoPanelBottom.Size = new System.Drawing.Size(744, 116);
            this.flexInfoPanelBottom.TabIndex = 1;
            // 
            // lblTunnelInfo
            // 
            this.lblTunnelInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblTunnelInfo.Location = new System.Drawing.Point(16, 36);
            this.lblTunnelInfo.Name = "lblTunnelInfo";
            this.lblTunnelInfo.Size = new System.Drawing.Size(400, 20);
            this.lblTunnelInfo.TabIndex = 0;
            this.lblTunnelInfo.Text = GUIContext.ActiveLang.getString(Common.Label_VPNConnection);
            // 
            // txtTunnelName
            // 
            this.txtTunnelName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTunnelName.Location = new System.Drawing.Point(16, 64);
            this.txtTunnelName.Name = "txtTunnelName";
            this.txtTunnelName.ReadOnly = true;
            this.txtTunnelName.Size = new System.Drawing.Size(400, 22);
            this.txtTunnelName.TabIndex = 1;
            this.txtTunnelName.Text = "";
            // 
            // imgButtonConnectVPN
            // 
            this.imgButtonConnectVPN.AutoSize = false;
            this.imgButtonConnectVPN.Caption = GUIContext.ActiveLang.getString(Common.Connect);
            this.imgButtonConnectVPN.CaptionAtBottom = false;
            this.imgButtonConnectVPN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonConnectVPN.ImageOff = null;
            this.imgButtonConnectVPN.ImageOn = null;
            this.imgButtonConnectVPN.Location = new System.Drawing.Point(432, 58);
            this.imgButtonConnectVPN.Name = "imgButtonConnectVPN";
            this.imgButtonConnectVPN.ShowFocusRect = false;
            this.imgButtonConnectVPN.Size = new System.Drawing.Size(120, 32);
            this.imgButtonConnectVPN.TabIndex = 2;
            this.imgButtonConnectVPN.Click += new System.EventHandler(this.imgButtonConnectVPN_Click);
            this.imgButtonConnectVPN.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imgButtonConnectVPN_MouseUp);
            // 
            // ctMenuProfile
            // 
            this.ctMenuProfile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddProfile,
            this.menuItemEditProfile,
            this.menuItemViewProfile,
            this.menuItemBookmarkProfile,
            this.menuItemUnBookmarkProfile});
            // 
            // menuItemAddProfile
            // 
            this.menuItemAddProfile.Index = 0;
            this.menuItemAddProfile.Text = GUIContext.ActiveLang.getString(Common.Add);
            this.menuItemAddProfile.Click += new System.EventHandler(this.OnAddProfileMenuClick);
            // 
            // menuItemEditProfile
            // 
            this.menuItemEditProfile.Index = 1;
            this.menuItemEditProfile.Text = GUIContext.ActiveLang.getString(Common.Edit);
            this.menuItemEditProfile.Click += new System.EventHandler(this.OnEditProfileMenuClick);
            // 
            // menuItemViewProfile
            // 
            this.menuItemViewProfile.Index = 2;
            this.menuItemViewProfile.Text = GUIContext.ActiveLang.getString(Common.View);
            this.menuItemViewProfile.Click += new System.EventHandler(this.OnViewProfileMenuClick);
            // 
            // menuItemBookmarkProfile
            // 
            this.menuItemBookmarkProfile.Index = 3;
            this.menuItemBookmarkProfile.Text = GUIContext.ActiveLang.getString(Common.Bookmark);
            this.menuItemBookmarkProfile.Click += new System.EventHandler(this.OnSetBookMarkProfileMenuClick);
            // 
            // menuItemUnBookmarkProfile
            // 
            this.menuItemUnBookmarkProfile.Index = 4;
            this.menuItemUnBookmarkProfile.Text = GUIContext.ActiveLang.getString(Common.RemoveBookmark);
            this.menuItemUnBookmarkProfile.Click += new System.EventHandler(this.OnUnSetBookMarkProfileMenuClick);
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Interval = 2000;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // tmrConnect
            // 
            this.tmrConnect.Interval = 5000;
            // 
            // FrmConnectivity
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(760, 430);
            this.Controls.Add(this.flexInfoPanelTop);
            this.Controls.Add(this.flexInfoPanelBottom);
            this.Name = "FrmConnectivity";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = GUIContext.ActiveLang.getString(Common.AvailableConnections);
            this.flexInfoPanelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgNetworks)).EndInit();
            this.flexInfoPanelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// A click on the networks list makes its active row the selected network;
        /// a right-click opens the profile menu for that network.
        /// </summary>
        private void dgNetworks_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                UltraGridRow row = dgNetworks.ActiveRow;
                if (row == null)
                    return;

                setCurrentNetIndex();

                if (e.Button == MouseButtons.Right)
                {
                    m_contextNetwork = row.Cells["NetworkRef"].OriginalValue as Network;
                    getContextNetworkType(row);
                    ctMenuProfile.Show(dgNetworks, new Point(e.X, e.Y));
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        /// <summary>
        /// Refreshes the list once, a moment after a connection state change (see OnConnectionStateChanged).
        /// </summary>
        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            tmrRefresh.Enabled = false;
            try
            {
                OnRefreshGridInfo(isFullSearch);
                isFullSearch = true;
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
    }
}
