/*
 * Shows details of the current wireless connection in a dialog. The constructor builds the
 * controls, applies skin fonts and button images, wires the OK button, then calls fillDetails.
 * fillDetails reads the active WLAN plugin and fills the profile, SSID, signal strength and DHCP
 * IP labels. It then passes the plugin and selected network to getCurNetworkDetails, which binds a
 * two-column table named "WLANDetails" to the grid. setInfoGridStyle styles that grid, and its
 * mapping names must match the table and column names created in getCurNetworkDetails.
 */
#region Using Directives
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace CyreZo
{
	/// <summary>
	/// Summary description for FrmCurWLANInfo.
	/// </summary>
	public class FrmCurWLANInfo : RoundForm 
	{
		#region private data
		private ZMLabel lblProfile;
		private ZMLabel lblProfileV;
		private ZMLabel lblNetworkV;
		private ZMLabel lblNetwork;
		private ZMLabel lblIPAddrV;
		private ZMLabel lblIPAddr;
		private ZMLabel lblSigStrengthV;
		private ZMLabel lblSigStrength;
		private ZMDataGrid dgDetails;		
		private ImgButton imgButtonOK;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		public FrmCurWLANInfo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This must follow InitializeComponent, because the vertical offset is derived from
			// Height, which depends on the ClientSize set there.
			GUIFuncLib.initDialogImages((RoundForm) this, true, "WLAN Details", 50, this.Height-65);
			// This replaces the placeholder title that the designer sets.
			this.Text = Common.Connectiondetails;
			lblProfile.Font = lblNetwork.Font = 
				lblIPAddr.Font = lblSigStrength.Font = GUIContext.ActiveSkin.FONTS_DATA;
			lblProfileV.Font = lblNetworkV.Font = 
				lblIPAddrV.Font = lblSigStrengthV.Font = GUIContext.ActiveSkin.FONTS_DATA;
	
			GUIFuncLib.initImgButton28(imgButtonOK);
			imgButtonOK.Click += new System.EventHandler(this.imgButtonOK_Click);

			// The controls and fonts already exist at this point, so the dialog opens with its
			// data in place.
			fillDetails();
		}
	

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblProfile = new CyreZo.ZMLabel();
			this.lblProfileV = new CyreZo.ZMLabel();
			this.lblNetworkV = new CyreZo.ZMLabel();
			this.lblNetwork = new CyreZo.ZMLabel();
			this.lblIPAddrV = new CyreZo.ZMLabel();
			this.lblIPAddr = new CyreZo.ZMLabel();
			this.lblSigStrengthV = new CyreZo.ZMLabel();
			this.lblSigStrength = new CyreZo.ZMLabel();
			this.dgDetails = new CyreZo.ZMDataGrid();
			this.imgButtonOK = new ImgButton();
			((System.ComponentModel.ISupportInitialize)(this.dgDetails)).BeginInit();
			this.SuspendLayout();
			// 
			// lblProfile
			// 
			this.lblProfile.Location = new System.Drawing.Point(24, 32);
			this.lblProfile.Name = "lblProfile";
			this.lblProfile.Size = new System.Drawing.Size(112, 23);
			this.lblProfile.TabIndex = 4;
			this.lblProfile.Text = "Profile";
			// 
			// lblProfileV
			// 
			this.lblProfileV.Location = new System.Drawing.Point(160, 32);
			this.lblProfileV.Name = "lblProfileV";
			this.lblProfileV.Size = new System.Drawing.Size(200, 23);
			this.lblProfileV.TabIndex = 5;
			// 
			// lblNetworkV
			// 
			this.lblNetworkV.Location = new System.Drawing.Point(160, 64);
			this.lblNetworkV.Name = "lblNetworkV";
			this.lblNetworkV.Size = new System.Drawing.Size(200, 23);
			this.lblNetworkV.TabIndex = 7;
			// 
			// lblNetwork
			// 
			this.lblNetwork.Location = new System.Drawing.Point(24, 64);
			this.lblNetwork.Name = "lblNetwork";
			this.lblNetwork.Size = new System.Drawing.Size(112, 23);
			this.lblNetwork.TabIndex = 6;
			this.lblNetwork.Text = "Network Name";
			// 
			// lblIPAddrV
			// 
			this.lblIPAddrV.Location = new System.Drawing.Point(160, 96);
			this.lblIPAddrV.Name = "lblIPAddrV";
			this.lblIPAddrV.Size = new System.Drawing.Size(200, 23);
			this.lblIPAddrV.TabIndex = 9;
			// 
			// lblIPAddr
			// 
			this.lblIPAddr.Location = new System.Drawing.Point(24, 96);
			this.lblIPAddr.Name = "lblIPAddr";
			this.lblIPAddr.Size = new System.Drawing.Size(112, 23);
			this.lblIPAddr.TabIndex = 8;
			this.lblIPAddr.Text = "IP Address";
			// 
			// lblSigStrengthV
			// 
			this.lblSigStrengthV.Location = new System.Drawing.Point(160, 128);
			this.lblSigStrengthV.Name = "lblSigStrengthV";
			this.lblSigStrengthV.Size = new System.Drawing.Size(200, 23);
			this.lblSigStrengthV.TabIndex = 13;
			// 
			// lblSigStrength
			// 
			this.lblSigStrength.Location = new System.Drawing.Point(24, 128);
			this.lblSigStrength.Name = "lblSigStrength";
			this.lblSigStrength.Size = new System.Drawing.Size(112, 23);
			this.lblSigStrength.TabIndex = 12;
			this.lblSigStrength.Text = "Signal Strength";
			// 
			// dgDetails
			// 
			this.dgDetails.BackgroundColor = System.Drawing.Color.White;
			this.dgDetails.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dgDetails.CaptionFont = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.dgDetails.CaptionVisible = false;
			this.dgDetails.DataMember = "";
			this.dgDetails.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgDetails.Location = new System.Drawing.Point(24, 160);
			this.dgDetails.Name = "dgDetails";
			this.dgDetails.ReadOnly = true;
			this.dgDetails.Size = new System.Drawing.Size(336, 152);
			this.dgDetails.TabIndex = 14;
			// 
			// imgButtonOK
			// 
			this.imgButtonOK.AutoSize = false;
			this.imgButtonOK.Caption = "OK";
			this.imgButtonOK.CaptionAtBottom = false;
			this.imgButtonOK.ImageOff = null;
			this.imgButtonOK.ImageOn = null;
			this.imgButtonOK.Location = new System.Drawing.Point(312, 360);
			this.imgButtonOK.Name = "imgButtonOK";
			this.imgButtonOK.ShowFocusRect = false;
			this.imgButtonOK.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOK.TabIndex = 15;
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 15);
			this.ClientSize = new System.Drawing.Size(384, 392);
			this.Controls.Add(this.imgButtonOK);
			this.Controls.Add(this.dgDetails);
			this.Controls.Add(this.lblSigStrengthV);
			this.Controls.Add(this.lblSigStrength);
			this.Controls.Add(this.lblIPAddrV);
			this.Controls.Add(this.lblIPAddr);
			this.Controls.Add(this.lblNetworkV);
			this.Controls.Add(this.lblNetwork);
			this.Controls.Add(this.lblProfileV);
			this.Controls.Add(this.lblProfile);
			this.DockPadding.Top = 22;
			this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmCurWLANInfo";
			this.Text = "FrmCurWLANInfo";
			this.Controls.SetChildIndex(this.lblProfile, 0);
			this.Controls.SetChildIndex(this.lblProfileV, 0);
			this.Controls.SetChildIndex(this.lblNetwork, 0);
			this.Controls.SetChildIndex(this.lblNetworkV, 0);
			this.Controls.SetChildIndex(this.lblIPAddr, 0);
			this.Controls.SetChildIndex(this.lblIPAddrV, 0);
			this.Controls.SetChildIndex(this.lblSigStrength, 0);
			this.Controls.SetChildIndex(this.lblSigStrengthV, 0);
			this.Controls.SetChildIndex(this.dgDetails, 0);
			this.Controls.SetChildIndex(this.imgButtonOK, 0);
			((System.ComponentModel.ISupportInitialize)(this.dgDetails)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region private methods
		private void fillDetails()
		{
			// A failure in any step, such as a non-WLAN connected profile or a null selection, is
			// logged, and the labels and grid not yet filled stay empty.
			try
			{
				DevicePlugin devPlugin = GUIFuncLib.GetActivePlugin( NetworkType.WLAN );
				// With no active WLAN plugin, nothing is filled and the dialog shows blank values.
				if( devPlugin != null)
				{
					WLANNetwork crntNw = (WLANNetwork) devPlugin.Selected;					
					lblProfileV.Text = devPlugin.ProfileName;
					// The SSID is read from the connected profile, not from the selected network
					// object.
					lblNetworkV.Text = ((WLANProfile)GUIContext.Instance.MainForm.ConnectedProfile).GeneralInformation.SSID;
					lblSigStrengthV.Text = crntNw.SignalStrength.ToString();

					bool blnStatus;
					string strMsg;
					string strIP;
					DevicesUtil.getDHCPData(devPlugin.SelectedDevice.Name,out blnStatus,out strMsg,out strIP);
					lblIPAddrV.Text = strIP;
					getCurNetworkDetails(devPlugin,crntNw);
				}
			}
			catch(Exception e)
			{
				GUIContext.AppBugsHandler.Log(e, "QRS");
			}
		}

		private void getCurNetworkDetails(DevicePlugin devPlugin,WLANNetwork objNetwork)
		{
			DataTable dataTable = new DataTable("WLANDetails");
			dataTable.Columns.Add("Property",typeof(System.String));
			dataTable.Columns.Add("Value",typeof(System.String));

			dataTable.Rows.Add(new object[] {"Adapter MAC",((NetworkAdapter)devPlugin.SelectedDevice).MACAddress});
			// Each supported standard is appended with a trailing space. For example, b and g
			// support gives "802.11b 802.11g ", and no support gives an empty string.
			string strBand = "";
			if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11a))
				strBand+="802.11a ";
			if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11b))
				strBand+="802.11b ";
			if(objNetwork.SupportedNetworks.IsSupported(WLANNetworkType.Network_802_11g))
				strBand+="802.11g ";
			dataTable.Rows.Add(new object[] {"Band",strBand});
			dataTable.Rows.Add(new object[] {"Supported data rates",""});
			dataTable.Rows.Add(new object[] {"Channel",objNetwork.Channel.ToString()});
			dataTable.Rows.Add(new object[] {"Network Authentication",objNetwork.AuthenticationMode.ToString()});
			dataTable.Rows.Add(new object[] {"Data Encryption",objNetwork.DataEncryption.ToString()});
			// This row appears only when the connected profile has 802.1x enabled.
			if(((WLANProfile)GUIContext.Instance.MainForm.ConnectedProfile).SecurityInformation.Is8021xEnabled)
			{
				dataTable.Rows.Add(new object[] {"802.1x Authentication Type",objNetwork.AuthenticationMode.ToString()});
			}
			// The three CCX rows are added only when the selected adapter is a CCXNetworkAdapter.
			if(devPlugin.SelectedDevice is CCXNetworkAdapter)
			{
				dataTable.Rows.Add(new object[] {"CCX Version",((CCXNetworkAdapter)devPlugin.SelectedDevice).CCXVersion});
				dataTable.Rows.Add(new object[] {"CCX TPC",((CCXNetworkAdapter)devPlugin.SelectedDevice).CurrentPower});
				dataTable.Rows.Add(new object[] {"CCX Powerlevels",((CCXNetworkAdapter)devPlugin.SelectedDevice).AvailablePowerLevels});
			}
			dataTable.Rows.Add(new object[] {"Access Point MAC",objNetwork.MACAddress});

			// Setting AllowNew to false keeps the grid from showing an empty append row.
			dataTable.DefaultView.AllowNew = false;
			// An empty data member binds the table itself, so the table style is applied by
			// matching its mapping name to "WLANDetails".
			dgDetails.SetDataBinding(dataTable,"");
			setInfoGridStyle();
		}
		/// <summary>
		/// This function will set all the properties of the info grid
		/// </summary>
		private void setInfoGridStyle()
		{
			// Existing styles are cleared first so that the new style is the only one mapped to
			// "WLANDetails".
			if(dgDetails.TableStyles.Count>0)
				dgDetails.TableStyles.Clear();

			DataGridTableStyle TSA = new DataGridTableStyle();

			TSA.MappingName = "WLANDetails";
			TSA.GridLineStyle = DataGridLineStyle.None;
			TSA.RowHeadersVisible = false;
			TSA.BackColor = Color.White;
			TSA.AllowSorting = false;
			TSA.HeaderFont = GUIContext.ActiveSkin.FONTS_HEADER;
			dgDetails.Font = GUIContext.ActiveSkin.FONTS_DATA;

			DataGridLabelColumn TxtColA = new DataGridLabelColumn();
			TxtColA.MappingName = "Property";
			TxtColA.ReadOnly = true;
			TxtColA.Width = 175;
			TSA.GridColumnStyles.Add(TxtColA);

			DataGridLabelColumn TxtColC = new DataGridLabelColumn();
			TxtColC.MappingName = "Value";
			TxtColC.ReadOnly = true;
			TxtColC.TextBox.Enabled = false;
			// The Value column gets the grid width minus 205. For the 336-wide grid that is 131,
			// so both columns total 306 and leave space for the border and scrollbar.
			TxtColC.Width = dgDetails.Width-205;
			TSA.GridColumnStyles.Add(TxtColC);
			dgDetails.TableStyles.Add(TSA);	
		}
		#endregion

		private void imgButtonOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
