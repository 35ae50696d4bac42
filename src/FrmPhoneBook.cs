/*
 * Shows the application's contacts in a tree and lets the user view, add, edit and delete them
 * through a two-column grid. Selecting a contact node fills the grid with one row for each public
 * Contact field other than ContactID and ContactType, each preceded by a blank row. Save reads the
 * values back by row position, validates them, and writes them into GUIContext.DataHandler's
 * contact collection before calling UpdateContacts. The m_bNewContact flag decides whether Save
 * edits the selected contact or creates one under the node captioned CyreZo. The Add button and
 * the New menu item set it; selecting a contact or saving clears it. A right-click popup menu
 * offers New on that node and Delete on contact nodes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Menus;
using System.Text.RegularExpressions;
namespace CyreZo
{
	/// <summary>
    /// Phone book for viewing, adding, editing and deleting contacts
	/// </summary>
	public class FrmPhoneBook : MDIClientForm
	{
		#region Constants
        /// <summary>
        /// Passed as the category to every AppBugsHandler.Log call in this form.
        /// </summary>
        const string strFolderName					= "CyreZo";
		/// <summary>
		/// Used both as the DataTable name and as the table style MappingName. Because the name
		/// never changes, the single style created in FillGrid keeps matching each rebuilt table.
		/// </summary>
		const string DATATABLECAPTION				= "ContactsList";
		#endregion
		#region Controls
			private ZMDataGrid dgExportContacts;
			private FlexPanel PanelExportContact;
			private ImgButton imgButtonExport;
			/// <summary>
			/// Static, so every instance of the form shares it; EndProcess compares it with
			/// ContactSourceType.SIM.
			/// </summary>
			public static ContactSourceType Category = default(ContactSourceType);
			private ImgButton imgButtonCancel;
			private System.Windows.Forms.TreeView tvwContacts;
			private FlexPanel PanelContactTree;
			private System.Windows.Forms.Label lblTreeLoading;
			private System.Windows.Forms.Label lblMessage;
			private ImgButton imgButtonDone;
			private Crownwood.DotNetMagic.Menus.PopupMenu popMenuContacts;
			private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandNew;
			private Crownwood.DotNetMagic.Menus.MenuCommand menuCommandDelete;
		#endregion
		#region Variables
			/// <summary>
			/// Table behind the grid, replaced on every FillGrid call; ConvertDataTabletoObject
			/// reads its values by row index.
			/// </summary>
			private DataTable dtContact;
			private System.ComponentModel.Container components = null;
			/// <summary>
			/// True while the grid holds an unsaved new contact; imgButtonDone_Click uses it to
			/// choose between creating and updating.
			/// </summary>
			private bool m_bNewContact								= false;
			delegate void ExportContactAsync						();
			private System.Windows.Forms.Label lblCaption;
			delegate void ThreadSuspend								();
			/// <summary>
			/// Accumulates the per-contact lines built by MakeContactError, each ending in CR LF.
			/// </summary>
			private string strSIMExportErrorString					= ""; 
		#endregion
		#region Construction
		public FrmPhoneBook()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// InitControls must follow InitializeComponent because it styles the controls created
			// there. LoadingContacts then fills the tree synchronously, before the popup menu is
			// built.
			InitControls();
			LoadingContacts();
			menuCommandNew			= new MenuCommand("&" + GUIContext.ActiveLang.getString(Common.NewContact));
			menuCommandNew.Click	+= new EventHandler(menuCommandNew_Click);
			menuCommandDelete		= new MenuCommand("&" + GUIContext.ActiveLang.getString(Common.DeleteContact));
			menuCommandDelete.Click += new EventHandler(menuCommandDelete_Click);
			// Delete stays off until a right-click on a contact node enables it in
			// tvwContacts_MouseDown.
			menuCommandDelete.Enabled	= false;
			popMenuContacts			= new PopupMenu();
			popMenuContacts.MenuCommands.Add(menuCommandNew);
			popMenuContacts.MenuCommands.Add(menuCommandDelete);
            MdiClientFormShape					= MDIClientFormShape.Normal;
            MdiCaptionProperty					= MDIClientCaptionProperty.None;
            BackColor							= GUIFuncLib.ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;
            ClientRegionColor					= Color.White;
            CaptionBackgroundColor				= GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
            CaptionText							= GUIFuncLib.ActiveLang.getString(Common.PhoneBook);
			PanelContactTree.BackColor			= PanelExportContact.BackColor	= Color.White;
            ClientCaptionFont					= GUIFuncLib.ActiveSkin.FONTS_CAPTION_BOLD;
            CaptionTextColor					= GUIFuncLib.ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;
			SuspendThread();
		}
		#endregion
		#region Disposal
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Lays out the tree panel on the left, the grid panel on the right and the Add, Save and
		/// Close buttons beneath. The tree starts hidden behind a loading label, and Save starts
		/// disabled until a contact is selected or a new one is begun.
		/// </summary>
		private void InitializeComponent()
		{
			this.PanelExportContact = new FlexPanel();
			this.dgExportContacts = new ZMDataGrid();
			this.imgButtonExport = new ImgButton();
			this.imgButtonCancel = new ImgButton();
			this.PanelContactTree = new FlexPanel();
			this.lblTreeLoading = new System.Windows.Forms.Label();
			this.tvwContacts = new System.Windows.Forms.TreeView();
			this.lblMessage = new System.Windows.Forms.Label();
			this.imgButtonDone = new ImgButton();
			this.lblCaption = new System.Windows.Forms.Label();
			this.PanelExportContact.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgExportContacts)).BeginInit();
			this.PanelContactTree.SuspendLayout();
			this.SuspendLayout();
			// 
			// PanelExportContact
			// 
			this.PanelExportContact.BorderColor = System.Drawing.SystemColors.Control;
			this.PanelExportContact.Controls.Add(this.dgExportContacts);
			this.PanelExportContact.DrawImage = null;
			this.PanelExportContact.Location = new System.Drawing.Point(254, 55);
			this.PanelExportContact.Name = "PanelExportContact";
			this.PanelExportContact.PanelShape = FlexPanelShape.Rectangle;
			this.PanelExportContact.Size = new System.Drawing.Size(494, 307);
			this.PanelExportContact.TabIndex = 4;
			// 
			// dgExportContacts
			// 
			this.dgExportContacts.AllowNavigation = false;
			this.dgExportContacts.BackgroundColor = System.Drawing.Color.White;
			this.dgExportContacts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dgExportContacts.ColumnHeadersVisible = false;
			this.dgExportContacts.DataMember = "";
			this.dgExportContacts.FlatMode = true;
			this.dgExportContacts.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.dgExportContacts.HeaderFont = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dgExportContacts.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgExportContacts.Location = new System.Drawing.Point(7, 6);
			this.dgExportContacts.Name = "dgExportContacts";
			this.dgExportContacts.Size = new System.Drawing.Size(480, 291);
			this.dgExportContacts.TabIndex = 0;
			this.dgExportContacts.CurrentCellChanged += new System.EventHandler(this.dgExportContacts_CurrentCellChanged);
			// 
			// imgButtonExport
			// 
			this.imgButtonExport.AutoSize = false;
			this.imgButtonExport.Caption = "";
			this.imgButtonExport.CaptionAtBottom = false;
			this.imgButtonExport.ImageOff = null;
			this.imgButtonExport.ImageOn = null;
			this.imgButtonExport.Location = new System.Drawing.Point(484, 387);
			this.imgButtonExport.Name = "imgButtonExport";
			this.imgButtonExport.ShowFocusRect = false;
			this.imgButtonExport.Size = new System.Drawing.Size(80, 24);
			this.imgButtonExport.TabIndex = 6;
			this.imgButtonExport.Click += new System.EventHandler(this.imgButtonExport_Click);
			// 
			// imgButtonCancel
			// 
			this.imgButtonCancel.AutoSize = false;
			this.imgButtonCancel.Caption = "";
			this.imgButtonCancel.CaptionAtBottom = false;
			this.imgButtonCancel.ImageOff = null;
			this.imgButtonCancel.ImageOn = null;
			this.imgButtonCancel.Location = new System.Drawing.Point(661, 387);
			this.imgButtonCancel.Name = "imgButtonCancel";
			this.imgButtonCancel.ShowFocusRect = false;
			this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
			this.imgButtonCancel.TabIndex = 7;
			this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
			// 
			// PanelContactTree
			// 
			this.PanelContactTree.BorderColor = System.Drawing.SystemColors.Control;
			this.PanelContactTree.Controls.Add(this.lblTreeLoading);
			this.PanelContactTree.Controls.Add(this.tvwContacts);
			this.PanelContactTree.DrawImage = null;
			this.PanelContactTree.Location = new System.Drawing.Point(17, 55);
			this.PanelContactTree.Name = "PanelContactTree";
			this.PanelContactTree.PanelShape = FlexPanelShape.Rectangle;
			this.PanelContactTree.Size = new System.Drawing.Size(232, 307);
			this.PanelContactTree.TabIndex = 3;
			// 
			// lblTreeLoading
			// 
			this.lblTreeLoading.BackColor = System.Drawing.Color.Transparent;
			this.lblTreeLoading.Location = new System.Drawing.Point(9, 7);
			this.lblTreeLoading.Name = "lblTreeLoading";
			this.lblTreeLoading.Size = new System.Drawing.Size(103, 18);
			this.lblTreeLoading.TabIndex = 0;
			this.lblTreeLoading.Text = GUIContext.ActiveLang.getString(Common.Loading) + ".....";
			// 
			// tvwContacts
			// 
			this.tvwContacts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tvwContacts.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tvwContacts.FullRowSelect = true;
			this.tvwContacts.HideSelection = false;
			this.tvwContacts.ImageIndex = -1;
			this.tvwContacts.Location = new System.Drawing.Point(8, 5);
			this.tvwContacts.Name = "tvwContacts";
			this.tvwContacts.SelectedImageIndex = -1;
			this.tvwContacts.Size = new System.Drawing.Size(216, 294);
			this.tvwContacts.TabIndex = 1;
			this.tvwContacts.Visible = false;
			this.tvwContacts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvwContacts_MouseDown);
			this.tvwContacts.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvwContacts_AfterCheck);
			this.tvwContacts.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvwContacts_AfterSelect);
			// 
			// lblMessage
			// 
			this.lblMessage.BackColor = System.Drawing.Color.Transparent;
			this.lblMessage.Location = new System.Drawing.Point(87, 387);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(157, 21);
			this.lblMessage.TabIndex = 5;
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblMessage.Visible = false;
			// 
			// imgButtonDone
			// 
			this.imgButtonDone.AutoSize = false;
			this.imgButtonDone.Caption = "";
			this.imgButtonDone.CaptionAtBottom = false;
			this.imgButtonDone.Enabled = false;
			this.imgButtonDone.ImageOff = null;
			this.imgButtonDone.ImageOn = null;
			this.imgButtonDone.Location = new System.Drawing.Point(571, 387);
			this.imgButtonDone.Name = "imgButtonDone";
			this.imgButtonDone.ShowFocusRect = false;
			this.imgButtonDone.Size = new System.Drawing.Size(80, 24);
			this.imgButtonDone.TabIndex = 8;
			this.imgButtonDone.Click += new System.EventHandler(this.imgButtonDone_Click);
			// 
			// lblCaption
			// 
			this.lblCaption.BackColor = System.Drawing.Color.Transparent;
			this.lblCaption.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCaption.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblCaption.Location = new System.Drawing.Point(15, 23);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(203, 21);
			this.lblCaption.TabIndex = 9;
			this.lblCaption.Text = GUIContext.ActiveLang.getString(Common.SMS_Shortcuts);
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblCaption.Visible = false;
			// 
			// FrmPhoneBook
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 15);
			this.BackColor = System.Drawing.Color.White;
			this.ClientCaptionFont = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ClientSize = new System.Drawing.Size(754, 430);
			this.Controls.Add(this.lblCaption);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.imgButtonDone);
			this.Controls.Add(this.PanelContactTree);
			this.Controls.Add(this.imgButtonCancel);
			this.Controls.Add(this.imgButtonExport);
			this.Controls.Add(this.PanelExportContact);
			this.DockPadding.Top = 24;
			this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "FrmPhoneBook";
			this.Text = "FrmExportContacts";
			this.Load += new System.EventHandler(this.FrmPhoneBook_Load);
			this.Closed += new System.EventHandler(this.FrmPhoneBook_Closed);
			this.PanelExportContact.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgExportContacts)).EndInit();
			this.PanelContactTree.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Sets the Checked state of every descendant of the node, depth first, by recursion. Each
		/// assignment raises AfterCheck, whose handler does nothing.
		/// </summary>
		private void CheckNestedContacts(TreeNode tnodeContact,bool bChecked)
		{
			foreach(TreeNode tnodeNested in tnodeContact.Nodes)
			{
				tnodeNested.Checked		= bChecked;
                CheckNestedContacts(tnodeNested, bChecked);
			}
		}
		/// <summary>
		/// Strips double quotes from the name and phone on the passed object itself. When that
		/// object is a tree node's Tag, the stored contact changes too. It then binds the grid to a
		/// table built from the contact, or clears the grid when none could be built.
		/// </summary>
		private void FillGrid( Contact objContact)
		{
			string strCaption	= DATATABLECAPTION;
			if(objContact.ContactName != null)
				objContact.ContactName	= objContact.ContactName.Replace("\"","");

			if(objContact.PhoneNumber != null)
				objContact.PhoneNumber	= objContact.PhoneNumber.Replace("\"","");

            dtContact				= ConvertObjecttoDataTable(objContact,strCaption);

			if(dtContact != null)
				dgExportContacts.DataSource	= dtContact;
			else
			{
                dgExportContacts.DataSource = null;
				return;
			}
			// The table style is built only on the first call. Later tables carry the same name,
			// so the existing style still applies and the rest of this method is skipped.
			if(dgExportContacts.TableStyles.Count >0)
				return;

			DataGridTableStyle dataGridTableStyle	= new DataGridTableStyle();
			dataGridTableStyle.MappingName			= strCaption;
            dataGridTableStyle.GridLineStyle		= DataGridLineStyle.Solid;
            dataGridTableStyle.RowHeadersVisible	= false;
            dataGridTableStyle.BackColor			= GUIContext.ActiveSkin.COLORS_BACK_GRID;
			// The Attribute column shows field labels and is read-only; only the Value column
			// below can be edited.
			DataGridTextBoxColumn tb				= new DataGridTextBoxColumn();
			tb.MappingName							= "Attribute";
			tb.HeaderText							= "Attribute";
			tb.Width								= 140;
			tb.ReadOnly								= true;
            tb.TextBox.BackColor                    = GUIContext.ActiveSkin.COLORS_BACK_CONTROL;
            tb.TextBox.Font                         = GUIContext.ActiveSkin.FONTS_DATA;
            dataGridTableStyle.GridColumnStyles.Add(tb);

			tb										= new DataGridTextBoxColumn();
			tb.MappingName							= "Value";
			tb.HeaderText							= "Attribute";
			tb.Width								= 250;
            tb.ReadOnly                             = false;
            tb.TextBox.BackColor                    = GUIContext.ActiveSkin.COLORS_BACK_CONTROL;
            // Limits typed values to 70 characters; the KeyPress handler attached below also
            // decides which rows accept typing at all.
            tb.TextBox.MaxLength                    = 70;
            tb.TextBox.KeyDown                      += new KeyEventHandler(TextBox_KeyDown);
		    tb.TextBox.KeyPress						+= new KeyPressEventHandler(TextBox_KeyPress);
			dataGridTableStyle.GridColumnStyles.Add(tb);

			dgExportContacts.TableStyles.Add(dataGridTableStyle);
			dtContact.DefaultView.AllowNew			= false;
		}
		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
		}
		/// <summary>
		/// Rows 0, 2, 4 and 6 are the blank separator rows, and rows past 7 hold no editable field,
		/// so key presses there are swallowed. Only value rows 1, 3, 5 and 7 accept input. Example:
		/// row 3 falls to default, 3 &gt; 7 is false, so the key is kept; on row 8 it is discarded.
		/// </summary>
		private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			int iRow	= dgExportContacts.CurrentCell.RowNumber;
			switch(iRow)
			{
				case 0:
				case 2:
				case 4:
				case 6:
				{
					e.Handled	= true;
				}
				break;
				default:
				{
					if(iRow > 7)
						e.Handled	= true;
				}
				break;
			}
		}
		/// <summary>
		/// Reads the Value column at rows 1, 3, 5 and 7 as Email, CompanyName, ContactName and
		/// PhoneNumber. This matches the blank-then-value layout from ConvertObjecttoDataTable, so
		/// it depends on GetFields returning Contact's remaining fields in that order. Other rows
		/// are ignored. With fewer rows, the missing properties keep their values from new
		/// Contact().
		/// </summary>
		private Contact ConvertDataTabletoObject()
		{
			Contact objContact		= new Contact();
			for(int iItem=0;iItem<dtContact.Rows.Count;iItem++)
			{
				if(iItem ==1)
					objContact.Email		= dtContact.Rows[iItem].ItemArray.GetValue(1).ToString();
				if(iItem ==3)
					objContact.CompanyName	= dtContact.Rows[iItem].ItemArray.GetValue(1).ToString();
				if(iItem ==5)
					objContact.ContactName	= dtContact.Rows[iItem].ItemArray.GetValue(1).ToString();
				if(iItem ==7)
					objContact.PhoneNumber	= dtContact.Rows[iItem].ItemArray.GetValue(1).ToString();
			}
			return objContact;
		}
		/// <summary>
		/// Builds the table by reflection over the contact's public fields, skipping ContactID and
		/// ContactType. For each remaining field it adds an empty row, then a row labelled with the
		/// field name (underscores become spaces) whose Value is the field value, or "" when null.
		/// With four such fields the table has eight rows, with values at 1, 3, 5 and 7. Also
		/// assigns dtContact; returns null for a null contact.
		/// </summary>
		private DataTable ConvertObjecttoDataTable(Contact objContact,string strCaption)
		{
			if(objContact == null)
				return null;

			System.Reflection.FieldInfo[] arrInfo		= objContact.GetType().GetFields();
			int iLength									= arrInfo.Length;

			dtContact									= new DataTable(strCaption);
			DataRow[] drContact							= new DataRow[iLength];
			DataRow drTempContact						= null;

			dtContact.Columns.Add("Attribute");
			dtContact.Columns.Add("Value");

			for(int iItem =0;iItem<= iLength -1;iItem++)
			{
				if(arrInfo[iItem].Name.ToString().Trim()== "ContactID")
					continue;
				if(arrInfo[iItem].Name.ToString().Trim()== "ContactType")
					continue;
				// Inserting the blank row before each field row is what puts every value on an odd
				// index.
				AddBlankGridRow(drTempContact, dtContact);
				drTempContact							= dtContact.NewRow();
                drTempContact["Attribute"]				= arrInfo[iItem].Name.Replace("_"," ");
                drTempContact["Value"]					= arrInfo[iItem].GetValue(objContact) == null ? "" : arrInfo[iItem].GetValue(objContact);
				dtContact.Rows.Add(drTempContact);
			
			}
			return dtContact;
		}
		/// <summary>
		/// Appends one row with both columns empty. The parameter is reassigned only locally, so
		/// the caller's variable is not changed.
		/// </summary>
		private void AddBlankGridRow(DataRow drTempContact, DataTable dtContact)
		{
			//
			// To get temporary added row with blank row
			//
            drTempContact = dtContact.NewRow();
            drTempContact.RejectChanges();
			drTempContact.CancelEdit();
            drTempContact["Attribute"] = "";
            drTempContact["Value"]	   = "";
            dtContact.Rows.Add(drTempContact);
		}

      

		/// <summary>
		/// Applies the active language strings and skin fonts and colours. The Export button is
		/// captioned as Add and the Done button as Save.
		/// </summary>
		void InitControls()
		{
			lblCaption.Text								= GUIContext.ActiveLang.getString(Common.PhoneBook);
			this.Text									= GUIContext.ActiveLang.getString(Common.PhoneBook);
			GUIFuncLib.initImgButton28(imgButtonDone);
			GUIFuncLib.initImgButton28(imgButtonCancel);
			GUIFuncLib.initImgButton28(imgButtonExport);
			imgButtonCancel.Caption						 =  "&" + GUIContext.ActiveLang.getString(Common.Close);
			imgButtonExport.Caption						 =  "&" + GUIContext.ActiveLang.getString(Common.Add);
			imgButtonDone.Caption						=  "&" + GUIContext.ActiveLang.getString(Common.Save);
			imgButtonCancel.Font = imgButtonExport.Font	=  GUIContext.ActiveSkin.FONTS_BUTTON;

			PanelExportContact.BorderColor				=  PanelContactTree.BorderColor = GUIContext.ActiveSkin.COLORS_BORDER_CONTROL;
			dgExportContacts.Font = tvwContacts.Font	=  GUIContext.ActiveSkin.FONTS_DATA;
			dgExportContacts.CaptionText				=  GUIContext.ActiveLang.getString(Common.ContactsList);
			dgExportContacts.BackgroundColor			=  GUIContext.ActiveSkin.COLORS_BACK_GRID;
			dgExportContacts.Font						=  GUIContext.ActiveSkin.FONTS_DATA;
			dgExportContacts.FlatMode					=  true;
			lblMessage.Font	 = lblTreeLoading.Font 		=  GUIContext.ActiveSkin.FONTS_DATA;
			lblMessage.ForeColor						=  Color.White;
		}
      
      
       
		private void MakeContactsCollection(ContactSourceType objContactType, TreeNode tnodeContact)
		{
			foreach(TreeNode tnode in tnodeContact.Nodes)
			{
				if(tnode.Checked && tnode.Tag != null)
				{

				}
				MakeContactsCollection(objContactType, tnode);
			}
		}
		private bool DeleteContact(Contact objContact)
		{
			try
			{
			}
			catch(Exception )
			{
				return false;
			}
			return true;
          
		}
		private bool UpdateContact(Contact objContact)
		{
            try
            {
			}
			catch(Exception )
			{
				return false;
			}
			return true;
		}
        private bool SaveNewContact(Contact objContact)
        {
          
            return true;
        }
		/// <summary>
		/// Shows an empty Contact in the grid and switches to new-contact mode: Save is enabled and
		/// Add disabled until imgButtonDone_Click completes.
		/// </summary>
		private void NewContact()
		{
			dgExportContacts.CaptionText			= GUIContext.ActiveLang.getString(Common.ContactsList) + " -> " + GUIContext.ActiveLang.getString(Common.NewContact);
            FillGrid(new Contact());
            m_bNewContact							= true;
			imgButtonDone.Enabled					= true;
			imgButtonExport.Enabled					= false;
		}
		/// <summary>
		/// Checks in order and stops at the first failure, showing a message. The name is required,
		/// the phone is required, and the phone may be only an optional leading plus followed by
		/// digits. Example: "+123456" passes, "123-456" fails. An email, when given, must match the
		/// pattern below.
		/// </summary>
		private bool ValidFormControls(Contact objValidateContact)
		{
			if(objValidateContact.ContactName.Trim() =="")
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ContactNameMust),this, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			else if(objValidateContact.PhoneNumber.Trim() == "")
			{
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ContactPhoneMust),this, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			else
			{
				string strPhoneNumber  = objValidateContact.PhoneNumber.ToString().Trim();
				if(strPhoneNumber != "")
				{
					Regex regPhoneNumber			= new Regex("^\\+?[0-9]+?$");
					if(!regPhoneNumber.IsMatch(strPhoneNumber))
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.PhoneNumber),this, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
                string strEmail						= objValidateContact.Email.ToString().Trim(); 
				if(strEmail != "")
				{
					string strExpEmailPattern		= @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
					Regex regEmail					= new Regex(strExpEmailPattern);
					if(!regEmail.IsMatch(strEmail))
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.InvalidContactEmail),this, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
				return true;
			}
		}
		#region Button Events
        private void imgButtonCancel_Click(object sender, EventArgs e)
        {
			
			// Close does not close this form itself; it passes a SHOWSMSFORM request to the main
			// form's PerformPluginAct.
			GUIContext.Instance.MainForm.PerformPluginAct(800, new object[] { "SHOWSMSFORM" });
			
        }
        private void imgButtonDone_Click(object sender, EventArgs e)
        {
            try
            {
               
                
                if(!m_bNewContact)
                {
					// The edit branch applies only when the selected node carries a Contact.
					// Otherwise nothing is saved, but the mode is still reset below.
					if(tvwContacts.SelectedNode != null && tvwContacts.SelectedNode.Tag is Contact)
					{
						Contact objContact				= (Contact)tvwContacts.SelectedNode.Tag;
						if(objContact != null)
						{
							Contact objSelContact		= this.ConvertDataTabletoObject();
							// Failed validation returns before the mode reset, so the user can
							// correct the grid and save again.
							if(!ValidFormControls(objSelContact))
								return;
							objContact.CompanyName		= objSelContact.CompanyName;
							objContact.ContactName		= objSelContact.ContactName;
							objContact.Email			= objSelContact.Email;
							objContact.PhoneNumber		= objSelContact.PhoneNumber;
						
							// The edited object is stored back under its ContactID and
							// UpdateContacts is called; only then is the tree node renamed to the
							// new contact name.
							GUIContext.DataHandler.ContactsHandler.CyreZoContacts[objContact.ContactID] = objContact;
							GUIContext.DataHandler.UpdateContacts();
							tvwContacts.SelectedNode.Tag= objContact;
							tvwContacts.SelectedNode.Text = objContact.ContactName;
                            DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ContactUpdateSuccess), this);
						}
					}

                }
                else if(m_bNewContact)
            	{
					// New contacts are attached under the node captioned ContactSourceType.CyreZo,
					// searched from the first root node. If that node is not found, nothing is
					// saved.
					TreeNode tndOutlook				= GUIFuncLib.GetNodeByCaption(tvwContacts.Nodes[0],ContactSourceType.CyreZo.ToString());
					if(tndOutlook != null)
					{
						Contact objContact			= new Contact();
						if(objContact != null)
						{
							Contact objSelContact		= this.ConvertDataTabletoObject();
							if(!ValidFormControls(objSelContact))
								return;
							objContact.ContactType		= ContactSourceType.CyreZo;
							objContact.CompanyName		= objSelContact.CompanyName;
							objContact.ContactName		= objSelContact.ContactName;
							objContact.Email			= objSelContact.Email;
							objContact.PhoneNumber		= objSelContact.PhoneNumber;
							GUIContext.DataHandler.ContactsHandler.CyreZoContacts.Add(objContact.ContactID,objContact);
                            GUIContext.DataHandler.UpdateContacts();
							TreeNode tndGroup			= new TreeNode(objContact.ContactName);
							tndGroup.Tag				= objContact;
							tndOutlook.Nodes.Add(tndGroup);
							// Selecting the new node raises AfterSelect, which reloads the grid
							// from the saved contact and clears m_bNewContact.
							tvwContacts.SelectedNode	= tndGroup;
							DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.NewContactSuccess), this);
						}
					}
                }
                // Reached after either branch completes without returning early; puts the form
                // back into edit mode with Add enabled.
                m_bNewContact							= false;
                imgButtonExport.Enabled					= true;
                dgExportContacts.CaptionText            = GUIContext.ActiveLang.getString(Common.ContactsList);
                
            }
            catch(Exception ex)
            {
                // Exceptions from the collection or UpdateContacts are logged, and the mode flags
                // stay as they were.
                GUIContext.AppBugsHandler.Log(ex, strFolderName);
            }
            finally
            {
                
            }
        }
		#endregion
		#endregion
      
      
       


		/// <summary>
		/// Only nodes tagged with a Contact enable Save and reload the grid. Group nodes and
		/// untagged nodes disable Save and leave the grid's previous content in place. Selecting a
		/// contact also leaves new-contact mode.
		/// </summary>
		private void tvwContacts_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				if(e.Node.Tag != null)
				{
					if(e.Node.Tag is Contact)
					{
						imgButtonDone.Enabled					= true;
						m_bNewContact							= false;
						FillGrid((Contact)e.Node.Tag);
						dgExportContacts.CaptionText            = GUIContext.ActiveLang.getString(Common.ContactsList);
					}
					else
						imgButtonDone.Enabled					= false;

				}
				else
					imgButtonDone.Enabled					= false;
            }
			catch(Exception ex)
			{
                GUIContext.AppBugsHandler.Log(ex, strFolderName);
			}
		}
		private void tvwContacts_AfterCheck(object sender, TreeViewEventArgs e)
		{
		}

		private bool InitializePhoneBookMemory()
		{
			
            return true;
		}

		private void imgButtonExport_Click(object sender, EventArgs e)
		{
			// Sets the same flags that NewContact sets again.
			imgButtonDone.Enabled					= true;
			imgButtonExport.Enabled					= false;
			m_bNewContact							= true;
			this.NewContact();

		}

		private void tvwContacts_MouseDown(object sender, MouseEventArgs e)
		{
			// Disabled on every mouse press and re-enabled only for a right-click on a contact
			// node.
			menuCommandDelete.Enabled				= false;
			try
			{
				// A right-click first selects the node under the pointer, because the TreeView
				// does not do that on its own.
				if(e.Button == System.Windows.Forms.MouseButtons.Right && tvwContacts.GetNodeAt(e.X, e.Y) != null)
					tvwContacts.SelectedNode		= tvwContacts.GetNodeAt(e.X, e.Y);
				// A contact node gets a menu offering Delete, the CyreZo node gets one offering
				// New, and any other node gets no menu.
				if(e.Button == System.Windows.Forms.MouseButtons.Right && tvwContacts.SelectedNode != null && tvwContacts.SelectedNode.Tag!= null)
				{
					if(tvwContacts.SelectedNode.Tag is Contact)
					{
						Contact objContact			= (Contact)tvwContacts.SelectedNode.Tag;
						if(objContact != null)
						{
							menuCommandDelete.Enabled= true;
							menuCommandNew.Enabled	= false;
							// The menu opens 25 pixels right of and 5 pixels below the click
							// point.
							popMenuContacts.TrackPopup(this.PointToScreen(new Point(e.X + 25, e.Y + 5)), true);
						}
					}
					else if(tvwContacts.SelectedNode.Text == ContactSourceType.CyreZo.ToString())
					{
						menuCommandDelete.Enabled	= false;
						menuCommandNew.Enabled		= true;
						popMenuContacts.TrackPopup(this.PointToScreen(new Point(e.X + 25, e.Y + 5)), true);
					}
				}
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, strFolderName);
			}
		}

		private void menuCommandNew_Click(object sender, EventArgs e)
		{
			dgExportContacts.CaptionText			= GUIContext.ActiveLang.getString(Common.ContactsList) + " -> " + GUIContext.ActiveLang.getString(Common.NewContact);
			NewContact();
		}

		/// <summary>
		/// Removes the selected contact from the collection by ContactID, calls UpdateContacts and
		/// removes the node. If the Tag is not a Contact, the cast throws and the exception is
		/// logged.
		/// </summary>
		private void menuCommandDelete_Click(object sender, EventArgs e)
		{
			Contact objContact						= null;
			try
			{
				if(tvwContacts.SelectedNode != null)
				{
					objContact						= (Contact)tvwContacts.SelectedNode.Tag;
					if(objContact != null)
					{
					
						GUIContext.DataHandler.ContactsHandler.CyreZoContacts.Remove(objContact.ContactID);
						GUIContext.DataHandler.UpdateContacts();
						tvwContacts.SelectedNode.Remove();
					
					}
				}
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, strFolderName);
			}
		}

		/// <summary>
		/// Entering the read-only Attribute column moves the current cell to the Value column of
		/// the next row. Example: a click on row 4, column 0 lands on row 5, column 1.
		/// </summary>
		private void dgExportContacts_CurrentCellChanged(object sender, EventArgs e)
		{
			if(dgExportContacts.CurrentCell.ColumnNumber ==0)
				dgExportContacts.CurrentCell = new DataGridCell(dgExportContacts.CurrentCell.RowNumber + 1 ,1);
		}

		private void FrmPhoneBook_Closed(object sender, EventArgs e)
		{
		}

		
		private void SuspendThread()
		{
			ThreadSuspend objThreadSuspendActive					= new ThreadSuspend(SuspendActiceStatus);
			IAsyncResult ias										= objThreadSuspendActive.BeginInvoke(null,null);
		}
		private void SuspendActiceStatus()
		{
		}
		private void EndProcess()
		{
			lblMessage.Visible										= false;
			imgButtonExport.Enabled									= true;
			imgButtonDone.Enabled									= true;
		
			if(FrmPhoneBook.Category == ContactSourceType.SIM && strSIMExportErrorString.ToString().Trim() != "")
			{
			}
		}
		private void ImplementSaveContactAsync()
		{
		}
		private void StartProcess()
		{
		}
	
		private bool InititizeModemParameters()
		{

			try
			{
			}
			catch(Exception)
			{
				return false;
			}
			return true;
		}
		private void StartThread()
		{
		}
		/// <summary>
		/// Application.DoEvents processes pending messages, such as painting the loading label,
		/// before the blocking LoadContactsTree call. The tree is shown only once it is filled.
		/// </summary>
		private void LoadingContacts()
		{
			lblTreeLoading.Visible					= true;
			Application.DoEvents();
			GUIFuncLib.LoadContactsTree(tvwContacts);
			lblTreeLoading.Visible					= false;
			tvwContacts.Visible						= true;
		}
		private bool ExportContactstoSIM(ContactSourceType objContactType,uint uintSIMContactMaxNumber)
		{
			return true;
		}
		/// <summary>
		/// Builds one error line of the form "name[phone] -&gt; ". An "already exists" prefix is
		/// added when CompareSIMContact matches, and a comma-separated note is added for each
		/// overflow.
		/// </summary>
		private bool MakeContactError(Contact objContactSel, uint uintMaxContactsSupported)
		{
			int iExportSupportError					= 0;
			string strErrorString					= "";
			if(CompareSIMContact(objContactSel) )	
				strErrorString						+= GUIContext.ActiveLang.getString(Common.ExportContacts_AlreadyExists); 

			strErrorString							= strErrorString + objContactSel.ContactName  + "[" + objContactSel.PhoneNumber + "]" + " -> ";
			// Names and numbers longer than 40 characters after trimming count as overflows.
			if(objContactSel.ContactName.ToString().Trim().Length > 40)
			{
				strErrorString						= strErrorString + "," + GUIContext.ActiveLang.getString(Common.ExportContacts_CN_Overflow);
				iExportSupportError					= 1;
			}
			if(objContactSel.PhoneNumber.ToString().Trim().Length > 40)
			{
				strErrorString						= strErrorString + "," + GUIContext.ActiveLang.getString(Common.ExportContacts_CP_Overflow);
				iExportSupportError					= 1;
			}
			// A supported maximum above 255 is also an overflow.
			if(uintMaxContactsSupported > 255)
			{
				strErrorString						= strErrorString + "," + GUIContext.ActiveLang.getString(Common.ExportContacts_SIM_Overflow); ;
				iExportSupportError					= 1;
			}
			// The "already exists" prefix alone does not fail the contact; only an overflow sets
			// iExportSupportError. Example: a 45-character name with a 10-digit phone and a limit
			// of 200 adds one overflow note, appends the line with CR LF to
			// strSIMExportErrorString and returns false.
			if(strErrorString.Trim() != "" && iExportSupportError == 1)
			{
				strErrorString						= strErrorString + Convert.ToChar(13) + Convert.ToChar(10);
				strSIMExportErrorString				+= strErrorString;
				return false;
			}

			return true;
		}
		/// <summary>
		/// True when the collection has a contact with this name and one with this phone. The two
		/// checks run separately, so they need not be the same contact. Exceptions are logged and
		/// give false.
		/// </summary>
		private bool CompareSIMContact(Contact  objContact)
		{
			bool bExists								= false;
			try
			{
				Contacts objContacts					= GUIContext.DataHandler.ContactsHandler.CyreZoContacts;
				bExists									= objContacts.ContainsAttribute("ContactName", objContact.ContactName) && objContacts.ContainsAttribute("PhoneNumber", objContact.PhoneNumber);
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, strFolderName);
			}
			return bExists;
		}

		private void FrmPhoneBook_Load(object sender, System.EventArgs e)
		{
		}
	}

}
