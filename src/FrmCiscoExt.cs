/*
 * A dialog that edits three Cisco extension flags on a profile's security information. The
 * constructor localizes captions and fonts and leaves the two sub-option boxes unchecked and
 * disabled. The Load handler then reads the profile's SecurityInformation property by reflection
 * and copies its flags into the check boxes. Checking the master box raises CheckedChanged, which
 * enables the sub-options. OK writes the flags back through the same property and closes with
 * DialogResult.OK, while Cancel closes without touching the profile.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
namespace CyreZo
{
	/// <summary>
	/// Summary description for FrmCiscoExt.
	/// </summary>
	public class FrmCiscoExt : RoundForm
	{
		private Profile			m_objProf;
		private System.Windows.Forms.CheckBox chkEnableExt;
		private ImgButton imgButtonCancel;
		private ImgButton imgButtonOk;
		private System.Windows.Forms.CheckBox chkRadioSupport;
		private System.Windows.Forms.CheckBox chkMixedCells;
		private ZMLabel lblRadioSupport;
		private ZMLabel lblMixedCells;

 		System.ComponentModel.Container components=null;
		private UserAction  m_enAction;
		
		
		public FrmCiscoExt(Profile objProf,UserAction enAction)
		{
			InitializeComponent();
			this.m_objProf= objProf;
			this.m_enAction = enAction  ;
			// Cancel is the default result, so only the OK path reports OK.
			this.DialogResult = DialogResult.Cancel;	
			
			this.Text = GUIContext.ActiveLang.getString(Common.EnableCiscoExtDet );

		
			GUIFuncLib.initDialogImages(this, true) ;

			//LanguageChange
			this.imgButtonOk.Caption = GUIContext.ActiveLang.getString(Common.Ok ) ;
			this.imgButtonCancel .Caption  = GUIContext.ActiveLang.getString(Common.Cancel  ) ;

			GUIFuncLib.initImgButton28(this.imgButtonOk ) ;
			GUIFuncLib.initImgButton28(this.imgButtonCancel  ) ;

			this.chkMixedCells.Font = this.chkRadioSupport.Font = this.chkEnableExt.Font = GUIContext.ActiveSkin.FONTS_DATA ;
			this.lblRadioSupport.Font = this.lblMixedCells.Font = GUIContext.ActiveSkin.FONTS_DATA ;
		
			this.chkEnableExt.Text = GUIContext.ActiveLang.getString(Common.EnableCiscoExt );
			this.chkMixedCells.Text = GUIContext.ActiveLang.getString(Common.EnableCiscoMixedCells );
			this.chkRadioSupport.Text= GUIContext.ActiveLang.getString(Common.EnableCiscoRadio );

			this.lblMixedCells.Text = GUIContext.ActiveLang.getString(Common.EnableCiscoMixedCellsDet  );
			this.lblRadioSupport.Text = GUIContext.ActiveLang.getString(Common.EnableCiscoRadioDet  );

			this.chkEnableExt.Checked = false;
			// Placeholder state only; the real values arrive when the Load handler runs.
			this.chkRadioSupport.Checked  = this.chkMixedCells.Checked  = this.chkRadioSupport.Enabled  = this.chkMixedCells .Enabled= false;
		
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.FormBorderStyle =FormBorderStyle.FixedSingle;
			// Shifts the designer positions right, so OK starts at x 214 (184+30) and Cancel at x
			// 316 (296+20).
			this.imgButtonOk .Left  +=30;
			this.imgButtonCancel .Left  +=20;
			
		}
	


		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();				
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
			this.chkEnableExt = new System.Windows.Forms.CheckBox();
			this.chkRadioSupport = new System.Windows.Forms.CheckBox();
			this.chkMixedCells = new System.Windows.Forms.CheckBox();
			this.imgButtonCancel = new ImgButton();
			this.imgButtonOk = new ImgButton();
			this.lblRadioSupport = new ZMLabel();
			this.lblMixedCells = new ZMLabel();
			this.SuspendLayout();
			// 
			// chkEnableExt
			// 
			this.chkEnableExt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkEnableExt.Location = new System.Drawing.Point(16, 32);
			this.chkEnableExt.Name = "chkEnableExt";
			this.chkEnableExt.Size = new System.Drawing.Size(376, 24);
			this.chkEnableExt.TabIndex = 4;
			this.chkEnableExt.Text = GUIContext.ActiveLang.getString(Common.EnableCiscoExt);
			this.chkEnableExt.CheckedChanged += new System.EventHandler(this.chkEnableExt_CheckedChanged);
			// 
			// chkRadioSupport
			// 
			this.chkRadioSupport.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkRadioSupport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkRadioSupport.Location = new System.Drawing.Point(32, 72);
			this.chkRadioSupport.Name = "chkRadioSupport";
			this.chkRadioSupport.Size = new System.Drawing.Size(360, 24);
			this.chkRadioSupport.TabIndex = 5;
			this.chkRadioSupport.Text =GUIContext.ActiveLang.getString(Common.EnableCiscoRadio);
			this.chkRadioSupport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// chkMixedCells
			// 
			this.chkMixedCells.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkMixedCells.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkMixedCells.Location = new System.Drawing.Point(32, 208);
			this.chkMixedCells.Name = "chkMixedCells";
			this.chkMixedCells.Size = new System.Drawing.Size(360, 24);
			this.chkMixedCells.TabIndex = 6;
			this.chkMixedCells.Text = GUIContext.ActiveLang.getString(Common.EnableCiscoMixedCells );
			this.chkMixedCells.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "&Cancel";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(296, 368);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = true;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 12;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// imgButtonOk
			// 
			this.imgButtonOk.AutoSize = false;
			this.imgButtonOk.Caption = "&OK";
			this.imgButtonOk.CaptionAtBottom = false;
			this.imgButtonOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOk.ImageOff = null;
			this.imgButtonOk.ImageOn = null;
			this.imgButtonOk.Location = new System.Drawing.Point(184, 368);
			this.imgButtonOk.Name = "imgButtonOk";
			this.imgButtonOk.ShowFocusRect = true;
			this.imgButtonOk.Size = new System.Drawing.Size(80, 24);
			this.imgButtonOk.TabIndex = 11;
			this.imgButtonOk.Click += new System.EventHandler(this.imgButtonOk_Click);
			// 
			// lblRadioSupport
			// 
			this.lblRadioSupport.Location = new System.Drawing.Point(48, 96);
			this.lblRadioSupport.Name = "lblRadioSupport";
			this.lblRadioSupport.Size = new System.Drawing.Size(344, 104);
			this.lblRadioSupport.TabIndex = 13;
			this.lblRadioSupport.Text = GUIContext.ActiveLang.getString(Common.Label_RadioManagementToTheCisco );
			// 
			// lblMixedCells
			// 
			this.lblMixedCells.Location = new System.Drawing.Point(48, 232);
			this.lblMixedCells.Name = "lblMixedCells";
			this.lblMixedCells.Size = new System.Drawing.Size(344, 104);
			this.lblMixedCells.TabIndex = 14;
			this.lblMixedCells.Text =GUIContext.ActiveLang.getString(Common.Label_MixedCells );
			// 
			// FrmCiscoExt
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 400);
			this.Controls.Add(this.lblMixedCells);
			this.Controls.Add(this.lblRadioSupport);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonOk);
			this.Controls.Add(this.chkMixedCells);
			this.Controls.Add(this.chkRadioSupport);
			this.Controls.Add(this.chkEnableExt);
			this.DockPadding.Top = 22;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FrmCiscoExt";
			this.Text = GUIContext.ActiveLang.getString(Common.EnableCiscoExtDet );
			this.Load += new System.EventHandler(this.FrmCiscoExt_Load);
			this.Controls.SetChildIndex(this.chkEnableExt, 0);
			this.Controls.SetChildIndex(this.chkRadioSupport, 0);
			this.Controls.SetChildIndex(this.chkMixedCells, 0);
			this.Controls.SetChildIndex(this.imgButtonOk, 0);
			this.Controls.SetChildIndex(this.imgButtonCancel, 0);
			this.Controls.SetChildIndex(this.lblRadioSupport, 0);
			this.Controls.SetChildIndex(this.lblMixedCells, 0);
			this.ResumeLayout(false);

		}
		#endregion	
		//##############################################################
		#region objects and values

		//puts object details into dialog
		private void GetObjectValues()
		{
			// The property is looked up by name at run time, so a missing property or a failed
			// cast lands in the catch below and leaves the boxes in their constructor state.
			try
			{				
				//Get the secutity extensions
				WLANSecurityInfo securityInfo = (WLANSecurityInfo)
					m_objProf.GetType().InvokeMember("SecurityInformation",
					System.Reflection.BindingFlags.GetProperty  | System.Reflection.BindingFlags.Instance |  System.Reflection.BindingFlags.Public ,
					null, m_objProf,null);

				
				// Setting this to true raises CheckedChanged, which enables the sub-options before
				// their stored values are copied in.
				this.chkEnableExt.Checked = securityInfo.CiscoExtensionsEnabled  ;				
				// If extensions are stored as disabled, these boxes still show their stored value
				// but stay disabled.
				this.chkMixedCells .Checked = securityInfo.CiscoMixedCells ;
				this.chkRadioSupport .Checked = securityInfo.CiscoRadioSupport ;


			}
			catch (Exception exc)
			{
				// The error is only logged, and the dialog still opens.
				GUIContext.AppBugsHandler.Log(exc, "CyreZo");
			}
		}

		//puts the dialog values into object
		private void SetObjectValues()
		{
			// Any failure here is swallowed, and the caller still receives DialogResult.OK.
			try
			{
				
				//saving the cisco ext.
				WLANSecurityInfo securityInfo = (WLANSecurityInfo)
					m_objProf.GetType().InvokeMember("SecurityInformation",
					System.Reflection.BindingFlags.GetProperty  | System.Reflection.BindingFlags.Instance |  System.Reflection.BindingFlags.Public ,
					null, m_objProf,null);


				securityInfo.CiscoExtensionsEnabled = this.chkEnableExt.Checked ;
				// Disabled sub-options are saved as false. For example, mixed cells stored as true
				// with extensions off is written back as false.
				securityInfo.CiscoMixedCells = this.chkMixedCells.Enabled && this.chkMixedCells .Checked ;
				securityInfo.CiscoRadioSupport = this.chkRadioSupport.Enabled && this.chkRadioSupport .Checked;

				// Writes the modified object back through the same property's setter.
				m_objProf.GetType().InvokeMember("SecurityInformation",
					System.Reflection.BindingFlags.SetProperty  | System.Reflection.BindingFlags.Instance |  System.Reflection.BindingFlags.Public ,
					null, m_objProf,new object[]{securityInfo}); 

			}
			catch(Exception )
			{
			}
			
		}

		#endregion
		//##############################################################
		#region Internal and Events 


		//checks for validity of form data
		private bool IsValid()
		{
			bool bCheck = true;
			// Always returns true, so OK always saves.
			return bCheck;
		}

		private void chkEnableExt_CheckedChanged(object sender, System.EventArgs e)
		{
			// Sub-options are usable only while the master box is checked, and unchecking it also
			// clears them.
			this.chkRadioSupport.Enabled = this.chkMixedCells .Enabled= this.chkEnableExt .Checked;
			if(!this.chkEnableExt.Checked)
				this.chkRadioSupport.Checked  = this.chkMixedCells .Checked  = false;
		}

		#region General GUI Events
		private void imgButtonOk_Click(object sender, System.EventArgs e)
		{
			if(this.IsValid())
			{
				// Saves before setting the result, so the profile is updated by the time the
				// caller sees OK.
				SetObjectValues();
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		#endregion

		private void FrmCiscoExt_Load(object sender, System.EventArgs e)
		{
			// Loading happens here rather than in the constructor, after the controls are fully
			// created.
			GetObjectValues()  ;
		}
		#endregion

		

		


	}
}
