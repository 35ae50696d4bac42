/*
 * Manages network connection profiles stored as XML files. A tree lists Pre-Defined and
 * User-Defined folders, one bearer node per network subfolder and one leaf per file, and a grid
 * beside it shows each data network's default profile. After the first activation a one-shot timer
 * fills the grid and the tree. Each node's Tag carries a ProfileData for a bearer (folder and
 * profile type) or a SpecProfileData for a leaf (file path, view-only flag). Menu and button
 * handlers set m_tnodeLast and call new, edit, view, delete or set-default, which open a
 * type-specific dialog and then save, notify the main form and refresh. initState clears the
 * per-action state afterwards and reloads the defaults grid.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace CyreZo
{
	public class FrmProfiles : MDIClientForm
	{
		private ZMTreeView tvwProfiles;
		private CustomDataGrid dgProfile;
		/// <summary>
		/// Property table whose Level, DataType and Value columns are read by the cell formatter,
		/// key filter and combo handlers; initState and initTreeView detach its ColumnChanging
		/// validator and set it back to null.
		/// </summary>
		private System.Data.DataTable m_dtSource;
		/// <summary>
		/// Profile instance that is being created, edited or viewed. The save methods cast it to
		/// Profile, and initState clears it.
		/// </summary>
		private object m_objProfile;
		/// <summary>
		/// Root folder of the profile store; addProfileNodes looks for its PreDefined and
		/// UserDefined subfolders.
		/// </summary>
		private string m_strProfilesPath;
		private FlexPanel flexPanelLeft;
		private FlexPanel flexPanelRight;
		private ImgButton imgButtonOK;

		/// <summary>
		/// Node the next action applies to: a bearer node for New, a profile leaf for Edit, View,
		/// Delete and Set Default. Selection, the context menu, double-click and the buttons set it
		/// before calling an action.
		/// </summary>
		private System.Windows.Forms.TreeNode m_tnodeLast;

		private ImgButton imgButtonNew;
		private ZMContextMenu ctMenuProfile;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.MenuItem menuItemEdit;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.MenuItem menuItemSetDefault;
		private ZMLabel lblStdProf;
		private ImgButton imgButtonDelete;
		private System.Windows.Forms.Label lblProfileManager;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Variables to hold the selected details like Node and Type of Profile Object.
		/// </summary>
		private System.Windows.Forms.TreeNode m_tnodeSave;
		/// <summary>
		/// Type used to pick the dialog form; set alongside m_tnodeSave, which is the bearer node
		/// whose ProfileData folder the save methods write into.
		/// </summary>
		private System.Type m_typProfile;

		/// <summary>
		/// Set after any profile file is deleted, so Closing rebuilds the main form's
		/// location-profile menus once instead of after every delete.
		/// </summary>
		private bool m_blnDeleted;
		private System.Windows.Forms.DataGridTableStyle dgstyleProfiles;
		/// <summary>
		/// Makes the first Activated event the only one that starts the loading timer; Load resets
		/// it to false.
		/// </summary>
		private bool m_blnActivated;
		/// <summary>
		/// Set to true at the end of a successful save. The OK handler clears it before calling
		/// saveProfile and reads it afterwards to decide whether to leave the form.
		/// </summary>
		private bool m_blnSaved;
		/// <summary>
		/// Running maximum of WLAN ProfileOrderNo values. A new WLAN profile gets the maximum plus
		/// one; for example, existing orders 1, 2 and 4 give the new profile 5.
		/// </summary>
		private int m_intMaxOrderNo;
		private MelsatiaPrefs zafariprefs;
		/// <summary>
		/// One-shot 500 ms timer that defers the grid and tree loading until the form has been
		/// activated and drawn.
		/// </summary>
		private System.Windows.Forms.Timer tmrGetDetails;
		/// <summary>
		/// Static slot shared by every instance through OldProfile. When it is non-null after an
		/// edit dialog returns OK, editProfile saves it as a second profile and then clears it;
		/// while it is set, initState keeps m_tnodeSave and m_tnodeLast.
		/// </summary>
		private static object objOldProfile;
		
		public static object OldProfile{
			get{return objOldProfile;} 
			set{objOldProfile = value;}
		}
		

		public FrmProfiles()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Captured once here; saveProfile reads ProfilesRootPath again when it checks for
			// duplicate files.
			m_strProfilesPath = GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath;

			m_blnDeleted = false;
			m_intMaxOrderNo = 0;


			this.Text = GUIContext.ActiveLang.getString(Common.Profile_Manager);
			dgProfile.CaptionText= GUIContext.ActiveLang.getString(Common.Bearer);

			dgProfile.BackColor = System.Drawing.Color.White;
			dgProfile.Font = GUIContext.ActiveSkin.FONTS_DATA;

			//Set Context Menu strings
			menuItemDelete.Text = GUIContext.ActiveLang.getString(Common.Remove);
			menuItemEdit.Text = GUIContext.ActiveLang.getString(Common.Properties);
			menuItemNew.Text = GUIContext.ActiveLang.getString(Common.Add);
			menuItemView.Text = GUIContext.ActiveLang.getString(Common.View);
			menuItemSetDefault.Text = GUIContext.ActiveLang.getString(Common.SetAsDefault);

			// Starter edition also skips every default-profile lookup and bolding elsewhere in
			// this form.
			if(GUIContext.MelsatiaEdition==ZMEdition.STARTER)
				menuItemSetDefault.Visible = false;;

			// Chained assignment gives the tree and the grid the same skin data font.
			tvwProfiles.Font = dgProfile.Font = GUIContext.ActiveSkin.FONTS_DATA;

			flexPanelLeft.BorderColor	= GUIContext.ActiveSkin.COLORS_BORDER_CONTROL;
			flexPanelRight.BorderColor	= GUIContext.ActiveSkin.COLORS_BORDER_CONTROL;

			imgButtonOK.Caption = GUIContext.ActiveLang.getString(Common.Profile_Close);
			// The leading ampersand makes the first letter of the localized caption an access key.
			imgButtonNew.Caption = "&" + GUIContext.ActiveLang.getString(Common.Add);
			imgButtonDelete.Caption = "&" + GUIContext.ActiveLang.getString(Common.Remove);

			GUIFuncLib.initImgButton28(imgButtonOK);
			GUIFuncLib.initImgButton28(imgButtonNew);
			GUIFuncLib.initImgButton28(imgButtonDelete);

			lblStdProf.Font = GUIContext.ActiveSkin.FONTS_DATA;
			// These four editions show the standard selection hint; every other edition shows the
			// professional one.
			if(GUIContext.MelsatiaEdition==ZMEdition.STANDARD || GUIContext.MelsatiaEdition== ZMEdition.OEM || GUIContext.MelsatiaEdition== ZMEdition.PROFESSIONAL || GUIContext.MelsatiaEdition== ZMEdition.VERSION6)
				lblStdProf.Text = GUIContext.ActiveLang.getString(Common.StandardProfSel);
			else
				lblStdProf.Text = GUIContext.ActiveLang.getString(Common.ProfessionalProfSel);

			lblProfileManager.Font = GUIFuncLib.ActiveSkin.FONTS_CAPTION_BOLD;

			dgProfile.CaptionFont = GUIFuncLib.ActiveSkin.FONTS_HEADER_BOLD;

			// Custom-shaped MDI child with an image-and-text caption, coloured from the active
			// skin.
			this.MdiClientFormShape = MDIClientFormShape.CUSTOM_FORM;
			this.MdiCaptionProperty = MDIClientCaptionProperty.ImageText;

			this.BackColor = GUIFuncLib.ActiveSkin.COLORS_FILL_NEW_PANEL_BACKGROUND;
			this.ClientRegionColor = Color.White;
			this.CaptionBackgroundColor = GUIFuncLib.ActiveSkin.COLORS_FILL_PANEL_HEADER_BACKGROUND;
			this.CaptionImage = GUIFuncLib.ActiveSkin.IMAGES_PROFILES_MANAGER;

			this.flexPanelLeft.BackColor = this.flexPanelRight.BackColor = Color.White;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases the designer container (the timer is in it) only on explicit disposal, not
			// from the finalizer path.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}



		/// <summary>
		/// Runs once from the timer tick. The root and the two group nodes carry the string "0" as
		/// Tag; showContextMenu parses it, and because 0 is not above 0 these grouping nodes with
		/// children never get a menu.
		/// </summary>
		private void addProfileNodes()
		{
			System.Windows.Forms.TreeNode tNode = tvwProfiles.Nodes.Add("Profiles");
			tNode.Tag = "0";
			System.Windows.Forms.TreeNode tnodePredefined = tNode.Nodes.Add("Pre-Defined");
			tnodePredefined.Tag = "0";
			System.Windows.Forms.TreeNode tnodeUserDefined = tNode.Nodes.Add("User-Defined");
			tnodeUserDefined.Tag = "0";
			addBearerNodes(System.IO.Path.Combine(m_strProfilesPath,"PreDefined"),tnodePredefined);
			// Lets the UI repaint between loading the pre-defined and the user-defined folders.
			System.Windows.Forms.Application.DoEvents();
			addBearerNodes(System.IO.Path.Combine(m_strProfilesPath,"UserDefined"),tnodeUserDefined);
			// Only the root and the User-Defined branch are expanded; Pre-Defined starts
			// collapsed.
			tNode.Expand();
			tnodeUserDefined.Expand();
		}

		/// <summary>
		/// Works in two passes. The first pass makes sure every known data network has an
		/// upper-case subfolder under strPath, creating any that are missing. The second pass lists
		/// the subfolders actually on disk, so extra folders appear as well, and adds a bearer node
		/// per folder with one leaf per XML file.
		/// </summary>
		private void addBearerNodes(string strPath,System.Windows.Forms.TreeNode tnodeParent)
		{
			tvwProfiles.BeginUpdate();
			string[] files, folders;
			System.Type typeProfile;
			string strFileName;
			int i,j;
			System.Windows.Forms.TreeNode Bearer;
			System.Windows.Forms.TreeNode Profile;
			ProfileData objProfData;
			string strPred;

			string strProf;
			if(System.IO.Directory.Exists(strPath))
			{
				// The Professional edition with the NETSURFER_V1 card lists CDMA as its only
				// network.
				if(GUIContext.MelsatiaEdition == ZMEdition.PROFESSIONAL && GUIContext.MelsatiaOEMCard == OEMCard.NETSURFER_V1)
				{
					folders = GUIFuncLib.GetDataNetworks(NetworkType.CDMA, NetworkType.None);
				}
				else
				{
					folders = GUIFuncLib.GetDataNetworks(NetworkType.DATA_NETWORK, NetworkType.None);
				}

				for(i=0; i<folders.Length; i++)
				{
					// For these two OEM configurations LAN, DIALUP and UMTS are blanked out; the
					// empty-string test below then skips them.
					if(GUIContext.MelsatiaEdition == ZMEdition.PROFESSIONAL && GUIContext.MelsatiaOEMCard == OEMCard.NETSURFER_V1)
						if(folders[i].ToUpper()=="LAN" ||folders[i].ToUpper()=="DIALUP" || folders[i].ToUpper()=="UMTS")
							folders[i]="";

					if(GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.PROFESSIONAL 
						&& GUIContext.DataHandler.CriticalDetails.OEMFlag == CyreZo.OEMCard.SURFMOBILE)
						if(folders[i].ToUpper()=="LAN" ||folders[i].ToUpper()=="DIALUP" || folders[i].ToUpper()=="UMTS")
							folders[i]="";

					if(folders[i]!=string.Empty && !System.IO.Directory.Exists(System.IO.Path.Combine(strPath, folders[i].ToUpper())))
						System.IO.Directory.CreateDirectory(System.IO.Path.Combine(strPath, folders[i].ToUpper()));
				}
				// From here the names come from the file system as full paths, so the exclusions
				// below compare only the text after the last backslash.
				folders = System.IO.Directory.GetDirectories(strPath);
				for(i=0; i<folders.Length; i++)
				{
					if(GUIContext.MelsatiaEdition == ZMEdition.PROFESSIONAL && GUIContext.MelsatiaOEMCard == OEMCard.NETSURFER_V1)
						if(folders[i].Substring(folders[i].LastIndexOf("\\")+1).ToUpper()=="LAN" ||folders[i].Substring(folders[i].LastIndexOf("\\")+1).ToUpper()=="DIALUP" || folders[i].Substring(folders[i].LastIndexOf("\\")+1).ToUpper()=="UMTS")
							folders[i]="";

					if(GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.PROFESSIONAL 
						&& GUIContext.DataHandler.CriticalDetails.OEMFlag == CyreZo.OEMCard.SURFMOBILE)
						if(folders[i].Substring(folders[i].LastIndexOf("\\")+1).ToUpper()=="LAN" ||folders[i].Substring(folders[i].LastIndexOf("\\")+1).ToUpper()=="DIALUP" || folders[i].Substring(folders[i].LastIndexOf("\\")+1).ToUpper()=="UMTS")
							folders[i]="";

					if(folders[i]!=string.Empty && (System.IO.File.GetAttributes(folders[i]) & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory)
					{
						strFileName = "";
						strFileName = System.IO.Path.GetFileName(folders[i]).ToUpper();
						// The node text is the upper-case folder name, which GetNetworkProfileType
						// maps to a profile class; the type is null when none matches.
						Bearer = tnodeParent.Nodes.Add(strFileName);
						typeProfile = GUIFuncLib.GetNetworkProfileType(Bearer.Text);
						strFileName = "";
						if(typeProfile!=null)
							objProfData = new ProfileData(folders[i],typeProfile);
						else
							objProfData = new ProfileData(folders[i],null);

						if(tnodeParent.Text=="Pre-Defined")
						{
							Bearer.Tag = objProfData;
						}
						else
						{
							Bearer.Tag = objProfData;
						}


						strPred = "";
						// strPred is the full path of this bearer's default profile file, compared
						// with each file path to decide which leaf is bold; it stays empty for
						// Starter.
						if(GUIContext.MelsatiaEdition!=ZMEdition.STARTER)
							strPred = GUIContext.DataHandler.ProfilesMgr.getStdProfile(Bearer.Text.ToUpper());
						files = System.IO.Directory.GetFiles(folders[i],"*.xml");
						for(j=0; j<files.Length; j++)
						{
							try
							{
								// Display name with ".xml" removed, padded with five spaces; for
								// example "Office.xml" becomes "Office     ". Other code trims
								// node text before comparing it.
								strProf = System.IO.Path.GetFileName(files[j]).Replace(".xml","");

								strFileName = strProf + "     ";
								Profile = Bearer.Nodes.Add(strFileName);
								if(GUIContext.MelsatiaEdition!=ZMEdition.STARTER && strPred==files[j])
									Profile.NodeFont = new Font(tvwProfiles.Font.Name,tvwProfiles.Font.Size,FontStyle.Bold);

								// Leaves under Pre-Defined are marked view-only, which limits
								// their context menu to View and Set as Default.
								if(tnodeParent.Text=="Pre-Defined")
									Profile.Tag = new SpecProfileData(files[j],Bearer.Index, true);
								else
									Profile.Tag = new SpecProfileData(files[j],Bearer.Index, false);

							}
							catch(Exception e)
							{
								// A file that fails is logged and skipped; the remaining files in
								// the folder are still added.
								GUIContext.AppBugsHandler.Log(e, "CyreZo" );
							}
						}
					}
				}
			}
			tvwProfiles.EndUpdate();
		}

		/// <summary>
		/// Hit-tests the right-click position, selects that node (which runs AfterSelect and
		/// initState) and then sets m_tnodeLast, so the menu acts on the clicked node and not on
		/// the previous one.
		/// </summary>
		private void showContextMenu(System.Windows.Forms.MouseEventArgs e)
		{
			System.Windows.Forms.TreeNode tnode = tvwProfiles.GetNodeAt(e.X, e.Y);
			if(tnode!=null)
			{
				// The PHS bearer never gets a context menu.
				if(tnode.Text.Trim()=="PHS")
					return;

				tvwProfiles.SelectedNode = tnode;
				if(tnode.Tag!=null)
				{
					if(tnode.Tag is ProfileData)
					{
						// Bearer branch: only user-defined bearers offer a menu, with New as its
						// single enabled item.
						if(tnode.Parent.Text!="Pre-Defined")
						{
							m_tnodeLast = tnode;
							menuItemNew.Enabled = true;
							menuItemEdit.Enabled = menuItemDelete.Enabled = menuItemView.Enabled = false;
							menuItemSetDefault.Enabled = false;

							// WLAN, LAN and DIALUP bearers and their leaves hide Set as Default.
							// The parent test covers leaves and the node test covers bearers.
							if(tnode.Text=="WLAN"||tnode.Text.ToUpper()=="LAN" ||tnode.Parent.Text.ToUpper()=="LAN"||tnode.Text.ToUpper()=="DIALUP" || tnode.Parent.Text.ToUpper()=="DIALUP")
								menuItemSetDefault.Visible = false;
							else
								menuItemSetDefault.Visible = true;

							ctMenuProfile.Show(this.tvwProfiles, new Point(e.X, e.Y));
						}
					}
					else
						if(tnode.GetNodeCount(true)==0 || int.Parse(tnode.Tag.ToString())>0)
						{
							m_tnodeLast = tnode;
							if(!((SpecProfileData)tnode.Tag).OnlyView)
							{
							menuItemNew.Enabled = false;
							menuItemEdit.Enabled = menuItemDelete.Enabled = menuItemView.Enabled = true;
							menuItemSetDefault.Enabled = true;
							}
							else
							{
								menuItemView.Enabled = true;
								menuItemEdit.Enabled = menuItemDelete.Enabled = menuItemNew.Enabled = false;
								menuItemSetDefault.Enabled = true;
							}

							if(tnode.Text=="WLAN"||tnode.Text.ToUpper()=="LAN" ||tnode.Parent.Text.ToUpper()=="LAN"||tnode.Text.ToUpper()=="DIALUP" || tnode.Parent.Text.ToUpper()=="DIALUP")
								menuItemSetDefault.Visible = false;
							else
								menuItemSetDefault.Visible = true;

							ctMenuProfile.Show(this.tvwProfiles, new Point(e.X, e.Y));
						}
				}
			}
		}

		/// <summary>
		/// Builds a two-column table with one row per data network, after the same OEM exclusions
		/// as the tree. Each row shows the name of the profile loaded from the network's default
		/// file, a fixed text when no default is set, or a localized message when loading fails.
		/// The table is then bound to the grid with the standard style.
		/// </summary>
		private void getStdProfiles()
		{
			try
			{
				System.Data.DataTable dtStdProfiles = new System.Data.DataTable("StdProfiles");	
				dtStdProfiles.Columns.Add("Network"
					,System.Type.GetType("System.String"));	
				dtStdProfiles.Columns.Add("Profile"
					,System.Type.GetType("System.String"));

				System.Data.DataRow drow;

				string[] strNetworks = GUIFuncLib.GetDataNetworks(NetworkType.DATA_NETWORK, NetworkType.None);

				for(int i=0; i<strNetworks.Length; i++)
				{
					if(GUIContext.MelsatiaEdition ==  ZMEdition.PROFESSIONAL && GUIContext.MelsatiaOEMCard == OEMCard.NETSURFER_V1)
						if(strNetworks[i]=="LAN" ||strNetworks[i]=="DIALUP" || strNetworks[i]=="UMTS")
							strNetworks[i]="";

					if(GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.PROFESSIONAL 
						&& GUIContext.DataHandler.CriticalDetails.OEMFlag == CyreZo.OEMCard.SURFMOBILE)
						if(strNetworks[i]=="LAN" ||strNetworks[i]=="DIALUP" || strNetworks[i]=="UMTS")
							strNetworks[i]="";

					if(strNetworks[i]!=string.Empty)
					{
						drow = dtStdProfiles.NewRow();
						drow["Network"] = strNetworks[i];
						string strPrf = GUIContext.DataHandler.ProfilesMgr.getStdProfile(strNetworks[i]);
						if(strPrf==string.Empty)
							drow["Profile"] = "No profile selected";
						else
						{
							try
							{
								// The displayed value is the profile's Name property, not its file
								// name, so a renamed file still shows the name saved inside it.
								drow["Profile"]=GUIContext.DataHandler.ProfilesMgr.LoadProfile(strPrf, GUIFuncLib.GetNetworkProfileType(strNetworks[i])).Name;
							}
							catch(Exception e)
							{
								GUIContext.AppBugsHandler.Log(e, "CyreZo" );
								drow["Profile"] = GUIContext.ActiveLang.getString(Common.NoDefSelected);
							}
						}
						dtStdProfiles.Rows.Add(drow);
					}
				}
				if(dtStdProfiles!=null)
				{
					// Stops the grid from showing an empty append row under the networks.
					dtStdProfiles.DefaultView.AllowNew = false;
					dgProfile.SetDataBinding(dtStdProfiles,"");
					// Marks the grid mode. The OK handler only asks about saving when the mode is
					// New or Edit, so this mode closes without a prompt.
					dgProfile.Tag = "StdProfiles";
					setStdGridStyle();
				}
			}
			catch(Exception e)
			{
				GUIContext.AppBugsHandler.Log(e, "CyreZo" );
			}
		}


		/// <summary>
		/// Refuses when the main form's current profile has the same type as this bearer and the
		/// file is that bearer's default. Otherwise it removes the file from the location mappings,
		/// clears last-used keys that point at it, drops it as default, notifies the main form,
		/// deletes the file, removes the leaf and rebuilds the menus. The finally block runs
		/// initState even after a refusal.
		/// </summary>
		private void deleteProfile()
		{
			try
			{
				string strFileName, strCurrentSel;
				ProfileData me = (ProfileData)m_tnodeLast.Parent.Tag;
				// OldFileName holds the leaf's full file path; every path comparison below uses
				// it.
				strFileName = ((SpecProfileData)m_tnodeLast.Tag).OldFileName;
				Profile objProfCurrProfile = GUIContext.Instance.MainForm.CurrentProfile;
				if(objProfCurrProfile!=null)
					if(objProfCurrProfile.GetType()==me.TypeOfProfile)
					{
						strCurrentSel = GUIContext.DataHandler.ProfilesMgr.getStdProfile(m_tnodeLast.Parent.Text.ToUpper());
						if(strCurrentSel == strFileName)
						{
							DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.CantDeleteConProfile),this,MessageBoxButtons.OK, MessageBoxIcon.Information);
							return;
						}
					}

				
				
				// When the file is already gone nothing else changes except the reset in finally.
				if(System.IO.File.Exists(strFileName))
				{
					//Update Location-Profiles mapping file.
					GUIContext.DataHandler.ProfilesMgr.deleteFromLocationProfiles(strFileName);

					// Clears the stored last bearer, location and profile together, so the saved
					// last selection never refers to a deleted file.
					if(GUIContext.DataHandler.ReadKey("KeyLastProfile")==strFileName)
					{
						GUIContext.DataHandler.WriteKey("KeyLastBearer","");
						GUIContext.DataHandler.WriteKey("KeyLastLocation","");
						GUIContext.DataHandler.WriteKey("KeyLastProfile","");
						GUIContext.DataHandler.UpdateGUIDataFile();
					}

					// The default lookup uses the upper-case bearer name, and the removal passes
					// the node text as it stands.
					if(GUIContext.DataHandler.ProfilesMgr.getStdProfile(m_tnodeLast.Parent.Text.ToUpper())==strFileName)
						GUIContext.DataHandler.ProfilesMgr.deleteFromStdProfile(m_tnodeLast.Parent.Text);

					//Broadcast Profile Info updated event to connection manager
					GUIContext.Instance.MainForm.OnProfileInfoUpdated(UserAction.Delete, strFileName, strFileName,null);
					System.IO.File.Delete(strFileName);
					m_tnodeLast.Remove();
					updateLocProfileMenus(strFileName, "", ProfileAction.DELETE);
					m_blnDeleted = true;
				}
			}
			catch(Exception e)
			{
				GUIContext.AppBugsHandler.Log(e, "CyreZo" );
			}
			finally
			{
				initState();
			}
		}

		/// <summary>
		/// The main form's location-profile menus are rebuilt only when the profiles manager
		/// reports that its mapping changed.
		/// </summary>
		private void updateLocProfileMenus(string strOldPath, string strNewPath, ProfileAction enAction)
		{
			if(GUIContext.DataHandler.ProfilesMgr.updateLocProfiles(strOldPath, strNewPath, enAction))
				GUIContext.Instance.MainForm.setLocationProfileMenus();
		}

		/// <summary>
		/// Refuses whenever the main form's current profile has the same type as the bearer,
		/// whichever file it came from. Otherwise it bolds the chosen leaf, unbolds its siblings
		/// and stores the file as the bearer's default. saveProfile2 also calls this, so the
		/// refusal message can appear right after a save, and the grid is reloaded in every case.
		/// </summary>
		private void setDefaultStdProfile()
		{
			try
			{
				string strFileName;
				ProfileData me = (ProfileData)m_tnodeLast.Parent.Tag;
				strFileName = ((SpecProfileData)m_tnodeLast.Tag).OldFileName;

				Profile objProfCurrProfile = GUIContext.Instance.MainForm.CurrentProfile;
				if(objProfCurrProfile!=null)
					if(objProfCurrProfile.GetType()==me.TypeOfProfile)
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.CantUnsetConProfile),this,MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

				foreach(System.Windows.Forms.TreeNode tnode in m_tnodeLast.Parent.Nodes)
					if(tnode!=m_tnodeLast)
						tnode.NodeFont = tvwProfiles.Font;
					else
						m_tnodeLast.NodeFont = new Font(tvwProfiles.Font.Name,tvwProfiles.Font.Size,FontStyle.Bold);

				GUIContext.DataHandler.ProfilesMgr.setStdProfile(m_tnodeLast.Parent.Text.ToUpper(), ((SpecProfileData)m_tnodeLast.Tag).OldFileName);
			}
			catch(Exception e)
			{
				GUIContext.AppBugsHandler.Log(e, "CyreZo" );
			}
			finally
			{
				getStdProfiles();

			}
		}

		/// <summary>
		/// Unbolds every leaf under the bearer and asks the manager to unset this file as default.
		/// There is no current-profile check, and the grid is reloaded in every case.
		/// </summary>
		private void unsetDefaultStdProfile()
		{
			try
			{
				foreach(System.Windows.Forms.TreeNode tnode in m_tnodeLast.Parent.Nodes)
					tnode.NodeFont = tvwProfiles.Font;

				GUIContext.DataHandler.ProfilesMgr.unsetStdProfile(m_tnodeLast.Parent.Text.ToUpper(), ((SpecProfileData)m_tnodeLast.Tag).OldFileName);
			}
			catch(Exception e)
			{
				GUIContext.AppBugsHandler.Log(e, "CyreZo" );
			}
			finally
			{
				getStdProfiles();

			}
		}

		private void unboldProfileNode(string strBearer)
		{
			System.Windows.Forms.TreeNode tNodePredefined = tvwProfiles.Nodes[1];
		}

		/// <summary>
		/// Refuses when the main form's current profile has the same type and this file is the
		/// bearer's default. Otherwise it loads the file into m_objProfile, opens the matching
		/// dialog modally and, on OK, saves through saveProfile2 with the dialog's default choice.
		/// There is no try block here, so load and dialog exceptions reach the caller.
		/// </summary>
		private void editProfile()
		{
			ProfileData me = (ProfileData)m_tnodeLast.Parent.Tag;
			System.Windows.Forms.DialogResult dlgrs;
			System.Windows.Forms.Form frm;
			string strFileName = ((SpecProfileData)m_tnodeLast.Tag).OldFileName;

			GUIContext.Instance.MainForm.indicatorTicker.ScrollDirection = ZMScrollDirection.SCROLL_UP;
			GUIContext.Instance.MainForm.indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.ConnectionProfileManagerEdit);

			string strCurrentSel;
			Profile objProfCurrProfile = GUIContext.Instance.MainForm.CurrentProfile;
			if(objProfCurrProfile!=null)
				if(objProfCurrProfile.GetType()==me.TypeOfProfile)
				{
					strCurrentSel = GUIContext.DataHandler.ProfilesMgr.getStdProfile(m_tnodeLast.Parent.Text.ToUpper());
					if(strCurrentSel == strFileName)
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.CantEditConProfile),this,MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
				}

			dgProfile.Tag = "Edit";
			m_tnodeSave = m_tnodeLast.Parent;
			m_typProfile = me.TypeOfProfile; 
			dgProfile.CaptionText = GUIContext.ActiveLang.getString(Common.Edit);
			m_objProfile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(((SpecProfileData)m_tnodeLast.Tag).OldFileName,m_typProfile);
			if(m_objProfile!=null)
			{
				frm = null;


				dlgrs = System.Windows.Forms.DialogResult.Cancel;
				// Dialogs are chosen by case-insensitive comparison of the full type name. Gen25
				// and Gen3 profiles open the CDMA dialog under a CDMA bearer and the GPRS dialog,
				// which receives the bearer name, under any other bearer.
				if(m_typProfile.ToString().ToUpper() == "CyreZo.Gen25NetworkProfile".ToUpper() || 
					m_typProfile.ToString().ToUpper() == "CyreZo.Gen3NetworkProfile".ToUpper())
					if(m_tnodeSave.Text=="CDMA")
						frm = new FrmCDMAProf((Profile)m_objProfile,UserAction.Edit,GUIContext.ActiveLang.getString(Common.Edit),(m_tnodeSave.Text=="CDMA"));
					else
						frm = new FrmGPRSProf((Profile)m_objProfile,UserAction.Edit,GUIContext.ActiveLang.getString(Common.Edit),m_tnodeSave.Text);
				else if(m_typProfile.ToString().ToUpper() == "CyreZo.LANProfile".ToUpper())
					frm = new FrmLANProf((Profile)m_objProfile,UserAction.Edit,GUIContext.ActiveLang.getString(Common.Edit));
				else if(m_typProfile.ToString().ToUpper() == "CyreZo.DialupProfile".ToUpper())
					frm = new FrmDialupProf((Profile)m_objProfile,UserAction.Edit,GUIContext.ActiveLang.getString(Common.Edit));
				else if(m_typProfile.ToString().ToUpper() == "CyreZo.WLANProfile".ToUpper())
					frm = new FrmWLANProf((Profile) m_objProfile,UserAction.Edit,GUIContext.ActiveLang.getString(Common.Edit));
				if(frm!=null)
				{
					if(CyreZo.GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
						frm.TopMost = true;
					// Bearer folders whose path ends in BROADBAND get a dedicated dialog title.
					if(me.PathOfProfile.ToUpper().EndsWith("BROADBAND"))
						frm.Text=GUIContext.ActiveLang.getString(Common.Edit)+" "+ GUIContext.ActiveLang.getString(Common.Broadband)+" "+ GUIContext.ActiveLang.getString(Common.Profile);

					frm.TopMost = this.TopMost;
					dlgrs = frm.ShowDialog(this);
				}
				// When no dialog matched, dlgrs is still Cancel, so the state is just reset.
				if(dlgrs==System.Windows.Forms.DialogResult.OK)
				{
					// The dialog's Tag must be the string "True" or "False", which means set or
					// unset this profile as default; any other value makes Boolean.Parse throw.
					saveProfile2(UserAction.Edit,Boolean.Parse(frm.Tag.ToString()));
					// The first save's initState ran while objOldProfile was still set, so
					// m_tnodeSave and m_tnodeLast survived. The second save therefore targets the
					// same bearer and leaf.
					if(objOldProfile!=null)
					{
						m_objProfile = objOldProfile;
						objOldProfile =  null;
						saveProfile2(UserAction.Edit,Boolean.Parse(frm.Tag.ToString()));
					}
				}
				else
					initState();
			}
			GUIContext.Instance.MainForm.indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.ConnectionProfileManagerAppearing);
		}


		/// <summary>
		/// Same dialog dispatch as edit but with the View action. The dialog result is ignored and
		/// the state is reset after any loaded profile, whatever the user chose.
		/// </summary>
		private void viewProfile()
		{
			dgProfile.Tag = "View";
			m_tnodeSave = m_tnodeLast.Parent;
			ProfileData me = (ProfileData)m_tnodeSave.Tag; 
			m_typProfile = me.TypeOfProfile;
			dgProfile.CaptionText = GUIContext.ActiveLang.getString(Common.View);
			GUIContext.Instance.MainForm.indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.ConnectionProfileManagerView);
			m_objProfile = GUIContext.DataHandler.ProfilesMgr.LoadProfile(((SpecProfileData)m_tnodeLast.Tag).OldFileName,m_typProfile);
			if(m_objProfile!=null)
			{
				System.Windows.Forms.DialogResult dlgrs;
				System.Windows.Forms.Form frm = null;
				

				dlgrs = System.Windows.Forms.DialogResult.Cancel;
				if(m_typProfile.ToString().ToUpper() == "CyreZo.Gen25NetworkProfile".ToUpper() || 
					m_typProfile.ToString().ToUpper() == "CyreZo.Gen3NetworkProfile".ToUpper())
					if(m_tnodeSave.Text=="CDMA")
						frm = new FrmCDMAProf((Profile)m_objProfile,UserAction.View,GUIContext.ActiveLang.getString(Common.View),(m_tnodeSave.Text=="CDMA"));
					else
						frm = new FrmGPRSProf((Profile)m_objProfile,UserAction.View,GUIContext.ActiveLang.getString(Common.View),m_tnodeSave.Text);
				else if(m_typProfile.ToString().ToUpper() == "CyreZo.LANProfile".ToUpper())
					frm = new FrmLANProf((Profile)m_objProfile,UserAction.View,GUIContext.ActiveLang.getString(Common.View));
				else if(m_typProfile.ToString().ToUpper() == "CyreZo.DialupProfile".ToUpper())
					frm = new FrmDialupProf((Profile)m_objProfile,UserAction.View,GUIContext.ActiveLang.getString(Common.View));
				else if(m_typProfile.ToString().ToUpper() == "CyreZo.WLANProfile".ToUpper())
					frm = new FrmWLANProf((Profile) m_objProfile,UserAction.View,GUIContext.ActiveLang.getString(Common.View));

				if(frm!=null)
				{
					if(CyreZo.GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
						frm.TopMost = true;
					if(me.PathOfProfile.ToUpper().EndsWith("BROADBAND"))
						frm.Text=GUIContext.ActiveLang.getString(Common.Edit)+" "+ GUIContext.ActiveLang.getString(Common.Broadband)+" "+ GUIContext.ActiveLang.getString(Common.Profile);
					frm.TopMost = this.TopMost;
					dlgrs = frm.ShowDialog(this);
				}
				
				initState();
			}
			GUIContext.Instance.MainForm.indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.ConnectionProfileManagerAppearing);
		}

		/// <summary>
		/// m_tnodeLast must be a bearer node here. Its ProfileData type is instantiated empty and
		/// passed to the matching dialog. On OK a new WLAN profile gets the next order number
		/// before saveProfile2 writes it; Cancel only resets the state.
		/// </summary>
		private void newProfile()
		{
			try
			{
				m_tnodeSave = m_tnodeLast;
				ProfileData me = (ProfileData)m_tnodeLast.Tag;
				// A bearer whose folder maps to no profile type has a null type, and
				// Activator.CreateInstance throws on it.
				m_objProfile = Activator.CreateInstance(me.TypeOfProfile);
				m_typProfile = me.TypeOfProfile;
				dgProfile.CaptionText = GUIContext.ActiveLang.getString(Common.New);
				GUIContext.Instance.MainForm.indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.ConnectionProfileManagerAdd);
				if(m_objProfile!=null)
				{
					System.Windows.Forms.DialogResult dlgrs;
					System.Windows.Forms.Form frm = null;

					dlgrs = System.Windows.Forms.DialogResult.Cancel;
					if(m_typProfile.ToString().ToUpper() == "CyreZo.Gen25NetworkProfile".ToUpper() || 
						m_typProfile.ToString().ToUpper() == "CyreZo.Gen3NetworkProfile".ToUpper())
						if(m_tnodeSave.Text=="CDMA")
							frm = new FrmCDMAProf((Profile)m_objProfile,UserAction.New,GUIContext.ActiveLang.getString(Common.New),(m_tnodeSave.Text=="CDMA"));
						else
							frm = new FrmGPRSProf((Profile)m_objProfile,UserAction.New,GUIContext.ActiveLang.getString(Common.New),m_tnodeSave.Text);
					else if(m_typProfile.ToString().ToUpper() == "CyreZo.LANProfile".ToUpper())
						frm = new FrmLANProf((Profile)m_objProfile,UserAction.New,GUIContext.ActiveLang.getString(Common.New));
					else if(m_typProfile.ToString().ToUpper() == "CyreZo.DialupProfile".ToUpper())
						frm = new FrmDialupProf((Profile)m_objProfile,UserAction.New,GUIContext.ActiveLang.getString(Common.New));
					else if(m_typProfile.ToString().ToUpper() == "CyreZo.WLANProfile".ToUpper())
						frm = new FrmWLANProf((Profile) m_objProfile,UserAction.New,GUIContext.ActiveLang.getString(Common.New));
					if(frm!=null)
					{
						if(CyreZo.GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
							frm.TopMost = true;
						if(me.PathOfProfile.ToUpper().EndsWith("BROADBAND"))
							frm.Text=GUIContext.ActiveLang.getString(Common.New)+" "+ GUIContext.ActiveLang.getString(Common.Broadband)+" "+ GUIContext.ActiveLang.getString(Common.Profile);
						frm.TopMost = this.TopMost;
						dlgrs = frm.ShowDialog(this);
					}

					if(dlgrs == System.Windows.Forms.DialogResult.OK)
					{
						if(m_objProfile is WLANProfile)
						{
							// Loads every WLAN profile file to find the highest existing order
							// number before numbering the new one.
							foreach(string strWLANFile in GUIContext.DataHandler.ProfilesMgr.getBearerProfiles("WLAN", false))
								m_intMaxOrderNo = Math.Max(m_intMaxOrderNo, ((WLANProfile)GUIContext.DataHandler.ProfilesMgr.LoadProfile(strWLANFile, typeof(WLANProfile))).ProfileOrderNo);
							((WLANProfile)m_objProfile).ProfileOrderNo = m_intMaxOrderNo = m_intMaxOrderNo + 1;
						}
						saveProfile2(UserAction.New, Boolean.Parse(frm.Tag.ToString()));
					}
					else
						initState();
				}
				GUIContext.Instance.MainForm.indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.ConnectionProfileManagerAppearing);
			}
			catch(Exception ex)
			{
				// Exceptions are passed on to the click handler that called this.
				throw ex;
			}
		}

		/// <summary>
		/// Validates a proposed grid value against the type named in the row's DataType column. A
		/// failed check sets a localized row error and a column error; for enum types the allowed
		/// names are appended, for example " {A,B}" for an enum with members A and B. A valid value
		/// clears all of the row's errors.
		/// </summary>
		private void m_dtSource_ColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			System.Type typ = System.Type.GetType(e.Row["DataType"].ToString());
			bool blnRes=false;
			string strGettingErrors = "";

			try
			{			
				blnRes = CustomObjectConverter.isValidValue(e.ProposedValue.ToString(),typ);
			}
			catch (Exception ex)
			{
				blnRes = false;
				// Known converter error codes are looked up as language keys; any other message is
				// shown as it stands.
				if(ex.Message=="STR_ERR_BOOL" || ex.Message=="STR_ERR_ENUM" || ex.Message=="STR_ERR_BOOL" || ex.Message=="STR_ERR_INT")
					strGettingErrors=GUIContext.ActiveLang.getString(ex.Message);
				else
					strGettingErrors=ex.Message;
			}

			if(!blnRes)
			{
				if(typ.IsEnum)
				{
					e.Row.RowError=GUIContext.ActiveLang.getString(Common.PleaseEnterValidValue);
					e.Row.SetColumnError(e.Column, strGettingErrors + " {" + String.Join(",",Enum.GetNames(typ)) + "}");
				}
				else
				{
					e.Row.RowError=GUIContext.ActiveLang.getString(Common.PleaseEnterValidValue);
					e.Row.SetColumnError(e.Column, strGettingErrors);
				}
			}
			else
				e.Row.ClearErrors();
		}


		/// <summary>
		/// The table style's MappingName must equal the table name "StdProfiles" set in
		/// getStdProfiles, or the DataGrid ignores the style. Both columns are read-only and split
		/// the grid width; with a width of 486 they get 243 and 223 pixels.
		/// </summary>
		private void setStdGridStyle()
		{
			if(dgProfile.TableStyles.Count > 0)
				dgProfile.TableStyles.Clear();
			
			dgstyleProfiles = new System.Windows.Forms.DataGridTableStyle();        
			dgstyleProfiles.MappingName = "StdProfiles";
			dgstyleProfiles.GridLineStyle = System.Windows.Forms.DataGridLineStyle.Solid;
			dgstyleProfiles.RowHeadersVisible = false;
			dgstyleProfiles.BackColor = System.Drawing.Color.White;

			DataGridFlatTextBoxColumn m_cmTxtName = new DataGridFlatTextBoxColumn(0, "Network", GUIContext.ActiveLang.getString(Common.Network),dgProfile.Width/2,System.Drawing.Color.White);
			m_cmTxtName.ReadOnly = true;
			m_cmTxtName.TextBox.Enabled=false;
			m_cmTxtName.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
			m_cmTxtName.FormatCellEvent += new FormatCellDelegate(dgftColumn_FormatCellEvent);
			dgstyleProfiles.GridColumnStyles.Add(m_cmTxtName);


			m_cmTxtName = new DataGridFlatTextBoxColumn(1, "Profile", GUIContext.ActiveLang.getString(Common.Profile), dgProfile.Width/2-20,System.Drawing.Color.White);
			m_cmTxtName.ReadOnly = true;
			m_cmTxtName.TextBox.Enabled=false;
			m_cmTxtName.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
			m_cmTxtName.FormatCellEvent += new FormatCellDelegate(dgftColumn_FormatCellEvent);
			dgstyleProfiles.GridColumnStyles.Add(m_cmTxtName);

			dgProfile.CaptionText="Current Profile Settings";
			dgProfile.TableStyles.Add(dgstyleProfiles);
		}

		/// <summary>
		/// Property-sheet style for a table named "Profile". Level and DataType are zero-width
		/// columns that keep their values readable by the handlers without showing them. Editable
		/// mode uses a combo column for Value and turns off Tab in the grid; view-only mode uses a
		/// disabled read-only text column.
		/// </summary>
		private void setGridStyle(bool blnViewOnly)
		{
			if(dgProfile.TableStyles.Count > 0)
				dgProfile.TableStyles.Clear();
			
			dgstyleProfiles = new System.Windows.Forms.DataGridTableStyle();        
			dgstyleProfiles.MappingName = "Profile";
			dgstyleProfiles.GridLineStyle = System.Windows.Forms.DataGridLineStyle.Solid;
			dgstyleProfiles.RowHeadersVisible = false;
			dgstyleProfiles.BackColor = System.Drawing.Color.White;

			System.Windows.Forms.DataGridTextBoxColumn dgTextbox = new System.Windows.Forms.DataGridTextBoxColumn();
			dgTextbox.MappingName = "Level";
			dgTextbox.HeaderText = "Level";
			dgTextbox.Width = 0;
			dgTextbox.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
			dgTextbox.TextBox.BackColor = System.Drawing.Color.White;
			dgstyleProfiles.GridColumnStyles.Add(dgTextbox);

			dgTextbox = new System.Windows.Forms.DataGridTextBoxColumn();
			dgTextbox.MappingName = "DataType";
			dgTextbox.HeaderText = "DataType";
			dgTextbox.ReadOnly=true;
			dgTextbox.Width = 0;
			dgTextbox.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
			dgTextbox.TextBox.BackColor = System.Drawing.Color.White;
			dgstyleProfiles.GridColumnStyles.Add(dgTextbox);



			DataGridFlatTextBoxColumn m_cmTxtName = new DataGridFlatTextBoxColumn(2, "Display", GUIContext.ActiveLang.getString(Common.Property), 200,System.Drawing.Color.White);
			m_cmTxtName.ReadOnly = true;
			m_cmTxtName.TextBox.Enabled=false;
			dgTextbox.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
			m_cmTxtName.FormatCellEvent +=new FormatCellDelegate(dgftColumn_FormatCellEvent);
			dgstyleProfiles.GridColumnStyles.Add(m_cmTxtName);


			if(!blnViewOnly)
			{
				DataGridComboBoxColumn m_cmTxtValue = new DataGridComboBoxColumn(3);
				m_cmTxtValue.MappingName = "Value";
				m_cmTxtValue.HeaderText = GUIContext.ActiveLang.getString(Common.Value);
				// Leaves room for the 200-pixel Display column plus borders; for a width of 486
				// the Value column is 261 pixels.
				m_cmTxtValue.Width = dgProfile.Width-225;
				m_cmTxtValue.CellComboBox.Font = dgProfile.Font;
				m_cmTxtValue.ComboBoxFill += new ComboFillDelegate(dgCom_ComboBoxFill);
				m_cmTxtValue.ComboSelectControl += new ComboControlSelectDelegate(dgCom_ComboSelectControl);
				dgstyleProfiles.GridColumnStyles.Add(m_cmTxtValue);
				dgProfile.DisableTAB = true;
			}
			else
			{
				dgTextbox = new System.Windows.Forms.DataGridTextBoxColumn();
				dgTextbox.MappingName = "Value";
				dgTextbox.HeaderText = GUIContext.ActiveLang.getString(Common.Value);
				dgTextbox.Width = dgProfile.Width-220;
				dgTextbox.TextBox.BackColor = System.Drawing.Color.White;
				dgTextbox.TextBox.TabIndex = 0;
				dgTextbox.ReadOnly=true;
				dgTextbox.TextBox.Font = GUIContext.ActiveSkin.FONTS_DATA;
				dgTextbox.TextBox.Enabled = false;
				dgTextbox.TextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(TextBox_KeyPress);
				dgstyleProfiles.GridColumnStyles.Add(dgTextbox);
				dgProfile.DisableTAB = false;
			}

		
			dgProfile.TableStyles.Add(dgstyleProfiles);
		}

		private void dgComboColumn_SpecialKeyPressed(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}


		/// <summary>
		/// Rejects an empty name and any name with characters outside letters, digits, whitespace
		/// and underscore; for example "My-Net" is refused. New mode refuses a name whose XML file
		/// already exists under UserDefined for the bearer, and Edit mode refuses a name used by a
		/// sibling leaf. WLAN profiles go through their ValidateProfile check before anything is
		/// written.
		/// </summary>
		private void saveProfile()
		{
			try
			{
				System.Windows.Forms.TreeNode tnodeProfile;
				Profile objProfile = (Profile)m_objProfile;
				ProfileData objProfData = (ProfileData)m_tnodeSave.Tag;
				string strFileName;
				bool blnExists;
				System.Text.RegularExpressions.Regex regexInvalidName = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9\\s_]");

				if(objProfile.Name.Length == 0)
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.PleaseEnterProfName),this,MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				if(regexInvalidName.IsMatch(objProfile.Name.ToString()))
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.Profile_Error),this,MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				if(dgProfile.Tag.ToString()=="New")
				{
					if(System.IO.File.Exists(System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(GUIContext.DataHandler.ProfilesMgr.ProfilesRootPath,"UserDefined"),m_tnodeSave.Text),objProfile.Name + ".xml")))
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ProfileAlreadyExists),this,MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
				}
				else if(dgProfile.Tag.ToString()=="Edit")
				{
					blnExists = false;
					foreach(System.Windows.Forms.TreeNode tnode in m_tnodeSave.Nodes)
						if(tnode!=m_tnodeLast && System.IO.Path.GetFileNameWithoutExtension(((SpecProfileData)tnode.Tag).OldFileName)==objProfile.Name)
						{
							blnExists = true;
							break;
						}
					if(blnExists)
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.ProfileAlreadyExists),this,MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
				}

				if(m_tnodeSave.Text == GUIContext.ActiveLang.getString(Common.WLAN))
				{
					try
					{
						System.Reflection.MethodInfo method = objProfile.GetType().GetMethod("ValidateProfile");
						// A null target means ValidateProfile is called as a static method. Its
						// exceptions arrive wrapped by reflection, which is why the handler reads
						// InnerException.Message to build the language key.
						method.Invoke(null,new object[] { objProfile });
					}
					catch(Exception ex)
					{
						DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.WLAN + "_" + ex.InnerException.Message),this,MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}

				if(dgProfile.Tag.ToString()=="New")
					GUIContext.DataHandler.ProfilesMgr.SaveProfile(objProfData.PathOfProfile,(Profile)m_objProfile,true);
				else if(dgProfile.Tag.ToString()=="Edit")
				{
					// A changed name renames the old file first, and SaveProfile then writes the
					// content under the new name.
					strFileName = System.IO.Path.Combine(objProfData.PathOfProfile,((Profile)m_objProfile).Name) + ".xml";
					if(System.IO.File.Exists(((SpecProfileData)m_tnodeLast.Tag).OldFileName) 
						&& ((SpecProfileData)m_tnodeLast.Tag).OldFileName != strFileName)
						System.IO.File.Move(((SpecProfileData)m_tnodeLast.Tag).OldFileName, strFileName);
					GUIContext.DataHandler.ProfilesMgr.SaveProfile(objProfData.PathOfProfile,(Profile)m_objProfile,true);
					// Menus are updated with the old path before OldFileName is overwritten, so
					// the mapping can be found.
					updateLocProfileMenus(((SpecProfileData)m_tnodeLast.Tag).OldFileName, strFileName, ProfileAction.UPDATE);
					((SpecProfileData)m_tnodeLast.Tag).OldFileName = strFileName;
				}

				if(dgProfile.Tag.ToString()=="New")
				{
					tnodeProfile = new System.Windows.Forms.TreeNode(objProfile.Name);
					tnodeProfile.Tag = new SpecProfileData(System.IO.Path.Combine(objProfData.PathOfProfile,objProfile.Name + ".xml"), m_tnodeSave.Index, false);
					tvwProfiles.BeginUpdate();
					m_tnodeSave.Nodes.Add(tnodeProfile);
					tvwProfiles.EndUpdate();
				}
				else if(dgProfile.Tag.ToString()=="Edit")
				{
					tvwProfiles.BeginUpdate();
					m_tnodeLast.Text = objProfile.Name;
					tvwProfiles.EndUpdate();
				}
				initState();
				m_blnSaved = true;
			}
			catch(Exception e)
			{
				GUIContext.AppBugsHandler.Log(e, "CyreZo" );
			}
		}

		/// <summary>
		/// Save path used after the dialogs close; it does not check names. Edit renames the old
		/// file only when the target name is free, saves, updates location menus and notifies the
		/// main form with the old and new paths. New adds a padded leaf and makes it m_tnodeLast,
		/// so the following default change applies to the new leaf. Bearers other than WLAN then
		/// set or unset the profile as default.
		/// </summary>
		private void saveProfile2(UserAction enAction, bool blnSelAsDefault)
		{
			System.Windows.Forms.TreeNode tnodeProfile;
			Profile objProfile;
			ProfileData objProfData;
			string strFileName;
			bool blnIsWLANProfile = false;
			try
			{
				objProfile = (Profile)m_objProfile;
				objProfData = (ProfileData)m_tnodeSave.Tag;

				if(enAction==UserAction.New)
					GUIContext.DataHandler.ProfilesMgr.SaveProfile(objProfData.PathOfProfile,(Profile)m_objProfile,true);
				else if(enAction==UserAction.Edit)
				{
					strFileName = System.IO.Path.Combine(objProfData.PathOfProfile,((Profile)m_objProfile).Name) + ".xml";
					// The move is skipped when the name did not change or another file already
					// holds the new name; SaveProfile still writes the profile.
					if(System.IO.File.Exists(((SpecProfileData)m_tnodeLast.Tag).OldFileName) 
						&& ((SpecProfileData)m_tnodeLast.Tag).OldFileName.Trim() != strFileName
						&& !System.IO.File.Exists(strFileName))
						System.IO.File.Move(((SpecProfileData)m_tnodeLast.Tag).OldFileName, strFileName);
					GUIContext.DataHandler.ProfilesMgr.SaveProfile(objProfData.PathOfProfile,(Profile)m_objProfile,true);
					updateLocProfileMenus(((SpecProfileData)m_tnodeLast.Tag).OldFileName, strFileName, ProfileAction.UPDATE);
					GUIContext.Instance.MainForm.OnProfileInfoUpdated(enAction, ((SpecProfileData)m_tnodeLast.Tag).OldFileName, strFileName, objProfile);
					// DoesNodeExists only answers true for WLAN, so for other bearers the leaf's
					// path is always updated. For WLAN, an existing leaf with the same trimmed
					// name, including the edited leaf itself, keeps the old path.
					if(!DoesNodeExists(m_tnodeLast,((Profile)m_objProfile).Name))
						((SpecProfileData)m_tnodeLast.Tag).OldFileName = strFileName;
				}

				if(enAction==UserAction.New)
				{
					// Padded with three spaces; DoesNodeExists trims both sides, so the padding
					// does not affect matching.
					tnodeProfile = new System.Windows.Forms.TreeNode(objProfile.Name + "   ");
					if(!DoesNodeExists(m_tnodeSave,tnodeProfile.Text))
					{
						tnodeProfile.Tag = new SpecProfileData(System.IO.Path.Combine(objProfData.PathOfProfile,objProfile.Name + ".xml"), m_tnodeSave.Index, false);
						tvwProfiles.BeginUpdate();
						m_tnodeSave.Nodes.Add(tnodeProfile);
						tvwProfiles.EndUpdate();

						m_tnodeLast = tnodeProfile;
						GUIContext.Instance.MainForm.OnProfileInfoUpdated(enAction, ((SpecProfileData)m_tnodeLast.Tag).OldFileName, ((SpecProfileData)m_tnodeLast.Tag).OldFileName, objProfile);
					}
				}
				else if(enAction==UserAction.Edit)
				{
					tvwProfiles.BeginUpdate();
					if(!DoesNodeExists(m_tnodeLast,objProfile.Name))
						m_tnodeLast.Text = objProfile.Name + "   ";
					tvwProfiles.EndUpdate();
				}

				// The WLAN bearer is recognised whether m_tnodeSave is the bearer itself or one of
				// its leaves; WLAN profiles never change the default here.
				if(m_tnodeSave.Parent != null && m_tnodeSave.Parent.Text == "WLAN")
					blnIsWLANProfile = true;
				else if(m_tnodeSave.Text == "WLAN")
					blnIsWLANProfile = true;

				if(!blnIsWLANProfile)
				{
					if(blnSelAsDefault)
						setDefaultStdProfile();
					else
						unsetDefaultStdProfile();
				}

				initState();
				m_blnSaved = true;
			}
			catch(Exception e)
			{
				GUIContext.AppBugsHandler.Log(e, "CyreZo" );
			}
		}

		/// <summary>
		/// Looks for a leaf with the same trimmed text, but only under the WLAN bearer. When tNode
		/// is a WLAN leaf its parent is searched, when it is the WLAN bearer its own children are
		/// searched, and for any other node the result is false.
		/// </summary>
		private bool DoesNodeExists(TreeNode tNode, string name)
		{
			bool blnRes = false;
			TreeNode tRootNode;
			if(tNode.Parent != null && tNode.Parent.Text == "WLAN")
			{
				tRootNode = tNode.Parent;
			}
			else if(tNode.Text == "WLAN")
			{
				tRootNode = tNode;
			}
			else
				return blnRes;

			foreach(TreeNode tn in tRootNode.Nodes)
			{
				if(tn.Text.Trim() == name.Trim())
					{
					blnRes=true;
					break;
					}
			}
			return blnRes;
		}


		/// <summary>
		/// Detaches the validator and clears the grid binding, the table and the profile object,
		/// without touching the nodes or the grid mode.
		/// </summary>
		private void initTreeView()
		{
			if(m_dtSource!=null)
				m_dtSource.ColumnChanging-=new System.Data.DataColumnChangeEventHandler(m_dtSource_ColumnChanging);
			dgProfile.DataSource = null;
			m_dtSource = null;
			m_objProfile = null;
		}

		/// <summary>
		/// Ends any action. It clears the grid mode, detaches the validator (the new delegate
		/// compares equal to the attached one), drops the table and the profile object, and expands
		/// the bearer that was worked on. The node fields are cleared only when no second profile
		/// is pending. The grid is then reloaded, so its mode becomes "StdProfiles" unless the
		/// edition is Starter.
		/// </summary>
		private void initState()
		{
			dgProfile.Tag= "";
			if(m_dtSource!=null)
				m_dtSource.ColumnChanging-=new System.Data.DataColumnChangeEventHandler(m_dtSource_ColumnChanging);
			dgProfile.DataSource = null;
			m_dtSource = null;
			m_objProfile = null;
			if(m_tnodeSave!=null)
				m_tnodeSave.ExpandAll();
			if(objOldProfile==null)
			{
				m_tnodeSave = null;
				m_tnodeLast = null;
			}
			dgProfile.CaptionText = GUIContext.ActiveLang.getString(Common.Bearer);
			if(GUIContext.MelsatiaEdition!=ZMEdition.STARTER)
				getStdProfiles();
		}

		/// <summary>
		/// Designer layout: the tree sits in the left panel, the grid and hint label in the right
		/// panel, and three buttons along the bottom right. The tree, grid, menu, button, timer and
		/// form events are wired to the handlers below, and the New and Delete buttons start
		/// disabled until a node is selected.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.flexPanelLeft = new FlexPanel();
			this.tvwProfiles = new ZMTreeView();
			this.flexPanelRight = new FlexPanel();
			this.lblStdProf = new ZMLabel();
			this.dgProfile = new CustomDataGrid();
			this.imgButtonOK = new ImgButton();
			this.ctMenuProfile = new ZMContextMenu();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItemEdit = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemSetDefault = new System.Windows.Forms.MenuItem();
			this.imgButtonNew = new ImgButton();
			this.tmrGetDetails = new System.Windows.Forms.Timer(this.components);
			this.imgButtonDelete = new ImgButton();
			this.lblProfileManager = new System.Windows.Forms.Label();
			this.flexPanelLeft.SuspendLayout();
			this.flexPanelRight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgProfile)).BeginInit();
			this.SuspendLayout();
			// 
			// flexPanelLeft
			// 
			this.flexPanelLeft.BorderColor	= System.Drawing.SystemColors.Control;
			this.flexPanelLeft.Controls.Add(this.tvwProfiles);
			this.flexPanelLeft.DrawImage = null;
			this.flexPanelLeft.Location		= new System.Drawing.Point(16, 48);
			this.flexPanelLeft.Name			= "flexPanelLeft";
			this.flexPanelLeft.PanelShape	= FlexPanelShape.CUSTOM_SHAPE;
			this.flexPanelLeft.Size			= new System.Drawing.Size(240, 336);
			this.flexPanelLeft.TabIndex		= 3;

			// 
			// tvwProfiles
			// 
			this.tvwProfiles.BorderStyle			= System.Windows.Forms.BorderStyle.Fixed3D;
			this.tvwProfiles.Font					= new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tvwProfiles.HideSelection			= false;
			this.tvwProfiles.ImageIndex				= -1;
			this.tvwProfiles.Location				= new System.Drawing.Point(8, 8);
			this.tvwProfiles.Name					= "tvwProfiles";
			this.tvwProfiles.SelectedImageIndex		= -1;
			this.tvwProfiles.Size					= new System.Drawing.Size(224, 320);
			this.tvwProfiles.TabIndex				= 0;
			this.tvwProfiles.MouseDown				+= new System.Windows.Forms.MouseEventHandler(this.tvwProfiles_MouseDown);
			this.tvwProfiles.AfterSelect			+= new System.Windows.Forms.TreeViewEventHandler(this.tvwProfiles_AfterSelect);
			this.tvwProfiles.DoubleClick			+= new System.EventHandler(this.tvwProfiles_DoubleClick);
			// 
			// flexPanelRight
			// 
			this.flexPanelRight.BorderColor = System.Drawing.SystemColors.Control;
			this.flexPanelRight.Controls.Add(this.lblStdProf);
			this.flexPanelRight.Controls.Add(this.dgProfile);
			this.flexPanelRight.DrawImage		= null;
			this.flexPanelRight.Location		= new System.Drawing.Point(256, 48);
			this.flexPanelRight.Name			= "flexPanelRight";
			this.flexPanelRight.PanelShape		= FlexPanelShape.CUSTOM_SHAPE;
			this.flexPanelRight.Size			= new System.Drawing.Size(504, 336);
			this.flexPanelRight.TabIndex		= 4;

			// 
			// lblStdProf
			// 
			this.lblStdProf.Font					= new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStdProf.Location				= new System.Drawing.Point(10, 280);
			this.lblStdProf.Name					= "lblStdProf";
			this.lblStdProf.Size					= new System.Drawing.Size(478, 48);
			this.lblStdProf.TabIndex				= 1;
			this.lblStdProf.Text					= GUIContext.ActiveLang.getString("Label_ChangeDefaultProfileSetting");
			// 
			// dgProfile
			// 
			this.dgProfile.BackgroundColor			= System.Drawing.Color.White;
			this.dgProfile.BorderStyle				= System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgProfile.CaptionFont				= new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dgProfile.CaptionText				= "Bearer Name";
			this.dgProfile.ColumnHeadersVisible		= false;
			this.dgProfile.DataMember				= "";
			this.dgProfile.DisableTAB				= true;
			this.dgProfile.FlatMode					= true;
			this.dgProfile.Font						= new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dgProfile.GridLineColor			= System.Drawing.Color.Black;
			this.dgProfile.GridLineStyle			= System.Windows.Forms.DataGridLineStyle.Solid;
			this.dgProfile.HeaderForeColor			= System.Drawing.SystemColors.ControlText;
			this.dgProfile.Location					= new System.Drawing.Point(10, 8);
			this.dgProfile.Name						= "dgProfile";
			this.dgProfile.SelectionBackColor		= System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.dgProfile.SelectionForeColor		= System.Drawing.Color.Black;
			this.dgProfile.Size						= new System.Drawing.Size(486, 264);
			this.dgProfile.TabIndex					= 0;
			this.dgProfile.CurrentCellChanged		+= new System.EventHandler(this.dgProfile_CurrentCellChanged);
			// 
			// imgButtonOK
			// 
			this.imgButtonOK.AutoSize		= false;
			this.imgButtonOK.Caption		= "";
			this.imgButtonOK.CaptionAtBottom= false;
			this.imgButtonOK.Font			= new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonOK.ImageOff		= null;
			this.imgButtonOK.ImageOn		= null;
			this.imgButtonOK.Location		= new System.Drawing.Point(673, 391);
			this.imgButtonOK.Name			= "imgButtonOK";
			this.imgButtonOK.ShowFocusRect	= false;
			this.imgButtonOK.Size			= new System.Drawing.Size(80, 24);
			this.imgButtonOK.TabIndex		= 6;
			this.imgButtonOK.Click			+= new System.EventHandler(this.imgButtonOK_Click);
			// 
			// ctMenuProfile
			// 
			this.ctMenuProfile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNew,
            this.menuItemEdit,
            this.menuItemDelete,
            this.menuItemView,
            this.menuItemSetDefault});
			// 
			// menuItemNew
			// 
			this.menuItemNew.Index			= 0;
			this.menuItemNew.Text			= "&New";
		    this.menuItemNew.Click			+= new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Index			= 1;
			this.menuItemEdit.Text			= "&Edit";
			this.menuItemEdit.Click			+= new System.EventHandler(this.menuItemEdit_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Index		= 2;
			this.menuItemDelete.Text		= "&Delete";
			this.menuItemDelete.Click		+= new System.EventHandler(this.menuItemDelete_Click);
			// 
			// menuItemView
			// 
			this.menuItemView.Index			= 3;
			this.menuItemView.Text			= "&View";
			this.menuItemView.Click			+= new System.EventHandler(this.menuItemView_Click);
			// 
			// menuItemSetDefault
			// 
			this.menuItemSetDefault.Index	= 4;
			this.menuItemSetDefault.Text	= "&Set as Default";
			this.menuItemSetDefault.Click	+= new System.EventHandler(this.menuItemSetDefault_Click);
			// 
			// imgButtonNew
			// 
			this.imgButtonNew.AutoSize			= false;
			this.imgButtonNew.Caption			= "";
			this.imgButtonNew.CaptionAtBottom	= false;
			this.imgButtonNew.Enabled			= false;
			this.imgButtonNew.Font				= new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonNew.ImageOff			= null;
			this.imgButtonNew.ImageOn			= null;
			this.imgButtonNew.Location			= new System.Drawing.Point(498, 391);
			this.imgButtonNew.Name				= "imgButtonNew";
			this.imgButtonNew.ShowFocusRect		= false;
			this.imgButtonNew.Size				= new System.Drawing.Size(80, 24);
			this.imgButtonNew.TabIndex			= 5;
			this.imgButtonNew.Click				+= new System.EventHandler(this.imgButtonNew_Click);
			// 
			// tmrGetDetails
			// 
			this.tmrGetDetails.Interval			= 500;
			this.tmrGetDetails.Tick				+= new System.EventHandler(this.tmrGetDetails_Tick);
			// 
			// imgButtonDelete
			// 
			this.imgButtonDelete.AutoSize		= false;
			this.imgButtonDelete.Caption		= "";
			this.imgButtonDelete.CaptionAtBottom= false;
			this.imgButtonDelete.Enabled		= false;
			this.imgButtonDelete.Font			= new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.imgButtonDelete.ImageOff		= null;
			this.imgButtonDelete.ImageOn		= null;
			this.imgButtonDelete.Location		= new System.Drawing.Point(586, 391);
			this.imgButtonDelete.Name			= "imgButtonDelete";
			this.imgButtonDelete.ShowFocusRect	= false;
			this.imgButtonDelete.Size			= new System.Drawing.Size(80, 24);
			this.imgButtonDelete.TabIndex		= 9;
			this.imgButtonDelete.Click			+= new System.EventHandler(this.imgButtonDelete_Click);
			// 
			// lblProfileManager
			//
			this.lblProfileManager.AutoSize = true;
			this.lblProfileManager.BackColor = System.Drawing.Color.Transparent;
			this.lblProfileManager.Font = new System.Drawing.Font("Verdana", 18F,(System.Drawing.FontStyle.Regular), System.Drawing.GraphicsUnit.Point, ((System.Byte)(1)));
			this.lblProfileManager.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblProfileManager.Location = new System.Drawing.Point(3, 8);
			this.lblProfileManager.Name = "lblProfileManager";
			this.lblProfileManager.Size = new System.Drawing.Size(349, 33);
			this.lblProfileManager.TabIndex = 32;
			this.lblProfileManager.Text = GUIContext.ActiveLang.getString("Label_ConnectionProfileManager");
			this.lblProfileManager.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblProfileManager.Visible = false;
			// 
			// FrmProfiles
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(768, 432);
			this.Controls.Add(this.lblProfileManager);
			this.Controls.Add(this.imgButtonDelete);
			this.Controls.Add(this.imgButtonNew);
			this.Controls.Add(this.imgButtonOK);
			this.Controls.Add(this.flexPanelRight);
			this.Controls.Add(this.flexPanelLeft);
			this.DockPadding.Top = 24;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.KeyPreview = true;
			this.Name = "FrmProfiles";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = GUIContext.ActiveLang.getString("FormTitle_ProfilesManager");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmProfiles_Closing);
			this.Load += new System.EventHandler(this.FrmProfiles_Load);
			this.Activated += new System.EventHandler(this.FrmProfiles_Activated);
			this.flexPanelLeft.ResumeLayout(false);
			this.flexPanelRight.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgProfile)).EndInit();
			this.ResumeLayout(false);

		}

		#region Events 

		/// <summary>
		/// Resets the activation and save flags and shows the ticker caption that the action
		/// methods restore when they finish.
		/// </summary>
		private void FrmProfiles_Load(object sender, System.EventArgs e)
		{
			GUIContext.Instance.MainForm.indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.ConnectionProfileManagerAppearing);
			m_blnActivated = false;
			m_blnSaved =false;
		}

		/// <summary>
		/// First activation only: fixes the grid height and starts the timer that loads the tree
		/// and grid.
		/// </summary>
		private void FrmProfiles_Activated(object sender, System.EventArgs e)
		{
			if(!m_blnActivated)
			{
				m_blnActivated = true;
				dgProfile.Height=265;
				tmrGetDetails.Enabled = true;
			}
		}


		private void EndOfNodeLoading(IAsyncResult objAsyncResult)
		{
		}


		/// <summary>
		/// Double-clicking a leaf whose group is not Pre-Defined opens it for editing. Bearer nodes
		/// are ignored, and grouping nodes fail the SpecProfileData test because their Tag is a
		/// string.
		/// </summary>
		private void tvwProfiles_DoubleClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TreeNode tNSelected = tvwProfiles.SelectedNode;
			if(tNSelected != null)
			{
				if(tNSelected.Tag != null)
				{
					if(tNSelected.Tag is ProfileData)
						return;
					else if(tNSelected.Tag is SpecProfileData && tNSelected.Parent.Parent.Text != "Pre-Defined" && tNSelected.GetNodeCount(true) == 0 && tNSelected.Parent.Text.IndexOf("Defiend") <1)
					{
						m_tnodeLast = tNSelected;
						editProfile();
					}
				}
			}
		}

		/// <summary>
		/// initState runs first and clears m_tnodeLast. A bearer node then becomes m_tnodeLast and
		/// enables New when it is user-defined. A user-defined leaf enables Delete but leaves
		/// m_tnodeLast null, because the Delete button works from the tree's selected node.
		/// </summary>
		private void tvwProfiles_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			initState();
			System.Windows.Forms.TreeNode tNode = (System.Windows.Forms.TreeNode)e.Node;
			if(tNode!=null)
				if(tNode.Tag!=null)
					if(tNode.Tag is ProfileData)
					{
						m_tnodeLast = tNode;
						if(tNode.Parent.Text.IndexOf("Pre")>=0)
						{
							imgButtonNew.Enabled = false;
							imgButtonDelete.Enabled = false;
						}
						else
						{
							imgButtonNew.Enabled = true;
							imgButtonDelete.Enabled = false;
						}
					}
					else
					{
						if(tNode.Tag is SpecProfileData)
							if(tNode.Parent.Parent.Text.IndexOf("Pre")>=0)
							{
								imgButtonNew.Enabled = false;
								imgButtonDelete.Enabled = false;
							}
							else
							{
								imgButtonNew.Enabled = false;
								imgButtonDelete.Enabled = true;
							}
						else
						{
							imgButtonNew.Enabled = false;
							imgButtonDelete.Enabled = false;
						}
						m_tnodeLast = null;
					}
				else
				{
					imgButtonNew.Enabled = false;
					imgButtonDelete.Enabled = false;
					m_tnodeLast = null;
				}
			else
				m_tnodeLast = null;
		}

		/// <summary>
		/// Only the right mouse button opens the context menu; left clicks go through normal
		/// selection.
		/// </summary>
		private void tvwProfiles_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button==MouseButtons.Right)
				showContextMenu(e); 
		}

		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			// m_tnodeLast was set by showContextMenu just before the menu opened.
			if(m_tnodeLast.Tag is ProfileData)
				newProfile();
		}

		/// <summary>
		/// Falls back to the selected node when no bearer is remembered. LAN and PHS bearers never
		/// start a new profile from this button; the context menu excludes only PHS.
		/// </summary>
		private void imgButtonNew_Click(object sender, System.EventArgs e)
		{
			if(m_tnodeLast==null)
				if(tvwProfiles.SelectedNode!=null)
					m_tnodeLast = tvwProfiles.SelectedNode;
				else
				{
					DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.SelBearerCreateProfile),this,MessageBoxButtons.OK);
					return;
				}

			if(m_tnodeLast.Tag is ProfileData)
			{
				if(m_tnodeLast.Text.Trim()=="LAN" || m_tnodeLast.Text.Trim()=="PHS")
					return;
				newProfile();
			}
			else
				DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.SelBearerCreateProfile),this,MessageBoxButtons.OK);
		}

		private void menuItemEdit_Click(object sender, System.EventArgs e)
		{
			editProfile();
		}

		private void menuItemSetDefault_Click(object sender, System.EventArgs e)
		{
			setDefaultStdProfile();
		}

		private void menuItemView_Click(object sender, System.EventArgs e)
		{
			viewProfile();
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			deleteProfile();
		}

		/// <summary>
		/// Shared by the grid column styles. It bolds the Display column for row 0 and for any row
		/// whose next row has a deeper Level, and indents every cell by its Level. With levels 0,
		/// 1, 1, row 0 is bold, row 1 is not because 1 &lt; 1 fails, and the last row compares
		/// against a default of 1. It does nothing while m_dtSource is null.
		/// </summary>
		private void dgftColumn_FormatCellEvent(object sender, DataGridFlatTextBoxEventArgs e)
		{
			//This is to control how the fonts are displayed.

			if(m_dtSource!=null)
			{
				int intCurCell;
				int intNextCell;
				intCurCell = int.Parse(((DataTable)m_dtSource).Rows[e.Row].ItemArray.GetValue(0).ToString());
				if(e.Row>0 && e.Row < ( ((DataTable)m_dtSource).Rows.Count -1 ) )
					intNextCell = int.Parse(((DataTable)m_dtSource).Rows[e.Row+1].ItemArray.GetValue(0).ToString());
				else
					intNextCell = 1;
				if(e.Col==2)
					if(intCurCell<intNextCell || e.Row==0)
						e.CellFont = new Font(dgProfile.Font.Name,dgProfile.Font.Size,FontStyle.Bold);
				e.PrefixSpace = intCurCell;
			}
		}

		/// <summary>
		/// Asks about saving only while the grid mode is New or Edit. Yes leaves the form only if
		/// saveProfile succeeded, No leaves without saving, and any other mode leaves straight
		/// away.
		/// </summary>
		private void imgButtonOK_Click(object sender, System.EventArgs e)
		{
			if(dgProfile.Tag!=null)
				if(dgProfile.Tag.ToString()=="New" || dgProfile.Tag.ToString()=="Edit")
					if(DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.Profile_ConfirmSave),
						this,MessageBoxButtons.YesNo, MessageBoxIcon.Question)==System.Windows.Forms.DialogResult.Yes)
						{
							m_blnSaved = false;
							saveProfile();
							if(m_blnSaved)
							{
								m_blnSaved = false;
								callConnectionManager();
							}
						}
					else
						callConnectionManager();
				else
					callConnectionManager();
			else
				callConnectionManager();
		}

		private void imgButtonSave_Click(object sender, System.EventArgs e)
		{
			Application.DoEvents();
			saveProfile();
		}

		/// <summary>
		/// In New or Edit mode it offers to save, then always resets the state whatever the answer.
		/// </summary>
		private void imgButtonCancel_Click(object sender, System.EventArgs e)
		{
			if(dgProfile.Tag.ToString()=="New" || dgProfile.Tag.ToString()=="Edit")
			{
					System.Windows.Forms.DialogResult rslt = DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.Profile_ConfirmSave),
						this,MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if(rslt==System.Windows.Forms.DialogResult.Yes)
					{
						Application.DoEvents();
						saveProfile();
					}
			}
			initState();
		}

		/// <summary>
		/// Rebuilds the main form's location menus only when something was deleted, refreshes its
		/// sub-toolbars, and stops and disposes the timer and the table. Errors are logged and
		/// closing continues.
		/// </summary>
		private void FrmProfiles_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				if(m_blnDeleted)
					GUIContext.Instance.MainForm.setLocationProfileMenus();
				GUIContext.Instance.MainForm.checkSubToolbars();

				if(tmrGetDetails!=null)
				{
					tmrGetDetails.Enabled = false;
					tmrGetDetails.Dispose();
				}
				if(m_dtSource!=null)
				{
					m_dtSource.Clear();
					m_dtSource.Dispose();
				}

			
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo" );
			}
		}

		/// <summary>
		/// Swallows keystrokes on top-level rows (Level "0") whose DataType is not System.String,
		/// so those values cannot be typed.
		/// </summary>
		private void TextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(m_dtSource.Rows[dgProfile.CurrentCell.RowNumber].ItemArray.GetValue(0).ToString()=="0")
				if(m_dtSource.Rows[dgProfile.CurrentCell.RowNumber].ItemArray.GetValue(1).ToString()!="System.String")
					e.Handled = true;
		}

		/// <summary>
		/// Moves focus from the hidden and label columns to the Value column 3. When the next row
		/// is shallower than or level with the row after it, focus stays on this row. When it is
		/// shallower, the next row starts a group, so focus jumps to that row; for example, levels
		/// 0, 1, 2 at row 0 move focus to row 1. Setting CurrentCell raises this event again, but
		/// column 3 falls outside the checked range, so it stops there.
		/// </summary>
		private void dgProfile_CurrentCellChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(m_dtSource!=null)
					if(this.dgProfile.CurrentCell.ColumnNumber == 0 || this.dgProfile.CurrentCell.ColumnNumber==1 || this.dgProfile.CurrentCell.ColumnNumber==2)
						if(this.dgProfile.CurrentCell.RowNumber < m_dtSource.Rows.Count-2)
							if(int.Parse(m_dtSource.Rows[this.dgProfile.CurrentCell.RowNumber+1]["Level"].ToString()) < int.Parse(m_dtSource.Rows[this.dgProfile.CurrentCell.RowNumber+2]["Level"].ToString()))
								this.dgProfile.CurrentCell = new DataGridCell(this.dgProfile.CurrentCell.RowNumber + 1 ,3);
							else
							{
								this.dgProfile.CurrentCell = new DataGridCell(this.dgProfile.CurrentCell.RowNumber,3);
								return;
							}
						else
						{
							this.dgProfile.CurrentCell = new DataGridCell(this.dgProfile.CurrentCell.RowNumber,3);
							return;
						}
						
			}
			catch(Exception ex)
			{
				GUIContext.AppBugsHandler.Log(ex, "CyreZo" );
			}
		}

		/// <summary>
		/// Disables itself first so it runs once, shows a wait cursor, fills the defaults grid for
		/// the four listed editions and then builds the tree. Starter gets no defaults grid.
		/// </summary>
		private void tmrGetDetails_Tick(object sender, System.EventArgs e)
		{
			tmrGetDetails.Enabled = false;
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			if(GUIContext.MelsatiaEdition == ZMEdition.STANDARD || GUIContext.MelsatiaEdition == ZMEdition.OEM || GUIContext.MelsatiaEdition == ZMEdition.PROFESSIONAL || GUIContext.MelsatiaEdition==ZMEdition.VERSION6)
			{
				getStdProfiles();
				Application.DoEvents();
				dgProfile.Refresh();
			}

			addProfileNodes();

			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Works on the tree's selected node, not m_tnodeLast, and acts only on profile leaves.
		/// </summary>
		private void imgButtonDelete_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TreeNode tNSelected = tvwProfiles.SelectedNode;
			if(tNSelected != null)
			{
				if(tNSelected.Tag != null)
				{
					if(tNSelected.Tag is SpecProfileData)
					{
						m_tnodeLast = tNSelected;
						deleteProfile();
					}
				}
			}
		}

		/// <summary>
		/// Tells the combo column to show a dropdown for enum and Boolean rows and a text box for
		/// other types. The key filter is removed before it is added so repeated calls leave
		/// exactly one handler.
		/// </summary>
		private void dgCom_ComboSelectControl(int intRow, int intCol, out bool blnCtrl, TextBox txtCtrl)
		{
			System.Type typ = System.Type.GetType(m_dtSource.Rows[intRow]["DataType"].ToString());
			if(typ.IsEnum || typ == System.Type.GetType("System.Boolean"))
				blnCtrl = true;
			else
				blnCtrl = false;

			if(!blnCtrl)
			{
				txtCtrl.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
				txtCtrl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
			}
		}

		private void txtCtrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{

		}

		/// <summary>
		/// Fills the dropdown with the enum's member names, or with True and False for Boolean
		/// rows; any other type gets an empty list.
		/// </summary>
		private void dgCom_ComboBoxFill(FlexComboBox cmb)
		{
			System.Type typ = System.Type.GetType(m_dtSource.Rows[dgProfile.CurrentCell.RowNumber]["DataType"].ToString());
			
			cmb.Items.Clear();
			if(typ.IsEnum)
			{
				string[] items = Enum.GetNames(typ);
				for(int i=0; i<items.Length; i++)
				{
					cmb.Items.Add(new FlexListItem(items[i], items[i], null));
				}
			}
			else if(typ == typeof (bool))
			{
				cmb.Items.Add(new FlexListItem("True", "True", null));
				cmb.Items.Add(new FlexListItem("False", "False", null));
			}
		}

		#endregion
		#region Utility Functions

		/// <summary>
		/// When shown modally the form closes; as an MDI child it asks the main form to open the
		/// connectivity form.
		/// </summary>
		private void callConnectionManager()
		{
			if(this.Modal)
				this.Close();
			else
				GUIContext.Instance.MainForm.openConnectivityForm();
		}
		#endregion

		/// <summary>
		/// Tag of bearer nodes. PathOfProfile is the folder where saves are written and where the
		/// BROADBAND title check looks; TypeOfProfile is null when the folder name maps to no
		/// profile class.
		/// </summary>
		private class ProfileData
		{
			public string PathOfProfile;
			public Type TypeOfProfile;
			public ProfileData()
			{
				PathOfProfile="";
				TypeOfProfile=null;
			}

			public ProfileData(string strPath, Type typProfile)
			{
				PathOfProfile = strPath;
				TypeOfProfile = typProfile;
			}

		}


		/// <summary>
		/// Tag of profile leaves. OldFileName is the leaf's full file path and is replaced after a
		/// rename. OnlyView marks pre-defined files that the menu limits to View and Set as
		/// Default.
		/// </summary>
		private class SpecProfileData
		{
			public string OldFileName;
			public int BearerNodeIndex;
			public bool OnlyView;
			public SpecProfileData()
			{
				OldFileName = "";
				BearerNodeIndex = -1;
				OnlyView = false;
			}
			
			public SpecProfileData(string strOldFileName, int intBearerNodeIndex, bool blnOnlyView)
			{
				OldFileName = strOldFileName;
				BearerNodeIndex = intBearerNodeIndex;
				OnlyView = blnOnlyView;

			}
			
			
		}
		
	}
}
