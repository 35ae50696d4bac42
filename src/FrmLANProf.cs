/*
 * A modal dialog for viewing, creating or editing a LAN profile's name, IP address settings and
 * DNS settings. The constructor stores the profile and the requested action, fills in localized
 * captions, and makes the fields read-only in View mode. The Load handler then binds each control
 * to a property path on the profile object. OK runs IsValid before closing with DialogResult.OK.
 * Cancel, and OK in View mode, close with DialogResult.Cancel. On every close the dialog puts the
 * set-as-default flag in Tag for the caller.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.IO;

namespace CyreZo
{
	public class FrmLANProf : RoundForm
	{
		private ImgButton imgButtonCancel;
        private ImgButton imgButtonOk;

		/// <summary>
		/// Profile being shown; GetObjectValues binds the controls to it and setObjectValues writes
		/// to it.
		/// </summary>
		private Profile m_objProf;
		/// <summary>
		/// The requested action: View makes the fields read-only and makes OK act like Cancel; New
		/// and Edit decide whether IsValid runs the duplicate-file check.
		/// </summary>
		private UserAction m_enAction;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox grpbxDNS;
        private ZMCheckBox chkAutoDNS;
        private ZMTextBox txtSecondaryDNS;
        private ZMLabel lblSecondaryDNS;
        private ZMTextBox txtPrimaryDNS;
        private ZMLabel lblPrimaryDNS;
        private ZMCheckBox chkSetAsDefault;
        private ZMTextBox txtProfName;
        private ZMLabel lblProfName;
        private System.Windows.Forms.GroupBox grpbxIPAddr;
        private ZMCheckBox chkDHCP;
        private ZMTextBox txtGateway;
        private ZMLabel lblGateway;
        private ZMTextBox txtSubnet;
        private ZMLabel lblSubnet;
        private ZMTextBox txtIPAddr;
        private ZMLabel lblIPAddr;
        private ZMCheckBox chkBookmark;
        /// <summary>
        /// Name the profile had when the dialog opened, so an Edit that keeps its name is not
        /// rejected because its own file already exists.
        /// </summary>
        private string m_strOrigProfName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;

        public FrmLANProf(Profile objProf, UserAction enAction, String strCaption)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            m_objProf = objProf;
			m_enAction = enAction;

            m_strOrigProfName = m_objProf.Name;

            // Starts as Cancel, so closing the window any other way than OK reports a cancel.
            base.DialogResult = DialogResult.Cancel;
            this.Text = strCaption + " " + GUIContext.ActiveLang.getString(CyreZo.Common.LAN) + " " + GUIContext.ActiveLang.getString(CyreZo.Common.Profile);

            GUIFuncLib.initDialogImages(this, true, "Profile Manager", 50, this.Height - 65);

            chkSetAsDefault.Font = chkBookmark.Font = GUIContext.ActiveSkin.FONTS_DATA;
            chkSetAsDefault.Text = GUIContext.ActiveLang.getString(CyreZo.Common.SetAsDefault);
            chkBookmark.Text = GUIContext.ActiveLang.getString(CyreZo.Common.Bookmark);
            if (m_enAction == UserAction.View)
                chkSetAsDefault.Checked = false;
            else
                chkSetAsDefault.Checked = true;

            // Tag carries the set-as-default state back to the caller; the button handlers set it
            // again just before closing. Because the checkbox is hidden and never toggled, it is
            // true for New and Edit and false for View.
            this.Tag = chkSetAsDefault.Checked;
            chkSetAsDefault.Visible = false;

            // The checkbox was hidden on the line above, so this branch always runs and the
            // bookmark checkbox takes its place.
            if (!chkSetAsDefault.Visible)
            {
                chkBookmark.Left = chkSetAsDefault.Left;
                chkBookmark.Top = chkSetAsDefault.Top;
            }

            // The bookmark option is disabled when the method two calls above the creating code
            // belongs to a type whose name contains FrmLocationSearch.
            if (findCallingClass().IndexOf("FrmLocationSearch") > -1)
                chkBookmark.Enabled = false;
            else
                chkBookmark.Enabled = true;

            imgButtonCancel.Caption = GUIContext.ActiveLang.getString(CyreZo.Common.Cancel);
            imgButtonOk.Caption = GUIContext.ActiveLang.getString(CyreZo.Common.Ok);
            GUIFuncLib.initImgButton28(imgButtonCancel);
            GUIFuncLib.initImgButton28(imgButtonOk);

            lblProfName.Font = lblGateway.Font = lblIPAddr.Font = lblPrimaryDNS.Font = lblSecondaryDNS.Font = lblSubnet.Font =
            chkAutoDNS.Font = chkDHCP.Font = grpbxDNS.Font = grpbxIPAddr.Font = txtProfName.Font = txtGateway.Font = txtIPAddr.Font =
            txtPrimaryDNS.Font = txtSecondaryDNS.Font = txtSubnet.Font = GUIContext.ActiveSkin.FONTS_DATA;

            lblProfName.Text = GUIContext.ActiveLang.getString(CyreZo.Common.ProfileName);
            grpbxIPAddr.Text = GUIContext.ActiveLang.getString(CyreZo.Common.IPAddressInformation);
            grpbxDNS.Text = GUIContext.ActiveLang.getString(CyreZo.Common.DNSInformation);
            lblGateway.Text = GUIContext.ActiveLang.getString(CyreZo.Common.DefaultGateway);
            lblIPAddr.Text = GUIContext.ActiveLang.getString(CyreZo.Common.IPAddress);
            lblPrimaryDNS.Text = GUIContext.ActiveLang.getString(CyreZo.Common.PrimaryDNS);
            lblSecondaryDNS.Text = GUIContext.ActiveLang.getString(CyreZo.Common.SecondaryDNS);
            lblSubnet.Text = GUIContext.ActiveLang.getString(CyreZo.Common.SubnetMask);
            chkAutoDNS.Text = GUIContext.ActiveLang.getString(CyreZo.Common.AutoDNS);
            chkDHCP.Text = GUIContext.ActiveLang.getString(CyreZo.Common.DHCPEnabled);

            // View mode locks the editable inputs; the set-as-default and bookmark checkboxes are
            // disabled as well, which also makes EnableDisableBookmark do nothing.
            if (m_enAction == UserAction.View)
            {
                txtProfName.ReadOnly = txtGateway.ReadOnly = txtIPAddr.ReadOnly = txtPrimaryDNS.ReadOnly = txtSecondaryDNS.ReadOnly = true;
                chkDHCP.Enabled = chkAutoDNS.Enabled = false;
                chkSetAsDefault.Enabled = false;
                chkBookmark.Enabled = false;
            }

            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            panel1.BackColor = System.Drawing.SystemColors.Control;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.imgButtonCancel = new CyreZo.ImgButton();
            this.imgButtonOk = new CyreZo.ImgButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpbxDNS = new System.Windows.Forms.GroupBox();
            this.chkAutoDNS = new CyreZo.ZMCheckBox();
            this.txtSecondaryDNS = new CyreZo.ZMTextBox();
            this.lblSecondaryDNS = new CyreZo.ZMLabel();
            this.txtPrimaryDNS = new CyreZo.ZMTextBox();
            this.lblPrimaryDNS = new CyreZo.ZMLabel();
            this.chkSetAsDefault = new CyreZo.ZMCheckBox();
            this.txtProfName = new CyreZo.ZMTextBox();
            this.lblProfName = new CyreZo.ZMLabel();
            this.grpbxIPAddr = new System.Windows.Forms.GroupBox();
            this.chkDHCP = new CyreZo.ZMCheckBox();
            this.txtGateway = new CyreZo.ZMTextBox();
            this.lblGateway = new CyreZo.ZMLabel();
            this.txtSubnet = new CyreZo.ZMTextBox();
            this.lblSubnet = new CyreZo.ZMLabel();
            this.txtIPAddr = new CyreZo.ZMTextBox();
            this.lblIPAddr = new CyreZo.ZMLabel();
            this.chkBookmark = new CyreZo.ZMCheckBox();
            this.panel1.SuspendLayout();
            this.grpbxDNS.SuspendLayout();
            this.grpbxIPAddr.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgButtonCancel
            // 
            this.imgButtonCancel.AutoSize = false;
            this.imgButtonCancel.Caption = "&Cancel";
            this.imgButtonCancel.CaptionAtBottom = false;
            this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imgButtonCancel.ImageOff = null;
            this.imgButtonCancel.ImageOn = null;
            this.imgButtonCancel.Location = new System.Drawing.Point(304, 472);
            this.imgButtonCancel.Name = "imgButtonCancel";
            this.imgButtonCancel.ShowFocusRect = true;
            this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
            this.imgButtonCancel.TabIndex = 13;
            this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
            // 
            // imgButtonOk
            // 
            this.imgButtonOk.AutoSize = false;
            this.imgButtonOk.Caption = "&OK";
            this.imgButtonOk.CaptionAtBottom = false;
            this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imgButtonOk.ImageOff = null;
            this.imgButtonOk.ImageOn = null;
            this.imgButtonOk.Location = new System.Drawing.Point(192, 472);
            this.imgButtonOk.Name = "imgButtonOk";
            this.imgButtonOk.ShowFocusRect = true;
            this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
            this.imgButtonOk.TabIndex = 12;
            this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grpbxDNS);
            this.panel1.Controls.Add(this.chkSetAsDefault);
            this.panel1.Controls.Add(this.chkBookmark);
            this.panel1.Controls.Add(this.txtProfName);
            this.panel1.Controls.Add(this.lblProfName);
            this.panel1.Controls.Add(this.grpbxIPAddr);
            this.panel1.Location = new System.Drawing.Point(8, 48);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(400, 400);
            this.panel1.TabIndex = 16;
            // 
            // grpbxDNS
            // 
            this.grpbxDNS.Controls.Add(this.chkAutoDNS);
            this.grpbxDNS.Controls.Add(this.txtSecondaryDNS);
            this.grpbxDNS.Controls.Add(this.lblSecondaryDNS);
            this.grpbxDNS.Controls.Add(this.txtPrimaryDNS);
            this.grpbxDNS.Controls.Add(this.lblPrimaryDNS);
            this.grpbxDNS.Location = new System.Drawing.Point(8, 221);
            this.grpbxDNS.Name = "grpbxDNS";
            this.grpbxDNS.Size = new System.Drawing.Size(384, 136);
            this.grpbxDNS.TabIndex = 19;
            this.grpbxDNS.TabStop = false;
            this.grpbxDNS.Text = GUIContext.ActiveLang.getString(CyreZo.Common.Label_DNS);
            // 
            // chkAutoDNS
            // 
            this.chkAutoDNS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkAutoDNS.Location = new System.Drawing.Point(16, 32);
            this.chkAutoDNS.Name = "chkAutoDNS";
            this.chkAutoDNS.Size = new System.Drawing.Size(328, 16);
            this.chkAutoDNS.TabIndex = 12;
            this.chkAutoDNS.Text = GUIContext.ActiveLang.getString(CyreZo.Common.Label_AutoDNSEnabled);
            this.chkAutoDNS.CheckedChanged += new System.EventHandler(this.chkAutoDNS_CheckedChanged);
            // 
            // txtSecondaryDNS
            // 
            this.txtSecondaryDNS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSecondaryDNS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSecondaryDNS.Location = new System.Drawing.Point(176, 104);
            this.txtSecondaryDNS.MaxLength = 50;
            this.txtSecondaryDNS.Name = "txtSecondaryDNS";
            this.txtSecondaryDNS.Size = new System.Drawing.Size(184, 22);
            this.txtSecondaryDNS.TabIndex = 9;
            this.txtSecondaryDNS.Text = "";
            // 
            // lblSecondaryDNS
            // 
            this.lblSecondaryDNS.Location = new System.Drawing.Point(16, 104);
            this.lblSecondaryDNS.Name = "lblSecondaryDNS";
            this.lblSecondaryDNS.Size = new System.Drawing.Size(136, 24);
            this.lblSecondaryDNS.TabIndex = 8;
            this.lblSecondaryDNS.Text = GUIContext.ActiveLang.getString(CyreZo.Common.SecondaryDNS);
            // 
            // txtPrimaryDNS
            // 
            this.txtPrimaryDNS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPrimaryDNS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPrimaryDNS.Location = new System.Drawing.Point(176, 64);
            this.txtPrimaryDNS.MaxLength = 50;
            this.txtPrimaryDNS.Name = "txtPrimaryDNS";
            this.txtPrimaryDNS.Size = new System.Drawing.Size(184, 22);
            this.txtPrimaryDNS.TabIndex = 7;
            this.txtPrimaryDNS.Text = "";
            // 
            // lblPrimaryDNS
            // 
            this.lblPrimaryDNS.Location = new System.Drawing.Point(16, 64);
            this.lblPrimaryDNS.Name = "lblPrimaryDNS";
            this.lblPrimaryDNS.Size = new System.Drawing.Size(136, 24);
            this.lblPrimaryDNS.TabIndex = 6;
            this.lblPrimaryDNS.Text = GUIContext.ActiveLang.getString(CyreZo.Common.PrimaryDNS);
            // 
            // chkSetAsDefault
            // 
            this.chkSetAsDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkSetAsDefault.Location = new System.Drawing.Point(208, 365);
            this.chkSetAsDefault.Name = "chkSetAsDefault";
            this.chkSetAsDefault.Size = new System.Drawing.Size(184, 23);
            this.chkSetAsDefault.TabIndex = 20;
            this.chkSetAsDefault.Text = GUIContext.ActiveLang.getString(CyreZo.Common.SetAsDefault);
            // 
            // txtProfName
            // 
            this.txtProfName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtProfName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProfName.Location = new System.Drawing.Point(176, 13);
            this.txtProfName.MaxLength = 50;
            this.txtProfName.Name = "txtProfName";
            this.txtProfName.Size = new System.Drawing.Size(192, 22);
            this.txtProfName.TabIndex = 17;
            this.txtProfName.Text = "";
            // 
            // lblProfName
            // 
            this.lblProfName.Location = new System.Drawing.Point(16, 13);
            this.lblProfName.Name = "lblProfName";
            this.lblProfName.Size = new System.Drawing.Size(136, 24);
            this.lblProfName.TabIndex = 16;
            this.lblProfName.Text = GUIContext.ActiveLang.getString(CyreZo.Common.ProfileName);
            // 
            // grpbxIPAddr
            // 
            this.grpbxIPAddr.Controls.Add(this.chkDHCP);
            this.grpbxIPAddr.Controls.Add(this.txtGateway);
            this.grpbxIPAddr.Controls.Add(this.lblGateway);
            this.grpbxIPAddr.Controls.Add(this.txtSubnet);
            this.grpbxIPAddr.Controls.Add(this.lblSubnet);
            this.grpbxIPAddr.Controls.Add(this.txtIPAddr);
            this.grpbxIPAddr.Controls.Add(this.lblIPAddr);
            this.grpbxIPAddr.Location = new System.Drawing.Point(8, 45);
            this.grpbxIPAddr.Name = "grpbxIPAddr";
            this.grpbxIPAddr.Size = new System.Drawing.Size(384, 176);
            this.grpbxIPAddr.TabIndex = 18;
            this.grpbxIPAddr.TabStop = false;
            this.grpbxIPAddr.Text = GUIContext.ActiveLang.getString(CyreZo.Common.IPAddress);
            // 
            // chkDHCP
            // 
            this.chkDHCP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkDHCP.Location = new System.Drawing.Point(16, 32);
            this.chkDHCP.Name = "chkDHCP";
            this.chkDHCP.Size = new System.Drawing.Size(328, 16);
            this.chkDHCP.TabIndex = 12;
            this.chkDHCP.Text = GUIContext.ActiveLang.getString(CyreZo.Common.DHCPEnabled);
            this.chkDHCP.CheckedChanged += new System.EventHandler(this.chkDHCP_CheckedChanged);
            // 
            // txtGateway
            // 
            this.txtGateway.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtGateway.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGateway.Location = new System.Drawing.Point(176, 144);
            this.txtGateway.MaxLength = 50;
            this.txtGateway.Name = "txtGateway";
            this.txtGateway.Size = new System.Drawing.Size(184, 22);
            this.txtGateway.TabIndex = 11;
            this.txtGateway.Text = "";
            // 
            // lblGateway
            // 
            this.lblGateway.Location = new System.Drawing.Point(16, 144);
            this.lblGateway.Name = "lblGateway";
            this.lblGateway.Size = new System.Drawing.Size(136, 24);
            this.lblGateway.TabIndex = 10;
            this.lblGateway.Text = GUIContext.ActiveLang.getString(CyreZo.Common.DefaultGateway);
            // 
            // txtSubnet
            // 
            this.txtSubnet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSubnet.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSubnet.Location = new System.Drawing.Point(176, 104);
            this.txtSubnet.MaxLength = 50;
            this.txtSubnet.Name = "txtSubnet";
            this.txtSubnet.Size = new System.Drawing.Size(184, 22);
            this.txtSubnet.TabIndex = 9;
            this.txtSubnet.Text = "";
            // 
            // lblSubnet
            // 
            this.lblSubnet.Location = new System.Drawing.Point(16, 104);
            this.lblSubnet.Name = "lblSubnet";
            this.lblSubnet.Size = new System.Drawing.Size(136, 24);
            this.lblSubnet.TabIndex = 8;
            this.lblSubnet.Text = GUIContext.ActiveLang.getString(CyreZo.Common.SubnetMask);
            // 
            // txtIPAddr
            // 
            this.txtIPAddr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtIPAddr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtIPAddr.Location = new System.Drawing.Point(176, 64);
            this.txtIPAddr.MaxLength = 50;
            this.txtIPAddr.Name = "txtIPAddr";
            this.txtIPAddr.Size = new System.Drawing.Size(184, 22);
            this.txtIPAddr.TabIndex = 7;
            this.txtIPAddr.Text = "";
            // 
            // lblIPAddr
            // 
            this.lblIPAddr.Location = new System.Drawing.Point(16, 64);
            this.lblIPAddr.Name = "lblIPAddr";
            this.lblIPAddr.Size = new System.Drawing.Size(136, 24);
            this.lblIPAddr.TabIndex = 6;
            this.lblIPAddr.Text = GUIContext.ActiveLang.getString(CyreZo.Common.IPAddress);
            // 
            // chkBookmark
            // 
            this.chkBookmark.Location = new System.Drawing.Point(0, 0);
            this.chkBookmark.Name = "chkBookmark";
            this.chkBookmark.TabIndex = 0;
            // 
            // FrmLANProf
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.ClientSize = new System.Drawing.Size(426, 520);
            this.Controls.Add(this.imgButtonCancel);
            this.Controls.Add(this.imgButtonOk);
            this.Controls.Add(this.panel1);
            this.DockPadding.Top = 22;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FrmLANProf";
            this.Tag = "";
            this.Text = "FrmLANProf";
            this.Load += new System.EventHandler(this.FrmLANProf_Load);
            this.panel1.ResumeLayout(false);
            this.grpbxDNS.ResumeLayout(false);
            this.grpbxIPAddr.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Frame 0 is this method and frame 1 is the constructor, so frame 3 is the caller of
        /// whatever created the form; the result looks like "TypeName.MethodName".
        /// </summary>
        private String findCallingClass()
        {
            String strRetValue = null;
            StackTrace oStackTrace = new StackTrace();
            StackFrame oStackFrame = oStackTrace.GetFrame(3);
            strRetValue = oStackFrame.GetMethod().DeclaringType.Name + "." + oStackFrame.GetMethod().Name;
            oStackFrame = null;
            oStackTrace = null;
            return strRetValue;
        }

		/// <summary>
		/// Runs from Load, after the constructor has set up the controls. The binding for each
		/// field looks up TCPIPInformation by reflection as a public instance property and reaches
		/// nested values through dotted paths such as "IPInformation.DHCPEnabled". Loading the DHCP
		/// and auto-DNS values raises their CheckedChanged handlers, which enable or disable the
		/// matching text boxes. If any lookup throws, the error is logged and the bindings after it
		/// are not added.
		/// </summary>
		private void GetObjectValues()
		{
			try
			{
			    txtProfName.DataBindings.Add("Text", m_objProf, "Name");
				chkAutoDNS.DataBindings.Add("Checked", m_objProf.GetType().InvokeMember("TCPIPInformation",System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,m_objProf,null),"DNSInformation.AutoDNSEnabled");
				txtPrimaryDNS.DataBindings.Add("Text", m_objProf.GetType().InvokeMember("TCPIPInformation",System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,m_objProf,null),"DNSInformation.PrimaryDNSServer");
				txtSecondaryDNS.DataBindings.Add("Text", m_objProf.GetType().InvokeMember("TCPIPInformation",System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,m_objProf,null),"DNSInformation.SecondaryDNSServer");
				chkDHCP.DataBindings.Add("Checked",  m_objProf.GetType().InvokeMember("TCPIPInformation",System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,m_objProf,null),"IPInformation.DHCPEnabled");
				txtIPAddr.DataBindings.Add("Text",  m_objProf.GetType().InvokeMember("TCPIPInformation",System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,m_objProf,null),"IPInformation.IPAddress");
				txtSubnet.DataBindings.Add("Text",  m_objProf.GetType().InvokeMember("TCPIPInformation",System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,m_objProf,null),"IPInformation.SubnetMask");
				txtGateway.DataBindings.Add("Text", m_objProf.GetType().InvokeMember("TCPIPInformation",System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,m_objProf,null),"IPInformation.DefaultGateway");
				chkBookmark.DataBindings.Add("Checked", m_objProf.Extension, "IsBookmarkProfile");
			}
			catch (Exception exp)
			{
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}

        /// <summary>
        /// Only sets the VPN type to UNKNOWN. The field values are not copied here; they reach the
        /// profile through the bindings added in GetObjectValues.
        /// </summary>
        private void setObjectValues()
        {
			try
			{
		        m_objProf.TypeOfVPN = VPNConnectionType.UNKNOWN;
			}
			catch (Exception exp)
			{
                GUIContext.AppBugsHandler.Log(exp, "CyreZo");
			}
		}

		/// <summary>
		/// Adds one item per enum name; each item is built from the name with underscores replaced
		/// by spaces and from the unchanged name, so a member A_B shows as "A B".
		/// </summary>
		private void fillComboWithEnum(CyreZo.FlexComboBox objCombo,System.Type objType)
		{
			foreach (String strTmp in System.Enum.GetNames(objType))
			{
				FlexListItem li = new FlexListItem(strTmp.Replace("_"," "),strTmp,null);
				objCombo.Items.Add(li);
			}
		}

		/// <summary>
		/// Checks run in this order: name present, name characters, duplicate file, static IP
		/// fields, manual DNS fields. The first failure shows a message, focuses the related
		/// control if it is enabled, and returns false.
		/// </summary>
		private bool IsValid()
		{
			bool     bRetValue = true;
			// Matches any character that is not a letter, digit, whitespace, underscore or hyphen;
			// a match rejects the name. For example, "Home.LAN" fails on the dot, while "Home
			// LAN_2" passes.
			Regex    objRegXp = new Regex("[^a-zA-Z0-9\\s_-]");

            if (txtProfName.Text.Trim().Length == 0)
            {
                DisplayMessage.Show(GUIContext.ActiveLang.getString(CyreZo.Common.PleaseEnterProfName), this,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (txtProfName.Enabled)
                    txtProfName.Focus();
                return false;
            }
            else if (objRegXp.IsMatch(txtProfName.Text.Trim()))
            {
                DisplayMessage.Show(GUIContext.ActiveLang.getString(CyreZo.Common.Profile_Error), this,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (txtProfName.Enabled)
                    txtProfName.Focus();
                return false;
            }
            else
            {
                // For a new name, checks for <ProfilesRootPath>/UserDefined/LAN/<name>.xml. The
                // comparison with the original name is case-sensitive, so renaming "Office" to
                // "office" counts as a change and is checked.
                if (m_enAction == UserAction.New || (m_enAction == UserAction.Edit && m_strOrigProfName != txtProfName.Text.Trim()))
                    if (File.Exists(Path.Combine(Path.Combine(Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,
                        "UserDefined"), NetworkType.LAN.ToString()), txtProfName.Text.Trim() + ".xml")))
                    {
                        DisplayMessage.Show(GUIContext.ActiveLang.getString(CyreZo.Common.ProfileAlreadyExists), this,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        if (txtProfName.Enabled)
                            txtProfName.Focus();
                        return false;
                    }

                if (bRetValue)
                {
                    // With DHCP off, the address, subnet and gateway fields are all required;
                    // focus goes to the DHCP checkbox so the user can turn DHCP on instead.
                    if (!chkDHCP.Checked)
                        if (txtIPAddr.Text.Trim().Length == 0 ||
                            txtSubnet.Text.Trim().Length == 0 ||
                            txtGateway.Text.Trim().Length == 0)
                        {
                            DisplayMessage.Show(GUIContext.ActiveLang.getString(CyreZo.Common.EnterMandatoryProfDet), this,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            if (chkDHCP.Enabled)
                                chkDHCP.Focus();
                            return false;
                        }
                    // With automatic DNS off, both the primary and the secondary server are
                    // required.
                    if (!chkAutoDNS.Checked)
                        if (txtPrimaryDNS.Text.Trim().Length == 0 || txtSecondaryDNS.Text.Trim().Length == 0)
                        {
                            DisplayMessage.Show(GUIContext.ActiveLang.getString(CyreZo.Common.EnterMandatoryProfDet), this,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            if (chkAutoDNS.Enabled)
                                chkAutoDNS.Focus();
                            return false;
                        }
                }

            }
			return bRetValue;
		}

		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			// In View mode nothing is validated or saved; the dialog closes as a cancel.
			if((UserAction.View == m_enAction))
			{
                this.Tag = chkSetAsDefault.Checked;
                base.DialogResult = DialogResult.Cancel;
				this.Close();
				return;
			}
            // Only a valid form updates the profile and closes with OK; otherwise the dialog stays
            // open with the message IsValid showed.
            if (this.IsValid())
            {
				this.setObjectValues();
                this.Tag = chkSetAsDefault.Checked;
                base.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
            this.Tag = chkSetAsDefault.Checked;
            base.DialogResult = DialogResult.Cancel;
			this.Close();		
		}

        /// <summary>
        /// Checking DHCP disables the static address fields, and unchecking enables them.
        /// </summary>
        private void chkDHCP_CheckedChanged(object sender, System.EventArgs e)
        {
            txtIPAddr.Enabled = txtGateway.Enabled = txtSubnet.Enabled = !chkDHCP.Checked;

            // The fields are cleared only when the DHCP checkbox itself is disabled, which the
            // constructor does in View mode.
            if(!chkDHCP.Enabled)
            {
                txtIPAddr.Clear();
                txtGateway.Clear();
                txtSubnet.Clear();
            }
        }

        private void chkAutoDNS_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checking automatic DNS disables the server fields; they are cleared only when the
            // checkbox itself is disabled.
            txtPrimaryDNS.Enabled = txtSecondaryDNS.Enabled = !chkAutoDNS.Checked;

            if (!chkAutoDNS.Enabled)
            {
                txtPrimaryDNS.Clear();
                txtSecondaryDNS.Clear();
            }
        }

        private void FrmLANProf_Load(object sender, System.EventArgs e)
        {
            this.GetObjectValues();
        }

        /// <summary>
        /// Lets a caller set the bookmark flag. The call has no effect when the checkbox is
        /// disabled (View mode or the FrmLocationSearch case); otherwise the checkbox is focused
        /// first and then set.
        /// </summary>
        public void EnableDisableBookmark(bool val)
        {
            if (chkBookmark.Enabled)
            {
                chkBookmark.Focus();
                chkBookmark.Checked = val;
            }
        }

        private void txtProfName_TextChanged(object sender, System.EventArgs e)
        {
        }
    }
}
