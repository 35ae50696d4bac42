/*
 * Dialog that lets the user pick a profile for one of three locations (home, office, roaming) and
 * records the choice. On load, the profiles manager is asked for each location's profiles with
 * STR_SEP as separator, and the results become popup menu commands. A location button is enabled
 * only when its menu got at least one command. Clicking a location button opens its menu at the
 * mouse, and choosing a command writes the last-bearer, last-profile and last-location keys, sets
 * that location's default profile, saves the GUI data file and closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using Crownwood.DotNetMagic.Menus;
using Crownwood.DotNetMagic.Common;


	namespace CyreZo
	{
		public class FrmAskLoc : RoundForm 
		{
			/// <summary>
			/// Separator for the fields inside one profile entry and for the slot tag put in front
			/// of an entry in each command's Description; menuCommandProf_Click splits on the same
			/// value, so both sides must agree.
			/// </summary>
			private const string STR_SEP = "~~";

			private ZMLabel lblCaption;
			private ImgButton imgButtonOffice;
			private ImgButton imgButtonHome;
			private ImgButton imgButtonRoaming;
			private System.ComponentModel.Container components = null;
			private Crownwood.DotNetMagic.Menus.PopupMenu popmnuHome;
			private Crownwood.DotNetMagic.Menus.PopupMenu popmnuOffice;
			private Crownwood.DotNetMagic.Menus.PopupMenu popmnuRoaming;
			private ImgButton imgButtonCancel;

			public FrmAskLoc()
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				// These localized texts replace the captions written by InitializeComponent, so
				// they must come after that call.
				this.Text = GUIContext.ActiveLang.getString(Common.Location_Profiles);
				GUIFuncLib.initDialogImages(this, true);
				this.lblCaption.Font = GUIContext.ActiveSkin.FONTS_DATA;
				this.lblCaption.Text = GUIContext.ActiveLang.getString(Common.SelectLocation);

				GUIFuncLib.initImgButton28(this.imgButtonCancel);
				GUIFuncLib.initImgButton28(this.imgButtonHome);
				GUIFuncLib.initImgButton28(this.imgButtonOffice);
				GUIFuncLib.initImgButton28(this.imgButtonRoaming);

                // The leading ampersand makes the first letter of each localized caption the
                // button's keyboard mnemonic.
                this.imgButtonCancel.Caption = "&" + GUIContext.ActiveLang.getString(Common.Cancel);
                this.imgButtonHome.Caption = "&" + GUIContext.ActiveLang.getString(Common.Home);
                this.imgButtonOffice.Caption = "&" + GUIContext.ActiveLang.getString(Common.Office);
                this.imgButtonRoaming.Caption = "&" + GUIContext.ActiveLang.getString(Common.Roaming);

				// The menus are created here, before Load fires, because FrmAskLoc_Load fills them
				// and menuCommandProf_Click compares each command's Tag against these same
				// instances.
				this.popmnuHome = new PopupMenu();
				this.popmnuOffice = new PopupMenu();
				this.popmnuRoaming = new PopupMenu();
			}

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if( components != null )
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
                this.lblCaption = new ZMLabel();
                this.imgButtonOffice = new ImgButton();
                this.imgButtonHome = new ImgButton();
                this.imgButtonRoaming = new ImgButton();
                this.imgButtonCancel = new ImgButton();
                this.SuspendLayout();
                // 
                // lblCaption
                // 
                this.lblCaption.Location = new System.Drawing.Point(16, 40);
                this.lblCaption.Name = "lblCaption";
                this.lblCaption.Size = new System.Drawing.Size(360, 48);
                this.lblCaption.TabIndex = 4;
                // 
                // imgButtonOffice
                // 
                this.imgButtonOffice.AutoSize = false;
                this.imgButtonOffice.Caption = "&Office";
                this.imgButtonOffice.CaptionAtBottom = false;
                this.imgButtonOffice.ImageOff = null;
                this.imgButtonOffice.ImageOn = null;
                this.imgButtonOffice.Location = new System.Drawing.Point(16, 96);
                this.imgButtonOffice.Name = "imgButtonOffice";
                this.imgButtonOffice.ShowFocusRect = false;
                this.imgButtonOffice.Size = new System.Drawing.Size(80, 24);
                this.imgButtonOffice.TabIndex = 5;
                this.imgButtonOffice.Click += new System.EventHandler(this.imgButtonOffice_Click);
                // 
                // imgButtonHome
                // 
                this.imgButtonHome.AutoSize = false;
                this.imgButtonHome.Caption = "&Home";
                this.imgButtonHome.CaptionAtBottom = false;
                this.imgButtonHome.ImageOff = null;
                this.imgButtonHome.ImageOn = null;
                this.imgButtonHome.Location = new System.Drawing.Point(112, 96);
                this.imgButtonHome.Name = "imgButtonHome";
                this.imgButtonHome.ShowFocusRect = false;
                this.imgButtonHome.Size = new System.Drawing.Size(80, 24);
                this.imgButtonHome.TabIndex = 6;
                this.imgButtonHome.Click += new System.EventHandler(this.imgButtonHome_Click);
                // 
                // imgButtonRoaming
                // 
                this.imgButtonRoaming.AutoSize = false;
                this.imgButtonRoaming.Caption = "&Roaming";
                this.imgButtonRoaming.CaptionAtBottom = false;
                this.imgButtonRoaming.ImageOff = null;
                this.imgButtonRoaming.ImageOn = null;
                this.imgButtonRoaming.Location = new System.Drawing.Point(200, 96);
                this.imgButtonRoaming.Name = "imgButtonRoaming";
                this.imgButtonRoaming.ShowFocusRect = false;
                this.imgButtonRoaming.Size = new System.Drawing.Size(80, 24);
                this.imgButtonRoaming.TabIndex = 7;
                this.imgButtonRoaming.Click += new System.EventHandler(this.imgButtonRoaming_Click);
                // 
                // imgButtonCancel
                // 
                this.imgButtonCancel.AutoSize = false;
                this.imgButtonCancel.Caption = "&Cancel";
                this.imgButtonCancel.CaptionAtBottom = false;
                this.imgButtonCancel.ImageOff = null;
                this.imgButtonCancel.ImageOn = null;
                this.imgButtonCancel.Location = new System.Drawing.Point(296, 96);
                this.imgButtonCancel.Name = "imgButtonCancel";
                this.imgButtonCancel.ShowFocusRect = false;
                this.imgButtonCancel.Size = new System.Drawing.Size(80, 24);
                this.imgButtonCancel.TabIndex = 8;
                this.imgButtonCancel.Click += new System.EventHandler(this.imgButtonCancel_Click);
                // 
                // FrmAskLoc
                // 
                this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
                this.ClientSize = new System.Drawing.Size(392, 200);
                this.Controls.Add(this.imgButtonCancel);
                this.Controls.Add(this.imgButtonRoaming);
                this.Controls.Add(this.imgButtonHome);
                this.Controls.Add(this.imgButtonOffice);
                this.Controls.Add(this.lblCaption);
                this.DockPadding.Top = 22;
                this.Location = new System.Drawing.Point(0, 0);
                this.Name = "FrmAskLoc";
                this.Text = "FrmAskLoc";
                this.Controls.SetChildIndex(this.lblCaption, 0);
                this.Controls.SetChildIndex(this.imgButtonOffice, 0);
                this.Controls.SetChildIndex(this.imgButtonHome, 0);
                this.Controls.SetChildIndex(this.imgButtonRoaming, 0);
                this.Controls.SetChildIndex(this.imgButtonCancel, 0);
                this.ResumeLayout(false);
                this.Load += new System.EventHandler(this.FrmAskLoc_Load);
			}
			#endregion


			/// <summary>
			/// Fills the three location menus in turn through addProfMenus and disables a
			/// location's button when its menu stayed empty, so the user cannot open an empty menu.
			/// </summary>
			private void loadLocProfiles() 
			{
				ProfilesManager objProfMgr; 
				string[] strProfs;


				objProfMgr = GUIContext.DataHandler.ProfilesMgr;

				strProfs = objProfMgr.getLocationProfiles(Locations.HOME, true, STR_SEP);
				addProfMenus(strProfs, Locations.HOME, this.popmnuHome, "H");
				this.imgButtonHome.Enabled = this.popmnuHome.MenuCommands.Count > 0;

				strProfs = objProfMgr.getLocationProfiles(Locations.OFFICE, true, STR_SEP);
				addProfMenus(strProfs, Locations.OFFICE, this.popmnuOffice, "O");
				this.imgButtonOffice.Enabled = this.popmnuOffice.MenuCommands.Count > 0;

				strProfs = objProfMgr.getLocationProfiles(Locations.ROAMING, true, STR_SEP);
				addProfMenus(strProfs, Locations.ROAMING, this.popmnuRoaming, "R");
				this.imgButtonRoaming.Enabled = this.popmnuRoaming.MenuCommands.Count > 0;

			}

			/// <summary>
			/// Turns up to three profile entries into commands on popmnuDest. Each entry holds at
			/// least two fields joined by STR_SEP. The caption is the first field plus the file
			/// name without extension of the second, and the Description is strLocPrefix, the slot
			/// number, STR_SEP and the whole entry. For example, prefix "O" and entry "A~~B.x" give
			/// caption "A - B" and Description "O1~~A~~B.x". Tag holds popmnuDest so the click
			/// handler can tell which location the command belongs to.
			/// </summary>
			private void addProfMenus(string[] strarrProfs, Locations enLocation, PopupMenu popmnuDest, string strLocPrefix) 
			{
				MenuCommand objMnuCmd;
				string strProfsList;

				strProfsList = string.Join(STR_SEP, strarrProfs);
				// An entry that is only the separator marks an empty slot. Slot 2 is read only
				// when slot 1 is filled, and slot 3 only when slot 2 is filled, so the first empty
				// slot ends the list.
				if(strarrProfs[0].Trim() != STR_SEP) 
				{
					if(Regex.Matches(strProfsList, Regex.Split(STR_SEP + strarrProfs[0], STR_SEP)[0].ToString()).Count > 1) 
					{
						objMnuCmd = new MenuCommand(Regex.Split(strarrProfs[0], STR_SEP)[0].ToString() + 
													" - " + 
													Path.GetFileNameWithoutExtension(Regex.Split(strarrProfs[0], STR_SEP)[1].ToString()));
						objMnuCmd.Tag = popmnuDest;
						objMnuCmd.Description = strLocPrefix + "1" + STR_SEP + strarrProfs[0];
						objMnuCmd.Click += new System.EventHandler(menuCommandProf_Click);
						popmnuDest.MenuCommands.Add(objMnuCmd);
					}
					if(strarrProfs[1].Trim() != STR_SEP) 
					{
						if(Regex.Matches(strProfsList, Regex.Split(STR_SEP + strarrProfs[1], STR_SEP)[0].ToString()).Count > 1) 
						{
							objMnuCmd = new MenuCommand(Regex.Split(strarrProfs[1], STR_SEP)[0].ToString() + 
														" - " + 
														Path.GetFileNameWithoutExtension(Regex.Split(strarrProfs[1], STR_SEP)[1].ToString()));
							objMnuCmd.Tag = popmnuDest;
							objMnuCmd.Description = strLocPrefix + "2" + STR_SEP + strarrProfs[1];
							objMnuCmd.Click += new System.EventHandler(menuCommandProf_Click);
							popmnuDest.MenuCommands.Add(objMnuCmd);
						}

						// Unlike the first two slots, the third escapes its first field before
						// matching and needs only one occurrence that follows the separator.
						if(strarrProfs[2].Trim() != STR_SEP && Regex.Matches(strProfsList, STR_SEP + Regex.Escape(Regex.Split(strarrProfs[2], STR_SEP)[0])).Count > 0) 
						{
							objMnuCmd = new MenuCommand(Regex.Split(strarrProfs[2], STR_SEP)[0].ToString() + 
														" - " + 
														Path.GetFileNameWithoutExtension(Regex.Split(strarrProfs[2], STR_SEP)[1].ToString()));
							objMnuCmd.Tag = popmnuDest;
							objMnuCmd.Description = strLocPrefix + "3" + STR_SEP + strarrProfs[2];
							objMnuCmd.Click += new System.EventHandler(menuCommandProf_Click);
							popmnuDest.MenuCommands.Add(objMnuCmd);

						}

					}

				}

			}

			/// <summary>
			/// Handles a chosen profile command. Splitting its Description on STR_SEP gives the
			/// slot tag, the first field and the second field. With Description "O1~~A~~B.x", the
			/// bearer key gets "A", the profile key gets "B.x", and "O1" becomes the office default
			/// profile.
			/// </summary>
			private void menuCommandProf_Click(object sender, System.EventArgs e) 
			{
				ProfilesManager objProfMgr;
				string[] arrCurrLocProfs;


				arrCurrLocProfs = Regex.Split(((MenuCommand)sender).Description.ToString(), FrmAskLoc.STR_SEP);

				objProfMgr = GUIContext.DataHandler.ProfilesMgr;

				// These two keys are written before the location branch, so they are set even if
				// Tag matches none of the three menus.
				GUIContext.DataHandler.WriteKey("KeyLastBearer", arrCurrLocProfs[1].ToString());
				GUIContext.DataHandler.WriteKey("KeyLastProfile", arrCurrLocProfs[2].ToString());

				// Tag holds the menu the command was added to, so a reference comparison tells
				// which location was picked.
				if((PopupMenu)((MenuCommand)sender).Tag == this.popmnuHome) 
				{
					objProfMgr.setDefaultLocationProfile(Locations.HOME, arrCurrLocProfs[0]);
					GUIContext.DataHandler.WriteKey("KeyLastLocation", Locations.HOME.ToString());
				}
				else if((PopupMenu)((MenuCommand)sender).Tag == this.popmnuOffice) 
				{
					objProfMgr.setDefaultLocationProfile(Locations.OFFICE, arrCurrLocProfs[0]);
					GUIContext.DataHandler.WriteKey("KeyLastLocation", Locations.OFFICE.ToString());
				}
				else if((PopupMenu)((MenuCommand)sender).Tag == this.popmnuRoaming) 
				{
					objProfMgr.setDefaultLocationProfile(Locations.ROAMING, arrCurrLocProfs[0]);
					GUIContext.DataHandler.WriteKey("KeyLastLocation", Locations.ROAMING.ToString());
				}

				// Persists the keys written above before the dialog closes.
				GUIContext.DataHandler.UpdateGUIDataFile();

				this.Close();
			}

			/// <summary>
			/// The menus are filled here, after the constructor has created them empty.
			/// </summary>
			private void FrmAskLoc_Load(object sender, System.EventArgs e) 
			{
				this.loadLocProfiles();
			}


			/// <summary>
			/// With no commands this closes the dialog instead, though loadLocProfiles already
			/// disables the button in that case; the home and roaming handlers follow the same
			/// pattern.
			/// </summary>
			private void imgButtonOffice_Click(object sender, System.EventArgs e) 
			{
				if(this.popmnuOffice.MenuCommands.Count > 0) 
				{
					this.popmnuOffice.TrackPopup(Control.MousePosition);
				} 
				else 
				{
					this.Close();
				}
			}

			private void imgButtonHome_Click(object sender, System.EventArgs e) 
			{
				if(this.popmnuHome.MenuCommands.Count > 0) 
				{
					this.popmnuHome.TrackPopup(Control.MousePosition);
				} 
				else 
				{
					this.Close();
				}
			}

			private void imgButtonRoaming_Click(object sender, System.EventArgs e) 
			{
				if(this.popmnuRoaming.MenuCommands.Count > 0) 
				{
					this.popmnuRoaming.TrackPopup(Control.MousePosition);
				} 
				else 
				{
					this.Close();
				}
			}

			/// <summary>
			/// Closes without writing any key or changing a default profile.
			/// </summary>
			private void imgButtonCancel_Click(object sender, System.EventArgs e) 
			{
				this.Close();
			}

		}
	}
