#region reference

using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Menus;
using System.ServiceProcess;

#endregion

namespace CyreZo
{
    /// <summary>
    /// The MDI parent form for the entire Mobile GUI.
    /// </summary>
	public partial class FrmMDI : RoundForm, IGUIPluginController
	{
        #region Windows Form Designer generated code


		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmMDI));
            this.menuControlMDI = new Crownwood.DotNetMagic.Menus.MenuControl();
            this.menuCommandFile = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuCommandEdit = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuCommandView = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuCommandSettings = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuCommandProfMgr = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuCommandToolKit = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.menuCommandHelp = new Crownwood.DotNetMagic.Menus.MenuCommand();
            this.flexPanelToolbar = new FlexPanel();
            this.imgButtonSupport = new ImgButton();
            this.imgButtonFindAccess = new ImgButton();
            this.imgButtonConnect = new ImgButton();
            this.imgButtoniPass = new ImgButton();
            this.imgButtonSkype = new ImgButton();
            this.flexPanelMsgs = new FlexPanel();
            this.pctbxLogo = new ZMPictureBox();
            this.imgButtonApplications = new ImgButton();
            this.flexPanelContainer = new FlexPanel();
            this.lblConState = new ZMLabel();
            this.pctbxConState = new ZMPictureBox();
            this.flexPanelStatusbar = new FlexPanel();
            this.flexPanelSessionInfo = new FlexPanel();
            this.lblTimeConnectedValue = new ZMLabel();
            this.lblTimeConnected = new ZMLabel();
            this.lblProfileValue = new ZMLabel();
            this.lblProfile = new ZMLabel();
            this.lblRateCap = new ZMLabel();
            this.lblVolCap = new ZMLabel();
            this.lblReceiveRate = new ZMLabel();
            this.lblSendRate = new ZMLabel();
            this.lblReceiveVol = new ZMLabel();
            this.lblSendVol = new ZMLabel();
            this.lblReceiveCap = new ZMLabel();
            this.lblSendCap = new ZMLabel();
            this.flexPanelSubConnect = new FlexPanel();
            this.flexPanelSubMessaging = new FlexPanel();
            this.flexPanelSubApplications = new FlexPanel();
            this.flexPanelSubSupport = new FlexPanel();
            this.flexPanelSubiPass = new FlexPanel();
            this.notifyIconMDI = new System.Windows.Forms.NotifyIcon(this.components);
            this.ctMenuNotify = new ZMContextMenu();
            this.menuItemDisconnect = new System.Windows.Forms.MenuItem();
            this.menuItemStatus = new System.Windows.Forms.MenuItem();
            this.menuItemRestore = new System.Windows.Forms.MenuItem();
            this.menuItemSwitchLoc = new System.Windows.Forms.MenuItem();
            this.menuItemInsideIntelMode = new System.Windows.Forms.MenuItem();
            this.menuItemOutsideIntelMode = new System.Windows.Forms.MenuItem();
            this.menuItemSaprattor = new System.Windows.Forms.MenuItem();
            this.menuItemProxySettings = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.toolTipMDI = new System.Windows.Forms.ToolTip(this.components);
            this.tmrConnection = new System.Windows.Forms.Timer(this.components);
            this.imageListMDI = new System.Windows.Forms.ImageList(this.components);
            this.tmrStartApp = new System.Windows.Forms.Timer(this.components);
            this.tmrUsage = new System.Windows.Forms.Timer(this.components);
            this.tmrLocatorPopup = new System.Windows.Forms.Timer(this.components);
            this.tmrUI = new System.Windows.Forms.Timer(this.components);
            this.flexPanelMsgs.SuspendLayout();
            this.flexPanelContainer.SuspendLayout();
            this.flexPanelSessionInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuControlMDI
            // 
            this.menuControlMDI.AllowLayered = true;
            this.menuControlMDI.AnimateStyle = Crownwood.DotNetMagic.Menus.Animation.System;
            this.menuControlMDI.AnimateTime = 100;
            this.menuControlMDI.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.menuControlMDI.Direction = Crownwood.DotNetMagic.Common.Direction.Horizontal;
            this.menuControlMDI.Dock = System.Windows.Forms.DockStyle.Top;
            this.menuControlMDI.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.menuControlMDI.HighlightTextColor = System.Drawing.SystemColors.MenuText;
            this.menuControlMDI.ItemBackColor = System.Drawing.Color.Empty;
            this.menuControlMDI.LeftBarColor = System.Drawing.Color.Empty;
            this.menuControlMDI.Location = new System.Drawing.Point(0, 0);
            this.menuControlMDI.MenuCommands.AddRange(new Crownwood.DotNetMagic.Menus.MenuCommand[] {
                                                                                                         this.menuCommandFile,
                                                                                                         this.menuCommandEdit,
                                                                                                         this.menuCommandView,
                                                                                                         this.menuCommandSettings,
                                                                                                         this.menuCommandProfMgr,
                                                                                                         this.menuCommandToolKit,
                                                                                                         this.menuCommandHelp});
            this.menuControlMDI.Name = "menuControlMDI";
            this.menuControlMDI.SelItemBackColor = System.Drawing.Color.Empty;
            this.menuControlMDI.Size = new System.Drawing.Size(789, 25);
            this.menuControlMDI.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
            this.menuControlMDI.TabIndex = 6;
            this.menuControlMDI.TabStop = false;
            this.menuControlMDI.UseCustomColors = false;
            // 
            // menuCommandFile
            // 
            this.menuCommandFile.Description = "File";
            this.menuCommandFile.IsBold = false;
            this.menuCommandFile.Text = "&File";
            // 
            // menuCommandEdit
            // 
            this.menuCommandEdit.Description = "Edit";
            this.menuCommandEdit.IsBold = false;
            this.menuCommandEdit.Text = "&Edit";
            // 
            // menuCommandView
            // 
            this.menuCommandView.Description = "View";
            this.menuCommandView.IsBold = false;
            this.menuCommandView.Text = "&View";
            // 
            // menuCommandSettings
            // 
            this.menuCommandSettings.Description = "Settings";
            this.menuCommandSettings.IsBold = false;
            this.menuCommandSettings.Text = "&Settings";
            // 
            // menuCommandProfMgr
            // 
            this.menuCommandProfMgr.Description = "Profile Manager";
            this.menuCommandProfMgr.IsBold = false;
            this.menuCommandProfMgr.Text = "&Profile Manager";
            // 
            // menuCommandToolKit
            // 
            this.menuCommandToolKit.Description = "Melsatia Toolkit";
            this.menuCommandToolKit.IsBold = false;
            this.menuCommandToolKit.Text = "&Melsatia Toolkit";
            // 
            // menuCommandHelp
            // 
            this.menuCommandHelp.Description = "Help";
            this.menuCommandHelp.IsBold = false;
            this.menuCommandHelp.Text = "&Help";
            // 
            // flexPanelToolbar
            // 
            this.flexPanelToolbar.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.flexPanelToolbar.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelToolbar.DrawImage = null;
            this.flexPanelToolbar.Location = new System.Drawing.Point(7, 30);
            this.flexPanelToolbar.Name = "flexPanelToolbar";
            this.flexPanelToolbar.PanelShape = FlexPanelShape.Rectangle;
            this.flexPanelToolbar.Size = new System.Drawing.Size(777, 60);
            this.flexPanelToolbar.TabIndex = 7;
            // 
            // imgButtonSupport
            // 
            this.imgButtonSupport.AutoSize = false;
            this.imgButtonSupport.Caption = "";
            this.imgButtonSupport.CaptionAtBottom = false;
            this.imgButtonSupport.ImageOff = null;
            this.imgButtonSupport.ImageOn = null;
            this.imgButtonSupport.Location = new System.Drawing.Point(188, 0);
            this.imgButtonSupport.Name = "imgButtonSupport";
            this.imgButtonSupport.ShowFocusRect = false;
            this.imgButtonSupport.Size = new System.Drawing.Size(94, 59);
            this.imgButtonSupport.TabIndex = 3;
            // 
            // imgButtonFindAccess
            // 
            this.imgButtonFindAccess.AutoSize = false;
            this.imgButtonFindAccess.Caption = "";
            this.imgButtonFindAccess.CaptionAtBottom = false;
            this.imgButtonFindAccess.ImageOff = null;
            this.imgButtonFindAccess.ImageOn = null;
            this.imgButtonFindAccess.Location = new System.Drawing.Point(94, 0);
            this.imgButtonFindAccess.Name = "imgButtonFindAccess";
            this.imgButtonFindAccess.ShowFocusRect = false;
            this.imgButtonFindAccess.Size = new System.Drawing.Size(94, 59);
            this.imgButtonFindAccess.TabIndex = 2;
            // 
            // imgButtonConnect
            // 
            this.imgButtonConnect.AutoSize = false;
            this.imgButtonConnect.Caption = "";
            this.imgButtonConnect.CaptionAtBottom = false;
            this.imgButtonConnect.ImageOff = null;
            this.imgButtonConnect.ImageOn = null;
            this.imgButtonConnect.Location = new System.Drawing.Point(0, 0);
            this.imgButtonConnect.Name = "imgButtonConnect";
            this.imgButtonConnect.ShowFocusRect = false;
            this.imgButtonConnect.Size = new System.Drawing.Size(94, 59);
            this.imgButtonConnect.TabIndex = 1;
            // 
            // imgButtoniPass
            // 
            this.imgButtoniPass.AutoSize = false;
            this.imgButtoniPass.Caption = "";
            this.imgButtoniPass.CaptionAtBottom = false;
            this.imgButtoniPass.ImageOff = null;
            this.imgButtoniPass.ImageOn = null;
            this.imgButtoniPass.Location = new System.Drawing.Point(376, 0);
            this.imgButtoniPass.Name = "imgButtoniPass";
            this.imgButtoniPass.ShowFocusRect = false;
            this.imgButtoniPass.Size = new System.Drawing.Size(94, 59);
            this.imgButtoniPass.TabIndex = 4;
            // 
            // imgButtonSkype
            // 
            this.imgButtonSkype.AutoSize = false;
            this.imgButtonSkype.Caption = "";
            this.imgButtonSkype.CaptionAtBottom = false;
            this.imgButtonSkype.ImageOff = null;
            this.imgButtonSkype.ImageOn = null;
            this.imgButtonSkype.Location = new System.Drawing.Point(282, 0);
            this.imgButtonSkype.Name = "imgButtoniPass";
            this.imgButtonSkype.ShowFocusRect = false;
            this.imgButtonSkype.Size = new System.Drawing.Size(94, 59);
            this.imgButtonSkype.TabIndex = 5;
            // 
            // flexPanelMsgs
            // 
            this.flexPanelMsgs.BackColor = System.Drawing.Color.White;
            this.flexPanelMsgs.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelMsgs.Controls.Add(this.pctbxLogo);
            this.flexPanelMsgs.Dock = System.Windows.Forms.DockStyle.Left;
            this.flexPanelMsgs.DrawImage = null;
            this.flexPanelMsgs.Location = new System.Drawing.Point(0, 0);
            this.flexPanelMsgs.Name = "flexPanelMsgs";
            this.flexPanelMsgs.PanelShape = FlexPanelShape.Rectangle;
            this.flexPanelMsgs.Size = new System.Drawing.Size(550, 60);
            this.flexPanelMsgs.TabIndex = 0;
            // 
            // pctbxLogo
            // 
            this.pctbxLogo.Location = new System.Drawing.Point(0, 11);
            this.pctbxLogo.Name = "pctbxLogo";
            this.pctbxLogo.Size = new System.Drawing.Size(300, 40);
            this.pctbxLogo.TabIndex = 0;
            this.pctbxLogo.TabStop = false;
            // 
            // imgButtonApplications
            // 
            this.imgButtonApplications.AutoSize = false;
            this.imgButtonApplications.Caption = "";
            this.imgButtonApplications.CaptionAtBottom = false;
            this.imgButtonApplications.ImageOff = null;
            this.imgButtonApplications.ImageOn = null;
            this.imgButtonApplications.Location = new System.Drawing.Point(188, 0);
            this.imgButtonApplications.Name = "imgButtonApplications";
            this.imgButtonApplications.ShowFocusRect = false;
            this.imgButtonApplications.Size = new System.Drawing.Size(94, 59);
            this.imgButtonApplications.TabIndex = 3;
            // 
            // flexPanelContainer
            // 
            this.flexPanelContainer.BackColor = System.Drawing.Color.White;
            this.flexPanelContainer.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelContainer.Controls.Add(this.lblConState);
            this.flexPanelContainer.Controls.Add(this.pctbxConState);
            this.flexPanelContainer.DrawImage = null;
            this.flexPanelContainer.Location = new System.Drawing.Point(136, 136);
            this.flexPanelContainer.Name = "flexPanelContainer";
            this.flexPanelContainer.PanelShape = FlexPanelShape.Rectangle;
            this.flexPanelContainer.TabIndex = 8;
            // 
            // lblConState
            // 
            this.lblConState.BackColor = System.Drawing.Color.Transparent;
            this.lblConState.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblConState.Location = new System.Drawing.Point(0, 56);
            this.lblConState.Name = "lblConState";
            this.lblConState.Size = new System.Drawing.Size(200, 23);
            this.lblConState.TabIndex = 1;
            // 
            // pctbxConState
            // 
            this.pctbxConState.Location = new System.Drawing.Point(88, 40);
            this.pctbxConState.Name = "pctbxConState";
            this.pctbxConState.TabIndex = 0;
            this.pctbxConState.TabStop = false;
            // 
            // flexPanelStatusbar
            // 
            this.flexPanelStatusbar.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.flexPanelStatusbar.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelStatusbar.DrawImage = null;
            this.flexPanelStatusbar.Location = new System.Drawing.Point(7, 530);
            this.flexPanelStatusbar.Name = "flexPanelStatusbar";
            this.flexPanelStatusbar.PanelShape = FlexPanelShape.Rectangle;
            this.flexPanelStatusbar.Size = new System.Drawing.Size(777, 52);
            this.flexPanelStatusbar.TabIndex = 9;
            // 
            // flexPanelSessionInfo
            // 
            this.flexPanelSessionInfo.BackColor = System.Drawing.Color.White;
            this.flexPanelSessionInfo.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelSessionInfo.Controls.Add(this.lblTimeConnectedValue);
            this.flexPanelSessionInfo.Controls.Add(this.lblTimeConnected);
            this.flexPanelSessionInfo.Controls.Add(this.lblProfileValue);
            this.flexPanelSessionInfo.Controls.Add(this.lblProfile);
            this.flexPanelSessionInfo.DrawImage = null;
            this.flexPanelSessionInfo.Location = new System.Drawing.Point(349, 6);
            this.flexPanelSessionInfo.Name = "flexPanelSessionInfo";
            this.flexPanelSessionInfo.PanelShape = FlexPanelShape.Rectangle;
            this.flexPanelSessionInfo.Size = new System.Drawing.Size(200, 40);
            this.flexPanelSessionInfo.TabIndex = 1;
            // 
            // lblTimeConnectedValue
            // 
            this.lblTimeConnectedValue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblTimeConnectedValue.Location = new System.Drawing.Point(103, 24);
            this.lblTimeConnectedValue.Name = "lblTimeConnectedValue";
            this.lblTimeConnectedValue.Size = new System.Drawing.Size(88, 12);
            this.lblTimeConnectedValue.TabIndex = 4;
            // 
            // lblTimeConnected
            // 
            this.lblTimeConnected.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblTimeConnected.Location = new System.Drawing.Point(6, 24);
            this.lblTimeConnected.Name = "lblTimeConnected";
            this.lblTimeConnected.Size = new System.Drawing.Size(114, 12);
            this.lblTimeConnected.TabIndex = 3;
            this.lblTimeConnected.Text = GUIContext.ActiveLang.getString(Common.Time_Connected) + ":";
            // 
            // lblProfileValue
            // 
            this.lblProfileValue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblProfileValue.Location = new System.Drawing.Point(72, 8);
            this.lblProfileValue.Name = "lblProfileValue";
            this.lblProfileValue.Size = new System.Drawing.Size(120, 12);
            this.lblProfileValue.TabIndex = 2;
            // 
            // lblProfile
            // 
            this.lblProfile.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblProfile.Location = new System.Drawing.Point(6, 8);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.Size = new System.Drawing.Size(82, 12);
            this.lblProfile.TabIndex = 1;
            this.lblProfile.Text = GUIContext.ActiveLang.getString(Common.Profile) + ":";
            // 
            // lblRateCap
            // 
            this.lblRateCap.Location = new System.Drawing.Point(152, 1);
            this.lblRateCap.Name = "lblRateCap";
            this.lblRateCap.Size = new System.Drawing.Size(64, 11);
            this.lblRateCap.TabIndex = 7;
            this.lblRateCap.Text = GUIContext.ActiveLang.getString(Common.Rate);
            this.lblRateCap.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblVolCap
            // 
            this.lblVolCap.Location = new System.Drawing.Point(64, 1);
            this.lblVolCap.Name = "lblVolCap";
            this.lblVolCap.Size = new System.Drawing.Size(80, 11);
            this.lblVolCap.TabIndex = 6;
            this.lblVolCap.Text = GUIContext.ActiveLang.getString(Common.Volume);
            this.lblVolCap.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblReceiveRate
            // 
            this.lblReceiveRate.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblReceiveRate.Location = new System.Drawing.Point(144, 25);
            this.lblReceiveRate.Name = "lblReceiveRate";
            this.lblReceiveRate.Size = new System.Drawing.Size(72, 12);
            this.lblReceiveRate.TabIndex = 5;
            this.lblReceiveRate.Text = "0 Kbps";
            this.lblReceiveRate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSendRate
            // 
            this.lblSendRate.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblSendRate.Location = new System.Drawing.Point(144, 12);
            this.lblSendRate.Name = "lblSendRate";
            this.lblSendRate.Size = new System.Drawing.Size(72, 12);
            this.lblSendRate.TabIndex = 4;
            this.lblSendRate.Text = "0 Kbps";
            this.lblSendRate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblReceiveVol
            // 
            this.lblReceiveVol.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblReceiveVol.Location = new System.Drawing.Point(64, 25);
            this.lblReceiveVol.Name = "lblReceiveVol";
            this.lblReceiveVol.Size = new System.Drawing.Size(80, 12);
            this.lblReceiveVol.TabIndex = 3;
            this.lblReceiveVol.Text = "0 KB";
            this.lblReceiveVol.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblSendVol
            // 
            this.lblSendVol.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblSendVol.Location = new System.Drawing.Point(64, 12);
            this.lblSendVol.Name = "lblSendVol";
            this.lblSendVol.Size = new System.Drawing.Size(80, 12);
            this.lblSendVol.TabIndex = 2;
            this.lblSendVol.Text = "0 KB";
            this.lblSendVol.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblReceiveCap
            // 
            this.lblReceiveCap.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblReceiveCap.Location = new System.Drawing.Point(8, 25);
            this.lblReceiveCap.Name = "lblReceiveCap";
            this.lblReceiveCap.Size = new System.Drawing.Size(64, 12);
            this.lblReceiveCap.TabIndex = 1;
            this.lblReceiveCap.Text = GUIContext.ActiveLang.getString(Common.Receive);
            // 
            // lblSendCap
            // 
            this.lblSendCap.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
            this.lblSendCap.Location = new System.Drawing.Point(8, 12);
            this.lblSendCap.Name = "lblSendCap";
            this.lblSendCap.Size = new System.Drawing.Size(56, 12);
            this.lblSendCap.TabIndex = 0;
            this.lblSendCap.Text = GUIContext.ActiveLang.getString(Common.Sent);
            // 
            // flexPanelSubConnect
            // 
            this.flexPanelSubConnect.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelSubConnect.DrawImage = null;
            this.flexPanelSubConnect.Location = new System.Drawing.Point(16, 120);
            this.flexPanelSubConnect.Name = "flexPanelSubConnect";
            this.flexPanelSubConnect.PanelShape = FlexPanelShape.Rectangle;
            this.flexPanelSubConnect.Size = new System.Drawing.Size(200, 24);
            this.flexPanelSubConnect.TabIndex = 11;
            // 
            // flexPanelSubMessaging
            // 
            this.flexPanelSubMessaging.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelSubMessaging.DrawImage = null;
            this.flexPanelSubMessaging.Location = new System.Drawing.Point(120, 144);
            this.flexPanelSubMessaging.Name = "flexPanelSubMessaging";
            this.flexPanelSubMessaging.PanelShape = FlexPanelShape.Rectangle;
            this.flexPanelSubMessaging.Size = new System.Drawing.Size(200, 24);
            this.flexPanelSubMessaging.TabIndex = 12;
            // 
            // flexPanelSubApplications
            // 
            this.flexPanelSubApplications.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelSubApplications.DrawImage = null;
            this.flexPanelSubApplications.Location = new System.Drawing.Point(208, 176);
            this.flexPanelSubApplications.Name = "flexPanelSubApplications";
            this.flexPanelSubApplications.PanelShape = FlexPanelShape.Rectangle;
            this.flexPanelSubApplications.Size = new System.Drawing.Size(200, 24);
            this.flexPanelSubApplications.TabIndex = 13;
            // 
            // flexPanelSubSupport
            // 
            this.flexPanelSubSupport.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelSubSupport.DrawImage = null;
            this.flexPanelSubSupport.Location = new System.Drawing.Point(320, 208);
            this.flexPanelSubSupport.Name = "flexPanelSubSupport";
            this.flexPanelSubSupport.PanelShape = FlexPanelShape.Rectangle;
            this.flexPanelSubSupport.Size = new System.Drawing.Size(200, 24);
            this.flexPanelSubSupport.TabIndex = 14;
            // 
            // flexPanelSubiPass
            // 
            this.flexPanelSubiPass.BorderColor = System.Drawing.SystemColors.Control;
            this.flexPanelSubiPass.DrawImage = null;
            this.flexPanelSubiPass.Location = new System.Drawing.Point(432, 240);
            this.flexPanelSubiPass.Name = "flexPanelSubiPass";
            this.flexPanelSubiPass.PanelShape = FlexPanelShape.Rectangle;
            this.flexPanelSubiPass.Size = new System.Drawing.Size(200, 24);
            this.flexPanelSubiPass.TabIndex = 15;
            // 
            // notifyIconMDI
            // 
            this.notifyIconMDI.Text = "";
            // 
            // ctMenuNotify
            // 
            this.ctMenuNotify.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                          this.menuItemDisconnect,
                                                                                          this.menuItemStatus,
                                                                                          this.menuItemRestore,
                                                                                          this.menuItemExit});
            // 
            // menuItemDisconnect
            // 
            this.menuItemDisconnect.Index = 0;
            this.menuItemDisconnect.Text = GUIContext.ActiveLang.getString(Common.Disconnect);
            // 
            // menuItemStatus
            // 
            this.menuItemStatus.Index = 1;
            this.menuItemStatus.Text = GUIContext.ActiveLang.getString(Common.Status);
            // 
            // menuItemRestore
            // 
            this.menuItemRestore.Index = 2;
            this.menuItemRestore.Text = GUIContext.ActiveLang.getString(Common.Menu_Restore);
            // 
            // menuItemExit
            // 
            this.menuItemExit.Index = 3;
            this.menuItemExit.Text = GUIContext.ActiveLang.getString(Common.Exit);
            // 
            // tmrConnection
            // 
            this.tmrConnection.Interval = 1000;
            // 
            // imageListMDI
            // 
            this.imageListMDI.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListMDI.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tmrStartApp
            // 
            this.tmrStartApp.Interval = 2000;
            // 
            // tmrUsage
            // 
            this.tmrUsage.Interval = 30000;
            this.tmrUsage.Tick += new System.EventHandler(this.tmrUsage_Tick);
            // 
            // tmrLocatorPopup
            // 
            this.tmrLocatorPopup.Interval = 1000;
            // 
            // FrmMDI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(789, 590);
            this.Controls.Add(this.menuControlMDI);
            this.Controls.Add(this.flexPanelStatusbar);
            this.Controls.Add(this.flexPanelContainer);
            this.Controls.Add(this.flexPanelToolbar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "FrmMDI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmMDI";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.flexPanelMsgs.ResumeLayout(false);
            this.flexPanelContainer.ResumeLayout(false);
            this.flexPanelSessionInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion
		
		#region Methods

        //---------------------------------------------------
		/// <summary>
        /// Displays the notification window.
		/// </summary>
		/// <param name="text">Text to be displayed on the notification window.</param>
		//---------------------------------------------------
        private void showNotification(string text)
        {
			try
			{				
            notificationWindow = new ZMNotificatioWindow(false);

			notificationWindow.NotificationImage =
				GUIContext.ActiveSkin.IMAGES_NOTIFICATION_IMAGE;

			notificationWindow.ClockState =
				ZMNotificatioWindow.ClockStates.None;
		
			notificationWindow.Notify(" ", text);

			//Setting notification window null, so that the garbage colector
			//will automatically dispose its resources.
			//If this is not done, window will remain in memory causing the
			//memory leakage.
			notificationWindow.Dispose();
			notificationWindow = null;
			}
			catch(Exception)
			{
				if(notificationWindow != null)
				{
					notificationWindow.Dispose();
					notificationWindow = null;
				}
			}
        }
		#endregion
	}
}
