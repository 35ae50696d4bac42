/*
 * Dialog that maps up to three bearer and connection-profile pairs to each of the Office, Home and
 * Roaming locations. On load it asks the shared ProfilesManager for the stored location profiles.
 * It then fills each bearer combo with the NetworkType names it accepts and selects the stored
 * bearer and profile path. Each bearer combo carries its paired profile combo in Tag, so one
 * shared handler reloads that profile list whenever a bearer changes. A profile combo's Tag
 * records the index it was loaded with. On OK it rejects duplicate profile paths within a
 * location, writes the filled slots packed into positions 1 to 3, persists them, clears the
 * remembered last location, profile and bearer, and refreshes the main form's menus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace CyreZo
{
	/// <summary>
	/// Summary description for FrmLocProfile.
	/// </summary>
	public class FrmLocProfile : RoundForm
	{
		#region MemberVariables

		/// <summary>
		/// Combo names follow the pattern of a location letter (O, H, R), then B for bearer or P
		/// for profile, then a row digit 1 to 3. IsProfileAlreadySelected reads the two letters
		/// before the final digit of the Name, so renaming a control changes which group it is
		/// checked against.
		/// </summary>
		ImgButton					imgButtonOk;
		ZMLabel						lblMsg;
		ZMLabel						lblBearer;
		ZMLabel						lblConProfile;
		ZMLabel						lblOffice;
		ZMLabel						lblHome;
		ZMLabel						lblRoaming;
		FlexComboBox				flexComboBoxOB1;
		FlexComboBox				flexComboBoxOB2;
		FlexComboBox				flexComboBoxOB3;
		FlexComboBox				flexComboBoxHB3;
		FlexComboBox				flexComboBoxHB2;
		FlexComboBox				flexComboBoxHB1;
		FlexComboBox				flexComboBoxRB3;
		FlexComboBox				flexComboBoxRB2;
		FlexComboBox				flexComboBoxRB1;
		FlexComboBox				flexComboBoxOP3;
		FlexComboBox				flexComboBoxOP2;
		FlexComboBox				flexComboBoxOP1;
		FlexComboBox				flexComboBoxHP3;
		FlexComboBox				flexComboBoxHP2;
		FlexComboBox				flexComboBoxHP1;
		FlexComboBox				flexComboBoxRP3;
		FlexComboBox				flexComboBoxRP2;
		FlexComboBox				flexComboBoxRP1;
		ImgButton					imgButtonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Assigned in FrmLocProfile_Load rather than the constructor, so it is null until the form
		/// loads; the fill and save methods run only after that point.
		/// </summary>
		ProfilesManager				m_objMgr;

		#endregion
		
		#region Constructor
		/// <summary>
		/// Builds the controls and then applies skin fonts and localized strings over the designer
		/// defaults.
		/// </summary>
		public FrmLocProfile()
		{
			// Must run first, because every later statement dereferences controls that only
			// InitializeComponent creates.
			InitializeComponent();
			this.Text = GUIContext.ActiveLang.getString(Common.Location_Profiles);		

			GUIFuncLib.initDialogImages(this, false);
			lblMsg.Font = GUIContext.ActiveSkin.FONTS_DATA;
			lblMsg.ForeColor = GUIContext.ActiveSkin.COLORS_FORE_MESSAGE_TEXT;
			// The skin font replaces the fonts set in InitializeComponent, including the different
			// font given to flexComboBoxOP1 there, so all labels and combos end up alike.
			lblBearer.Font = lblConProfile.Font = lblHome.Font = lblOffice.Font = lblRoaming.Font = GUIContext.ActiveSkin.FONTS_DATA;

			flexComboBoxHB1.Font = flexComboBoxHB2.Font = flexComboBoxHB3.Font = flexComboBoxHP1.Font = flexComboBoxHP2.Font =
				flexComboBoxHP3.Font = GUIContext.ActiveSkin.FONTS_DATA;
			flexComboBoxOB1.Font = flexComboBoxOB2.Font = flexComboBoxOB3.Font = flexComboBoxOP1.Font = flexComboBoxOP2.Font =
				flexComboBoxOP3.Font = GUIContext.ActiveSkin.FONTS_DATA;
			flexComboBoxRB1.Font = flexComboBoxRB2.Font = flexComboBoxRB3.Font = flexComboBoxRP1.Font = flexComboBoxRP2.Font =
				flexComboBoxRP3.Font = GUIContext.ActiveSkin.FONTS_DATA;

			// Each of the eighteen combos gets the same setup; the bearer and profile combos are
			// treated identically here.
			GUIFuncLib.initCombo(flexComboBoxHB1);
			GUIFuncLib.initCombo(flexComboBoxHB2);
			GUIFuncLib.initCombo(flexComboBoxHB3);
			GUIFuncLib.initCombo(flexComboBoxOB1);
			GUIFuncLib.initCombo(flexComboBoxOB2);
			GUIFuncLib.initCombo(flexComboBoxOB3);
			GUIFuncLib.initCombo(flexComboBoxRB1);
			GUIFuncLib.initCombo(flexComboBoxRB2);
			GUIFuncLib.initCombo(flexComboBoxRB3);
			GUIFuncLib.initCombo(flexComboBoxHP1);
			GUIFuncLib.initCombo(flexComboBoxHP2);
			GUIFuncLib.initCombo(flexComboBoxHP3);
			GUIFuncLib.initCombo(flexComboBoxOP1);
			GUIFuncLib.initCombo(flexComboBoxOP2);
			GUIFuncLib.initCombo(flexComboBoxOP3);
			GUIFuncLib.initCombo(flexComboBoxRP1);
			GUIFuncLib.initCombo(flexComboBoxRP2);
			GUIFuncLib.initCombo(flexComboBoxRP3);

			
			// The localized caption keeps the leading '&' that the designer captions "&OK" and
			// "&Cancel" also carry.
			imgButtonOk.Caption = "&"+GUIContext.ActiveLang.getString(Common.Ok);
			GUIFuncLib.initImgButton28(imgButtonOk);
			imgButtonCancel.Caption ="&"+ GUIContext.ActiveLang.getString(Common.Cancel);
			GUIFuncLib.initImgButton28(imgButtonCancel);

			// The localized texts replace the English placeholder texts written in
			// InitializeComponent.
			lblMsg.Text = GUIContext.ActiveLang.getString(Common.Loc_ProfileMsg);
			lblBearer.Text = GUIContext.ActiveLang.getString(Common.Bearer);
			lblConProfile.Text = GUIContext.ActiveLang.getString(Common.Profile);
			lblHome.Text = GUIContext.ActiveLang.getString(Common.Home);
			lblOffice.Text = GUIContext.ActiveLang.getString(Common.Office);
			lblRoaming.Text = GUIContext.ActiveLang.getString(Common.Roaming);
		}
		#endregion

		
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the container's components are released here; controls added to Controls are
			// left to the base class.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Designer_Controls_Generated_Code

		/// <summary>
		/// Designer layout: each location has three rows 32 pixels apart (Office at 96, Home at
		/// 200, Roaming at 304). Bearer combos sit at x 112 and profile combos at x 256. Only the
		/// bearer combos wire SelectedIndexChanged, and it is the Load handler wired here that
		/// starts data loading.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMsg = new CyreZo.ZMLabel();
			this.lblBearer = new CyreZo.ZMLabel();
			this.lblConProfile = new CyreZo.ZMLabel();
			this.lblOffice = new CyreZo.ZMLabel();
			this.lblHome = new CyreZo.ZMLabel();
			this.lblRoaming = new CyreZo.ZMLabel();
			this.flexComboBoxOB1 = new CyreZo.FlexComboBox();
			this.flexComboBoxOB2 = new CyreZo.FlexComboBox();
			this.flexComboBoxOB3 = new CyreZo.FlexComboBox();
			this.flexComboBoxHB3 = new CyreZo.FlexComboBox();
			this.flexComboBoxHB2 = new CyreZo.FlexComboBox();
			this.flexComboBoxHB1 = new CyreZo.FlexComboBox();
			this.flexComboBoxRB3 = new CyreZo.FlexComboBox();
			this.flexComboBoxRB2 = new CyreZo.FlexComboBox();
			this.flexComboBoxRB1 = new CyreZo.FlexComboBox();
			this.flexComboBoxOP3 = new CyreZo.FlexComboBox();
			this.flexComboBoxOP2 = new CyreZo.FlexComboBox();
			this.flexComboBoxOP1 = new CyreZo.FlexComboBox();
			this.flexComboBoxHP3 = new CyreZo.FlexComboBox();
			this.flexComboBoxHP2 = new CyreZo.FlexComboBox();
			this.flexComboBoxHP1 = new CyreZo.FlexComboBox();
			this.flexComboBoxRP3 = new CyreZo.FlexComboBox();
			this.flexComboBoxRP2 = new CyreZo.FlexComboBox();
			this.flexComboBoxRP1 = new CyreZo.FlexComboBox();
			this.imgButtonOk = new CyreZo.ImgButton();
			this.imgButtonCancel = new CyreZo.ImgButton();
			this.SuspendLayout();
			// 
			// lblMsg
			// 
			this.lblMsg.Location = new System.Drawing.Point(16, 32);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(392, 32);
			this.lblMsg.TabIndex = 3;
			this.lblMsg.Text = "Please select the location profiles for Safari";
			// 
			// lblBearer
			// 
			this.lblBearer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.lblBearer.Location = new System.Drawing.Point(136, 64);
			this.lblBearer.Name = "lblBearer";
			this.lblBearer.Size = new System.Drawing.Size(72, 16);
			this.lblBearer.TabIndex = 4;
			this.lblBearer.Text = "Bearer";
			this.lblBearer.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// lblConProfile
			// 
			this.lblConProfile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.lblConProfile.Location = new System.Drawing.Point(256, 64);
			this.lblConProfile.Name = "lblConProfile";
			this.lblConProfile.Size = new System.Drawing.Size(144, 16);
			this.lblConProfile.TabIndex = 5;
			this.lblConProfile.Text = "Connection Profile";
			this.lblConProfile.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// lblOffice
			// 
			this.lblOffice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.lblOffice.Location = new System.Drawing.Point(16, 96);
			this.lblOffice.Name = "lblOffice";
			this.lblOffice.Size = new System.Drawing.Size(72, 16);
			this.lblOffice.TabIndex = 6;
			this.lblOffice.Text = "Office";
			this.lblOffice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblHome
			// 
			this.lblHome.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.lblHome.Location = new System.Drawing.Point(16, 200);
			this.lblHome.Name = "lblHome";
			this.lblHome.Size = new System.Drawing.Size(72, 16);
			this.lblHome.TabIndex = 13;
			this.lblHome.Text = "Home";
			this.lblHome.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblRoaming
			// 
			this.lblRoaming.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.lblRoaming.Location = new System.Drawing.Point(16, 304);
			this.lblRoaming.Name = "lblRoaming";
			this.lblRoaming.Size = new System.Drawing.Size(72, 16);
			this.lblRoaming.TabIndex = 20;
			this.lblRoaming.Text = "Roaming";
			this.lblRoaming.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// flexComboBoxOB1
			// 
			this.flexComboBoxOB1.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxOB1.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxOB1.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxOB1.CaptionImage = null;
			this.flexComboBoxOB1.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxOB1.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxOB1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxOB1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxOB1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxOB1.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxOB1.HorizontalItemMargin = 0;
			this.flexComboBoxOB1.ImageWidth = 0;
			this.flexComboBoxOB1.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxOB1.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxOB1.Location = new System.Drawing.Point(112, 96);
			this.flexComboBoxOB1.Name = "flexComboBoxOB1";
			this.flexComboBoxOB1.Size = new System.Drawing.Size(120, 23);
			this.flexComboBoxOB1.TabIndex = 7;
			this.flexComboBoxOB1.VerticalItemMargin = 0;
			this.flexComboBoxOB1.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxBearer_SelectedIndexChanged);
			// 
			// flexComboBoxOB2
			// 
			this.flexComboBoxOB2.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxOB2.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxOB2.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxOB2.CaptionImage = null;
			this.flexComboBoxOB2.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxOB2.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxOB2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxOB2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxOB2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxOB2.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxOB2.HorizontalItemMargin = 0;
			this.flexComboBoxOB2.ImageWidth = 0;
			this.flexComboBoxOB2.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxOB2.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxOB2.Location = new System.Drawing.Point(112, 128);
			this.flexComboBoxOB2.Name = "flexComboBoxOB2";
			this.flexComboBoxOB2.Size = new System.Drawing.Size(120, 23);
			this.flexComboBoxOB2.TabIndex = 9;
			this.flexComboBoxOB2.VerticalItemMargin = 0;
			this.flexComboBoxOB2.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxBearer_SelectedIndexChanged);
			// 
			// flexComboBoxOB3
			// 
			this.flexComboBoxOB3.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxOB3.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxOB3.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxOB3.CaptionImage = null;
			this.flexComboBoxOB3.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxOB3.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxOB3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxOB3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxOB3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxOB3.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxOB3.HorizontalItemMargin = 0;
			this.flexComboBoxOB3.ImageWidth = 0;
			this.flexComboBoxOB3.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxOB3.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxOB3.Location = new System.Drawing.Point(112, 160);
			this.flexComboBoxOB3.Name = "flexComboBoxOB3";
			this.flexComboBoxOB3.Size = new System.Drawing.Size(120, 23);
			this.flexComboBoxOB3.TabIndex = 11;
			this.flexComboBoxOB3.VerticalItemMargin = 0;
			this.flexComboBoxOB3.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxBearer_SelectedIndexChanged);
			// 
			// flexComboBoxHB3
			// 
			this.flexComboBoxHB3.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxHB3.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxHB3.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxHB3.CaptionImage = null;
			this.flexComboBoxHB3.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxHB3.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxHB3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxHB3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxHB3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxHB3.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxHB3.HorizontalItemMargin = 0;
			this.flexComboBoxHB3.ImageWidth = 0;
			this.flexComboBoxHB3.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxHB3.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxHB3.Location = new System.Drawing.Point(112, 264);
			this.flexComboBoxHB3.Name = "flexComboBoxHB3";
			this.flexComboBoxHB3.Size = new System.Drawing.Size(120, 23);
			this.flexComboBoxHB3.TabIndex = 18;
			this.flexComboBoxHB3.VerticalItemMargin = 0;
			this.flexComboBoxHB3.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxBearer_SelectedIndexChanged);
			// 
			// flexComboBoxHB2
			// 
			this.flexComboBoxHB2.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxHB2.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxHB2.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxHB2.CaptionImage = null;
			this.flexComboBoxHB2.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxHB2.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxHB2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxHB2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxHB2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxHB2.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxHB2.HorizontalItemMargin = 0;
			this.flexComboBoxHB2.ImageWidth = 0;
			this.flexComboBoxHB2.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxHB2.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxHB2.Location = new System.Drawing.Point(112, 232);
			this.flexComboBoxHB2.Name = "flexComboBoxHB2";
			this.flexComboBoxHB2.Size = new System.Drawing.Size(120, 23);
			this.flexComboBoxHB2.TabIndex = 16;
			this.flexComboBoxHB2.VerticalItemMargin = 0;
			this.flexComboBoxHB2.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxBearer_SelectedIndexChanged);
			// 
			// flexComboBoxHB1
			// 
			this.flexComboBoxHB1.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxHB1.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxHB1.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxHB1.CaptionImage = null;
			this.flexComboBoxHB1.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxHB1.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxHB1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxHB1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxHB1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxHB1.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxHB1.HorizontalItemMargin = 0;
			this.flexComboBoxHB1.ImageWidth = 0;
			this.flexComboBoxHB1.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxHB1.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxHB1.Location = new System.Drawing.Point(112, 200);
			this.flexComboBoxHB1.Name = "flexComboBoxHB1";
			this.flexComboBoxHB1.Size = new System.Drawing.Size(120, 23);
			this.flexComboBoxHB1.TabIndex = 14;
			this.flexComboBoxHB1.VerticalItemMargin = 0;
			this.flexComboBoxHB1.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxBearer_SelectedIndexChanged);
			// 
			// flexComboBoxRB3
			// 
			this.flexComboBoxRB3.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxRB3.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxRB3.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxRB3.CaptionImage = null;
			this.flexComboBoxRB3.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxRB3.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxRB3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxRB3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxRB3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxRB3.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxRB3.HorizontalItemMargin = 0;
			this.flexComboBoxRB3.ImageWidth = 0;
			this.flexComboBoxRB3.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxRB3.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxRB3.Location = new System.Drawing.Point(112, 368);
			this.flexComboBoxRB3.Name = "flexComboBoxRB3";
			this.flexComboBoxRB3.Size = new System.Drawing.Size(120, 23);
			this.flexComboBoxRB3.TabIndex = 25;
			this.flexComboBoxRB3.VerticalItemMargin = 0;
			this.flexComboBoxRB3.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxBearer_SelectedIndexChanged);
			// 
			// flexComboBoxRB2
			// 
			this.flexComboBoxRB2.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxRB2.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxRB2.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxRB2.CaptionImage = null;
			this.flexComboBoxRB2.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxRB2.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxRB2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxRB2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxRB2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxRB2.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxRB2.HorizontalItemMargin = 0;
			this.flexComboBoxRB2.ImageWidth = 0;
			this.flexComboBoxRB2.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxRB2.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxRB2.Location = new System.Drawing.Point(112, 336);
			this.flexComboBoxRB2.Name = "flexComboBoxRB2";
			this.flexComboBoxRB2.Size = new System.Drawing.Size(120, 23);
			this.flexComboBoxRB2.TabIndex = 23;
			this.flexComboBoxRB2.VerticalItemMargin = 0;
			this.flexComboBoxRB2.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxBearer_SelectedIndexChanged);
			// 
			// flexComboBoxRB1
			// 
			this.flexComboBoxRB1.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxRB1.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxRB1.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxRB1.CaptionImage = null;
			this.flexComboBoxRB1.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxRB1.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxRB1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxRB1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxRB1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxRB1.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxRB1.HorizontalItemMargin = 0;
			this.flexComboBoxRB1.ImageWidth = 0;
			this.flexComboBoxRB1.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxRB1.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxRB1.Location = new System.Drawing.Point(112, 304);
			this.flexComboBoxRB1.Name = "flexComboBoxRB1";
			this.flexComboBoxRB1.Size = new System.Drawing.Size(120, 23);
			this.flexComboBoxRB1.TabIndex = 21;
			this.flexComboBoxRB1.VerticalItemMargin = 0;
			this.flexComboBoxRB1.SelectedIndexChanged += new System.EventHandler(this.flexComboBoxBearer_SelectedIndexChanged);
			// 
			// flexComboBoxOP3
			// 
			this.flexComboBoxOP3.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxOP3.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxOP3.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxOP3.CaptionImage = null;
			this.flexComboBoxOP3.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxOP3.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxOP3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxOP3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxOP3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxOP3.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxOP3.HorizontalItemMargin = 0;
			this.flexComboBoxOP3.ImageWidth = 0;
			this.flexComboBoxOP3.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxOP3.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxOP3.Location = new System.Drawing.Point(256, 160);
			this.flexComboBoxOP3.Name = "flexComboBoxOP3";
			this.flexComboBoxOP3.Size = new System.Drawing.Size(144, 23);
			this.flexComboBoxOP3.TabIndex = 12;
			this.flexComboBoxOP3.VerticalItemMargin = 0;
			// 
			// flexComboBoxOP2
			// 
			this.flexComboBoxOP2.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxOP2.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxOP2.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxOP2.CaptionImage = null;
			this.flexComboBoxOP2.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxOP2.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxOP2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxOP2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxOP2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxOP2.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxOP2.HorizontalItemMargin = 0;
			this.flexComboBoxOP2.ImageWidth = 0;
			this.flexComboBoxOP2.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxOP2.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxOP2.Location = new System.Drawing.Point(256, 128);
			this.flexComboBoxOP2.Name = "flexComboBoxOP2";
			this.flexComboBoxOP2.Size = new System.Drawing.Size(144, 23);
			this.flexComboBoxOP2.TabIndex = 10;
			this.flexComboBoxOP2.VerticalItemMargin = 0;
			// 
			// flexComboBoxOP1
			// 
			this.flexComboBoxOP1.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxOP1.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxOP1.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxOP1.CaptionImage = null;
			this.flexComboBoxOP1.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxOP1.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxOP1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxOP1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxOP1.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxOP1.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxOP1.HorizontalItemMargin = 0;
			this.flexComboBoxOP1.ImageWidth = 0;
			this.flexComboBoxOP1.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxOP1.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxOP1.Location = new System.Drawing.Point(256, 96);
			this.flexComboBoxOP1.Name = "flexComboBoxOP1";
			this.flexComboBoxOP1.Size = new System.Drawing.Size(144, 23);
			this.flexComboBoxOP1.TabIndex = 8;
			this.flexComboBoxOP1.VerticalItemMargin = 0;
			// 
			// flexComboBoxHP3
			// 
			this.flexComboBoxHP3.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxHP3.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxHP3.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxHP3.CaptionImage = null;
			this.flexComboBoxHP3.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxHP3.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxHP3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxHP3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxHP3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxHP3.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxHP3.HorizontalItemMargin = 0;
			this.flexComboBoxHP3.ImageWidth = 0;
			this.flexComboBoxHP3.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxHP3.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxHP3.Location = new System.Drawing.Point(256, 264);
			this.flexComboBoxHP3.Name = "flexComboBoxHP3";
			this.flexComboBoxHP3.Size = new System.Drawing.Size(144, 23);
			this.flexComboBoxHP3.TabIndex = 19;
			this.flexComboBoxHP3.VerticalItemMargin = 0;
			// 
			// flexComboBoxHP2
			// 
			this.flexComboBoxHP2.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxHP2.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxHP2.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxHP2.CaptionImage = null;
			this.flexComboBoxHP2.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxHP2.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxHP2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxHP2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxHP2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxHP2.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxHP2.HorizontalItemMargin = 0;
			this.flexComboBoxHP2.ImageWidth = 0;
			this.flexComboBoxHP2.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxHP2.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxHP2.Location = new System.Drawing.Point(256, 232);
			this.flexComboBoxHP2.Name = "flexComboBoxHP2";
			this.flexComboBoxHP2.Size = new System.Drawing.Size(144, 23);
			this.flexComboBoxHP2.TabIndex = 17;
			this.flexComboBoxHP2.VerticalItemMargin = 0;
			// 
			// flexComboBoxHP1
			// 
			this.flexComboBoxHP1.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxHP1.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxHP1.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxHP1.CaptionImage = null;
			this.flexComboBoxHP1.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxHP1.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxHP1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxHP1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxHP1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxHP1.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxHP1.HorizontalItemMargin = 0;
			this.flexComboBoxHP1.ImageWidth = 0;
			this.flexComboBoxHP1.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxHP1.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxHP1.Location = new System.Drawing.Point(256, 200);
			this.flexComboBoxHP1.Name = "flexComboBoxHP1";
			this.flexComboBoxHP1.Size = new System.Drawing.Size(144, 23);
			this.flexComboBoxHP1.TabIndex = 15;
			this.flexComboBoxHP1.VerticalItemMargin = 0;
			// 
			// flexComboBoxRP3
			// 
			this.flexComboBoxRP3.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxRP3.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxRP3.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxRP3.CaptionImage = null;
			this.flexComboBoxRP3.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxRP3.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxRP3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxRP3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxRP3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxRP3.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxRP3.HorizontalItemMargin = 0;
			this.flexComboBoxRP3.ImageWidth = 0;
			this.flexComboBoxRP3.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxRP3.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxRP3.Location = new System.Drawing.Point(256, 368);
			this.flexComboBoxRP3.Name = "flexComboBoxRP3";
			this.flexComboBoxRP3.Size = new System.Drawing.Size(144, 23);
			this.flexComboBoxRP3.TabIndex = 26;
			this.flexComboBoxRP3.VerticalItemMargin = 0;
			// 
			// flexComboBoxRP2
			// 
			this.flexComboBoxRP2.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxRP2.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxRP2.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxRP2.CaptionImage = null;
			this.flexComboBoxRP2.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxRP2.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxRP2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxRP2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxRP2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxRP2.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxRP2.HorizontalItemMargin = 0;
			this.flexComboBoxRP2.ImageWidth = 0;
			this.flexComboBoxRP2.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxRP2.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxRP2.Location = new System.Drawing.Point(256, 336);
			this.flexComboBoxRP2.Name = "flexComboBoxRP2";
			this.flexComboBoxRP2.Size = new System.Drawing.Size(144, 23);
			this.flexComboBoxRP2.TabIndex = 24;
			this.flexComboBoxRP2.VerticalItemMargin = 0;
			// 
			// flexComboBoxRP1
			// 
			this.flexComboBoxRP1.BackGroundColorDropDown = System.Drawing.SystemColors.Control;
			this.flexComboBoxRP1.BackGroundColorDropDownTwo = System.Drawing.Color.Empty;
			this.flexComboBoxRP1.BorderColor = System.Drawing.Color.Black;
			this.flexComboBoxRP1.CaptionImage = null;
			this.flexComboBoxRP1.DefaultBGColor = System.Drawing.Color.White;
			this.flexComboBoxRP1.DefaultSelColor = System.Drawing.Color.Cyan;
			this.flexComboBoxRP1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.flexComboBoxRP1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.flexComboBoxRP1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.flexComboBoxRP1.ForeSelColor = System.Drawing.Color.Black;
			this.flexComboBoxRP1.HorizontalItemMargin = 0;
			this.flexComboBoxRP1.ImageWidth = 0;
			this.flexComboBoxRP1.IndicatorColor = System.Drawing.Color.Black;
			this.flexComboBoxRP1.ItemSelectionMode = CyreZo.FlexListBoxSelMode.FullRow;
			this.flexComboBoxRP1.Location = new System.Drawing.Point(256, 304);
			this.flexComboBoxRP1.Name = "flexComboBoxRP1";
			this.flexComboBoxRP1.Size = new System.Drawing.Size(144, 23);
			this.flexComboBoxRP1.TabIndex = 22;
			this.flexComboBoxRP1.VerticalItemMargin = 0;
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(185, 409);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 27;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(305, 409);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 28;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// FrmLocProfile
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.ClientSize = new System.Drawing.Size(424, 448);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.flexComboBoxRP3);
			this.Controls.Add(this.flexComboBoxRP2);
			this.Controls.Add(this.flexComboBoxRP1);
			this.Controls.Add(this.flexComboBoxHP3);
			this.Controls.Add(this.flexComboBoxHP2);
			this.Controls.Add(this.flexComboBoxHP1);
			this.Controls.Add(this.flexComboBoxOP3);
			this.Controls.Add(this.flexComboBoxOP2);
			this.Controls.Add(this.flexComboBoxOP1);
			this.Controls.Add(this.flexComboBoxRB3);
			this.Controls.Add(this.flexComboBoxRB2);
			this.Controls.Add(this.flexComboBoxRB1);
			this.Controls.Add(this.flexComboBoxHB3);
			this.Controls.Add(this.flexComboBoxHB2);
			this.Controls.Add(this.flexComboBoxHB1);
			this.Controls.Add(this.flexComboBoxOB3);
			this.Controls.Add(this.flexComboBoxOB2);
			this.Controls.Add(this.flexComboBoxOB1);
			this.Controls.Add(this.lblRoaming);
			this.Controls.Add(this.lblHome);
			this.Controls.Add(this.lblOffice);
			this.Controls.Add(this.lblConProfile);
			this.Controls.Add(this.lblBearer);
			this.Controls.Add(this.lblMsg);
			this.DockPadding.Top = 24;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmLocProfile";
			this.Text = "FrmLocProfile";
			this.Load += new System.EventHandler(this.FrmLocProfile_Load);
			this.Controls.SetChildIndex(this.lblMsg, 0);
			this.Controls.SetChildIndex(this.lblBearer, 0);
			this.Controls.SetChildIndex(this.lblConProfile, 0);
			this.Controls.SetChildIndex(this.lblOffice, 0);
			this.Controls.SetChildIndex(this.lblHome, 0);
			this.Controls.SetChildIndex(this.lblRoaming, 0);
			this.Controls.SetChildIndex(this.flexComboBoxOB1, 0);
			this.Controls.SetChildIndex(this.flexComboBoxOB2, 0);
			this.Controls.SetChildIndex(this.flexComboBoxOB3, 0);
			this.Controls.SetChildIndex(this.flexComboBoxHB1, 0);
			this.Controls.SetChildIndex(this.flexComboBoxHB2, 0);
			this.Controls.SetChildIndex(this.flexComboBoxHB3, 0);
			this.Controls.SetChildIndex(this.flexComboBoxRB1, 0);
			this.Controls.SetChildIndex(this.flexComboBoxRB2, 0);
			this.Controls.SetChildIndex(this.flexComboBoxRB3, 0);
			this.Controls.SetChildIndex(this.flexComboBoxOP1, 0);
			this.Controls.SetChildIndex(this.flexComboBoxOP2, 0);
			this.Controls.SetChildIndex(this.flexComboBoxOP3, 0);
			this.Controls.SetChildIndex(this.flexComboBoxHP1, 0);
			this.Controls.SetChildIndex(this.flexComboBoxHP2, 0);
			this.Controls.SetChildIndex(this.flexComboBoxHP3, 0);
			this.Controls.SetChildIndex(this.flexComboBoxRP1, 0);
			this.Controls.SetChildIndex(this.flexComboBoxRP2, 0);
			this.Controls.SetChildIndex(this.flexComboBoxRP3, 0);
			this.Controls.SetChildIndex(this.imgButtonOk, 0);
			this.Controls.SetChildIndex(this.imgButtonCancel, 0);
			this.ResumeLayout(false);

		}
		#endregion


		#region PrivateMethods
		/// <summary>
		/// initializes bearer combo boxes
		/// </summary>
		private void fillBearers(FlexComboBox flCombo, string[] strBearers, string strSelBearer)
		{
			// Clearing first lets the method be called again without duplicating entries; if no
			// name matches strSelBearer, the combo is left with no selection.
			flCombo.Items.Clear();
			for(int i = 0; i < strBearers.Length; i++)
			{
				// These four NetworkType names are never offered as bearers; every other enum name
				// is added with the same string as both text and value.
				if(strBearers[i] == NetworkType.Local.ToString() || strBearers[i] == NetworkType.REMOTE.ToString()
					|| strBearers[i] == NetworkType.Message.ToString() || strBearers[i] == NetworkType.None.ToString())
					continue;
				else // add bearer name in the combo
				{
					int nIndex;
					FlexListItem objflItem = new FlexListItem(strBearers[i], strBearers[i], null);
					nIndex = flCombo.Items.Add(objflItem);
					// Selecting here raises SelectedIndexChanged, which reloads the paired profile
					// combo taken from this combo's Tag.
					if(strSelBearer == strBearers[i])
						flCombo.SelectedIndex = nIndex;
				}
			}
		}

		/// <summary>
		/// finds the item with the given value in the combo and optionally selects it
		/// </summary>
		private int findByValueInFlexCombo(FlexComboBox flCombo, string strValue, bool blnSelAlso)
		{
			// Starts at 0, so when no item matches, the first item is treated as the result. With
			// a non-empty list and blnSelAlso, that first item gets selected. Callers therefore
			// judge success by blnExists, not by this return value.
			int nPos = 0;
			for(int i = 0; i < flCombo.Items.Count; i++) 
			{
				FlexListItem item = (FlexListItem)flCombo.Items[i];
				if(item.ItemValue == strValue)
				{
					nPos = i;
					break;
				}		
																	
			}
			// On an empty list nPos 0 is not below Count 0, so nothing is selected and 0 is
			// returned.
			if(nPos < flCombo.Items.Count)
			{
				if(blnSelAlso)
					flCombo.SelectedIndex = nPos;
			}
			return nPos;
		}

		/// <summary>
		/// fills combo bearers
		/// </summary>
		private void fillBearerCombos()
		{
			//get bearer values from NetworkType
			string[] strBearers = Enum.GetNames(typeof(NetworkType));
			// Reused for every slot. It is read right after each getLocationProfilePath call that
			// fills it through ref.
			bool blnExists = false;

			//bearers as per connection profile
			flexComboBoxOB1.Tag = flexComboBoxOP1; //set combo profile path as tag to Bearer combo so that when bearer changes populate the respective profiles accordingly
			// Tag must point to OP1 before fillBearers runs, because selecting the stored bearer
			// inside fillBearers fires the handler that casts Tag and loads OP1 with that bearer's
			// profiles. Only then can the stored path be found in OP1.
			fillBearers(flexComboBoxOB1, strBearers, m_objMgr.getLocationProfileBearer(Locations.OFFICE, "O1"));
			// If the stored bearer is not in the list, the profile combo stays empty and its Tag
			// stays null, which saveLocProfiles treats as not selected.
			if(flexComboBoxOB1.SelectedItem != null)
			{
				findByValueInFlexCombo(flexComboBoxOP1, m_objMgr.getLocationProfilePath(Locations.OFFICE, "O1", ref blnExists), true);
				// The profile combo's Tag keeps the index loaded from storage, or -1 when the
				// stored path does not exist. Save compares against this baseline.
				if(blnExists) flexComboBoxOP1.Tag = flexComboBoxOP1.SelectedIndex;
				else flexComboBoxOP1.Tag = -1;
			}

			flexComboBoxOB2.Tag = flexComboBoxOP2; //set combo profile path as tag to Bearer combo so that when bearer changes populate the respective profiles accordingly
			fillBearers(flexComboBoxOB2, strBearers, m_objMgr.getLocationProfileBearer(Locations.OFFICE, "O2"));
			if(flexComboBoxOB2.SelectedItem != null)
			{
				findByValueInFlexCombo(flexComboBoxOP2, m_objMgr.getLocationProfilePath(Locations.OFFICE, "O2", ref blnExists), true);
				if(blnExists) flexComboBoxOP2.Tag = flexComboBoxOP2.SelectedIndex;
				else flexComboBoxOP2.Tag = -1;
			}

			flexComboBoxOB3.Tag = flexComboBoxOP3; //set combo profile path as tag to Bearer combo so that when bearer changes populate the respective profiles accordingly
			fillBearers(flexComboBoxOB3, strBearers, m_objMgr.getLocationProfileBearer(Locations.OFFICE, "O3"));
			if(flexComboBoxOB3.SelectedItem != null)
			{
				findByValueInFlexCombo(flexComboBoxOP3, m_objMgr.getLocationProfilePath(Locations.OFFICE, "O3", ref blnExists), true);
				if(blnExists) flexComboBoxOP3.Tag = flexComboBoxOP3.SelectedIndex;
				else flexComboBoxOP3.Tag = -1;
			}


			// Home slots repeat the Office pattern with keys H1 to H3.
			flexComboBoxHB1.Tag = flexComboBoxHP1; 	//set combo profile path as tag to Bearer combo so that when bearer changes populate the respective profiles accordingly
			fillBearers(flexComboBoxHB1, strBearers, m_objMgr.getLocationProfileBearer(Locations.HOME, "H1"));
			if(flexComboBoxHB1.SelectedItem != null)
			{
				findByValueInFlexCombo(flexComboBoxHP1, m_objMgr.getLocationProfilePath(Locations.HOME, "H1", ref blnExists), true);
				if(blnExists) flexComboBoxHP1.Tag = flexComboBoxHP1.SelectedIndex;
				else flexComboBoxHP1.Tag = -1;
			}

			flexComboBoxHB2.Tag = flexComboBoxHP2;	//set combo profile path as tag to Bearer combo so that when bearer changes populate the respective profiles accordingly
			fillBearers(flexComboBoxHB2, strBearers, m_objMgr.getLocationProfileBearer(Locations.HOME, "H2"));
			if(flexComboBoxHB2.SelectedItem != null)
			{
				findByValueInFlexCombo(flexComboBoxHP2, m_objMgr.getLocationProfilePath(Locations.HOME, "H2", ref blnExists), true);
				if(blnExists) flexComboBoxHP2.Tag = flexComboBoxHP2.SelectedIndex;
				else flexComboBoxHP2.Tag = -1;
			}

			flexComboBoxHB3.Tag = flexComboBoxHP3; 	//set combo profile path as tag to Bearer combo so that when bearer changes populate the respective profiles accordingly
			fillBearers(flexComboBoxHB3, strBearers, m_objMgr.getLocationProfileBearer(Locations.HOME, "H3"));
			if(flexComboBoxHB3.SelectedItem != null)
			{
				findByValueInFlexCombo(flexComboBoxHP3, m_objMgr.getLocationProfilePath(Locations.HOME, "H3", ref blnExists), true);
				if(blnExists) flexComboBoxHP3.Tag = flexComboBoxHP3.SelectedIndex;
				else flexComboBoxHP3.Tag = -1;
			}


			// Roaming slots repeat the same pattern with keys R1 to R3.
			flexComboBoxRB1.Tag = flexComboBoxRP1; 	//set combo profile path as tag to Bearer combo so that when bearer changes populate the respective profiles accordingly
			fillBearers(flexComboBoxRB1, strBearers, m_objMgr.getLocationProfileBearer(Locations.ROAMING, "R1"));
			if(flexComboBoxRB1.SelectedItem != null)
			{
				findByValueInFlexCombo(flexComboBoxRP1, m_objMgr.getLocationProfilePath(Locations.ROAMING, "R1", ref blnExists), true);
				if(blnExists) flexComboBoxRP1.Tag = flexComboBoxRP1.SelectedIndex;
				else flexComboBoxRP1.Tag = -1;
			}

			flexComboBoxRB2.Tag = flexComboBoxRP2;  //set combo profile path as tag to Bearer combo so that when bearer changes populate the respective profiles accordingly
			fillBearers(flexComboBoxRB2, strBearers, m_objMgr.getLocationProfileBearer(Locations.ROAMING, "R2"));
			if(flexComboBoxRB2.SelectedItem != null)
			{
				findByValueInFlexCombo(flexComboBoxRP2, m_objMgr.getLocationProfilePath(Locations.ROAMING, "R2", ref blnExists), true);
				if(blnExists) flexComboBoxRP2.Tag = flexComboBoxRP2.SelectedIndex;
				else flexComboBoxRP2.Tag = -1;
			}

			flexComboBoxRB3.Tag = flexComboBoxRP3; 	//set combo profile path as tag to Bearer combo so that when bearer changes populate the respective profiles accordingly
			fillBearers(flexComboBoxRB3, strBearers, m_objMgr.getLocationProfileBearer(Locations.ROAMING, "R3"));
			if(flexComboBoxRB3.SelectedItem != null)
			{
				findByValueInFlexCombo(flexComboBoxRP3, m_objMgr.getLocationProfilePath(Locations.ROAMING, "R3", ref blnExists), true);
				if(blnExists) flexComboBoxRP3.Tag = flexComboBoxRP3.SelectedIndex;
				else flexComboBoxRP3.Tag = -1;
			}

		}
		/// <summary>
		/// saves location profiles selected by user
		/// </summary>
		private void saveLocProfiles()
		{
			// The three groups are checked in turn, and a later group is skipped once a duplicate
			// is found. Any duplicate aborts the save with a message and leaves the dialog open
			// for correction.
			bool blnMultiSelected = false;
			if(IsProfileAlreadySelected(flexComboBoxHP1, "HP") || IsProfileAlreadySelected(flexComboBoxHP2, "HP") || IsProfileAlreadySelected(flexComboBoxHP3, "HP")) blnMultiSelected = true;
			if(!blnMultiSelected) if(IsProfileAlreadySelected(flexComboBoxOP1, "OP") || IsProfileAlreadySelected(flexComboBoxOP2, "OP") || IsProfileAlreadySelected(flexComboBoxOP3, "OP")) blnMultiSelected = true;
			if(!blnMultiSelected) if(IsProfileAlreadySelected(flexComboBoxRP1, "RP") || IsProfileAlreadySelected(flexComboBoxRP2, "RP") || IsProfileAlreadySelected(flexComboBoxRP3, "RP")) blnMultiSelected = true;
			if(blnMultiSelected)
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.Loc_ProfileAlreadySelected), this);
				return;
			}

			// Filled slots are packed to the front. For example, with OB1 blank and rows 2 and 3
			// filled, row 2 is written as O2? No: row 2 becomes O1, row 3 becomes O2, and the loop
			// below clears O3.
			int nCount = 1;
			FlexListItem item;
			bool blnSelected;
			
			//save office profiles
			if(flexComboBoxOB1.Text != string.Empty && flexComboBoxOP1.SelectedItem != null)
			{
				item = (FlexListItem)flexComboBoxOP1.SelectedItem;
				// True only when the selected index still equals the index recorded at load. A -1
				// baseline or a null Tag gives false, because a selected item always has an index
				// of 0 or more.
				if(flexComboBoxOP1.Tag != null) blnSelected = (flexComboBoxOP1.SelectedIndex == (int)flexComboBoxOP1.Tag);
				else blnSelected = false;
				m_objMgr.setLocationProfile(Locations.OFFICE, "O" + nCount.ToString(), flexComboBoxOB1.Text, item.ItemValue, blnSelected);
				nCount++;
			}
			if(flexComboBoxOB2.Text != string.Empty && flexComboBoxOP2.SelectedItem != null)
			{
				item = (FlexListItem)flexComboBoxOP2.SelectedItem;
				if(flexComboBoxOP2.Tag != null) blnSelected = (flexComboBoxOP2.SelectedIndex == (int)flexComboBoxOP2.Tag);
				else blnSelected = false;
				m_objMgr.setLocationProfile(Locations.OFFICE, "O" + nCount.ToString(), flexComboBoxOB2.Text, item.ItemValue, blnSelected);
				nCount++;
			}
			if(flexComboBoxOB3.Text != string.Empty && flexComboBoxOP3.SelectedItem != null)
			{
				item = (FlexListItem)flexComboBoxOP3.SelectedItem;
				if(flexComboBoxOP3.Tag != null) blnSelected = (flexComboBoxOP3.SelectedIndex == (int)flexComboBoxOP3.Tag);
				else blnSelected = false;
				m_objMgr.setLocationProfile(Locations.OFFICE, "O" + nCount.ToString(), flexComboBoxOB3.Text, item.ItemValue, blnSelected);
				nCount++;
			}
			// Pads the remaining keys up to O3 with empty bearer and path and false, so slots the
			// user cleared are also overwritten in storage.
			for(; nCount < 4 ; nCount++) m_objMgr.setLocationProfile(Locations.OFFICE, "O" + nCount.ToString(), "" , "", false);
		
			//save home profiles
			nCount = 1;
			// Same packing for Home, with nCount reset so numbering restarts at H1.
			if(flexComboBoxHB1.Text != string.Empty && flexComboBoxHP1.SelectedItem != null)
			{
				item = (FlexListItem)flexComboBoxHP1.SelectedItem;
				if(flexComboBoxHP1.Tag != null) blnSelected = (flexComboBoxHP1.SelectedIndex == (int)flexComboBoxHP1.Tag);
				else blnSelected = false;
				m_objMgr.setLocationProfile(Locations.HOME, "H" + nCount.ToString(), flexComboBoxHB1.Text, item.ItemValue, blnSelected);
				nCount++;
			}
			if(flexComboBoxHB2.Text != string.Empty && flexComboBoxHP2.SelectedItem != null)
			{
				item = (FlexListItem)flexComboBoxHP2.SelectedItem;
				if(flexComboBoxHP2.Tag != null) blnSelected = (flexComboBoxHP2.SelectedIndex == (int)flexComboBoxHP2.Tag);
				else blnSelected = false;
				m_objMgr.setLocationProfile(Locations.HOME, "H" + nCount.ToString(), flexComboBoxHB2.Text, item.ItemValue, blnSelected);
				nCount++;
			}
			if(flexComboBoxHB3.Text != string.Empty && flexComboBoxHP3.SelectedItem != null)
			{
				item = (FlexListItem)flexComboBoxHP3.SelectedItem;
				if(flexComboBoxHP3.Tag != null) blnSelected = (flexComboBoxHP3.SelectedIndex == (int)flexComboBoxHP3.Tag);
				else blnSelected = false;
				m_objMgr.setLocationProfile(Locations.HOME, "H" + nCount.ToString(), flexComboBoxHB3.Text, item.ItemValue, blnSelected);
				nCount++;
			}
			for(; nCount < 4 ; nCount++) m_objMgr.setLocationProfile(Locations.HOME, "H" + nCount.ToString(), "" , "", false);

			//save roaming profiles
			nCount = 1;
			// Same packing for Roaming, restarting at R1.
			if(flexComboBoxRB1.Text != string.Empty && flexComboBoxRP1.SelectedItem != null)
			{
				item = (FlexListItem)flexComboBoxRP1.SelectedItem;
				if(flexComboBoxRP1.Tag != null) blnSelected = (flexComboBoxRP1.SelectedIndex == (int)flexComboBoxRP1.Tag);
				else blnSelected = false;
				m_objMgr.setLocationProfile(Locations.ROAMING, "R" + nCount.ToString(), flexComboBoxRB1.Text, item.ItemValue, blnSelected);
				nCount++;
			}
			if(flexComboBoxRB2.Text != string.Empty && flexComboBoxRP2.SelectedItem != null)
			{
				item = (FlexListItem)flexComboBoxRP2.SelectedItem;
				if(flexComboBoxRP2.Tag != null) blnSelected = (flexComboBoxRP2.SelectedIndex == (int)flexComboBoxRP2.Tag);
				else blnSelected = false;
				m_objMgr.setLocationProfile(Locations.ROAMING, "R" + nCount.ToString(), flexComboBoxRB2.Text, item.ItemValue, blnSelected);
				nCount++;
			}
			if(flexComboBoxRB3.Text != string.Empty && flexComboBoxRP3.SelectedItem != null)
			{
				item = (FlexListItem)flexComboBoxRP3.SelectedItem;
				if(flexComboBoxRP3.Tag != null) blnSelected = (flexComboBoxRP3.SelectedIndex == (int)flexComboBoxRP3.Tag);
				else blnSelected = false;
				m_objMgr.setLocationProfile(Locations.ROAMING, "R" + nCount.ToString(), flexComboBoxRB3.Text, item.ItemValue, blnSelected);
				nCount++;
			}
			for(; nCount < 4 ; nCount++) m_objMgr.setLocationProfile(Locations.ROAMING, "R" + nCount.ToString(), "" , "", false);


			//save all data
			m_objMgr.saveLocationProfiles();

			//forcefully rebuild last Location/Profile combination
			GUIContext.DataHandler.WriteKey("KeyLastLocation", "");
			// Together with the previous line, this empties all three remembered keys so none of
			// the old location, profile or bearer choice is kept. The next line writes them to the
			// GUI data file.
			GUIContext.DataHandler.WriteKey("KeyLastProfile", "");
			GUIContext.DataHandler.WriteKey("KeyLastBearer", "");
			GUIContext.DataHandler.UpdateGUIDataFile();
			// Rebuilds the main form's location/profile menus after the new profiles have been
			// saved.
			GUIContext.Instance.MainForm.setLocationProfileMenus();

			// Reached only after a successful save; the duplicate branch returns before this line.
			Close();
		}

		/// <summary>
		/// determines whether profile with strSuffix has already been selected when user has clicked OK
		/// </summary>
		private bool IsProfileAlreadySelected(FlexComboBox flComboTarget, string strSuffix)
		{
			FlexComboBox flCurr;
			bool blnAlreadyChosen = false;
			
			// Scans every FlexComboBox on the form. Bearer combos end in OB, HB or RB, so they
			// never match a profile suffix.
			foreach(System.Windows.Forms.Control c in this.Controls)
			{
				if(c is FlexComboBox)
				{
					flCurr = (FlexComboBox)c;
					// Substring(Length - 3, 2) takes the two letters before the row digit;
					// "flexComboBoxHP2" gives "HP". A match means another combo in the group holds
					// the same profile path. If the target has no selection, the result is false.
					if(flCurr.Name.Substring(flCurr.Name.Length - 3, 2) == strSuffix && flCurr != flComboTarget && flCurr.SelectedItem != null && (FlexListItem)flComboTarget.SelectedItem != null && ((FlexListItem)flCurr.SelectedItem).ItemValue == ((FlexListItem)flComboTarget.SelectedItem).ItemValue)
					{
						blnAlreadyChosen = true;
						break;
					}
				}
			}
			return blnAlreadyChosen;

		}

		/// <summary>
		/// loads profile combo based on bearer
		/// </summary>
		private void loadProfiles(FlexComboBox flComboTarget, string strBearer, string strSelectedProfile)
		{
			// Entries from the call with true are listed before those from the call with false. A
			// null array from either call simply adds nothing.
			string[] enBearers = m_objMgr.getBearerProfiles(strBearer, true);
			int nPos;
			// Clearing items and text removes the previous bearer's profiles, so any earlier
			// profile choice is lost.
			flComboTarget.Items.Clear();
			flComboTarget.Text = "";
			if(enBearers != null)
			{
				for (int i = 0; i < enBearers.Length; i++)
				{
					//add connection Profile name in the combo with profile path
					FlexListItem flexItem = new FlexListItem(Path.GetFileName(enBearers[i]).ToString().Replace(".xml", ""), enBearers[i], null);
					nPos = flComboTarget.Items.Add(flexItem);
					// An empty strSelectedProfile selects nothing; the bearer handler always
					// passes "", so stored paths are selected later by findByValueInFlexCombo.
					if(strSelectedProfile != string.Empty && strSelectedProfile == flexItem.ItemValue) flComboTarget.SelectedIndex = nPos;
				}
			}

			//load general profiles also
			enBearers = m_objMgr.getBearerProfiles(strBearer, false);
			if(enBearers != null)
			{
				for (int i = 0; i < enBearers.Length; i++)
				{
					//add connection Profile name in the combo with profile path
					FlexListItem flexItem = new FlexListItem(Path.GetFileName(enBearers[i]).ToString().Replace(".xml", ""), enBearers[i], null);
					nPos = flComboTarget.Items.Add(flexItem);
					if(strSelectedProfile != string.Empty && strSelectedProfile == flexItem.ItemValue) flComboTarget.SelectedIndex = nPos;
				}
			}
		}

		#endregion

		#region Events
		/// <summary>
		/// event handler on form load
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FrmLocProfile_Load(object sender, System.EventArgs e)
		{
			// The manager is shared through GUIContext.DataHandler, so changes made here affect
			// other users of the same instance.
			m_objMgr = GUIContext.DataHandler.ProfilesMgr;

			// Must come before fillBearerCombos, which reads the stored bearers and paths through
			// getLocationProfileBearer and getLocationProfilePath.
			m_objMgr.loadLocationProfiles();
			fillBearerCombos();
			
		}

		/// <summary>
		/// event handler when user clicked on ok button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			// The dialog closes only if saveLocProfiles passes its duplicate check.
			saveLocProfiles();
		}

		/// <summary>
		/// event handler when user clicked on cancel
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			// Closes without writing anything, so storage keeps the profiles that were loaded.
			Close();
		}

		/// <summary>
		/// event handler when user changes a bearer; reloads the related profile combo
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void flexComboBoxBearer_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Tag holds the paired profile combo set in fillBearerCombos. Passing "" leaves the
			// reloaded profile list without a selection, so the user must choose a profile again
			// after changing a bearer.
			FlexComboBox flCombo = (FlexComboBox)sender;
			if(flCombo.SelectedItem != null) loadProfiles((FlexComboBox)flCombo.Tag, flCombo.Text, "");
		}

		#endregion
	}
}
