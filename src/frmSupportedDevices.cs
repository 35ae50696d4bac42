/*
 * Shows a dialog listing the GSM/GPRS/EDGE/UMTS device groups from supportDriver.xml, which is
 * read from the executable's folder. Each group becomes one grid row holding its display name and
 * a yes or no image taken from its Installed attribute. The constructor runs every step in order:
 * skin and language setup, loading the XML into xDoc, loading the plugins map, building the
 * DataTable, then binding it. OK hides the dialog, sends a device-manager action to the main
 * window, then closes; Cancel only closes. InstalledDevices builds a tree of detected modems and
 * adapters grouped by network type, merging plugin map entries, hardware detection and the same
 * XML; it and its helpers share xDoc, systemDevices and strCompleteDeviceName.
 */
namespace CyreZo
{
	using System;
	using System.Windows.Forms;
	using System.Xml;
	using System.Collections;
	using System.IO;

	/// <summary>
	/// Summary description for frmSupportedDevices.
	/// </summary>
	public class frmSupportedDevices : RoundForm
	{
		private ImgButton imgButtonOk;
		private PluginsManager objPluginsManager;
		private ToolTip objToolTip;
		/// <summary>
		/// Shared by GetSupportedGPRSDevice, GPRSDevices, IsDeviceInstalled and InstalledDevices;
		/// stays null when supportDriver.xml is absent, and GPRSDevices then returns null.
		/// </summary>
		private XmlDocument xDoc;
		/// <summary>
		/// Filled by InstalledDevices with the map entries that got no tree node.
		/// </summary>
		private PersistentPluginsMapEntries lstPersistentPluginsMapEntries;
		private string appPath;
		/// <summary>
		/// Tree paths of the nodes InstalledDevices adds from hardware detection or the LAN
		/// fallback; recreated on each call.
		/// </summary>
		private ArrayList systemDevices;
		private PersistentPluginsMapEntries objPersistentPluginsMapEntries;
		private ImgButton imgButtonCancel;
        private flexInfoArcPanel panelCardsList;
	    /// <summary>
	    /// Written by DetectedByMelsatia with the full name of the matched device and read straight
	    /// after a true result to label the new tree node.
	    /// </summary>
	    private string strCompleteDeviceName = null;
        private System.Windows.Forms.Label lblFooter;
        private ZMAdvanceDataGrid zmGridDevices;
        private System.Data.DataTable dt;
        private System.Windows.Forms.Label lblHeader;
        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmSupportedDevices()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
           
			dt = null;
         
			   lblHeader.Font=lblFooter.Font=GUIFuncLib.ActiveSkin.FONTS_MENU_BOLD;
			   // These localized texts replace the ones the designer code assigned to both labels.
			   lblHeader.Text = GUIFuncLib.ActiveLang.getString(Common.CardUnsupportedInVersion) ;
               lblFooter.Text = GUIFuncLib.ActiveLang.getString(Common.EjectUnsupportedCard);
            
			   // BackColor and BorderColor set here are replaced by the skin header color near the
			   // end of the try block, unless an earlier step throws.
			   panelCardsList.Curvature=10;
               panelCardsList.BackColor=System.Drawing.Color.FromArgb(254,231,189); 
               panelCardsList.BorderColor=System.Drawing.Color.FromArgb(247,148,10); 
               panelCardsList.BorderStyle=BorderStyle.FixedSingle; 
               panelCardsList.BorderWidth=2;
			  
			   imgButtonCancel.Caption = "Cancel";
				GUIFuncLib.SetModuleReferences();
				GUIFuncLib.initDialogImages(this,true,"", 50, this.Height - 65);
				imgButtonOk.Caption = "&Ok";
				GUIFuncLib.initImgButton2(imgButtonOk);
				GUIFuncLib.initImgButton2(imgButtonCancel);
			try
			{
              
               // dt is still null at this point; the grid is bound again once
               // GetSupportedGPRSDevice has built the table.
               zmGridDevices.DataSource = dt;
               // The result is ignored: if the file is missing, xDoc stays null and the table ends
               // up with its columns but no rows.
               this.OpenXMLDocument(Path.GetDirectoryName(Application.ExecutablePath));
               this.objPluginsManager = PluginsManager.Instance;
               // Loads the map whose entries InstalledDevices later reads through
               // Mapper.MapEntries.
               this.objPluginsManager.Mapper.LoadPluginsMap(this.objPluginsManager.PathOfPlugins);
               this.GetSupportedGPRSDevice();
               zmGridDevices.DataSource = dt;
               zmGridDevices.DataBind(); 
			   this.objToolTip = new ToolTip();
			   this.MaximizeBox=false;
			   this.MinimizeBox=false;
			   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			   panelCardsList.BorderColor=panelCardsList.BackColor=GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;

               // Replaces the designer's EditAndSelectText, so clicking a cell activates the whole
               // row instead of editing it.
               zmGridDevices.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			}
			catch(Exception ex)
			{
				// A failure leaves the dialog showing whatever was set up before the throwing
				// step.
				GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
			}
		}
      


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Supported Cellular Data Cards");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Drivers Installed?");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            this.imgButtonOk = new ImgButton();
            this.lblHeader = new System.Windows.Forms.Label();
            this.imgButtonCancel = new ImgButton();
            this.panelCardsList = new flexInfoArcPanel();
            this.zmGridDevices = new ZMAdvanceDataGrid();
            this.lblFooter = new System.Windows.Forms.Label();
            this.panelCardsList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zmGridDevices)).BeginInit();
            this.SuspendLayout();
            // 
            // imgButtonOk
            // 
            this.imgButtonOk.AutoSize = false;
            this.imgButtonOk.Caption = "";
            this.imgButtonOk.CaptionAtBottom = false;
            this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonOk.ImageOff = null;
            this.imgButtonOk.ImageOn = null;
            this.imgButtonOk.Location = new System.Drawing.Point(272, 368);
            this.imgButtonOk.Name = "imgButtonOk";
            this.imgButtonOk.ShowFocusRect = false;
            this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
            this.imgButtonOk.TabIndex = 14;
            this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
            // 
            // lblHeader
            // 
            this.lblHeader.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblHeader.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(24, 24);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(416, 48);
            this.lblHeader.TabIndex = 18;
            this.lblHeader.Text = GUIContext.ActiveLang.getString(Common.Label_CardNotSupported);
            this.lblHeader.Click += new System.EventHandler(this.lblCaption4_Click);
          
            // 
            // imgButtonCancel
            // 
            this.imgButtonCancel.AutoSize = false;
            this.imgButtonCancel.Caption = "";
            this.imgButtonCancel.CaptionAtBottom = false;
            this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.imgButtonCancel.ImageOff = null;
            this.imgButtonCancel.ImageOn = null;
            this.imgButtonCancel.Location = new System.Drawing.Point(368, 368);
            this.imgButtonCancel.Name = "imgButtonCancel";
            this.imgButtonCancel.ShowFocusRect = false;
            this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
            this.imgButtonCancel.TabIndex = 20;
            this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
            // 
            // panelCardsList
            // 
            this.panelCardsList.BackColor = System.Drawing.Color.NavajoWhite;
            this.panelCardsList.BorderWidth = 1F;
            this.panelCardsList.Controls.Add(this.zmGridDevices);
            this.panelCardsList.HeaderCaptionImage = null;
            this.panelCardsList.HeaderCaptionText = null;
            this.panelCardsList.Location = new System.Drawing.Point(24, 80);
            this.panelCardsList.Name = "panelCardsList";
            this.panelCardsList.ShowHeader = false;
            this.panelCardsList.Size = new System.Drawing.Size(424, 232);
            this.panelCardsList.TabIndex = 21;
            // 
            // zmGridDevices
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            appearance1.TextHAlign = Infragistics.Win.HAlign.Center;
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.zmGridDevices.DisplayLayout.Appearance = appearance1;
            this.zmGridDevices.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 240;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 150;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2});
            this.zmGridDevices.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.zmGridDevices.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.zmGridDevices.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.zmGridDevices.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.zmGridDevices.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.zmGridDevices.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.zmGridDevices.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.zmGridDevices.DisplayLayout.MaxColScrollRegions = 1;
            this.zmGridDevices.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.zmGridDevices.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.zmGridDevices.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.zmGridDevices.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.zmGridDevices.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.zmGridDevices.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance8.ImageVAlign = Infragistics.Win.VAlign.Middle;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.zmGridDevices.DisplayLayout.Override.CellAppearance = appearance8;
            this.zmGridDevices.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.zmGridDevices.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.zmGridDevices.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlign = Infragistics.Win.HAlign.Center;
            appearance10.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.zmGridDevices.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.zmGridDevices.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.zmGridDevices.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.zmGridDevices.DisplayLayout.Override.RowAppearance = appearance11;
            this.zmGridDevices.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.Color.White;
            appearance12.BackColor2 = System.Drawing.Color.White;
            appearance12.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance12.BackColorDisabled = System.Drawing.Color.White;
            appearance12.BackColorDisabled2 = System.Drawing.Color.White;
            this.zmGridDevices.DisplayLayout.Override.SelectedRowAppearance = appearance12;
            this.zmGridDevices.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.zmGridDevices.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.zmGridDevices.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            appearance13.BackColor = System.Drawing.SystemColors.ControlLight;
            this.zmGridDevices.DisplayLayout.Override.TemplateAddRowAppearance = appearance13;
            this.zmGridDevices.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.zmGridDevices.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.zmGridDevices.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.zmGridDevices.Location = new System.Drawing.Point(16, 16);
            this.zmGridDevices.Name = "zmGridDevices";
            this.zmGridDevices.Size = new System.Drawing.Size(392, 200);
            this.zmGridDevices.TabIndex = 0;
            this.zmGridDevices.AfterRowActivate += new System.EventHandler(this.zmGridDevices_AfterRowActivate);
            // 
            // lblFooter
            // 
            this.lblFooter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblFooter.Location = new System.Drawing.Point(24, 320);
            this.lblFooter.Name = "lblFooter";
            this.lblFooter.Size = new System.Drawing.Size(392, 32);
            this.lblFooter.TabIndex = 22;
            this.lblFooter.Text = GUIContext.ActiveLang.getString(Common.Label_InstallDriverOfCard);
            // 
            // frmSupportedDevices
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(474, 400);
            this.Controls.Add(this.lblFooter);
            this.Controls.Add(this.panelCardsList);
            this.Controls.Add(this.imgButtonCancel);
            this.Controls.Add(this.imgButtonOk);
            this.Controls.Add(this.lblHeader);
            this.DockPadding.Top = 22;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "frmSupportedDevices";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = GUIContext.ActiveLang.getString(Common.FormTitle_UnrecognisedCellularDataCard);
            this.Load += new System.EventHandler(this.SupportedDevices_Load);
            this.panelCardsList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.zmGridDevices)).EndInit();
            this.ResumeLayout(false);

        }

		#endregion

		/// <summary>
		/// Open the XML 
		/// </summary>
		/// <param name="strAppPath"></param>
		/// <returns></returns>
		private	bool OpenXMLDocument(string strAppPath)
		{   
			try
			{
				if(File.Exists(Path.Combine(strAppPath,"supportDriver.xml")))
				{
					xDoc=new XmlDocument();
					// With no resolver, external resources such as DTDs referenced by the file are
					// not fetched while it loads.
					xDoc.XmlResolver=null;
					xDoc.Load(Path.Combine(strAppPath,"supportDriver.xml"));
					// appPath is recorded only after a successful load.
					this.appPath=strAppPath;
					return true;
				}
				else
					return false;			
			}
			catch(Exception ex)
			{
				// A malformed file ends up here and is reported as false, the same as a missing
				// one.
				GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
				return false;
			}
		}

		/// <summary>
		/// Get the all gprs devices from supporDriver.xml
		/// </summary>
		private void GetSupportedGPRSDevice()
		{

			try
			{
             dt=new System.Data.DataTable("CellularCards");
             dt.Columns.Add("SupportedCellularDataCards",typeof(string));
             dt.Columns.Add("DriversInstalled",typeof(System.Drawing.Image));
                // The columns are renamed to localized headers; rows are filled by column
                // position, so the renaming does not affect them.
                dt.Columns[0].ColumnName = GUIFuncLib.ActiveLang.getString(Common.SupportedCard); 
                dt.Columns[1].ColumnName = GUIFuncLib.ActiveLang.getString(Common.DriversInstalled);
              
             // Read-only columns keep the grid cells from being edited.
             dt.Columns[0].ReadOnly = true;
             dt.Columns[1].ReadOnly = true;


				// Each DeviceGroup matched by GPRSDevices becomes one row; a null list leaves the
				// table empty.
				XmlNodeList devicelist=GPRSDevices(xDoc);
				if(devicelist!=null)
				{
                    System.Data.DataRow dr;
					foreach(XmlNode device in devicelist)
					{   dr=null;
                        dr = dt.NewRow();
                       
                        // A group missing DispName or Installed throws here; the catch logs it and
                        // keeps the rows already added.
                        dr[0] = device.Attributes["DispName"].InnerText;
						// The check ignores case, so "True" or "TRUE" shows the yes image and any
						// other value shows the no image.
						if(device.Attributes["Installed"].InnerText.ToLower()=="true")
                            dr[1] = GUIFuncLib.ActiveSkin.IMAGES_GREEN_YES;
                        else
                            dr[1] = GUIFuncLib.ActiveSkin.IMAGES_RED_NO;
                        dt.Rows.Add(dr);
					}
				}
			}
			catch(Exception ex)
			{
				GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
			}
		}

		/// <summary>
		/// Add the node according to the device name in treeview
		/// </summary>
		/// <param name="tvInstallDev"></param>
		/// <param name="objPluginsManager"></param>
		private void InstalledDevices(TreeView tvInstallDev,PluginsManager objPluginsManager)
		{
			ArrayList arrDevice=new ArrayList();
			systemDevices=new ArrayList();
			XmlNodeList devicelist=null;
			
			try
			{
				// Modems and network adapters are collected into one list that both passes below
				// read.
				DevicesUtil.DetectModems(arrDevice);
				DevicesUtil.DetectNetworkAdapters(arrDevice);
				HardwareDevice device;
				// Drops every device whose name contains "WAN" (case-sensitive). After RemoveAt
				// the next item moves into slot i, so i-- makes the loop check that slot again:
				// removing index 2 of 5 moves the old index 3 to 2, and i-- then i++ revisits 2.
				for(int i=0;i<arrDevice.Count;i++)
				{
					device=(HardwareDevice)arrDevice[i];
					if(device.Name.IndexOf("WAN")>-1)
					{
						arrDevice.RemoveAt(i);
						i--;
					}
				}
				// For PC card modems, the first name pattern that matches turns dial-up off and
				// GPRS on, and for some patterns also turns on EDGE, WLAN or WAN; modems that
				// match no pattern keep their detected support.
				for(int i=0;i<arrDevice.Count;i++)
				{
					device=(HardwareDevice)arrDevice[i];
					if(device is PCCardModem)
					{
						if(device.Name.IndexOf("Novatel Wireless")>-1)
						{
							device.SupportedNetworks.setSupport(NetworkType.DIALUP,false);
							device.SupportedNetworks.setSupport(NetworkType.GPRS,true);
							device.SupportedNetworks.setSupport(NetworkType.WAN,true);
						}
						else if(device.Name.IndexOf("Sierra Wireless AirCard")>-1)
						{
							device.SupportedNetworks.setSupport(NetworkType.DIALUP,false);
							device.SupportedNetworks.setSupport(NetworkType.GPRS,true);
							if(device.Name.IndexOf("EDGE")>-1)
								device.SupportedNetworks.setSupport(NetworkType.EDGE,true);
						}
						else if(device.Name.IndexOf("Sony Ericsson GC79 Wireless Modem")>-1)
						{
							device.SupportedNetworks.setSupport(NetworkType.DIALUP,false);
							device.SupportedNetworks.setSupport(NetworkType.GPRS,true);
						}
						else if(device.Name.IndexOf("GPRS+Wireless LAN Modem")>-1)
						{
							device.SupportedNetworks.setSupport(NetworkType.DIALUP,false);
							device.SupportedNetworks.setSupport(NetworkType.GPRS,true);
						}
						else if(device.Name.IndexOf("WCM Modem")>-1)
						{
							device.SupportedNetworks.setSupport(NetworkType.DIALUP,false);
							device.SupportedNetworks.setSupport(NetworkType.GPRS,true);
						}
						else if(device.Name.IndexOf("Fusion UMTS GPRS WLAN")>-1)
						{
							device.SupportedNetworks.setSupport(NetworkType.DIALUP,false);
							device.SupportedNetworks.setSupport(NetworkType.GPRS,true);
							device.SupportedNetworks.setSupport(NetworkType.WLAN,true);
							device.SupportedNetworks.setSupport(NetworkType.WAN,true);
						}

					}
					else if(device is NetworkAdapter)
						if(device.Name.IndexOf("Wireless")>=0 || device.Name.IndexOf("WLAN")>=0)
							if(device.Name.StartsWith("Sierra Wireless GPRS Adapter"))
							{
								device.SupportedNetworks.setSupport(NetworkType.LAN,false);
								device.SupportedNetworks.setSupport(NetworkType.WLAN,false);
							}
							else
							{
								device.SupportedNetworks.setSupport(NetworkType.LAN,false);
								device.SupportedNetworks.setSupport(NetworkType.WLAN,true);	
							}
						else
						{
							device.SupportedNetworks.setSupport(NetworkType.LAN,true);
							device.SupportedNetworks.setSupport(NetworkType.WLAN,false);
						}
				}
				
				devicelist=GPRSDevices(xDoc);
				
				//Persistence Plugin map
				this.objPersistentPluginsMapEntries=objPluginsManager.Mapper.MapEntries;
				lstPersistentPluginsMapEntries=new PersistentPluginsMapEntries();
				
				//Add parent node
				foreach(NetworkType nType in Enum.GetValues(typeof(NetworkType)))
					tvInstallDev.Nodes.Add(nType.ToString());

				try
				{
					// Each map entry goes under the parent named after its network type; the break
					// after handling stops the search at that first match. The branches are tried
					// in this order: DeviceID1 installed per the XML, DeviceID2 installed,
					// DeviceID1 detected, DeviceID2 detected, LAN fallback, otherwise the leftover
					// list.
					foreach(PersistentPluginsMapEntry objMapEntry in this.objPersistentPluginsMapEntries)
					{
						foreach(TreeNode objParentNode in tvInstallDev.Nodes)
						if(objParentNode.Text==objMapEntry.NetworkTypeOfPlugin.ToString())
						{
							// Entries whose DeviceID1 is "*" get no node and go straight to the
							// leftover list.
							if(objMapEntry.DeviceID1!="*")
								if(IsDeviceInstalled(objMapEntry.DeviceID1))
								{
									// Unlike DetectedByMelsatia, this lookup does not remove the
									// device from arrDevice.
									int intIndex = FullDeviceNameDetectedByMelsatia(arrDevice,objMapEntry.DeviceID1);
									// Under WLAN, a detected device gives its full hardware name
									// to the node; otherwise the map's device ID is used. Every
									// label has the "- Packet Scheduler Miniport" text stripped.
									if(intIndex>-1 && objParentNode.Text=="WLAN")
									{
										device=(HardwareDevice)arrDevice[intIndex];
										if(device!=null)
										{
											TreeNode objChild=new TreeNode(device.Name.Replace("- Packet Scheduler Miniport",""));
											// Priority is the child count before the add, so the
											// entries under one parent are numbered 0, 1, 2 in
											// insertion order.
											objMapEntry.Priority=objParentNode.Nodes.Count;
											objChild.Tag=objMapEntry;
											objParentNode.Nodes.Add(objChild);
										}
									}
									else
									{
										TreeNode objChild=new TreeNode(objMapEntry.DeviceID1.Replace("- Packet Scheduler Miniport",""));
										objMapEntry.Priority=objParentNode.Nodes.Count;
										objChild.Tag=objMapEntry;
										objParentNode.Nodes.Add(objChild);
									}
								}
								else if(IsDeviceInstalled(objMapEntry.DeviceID2))
								{
									int intIndex = FullDeviceNameDetectedByMelsatia(arrDevice,objMapEntry.DeviceID2);
									if(intIndex>-1 && objParentNode.Text=="WLAN")
									{
										device=(HardwareDevice)arrDevice[intIndex];
										if(device!=null)
										{
											device.Name=device.Name;
											TreeNode objChild=new TreeNode(device.Name.Replace("- Packet Scheduler Miniport",""));
											objMapEntry.Priority=objParentNode.Nodes.Count;
											objChild.Tag=objMapEntry;
											objParentNode.Nodes.Add(objChild);
										}
									}
									else
									{
										objMapEntry.DeviceID2=objMapEntry.DeviceID2;
										TreeNode objChild=new TreeNode(objMapEntry.DeviceID2.Replace("- Packet Scheduler Miniport",""));
										objMapEntry.Priority=objParentNode.Nodes.Count;
										objChild.Tag=objMapEntry;
										objParentNode.Nodes.Add(objChild);
									}
								}
								else if(DetectedByMelsatia(arrDevice,objMapEntry.DeviceID1))
								{
									// The DetectedByMelsatia call just made has filled
									// strCompleteDeviceName and removed the device from arrDevice,
									// so the second pass below does not add it again.
									TreeNode objChild=new TreeNode(strCompleteDeviceName.Replace("- Packet Scheduler Miniport",""));
									objMapEntry.Priority=objParentNode.Nodes.Count;
									objChild.Tag=objMapEntry;
									objParentNode.Nodes.Add(objChild);
									systemDevices.Add(objChild.FullPath);
								}
								else if(DetectedByMelsatia(arrDevice,objMapEntry.DeviceID2))
								{
									TreeNode objChild=new TreeNode(strCompleteDeviceName.Replace("- Packet Scheduler Miniport",""));
									objMapEntry.Priority=objParentNode.Nodes.Count;
									objChild.Tag=objMapEntry;
									objParentNode.Nodes.Add(objChild);
									systemDevices.Add(objChild.FullPath);
								}
								else if(objMapEntry.NetworkTypeOfPlugin==NetworkType.LAN)
								{
									TreeNode objChild=new TreeNode(objMapEntry.DeviceID1.Replace("- Packet Scheduler Miniport",""));
									objMapEntry.Priority=objParentNode.Nodes.Count;
									objChild.Tag=objMapEntry;
									objParentNode.Nodes.Add(objChild);
									systemDevices.Add(objChild.FullPath);
								}
								else
									lstPersistentPluginsMapEntries.Add(objMapEntry);
							else
								lstPersistentPluginsMapEntries.Add(objMapEntry);
							
							break;
						}
					}
				}
				catch(Exception ex)
				{
					GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
				}
				try
				{
					// Second pass: each remaining device that matches no DevIDString in the XML
					// groups gets a new map entry and node under each network type it supports,
					// skipping None.
					if(arrDevice.Count>0)
					{
						for (int j=0; j<arrDevice.Count; j++)
						{
							device=(HardwareDevice)arrDevice[j];
							if(!IsDeviceExist(device.Name,devicelist))
							{
								NetworkTypes nTypes=device.SupportedNetworks;
								foreach(NetworkType netWType in Enum.GetValues(typeof(NetworkType)))
								{	
									if(netWType.ToString()!="None" && nTypes.IsSupported(netWType))
									{
										foreach(TreeNode objParentNode in tvInstallDev.Nodes)
										{
											if(objParentNode.Text==netWType.ToString())
											{
												if(objParentNode.Nodes.Count > 0)
												{
													bool bolAdd=false;
													// A device is skipped under a parent when an
													// existing child's text appears inside its name, for
													// example a child "ABC Modem" for device "ABC Modem
													// 2".
													foreach(TreeNode objChildNode in objParentNode.Nodes)
														if(device.Name.IndexOf(objChildNode.Text)>-1)
														{
															bolAdd=true;
															break;
														}
															
													if(!bolAdd)
													{
														// The DLL name comes from DeviceDllName, and the
														// priority is the parent's current child count.
														PersistentPluginsMapEntry objMapEntry=new PersistentPluginsMapEntry(netWType,device.Name,device.Name,DeviceDllName(netWType.ToString()),objParentNode.Text,objParentNode.Nodes.Count);
														TreeNode objChild=new TreeNode(device.Name.Replace("- Packet Scheduler Miniport",""));
														objChild.Tag=objMapEntry;
														objParentNode.Nodes.Add(objChild);
														systemDevices.Add(objChild.FullPath);
													}
												}
												else
												{
													PersistentPluginsMapEntry objMapEntry=new PersistentPluginsMapEntry(netWType,device.Name,device.Name,DeviceDllName(netWType.ToString()),objParentNode.Text,0);
													TreeNode objChild=new TreeNode(device.Name.Replace("- Packet Scheduler Miniport",""));
													objChild.Tag=objMapEntry;
													objParentNode.Nodes.Add(objChild);
													systemDevices.Add(objChild.FullPath);
												}
												break;
											}
										}
									}
								}
							}
						}
					}
				}
				catch(Exception ex)
				{
					GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
				}
				//Remove the parent node if empty
				int intNodeCount;
				// Removing a node shifts the later ones down, so the index is reset to -1 and the
				// loop increment restarts the scan at 0.
				for(intNodeCount=0;intNodeCount<tvInstallDev.Nodes.Count;intNodeCount++)
				if(tvInstallDev.Nodes[intNodeCount].Nodes.Count==0)
				{
					tvInstallDev.Nodes[intNodeCount].Remove();
					intNodeCount=-1;
				}
			}
			catch(Exception ex)
			{
				GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
			}
		}
		/// <summary>
		/// this method get full deveicename detected by melsatia
		/// </summary>
		/// <param name="arrDevice"></param>
		/// <param name="devName"></param>
		/// <returns></returns>
		private int FullDeviceNameDetectedByMelsatia(ArrayList arrDevice,string devName)
		{
			// Returns the index of the first device whose name contains devName (ordinal,
			// case-sensitive), or -1; for example "ABC" matches "ABC Modem 1".
			int isFound=-1;
			
			for(int i=0;i<arrDevice.Count;i++)
			{
				HardwareDevice hwDevice=(HardwareDevice)arrDevice[i];
				if(hwDevice.Name.IndexOf(devName)>-1)
				{
					isFound=i;
					break;
				}
			}
			return isFound;
		}
		/// <summary>
		/// this method return true if device detected by melsatia
		/// </summary>
		/// <param name="arrDevice"></param>
		/// <param name="devName"></param>
		/// <returns></returns>
		private bool DetectedByMelsatia(ArrayList arrDevice,string devName)
		{
			// On a match this removes the device from the caller's list and stores its full name
			// in strCompleteDeviceName; that mutation is why the second pass in InstalledDevices
			// skips it.
			bool isDetected=false;
			for(int i=0;i<arrDevice.Count;i++)
			{
				HardwareDevice hwDevice=(HardwareDevice)arrDevice[i];
				if(hwDevice.Name.IndexOf(devName)>-1)
				{
					strCompleteDeviceName=hwDevice.Name;
					arrDevice.RemoveAt(i);
					isDetected=true;
					break;
				}
			}
			return isDetected;
		}

		/// <summary>
		/// Get DLLName comparing  with network type
		/// </summary>
		/// <param name="ntype"></param>
		/// <returns></returns>
		private string DeviceDllName(string ntype)
		{
			// Only WLAN, LAN and DIALUP have a DLL name; GPRS, EDGE and every other type get null.
			if(ntype=="WLAN")
				return "CTW006.Dll";
			else if(ntype=="LAN")
				return "CTW008.Dll";
			else if(ntype=="DIALUP")
				return "CTW003.Dll";
			else
				return null;
		}

		/// <summary>
		/// To select only GSM/GPRS /EDGE & UMTS devices from supportDriver XML
		/// </summary>
		/// <param name="xDoc"></param>
		/// <returns></returns>
		private XmlNodeList GPRSDevices(XmlDocument xDoc)
		{

			try
			{
				XmlNodeList gprsDevices;
				// The category must match exactly; a null xDoc throws here, and the catch returns
				// null.
				gprsDevices= xDoc.SelectNodes("//DeviceGroup[@DefDispCategory='GSM/GPRS/EDGE/UMTS Devices']");
				
				return gprsDevices;
			}
			catch(Exception ex)
			{
				GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
				return null;
			}
		
		}


		/// <summary>
		/// To avoid duplication of nodes in TreeView if part of device matchers with other 
		/// device name.
		/// </summary>
		/// <param name="strDevice"></param>
		/// <param name="devicelist"></param>
		/// <returns></returns>
		private bool IsDeviceExist(string strDevice,XmlNodeList devicelist)
		{
			// Names match when either one is a prefix of the other: "ABC Modem" and "ABC Modem 2"
			// match in both orders. The break leaves only the inner loop, but once isExist is true
			// it stays true.
			bool isExist=false;
			
			try
			{
				if(devicelist!=null)
				{
					foreach(XmlNode gprsNode in devicelist)
					{
						if(gprsNode.HasChildNodes)
						{
							XmlNodeList nodeList=gprsNode.ChildNodes;
							foreach(XmlNode devnode in nodeList)
							{
								// A child node without DevIDString throws; the catch logs it and
								// the value reached so far is returned.
								string devName=devnode.Attributes["DevIDString"].InnerText;
								if(devName.StartsWith(strDevice))
								{
									isExist=true;
									break;
								}
								else if(strDevice.StartsWith(devName))
								{
									isExist=true;
									break;
								}
							
							}
						
						}
					}
				}
			}
			catch(Exception ex)
			{
				GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
			}
			
			return isExist;
			
		}

		private bool IsDeviceInstalled(string deviceName)
		{
			try
			{
				
				// deviceName is placed inside double quotes in the XPath, so a name that contains
				// a double quote makes the query fail; the catch returns false.
				XmlNode device =xDoc.SelectSingleNode("//DeviceGroup//Device[@DevIDString=\""+deviceName+"\"]");
				if(device!=null)
				{
					XmlNode gprsNode=device.ParentNode;
					// Installed is read from the parent DeviceGroup and compared case-sensitively,
					// unlike the check in GetSupportedGPRSDevice.
					if(gprsNode.Attributes["Installed"].InnerText=="true")
						return true;
					else
						return false;
				}
				else
					return false;
			}
			catch(Exception ex)
			{
				GUIFuncLib.ActiveBugsHandler.Log(ex,"CyreZo");
				return false;
			}
		}

		private void SupportedDevices_Load(object sender, System.EventArgs e)
		{
		}

     

		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
            // The dialog is hidden before the main window handles action 2000 with
            // "OPENDEVICEMANAGER", and it is closed after that call returns.
            this.Hide();
            FrmMDI mdi = GUIContext.Instance.MainForm;
            mdi.PerformPluginAct(2000,new object[]{"OPENDEVICEMANAGER"});

            this.Close();
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void lblCaption4_Click(object sender, System.EventArgs e)
		{
		
		}

        private void zmGridDevices_AfterRowActivate(object sender, System.EventArgs e)
        {
          // Sets a transparent background and black text for the active row, replacing the
          // designer's highlight colors; with the white selected-row appearance, rows do not look
          // highlighted.
          this.zmGridDevices.DisplayLayout.Override.ActiveRowAppearance.BackColor=System.Drawing.Color.Transparent;
           this.zmGridDevices.DisplayLayout.Override.ActiveRowAppearance.ForeColor=System.Drawing.Color.Black;
        }

    }
}
