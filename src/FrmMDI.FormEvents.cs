/*
 * Handles the main MDI window's lifecycle events and its menu and toolbar commands. Load points
 * the working directory at the executable's folder and opens the connectivity screen. The first
 * Activated runs one-time startup work. Closing has two paths keyed on shouldexit: by default it
 * hides the window to the tray, and after menuCommandDisconnectAndExit_Click sets the flag it
 * tears down timers, plugins and child forms. Most menu handlers hand a numeric code and a string
 * command to PerformPluginAct, reset the toolbar highlight, and reapply the AlwaysOnTop preference
 * to TopMost afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Menus;
using Crownwood.DotNetMagic.Common;
using System.Threading;
using System.Xml.XPath;


using System.Security;
using System.ServiceProcess;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Formatters;
using System.Xml.Serialization;


namespace CyreZo
{
	/// <summary>
	/// Summary description for FrmMDI.
	/// </summary>
	public partial class FrmMDI : CyreZo.RoundForm, IGUIPluginController
	{
	



#region GUI Implementation
 /// <summary>
 /// Only WLAN changes are handled. When byPassRadioStateonHiberantion is set, the notification is
 /// logged and skipped, and the flag is cleared. The flag therefore suppresses exactly one
 /// notification.
 /// </summary>
 private void OnRadioStatusChanged(NetworkType network, bool enNewRadioState)
 {
  try
  {
   if(network == NetworkType.WLAN)
   {
    if(byPassRadioStateonHiberantion)
    {
     GUIContext.AppBugsHandler.Log(LogInfoLevel.Debug, "Bypassing Radio State call for hibernation / Standby", "CyreZo");
     byPassRadioStateonHiberantion=false;
     return;
    }
    GUIContext.AppBugsHandler.Log(LogInfoLevel.Info,"Current WLAN radio state is changed from outside ["+((enNewRadioState)?"On]":"Off]"), "CyreZo");
    // The menu item always offers the opposite action. With the radio on, it shows the "radio off"
    // text, and the other way round.
    if(enNewRadioState)
     menuCommandWLANRadio.Text = GUIContext.ActiveLang.getString(CyreZo.Common.MenuMessages_WLANRadioOff);
    else
    {
     menuCommandWLANRadio.Text = GUIContext.ActiveLang.getString(CyreZo.Common.MenuMessages_WLANRadioOn);
     // Losing the radio drops a live WLAN connection and clears the cached wlanNetworks list.
     // Other connection types are left alone.
     if(IsConnected && ConnectedNetwork == NetworkType.WLAN)
      Disconnect();
     wlanNetworks = null;
    }
   }
  }
  catch(Exception eX)
  {
   GUIContext.AppBugsHandler.Log(eX,"CyreZo");
  }
 }
#endregion

 
 #region FrmMDI Form Event Handlers



 private void FrmMDI_Load(object sender, System.EventArgs e)
 {
  try
  {
   // Making the executable's folder the current directory lets relative file paths used later in
   // the session resolve against the install folder.
   string dir = Path.GetDirectoryName(Application.ExecutablePath);
   Directory.SetCurrentDirectory(dir);
   initVisibility();
   openConnectivityForm();
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
  }
 }

 private void FrmMDI_Enter(object sender, System.EventArgs e)
 {//do nothing
 }

 /// <summary>
 /// Activated fires on every activation. m_blnActivated limits the startup block to the first one,
 /// and it is set before the work runs, so a failure below is never retried.
 /// </summary>
 private void FrmMDI_Activated(object sender, System.EventArgs e)
 {
  try
  {
   Application.DoEvents();
   allowMove = true;
   if (!m_blnActivated)
   {
    CenterToScreen();

    m_blnActivated = true;

    tmrUsage.Enabled = true;

    // bool.Parse throws if the stored value is missing or is not "True" or "False" (case ignored).
    // The outer catch then logs it, and onApplicationOpened is skipped for the session.
    if(bool.Parse(GUIContext.DataHandler.ReadKey("FlagShowConProfOnStartup")))
    {
     // The flag is cleared and persisted before the manager opens, so the profiles manager appears
     // only on the first startup after the flag was set.
     GUIContext.DataHandler.WriteKey("FlagShowConProfOnStartup","False");
     GUIContext.DataHandler.UpdateGUIDataFile();
     openConnectionProfilesManager();
    }
    onApplicationOpened();
    // Update the Unique GIS Access Point
    try 
    {
     // Failures here are swallowed rather than logged, so they never reach the outer catch or stop
     // activation.
     NetworkManager.Instance.GetUniqueGISAccessPoint();
    }
    catch(Exception)
    {
    }
   }
  }

  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }


 private void FrmMDI_SizeChanged(object sender, System.EventArgs e)
 {
  try
  {
   // Minimizing shows the tray icon, and Normal or Maximized recentres the form. The container
   // panel is resized in every state.
   if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
   {
    notifyIconMDI.Visible = true;
   }
   else if (this.WindowState == System.Windows.Forms.FormWindowState.Maximized || this.WindowState == System.Windows.Forms.FormWindowState.Normal)
   {
    CenterToScreen();
   }

   resizeContainerPanel();
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }

 /// <summary>
 /// Raised by the RoundForm base with its own state value. The form is recentred for every state.
 /// Normal hides the tray icon, and Minimized shows it and refreshes its menu state.
 /// </summary>
 private void FrmMDI_WindowStateChanged (CyreZo.RoundFormState enState)
 {
  try
  {
   this.CenterToScreen();
   if (this.WindowState == System.Windows.Forms.FormWindowState.Normal)
   {
    notifyIconMDI.Visible = false;
   }
   else if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
   {
    notifyIconMDI.Visible = true;

    setNotifyIconMenusState();
   }

   if (enState == CyreZo.RoundFormState.Maximized)
   {
   }
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
  }
 }

 /// <summary>
 /// When shouldexit is false, a close request becomes hide-to-tray. Setting e.Cancel keeps the form
 /// and process alive, Restore is enabled, and the double-click and MDI-visible flags are reset.
 /// When shouldexit is true, the rest of the method tears the session down.
 /// </summary>
 private void FrmMDI_Closing(object sender, System.ComponentModel.CancelEventArgs e)
 {
  try
  {
   if (!shouldexit)
   {
    notifyIconMDI.Visible = true;
    setNotifyIconMenusState();
    this.Hide();
    logsForm.Hide();
    // Without this cancel, closing the main form from the title bar would end the application
    // instead of sending it to the tray.
    e.Cancel = true;
    this.menuItemRestore.Enabled = true;
    isDoubleClicked = isMDIUP = false;
   }
   else
   {
    // Ignore the MTU settings, since we need to disable all the traffic 
    // at the end of the session. 
    
    MTUSettings.IgnoreMTUSetting	=	true;
    onApplicationClosing();

    toolTipMDI.RemoveAll();
    toolTipMDI.Dispose();

    notifyIconMDI.Dispose();

    indicator25Gn3G.endScroll();
    indicatorWLAN.endScroll();

    // The Handle.txt file beside the executable is deleted only on a real exit, never on
    // hide-to-tray.
    if (File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),"Handle.txt")))
    {
     File.Delete(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),"Handle.txt"));
    }
    //shutdown all the application timers
    tmrUI.Enabled = tmrLocatorPopup.Enabled = tmrUsage.Enabled =
     tmrConnection.Enabled = tmrStartApp.Enabled = false;


    // Timers are disabled first, then their Tick handlers are detached, then they are disposed, so
    // no tick can run against objects that are being released.
    this.tmrConnection.Tick -= new System.EventHandler(this.tmrConnection_Tick);
    this.tmrStartApp.Tick -= new System.EventHandler(this.tmrStartApp_Tick);
    this.tmrUsage.Tick -= new System.EventHandler(this.tmrUsage_Tick);

    tmrUI.Dispose();
    tmrUsage.Dispose();
    tmrConnection.Dispose();
    tmrStartApp.Dispose();
    tmrLocatorPopup.Dispose();
    tmrStartApp=tmrConnection=tmrUsage=null;
    // m_blnClosing is raised after the timers stop and before plugin events are unhooked and the
    // plugins are unloaded.
    m_blnClosing = true;
    unhookFromPluginsEvents();

    // Stop the SMS Service Thread...
    PerformPluginAct(800, new object[] {"STOPSMSTHREAD"});


    // Plugins are unloaded only after the SMS thread stop request and after this form has unhooked
    // from their events.
    unloadGUIPlugins();

    closeMenus();

    // Pending window messages are processed before the logs and connectivity forms are closed.
    Application.DoEvents();

    if (logsForm !=null) logsForm.Close();
    if (m_objFrmConnectivity != null) m_objFrmConnectivity.Close();
    // Change with Infinite for both arguments stops the System.Threading.Timer from firing again
    // before Dispose. If any step in this block throws, the remaining teardown is skipped, but the
    // finally block still runs.
    m_tmrSendSMS.Change(Timeout.Infinite, Timeout.Infinite);
    m_tmrSendSMS.Dispose();
    m_tmrSendSMS = null;

    // The form's own lifecycle handlers are detached so they no longer run for this form once
    // teardown has begun.
    base.Load-=new EventHandler(this.FrmMDI_Load);
    this.Closing-=new System.ComponentModel.CancelEventHandler(this.FrmMDI_Closing);
    base.SizeChanged-=new System.EventHandler(this.FrmMDI_SizeChanged);
    base.Activated-=new System.EventHandler(this.FrmMDI_Activated);
    base.WindowStateChanged-=new RoundFormStateChangedHandler(this.FrmMDI_WindowStateChanged);

    wlanNetworks = null;
    m_objLastMDIClient = null;
    m_objProfile = null;
    sessionLoadControl = null;
    objActivationCtrl = null;
    GUIContext.NetworkHandler.Dispose();

    // The batch file in the RepairTools subfolder is run with the argument "enable", and only if
    // it exists.
    string richWinFilePath = Path.GetDirectoryName(Application.ExecutablePath)+"\\RepairTools\\odyssey.bat";
    if(File.Exists(richWinFilePath)) 
     GUIContext.StartProcessExe(richWinFilePath,true,true,"enable");
   }
  }
  catch (Exception ex)
  {
   GUIContext.AppBugsHandler.Log(ex, "CyreZo");
  }
  finally
  {
   // The finally block runs on both the hide and exit paths and after any exception. ZMClose.exe
   // starts only on a real exit while m_boolShuttingDown is false, which
   // menuCommandDisconnectAndExit_Click guarantees before calling Close.
   if(shouldexit  && !m_boolShuttingDown)
    GUIContext.StartProcessExe(@"ZMClose.exe",false,true,"ZMClose");// Sent in the arguments
   System.GC.Collect();
  }
 }

 private void OnMDIClientClosing(object sender, System.ComponentModel.CancelEventArgs e)
 {
  try
  {
   // On a real exit, the container panel is made visible again when a child MDI client closes.
   // Otherwise nothing changes.
   if (shouldexit)
    if (flexPanelContainer != null) flexPanelContainer.Visible = true;
  } 
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
  }

 }

 #endregion
 #region Timer Methods

 int intCount = 0;
 int m_intLevel = 0;

 private void tmrStartApp_Tick(object sender, System.EventArgs e)
 {
 }

 /// <summary>
 /// Shows the elapsed connection time. TimeSpan.ToString adds a seven-digit fraction when one
 /// exists, and cutting at the last '.' drops it. For example, 1 h 2 min 3.5 s gives
 /// "01:02:03.5000000", which becomes "01:02:03". The result is also kept in strDuration.
 /// </summary>
 private void tmrConnection_Tick(object sender, System.EventArgs e)
 {
  try
  {
   TimeSpan tsDuration = new TimeSpan(DateTime.Now.Ticks - m_dtConStarted.Ticks);
   strDuration = tsDuration.ToString();
   if (strDuration.LastIndexOf(".") > 0) strDuration = strDuration.Substring(0, strDuration.LastIndexOf("."));
   lblTimeConnectedValue.Text = strDuration;

  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
  }
 }

 #endregion

 #region GUIContext Update Methods

  internal bool AutoDisconnectCanShow
  {
   get
   {
    return m_autoDisconnectCanShow;
   }
   set
   {
    m_autoDisconnectCanShow = value;
   }
  }
 /// <summary>
 /// Uses the same computation as tmrConnection_Tick but touches neither the label nor strDuration.
 /// It returns "00:00:00" when the computation throws.
 /// </summary>
 private string getConnectionDuration()
 {
  string strTime = "00:00:00";

  try
  {
   TimeSpan tsDuration = new TimeSpan(DateTime.Now.Ticks - m_dtConStarted.Ticks);
   strTime = tsDuration.ToString();
   if (strTime.LastIndexOf(".") > 0) strTime = strTime.Substring(0, strTime.LastIndexOf("."));
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }

  return strTime;
 }
 /// <summary>
 /// Passing false shows the wait cursor and disables menus, toolbar and status indicators, and true
 /// restores them. Callers bracket a long operation with false and then true, as menuBand_Click
 /// does in its finally block.
 /// </summary>
 public void enableDisableFormControls(bool blnValue)
 {
  try
  {
   if (!blnValue)
   {
    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
   }
   else
   {
    this.Cursor = System.Windows.Forms.Cursors.Default;
   }

   enableDisableMenus(blnValue);
   enableDisableToolbar(blnValue);
   enableDisableStatusBar(blnValue);
   enableDisableNotifyIconMenu(blnValue);
   positionIndicators();
   // Pumping messages here repaints the cursor and enabled states before the caller's blocking
   // work begins.
   Application.DoEvents();
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }

 }

 private void enableDisableMenus(bool blnValue)
 {
  try
  {
   // The whole menu control follows the flag, and each check method also receives it to adjust its
   // own menu.
   menuControlMDI.Enabled = blnValue;
   checkFileMenu(blnValue);

   checkSettingsMenu(blnValue);

   checkHelpMenu(blnValue);
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }


 private void enableDisableToolbar(bool blnValue)
 {
  try
  {
   // These four toolbar buttons share one value. imgButtonSkype is not included.
   imgButtoniPass.Enabled = imgButtonSupport.Enabled = imgButtonFindAccess.Enabled
    = imgButtonConnect.Enabled = blnValue;
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }

 private void enableDisableStatusBar(bool blnValue)
 {
  try
  {
   indicator25Gn3G.Enabled = blnValue;
   indicatorWLAN.Enabled = blnValue;
   indicatorDialup.Enabled = blnValue;
   indicatorLAN.Enabled = blnValue;
   indicatorSMS.Enabled = blnValue;
   indicatorVPN.Enabled = blnValue;
   // Traffic controls are recomputed after the six indicators are toggled.
   setTrafficControls();
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }

 /// <summary>
 /// The body is empty, so the tray icon's menu is not changed by enableDisableFormControls.
 /// </summary>
 private void enableDisableNotifyIconMenu(bool blnValue)
 {
 }


 private void pctbxConState_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
 {
  try
  {
  }
  catch(Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
  }
 }
#endregion

 #region Toolbar Event Methods

 #region Connection Methods

 private void onMouseOverHandSupportedCtrl(object sender, System.EventArgs e)
 {
  try
  {
   // The hand cursor is applied only while the menu control is enabled. While
   // enableDisableFormControls(false) is in effect, hovering does not replace the wait cursor.
   if(menuControlMDI.Enabled)
    this.Cursor = System.Windows.Forms.Cursors.Hand;
  }
  catch (Exception m)
  {
   GUIContext.AppBugsHandler.Log(m,"CyreZo");
  }
 }

 private void onMouseOutHandSupportedCtrl(object sender, System.EventArgs e)
 {
  try
  {
   // This check likewise leaves the wait cursor in place while controls are disabled.
   if(menuControlMDI.Enabled)
    this.Cursor = System.Windows.Forms.Cursors.Default;
  }
  catch (Exception m)
  {
   GUIContext.AppBugsHandler.Log(m, "CyreZo");
  }
 }

 private void onMouseOverHandiPassCtrl(object sender, System.EventArgs e)
 {
  try
  {
   if(menuControlMDI.Enabled)
    this.Cursor = System.Windows.Forms.Cursors.Hand;
  }
  catch (Exception m)
  {
   GUIContext.AppBugsHandler.Log(m, "CyreZo");
  }
 }

 private void onMouseOutHandiPassCtrl(object sender, System.EventArgs e)
 {
  try
  {
   if(menuControlMDI.Enabled)
    this.Cursor = System.Windows.Forms.Cursors.Default;
  }
  catch (Exception m)
  {
   GUIContext.AppBugsHandler.Log(m, "CyreZo");
  }
 }
 #endregion

 #region View Tool Bar Button

private void menuCommandNetworkConnectivity_Click(object sender, System.EventArgs e)
{
 try
 {
  // Returns early when the connectivity form is already the last MDI client, so re-selecting the
  // current screen does nothing.
  if (m_objLastMDIClient != null && m_objLastMDIClient.Name == "FrmConnectivity" ) return;
  // The Connect button is highlighted with its ON image and white text, and the other three
  // buttons get OFF images and black text. Invalidate queues each repaint rather than drawing
  // immediately.
  imgButtonConnect.ImageOff = imgButtonConnect.ImageOn = GUIContext.ActiveSkin.IMAGES_CONNECTON;

  imgButtonConnect.ForeColor = Color.White;
  imgButtonConnect.Invalidate(); 	

  imgButtonFindAccess.ImageOff = imgButtonFindAccess.ImageOn = GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;

  imgButtonFindAccess.ForeColor = Color.Black;
  imgButtonFindAccess.Invalidate(); 


  imgButtonSupport.ImageOff = imgButtonSupport.ImageOn = GUIContext.ActiveSkin.IMAGES_SUPPORT_OFF;

  imgButtonSupport.ForeColor = Color.Black;
  imgButtonSupport.Invalidate(); 

  imgButtonSkype.ImageOff = imgButtonSkype.ImageOn = GUIContext.ActiveSkin.IMAGES_SKYPE_OFF;

  imgButtonSkype.ForeColor = Color.Black;
  imgButtonSkype.Invalidate(); 


  indicatorTicker.ScrollDirection = ZMScrollDirection.Horizontal;
  indicatorTicker.Caption = "Connectivity screen selected.";

  openConnectivityForm();
 }
 catch (Exception objEx)
 {
  GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
 }
}
private void OnClickFileVoIPMenu(object sender, System.EventArgs e)
{
 try
 {
  // Reuses the Skype toolbar button's mouse-up handler and passes null for both arguments.
  imgButtonSkype_MouseUp(null,null);
 }
 catch (Exception objEx)
 {
  GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
 }
}
private void menuCommandNetworkLocator_Click(object sender, System.EventArgs e)
{
 try
 {
  // Uses the same early-return guard as the connectivity command, keyed on the FrmLocationSearch
  // form name.
  if (m_objLastMDIClient != null && m_objLastMDIClient.Name == "FrmLocationSearch" ) return;
  imgButtonFindAccess.ImageOff = imgButtonFindAccess.ImageOn = GUIContext.ActiveSkin.IMAGES_ZM_LOCATORON;

  // Refresh repaints at once, unlike the Invalidate calls used in the connectivity handler.
  imgButtonFindAccess.Refresh();

  imgButtonFindAccess.ForeColor = Color.White;
  imgButtonConnect.ImageOff = imgButtonConnect.ImageOn = GUIContext.ActiveSkin.IMAGES_CONNECTOFF;

  imgButtonConnect.Refresh();

  imgButtonConnect.ForeColor = Color.Black;  
  
  imgButtonSupport.ImageOff = imgButtonSupport.ImageOn = GUIContext.ActiveSkin.IMAGES_SUPPORT_OFF;

  imgButtonSupport.Refresh();

  imgButtonSupport.ForeColor = Color.Black; 

  imgButtonSkype.ImageOff = imgButtonSkype.ImageOn = GUIContext.ActiveSkin.IMAGES_SKYPE_OFF;

  imgButtonSkype.ForeColor = Color.Black;
  imgButtonSkype.Invalidate();

  indicatorTicker.ScrollDirection = ZMScrollDirection.Horizontal;
  indicatorTicker.Caption = "Locator screen selected.";

  // Code 100 with "OPEN" shows the locator. TopMost is then reapplied because a newly opened
  // screen can change window order. It is only ever set to true here, never back to false.
  PerformPluginAct(100, new Object[1] { "OPEN" });
  
  if(GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop==true)
    this.TopMost = true;
  
  
 }
 catch (Exception objEx)
 {
  GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
 }

}

#endregion

 /// <summary>
 /// Steps run in order: the UI is hidden, the VPN is dropped before the underlying connection, and
 /// then the two flags are set before Close. Setting shouldexit makes FrmMDI_Closing take the
 /// teardown path. Clearing m_boolShuttingDown lets its finally block start ZMClose.exe.
 /// </summary>
 private void menuCommandDisconnectAndExit_Click(object sender, System.EventArgs e)
 {
  Hide();
  notifyIconMDI.Visible = false;


  if (logsForm != null) logsForm.Hide();


  if (isVPNConnected)			
   DisconnectCorporateNetwork();


  if (IsConnected)
   Disconnect();

  m_boolShuttingDown = false; 
  // To make sure that the logs form Hide() method is not called after this event. 

  shouldexit = true;
  Close();
  
 }



 private void menuCommandEdit_PopupStart(MenuCommand objMenu)
 {
 }

 private void menuCommandCut_Click(object sender, System.EventArgs e)
 {
 }

 private void menuCommandCopy_Click(object sender, System.EventArgs e)
 {
 }

 private void menuCommandPaste_Click(object sender, System.EventArgs e)
 {
 }

 private void menuCommandDelete_Click(object sender, System.EventArgs e)
 {
 }

 private void menuCommandSelect_Click(object sender, System.EventArgs e)
 {
 }

 private void menuCommandUndo_Click(object sender, System.EventArgs e)
 {
 }


 private void menuCommandSessionReport_Click(object sender, System.EventArgs e)
 {
  try
  {
   // The toolbar highlight is reset because the report opens through a plugin rather than as a
   // toolbar screen. Exceptions in this handler are discarded without logging.
   this.ResetToolbarButtons();
   PerformPluginAct(200, new Object[1] { "OPENSESSIONREPORT" });

   if(GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop==true)
    this.TopMost = true;

   indicatorTicker.ScrollDirection = ZMScrollDirection.Horizontal;
   indicatorTicker.Caption = GUIContext.ActiveLang.getString(CyreZo.Common.SessionReportAppearing);
  }
  catch (Exception)
  {
  }
 }

 private void menuCommandUsageReport_Click(object sender, System.EventArgs e)
 {
  try
  {
   this.ResetToolbarButtons();
   PerformPluginAct(200, new Object[1] { "OPENUSAGEREPORT" });

   if(GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop==true)
    this.TopMost = true;

   indicatorTicker.ScrollDirection = ZMScrollDirection.Horizontal;
   indicatorTicker.Caption = GUIContext.ActiveLang.getString(CyreZo.Common.UsageReportAppearing);
  }
  catch (Exception)
  {
  }
 }
 private void OnClickViewCostAssistantMenu(object sender, System.EventArgs e)
 {
  try
  {
   this.ResetToolbarButtons();
   // Code 7000 is used only for the cost assistant report in this file.
   PerformPluginAct(7000, new Object[1] { "OPEN_CA_REPORT" });
  }
  catch(Exception objEx) {GUIFuncLib.ActiveBugsHandler.Log(objEx,"CyreZo");}
 }

 private void menuCommandViewOakleyLogs_Click(object sender, System.EventArgs e)
 {
  try
  {
   // Uses the INTR_GEN_QUERY_CASE code, with the enum member's name as the command string.
   PerformPluginAct(INTR_GEN_QUERY_CASE, new Object[1] { MauiQuerryEnums.VIEWTROUBLESHOOTINGLOGS.ToString() });
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
  }
 }

 private void menuCommandLogMails_Click(object sender, System.EventArgs e)
 {
  try
  {
   // Code 1000 is shared with the diagnostics and preferences commands, and the string selects
   // which screen opens.
   PerformPluginAct(1000, new Object[1] { "OPENLOGS" });

   if(GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop==true)
    this.TopMost = true;
  }
  catch (Exception)
  {
  }

 }

 private void menuCommandAdapters_Click(object sender, System.EventArgs e)
 {
  try
  {
   this.ResetToolbarButtons();
   PerformPluginAct(1000, new Object[1] { "OPENDIAGNOSTICS" });

   if(GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop==true)
    this.TopMost = true;
  }
  catch (Exception)
  {
  }
 }

 private void menuCommandDeviceManager_Click(object sender, System.EventArgs e)
 {
  try
  {
   // Code 2000 opens the device manager. menuCommandChangeDevice_Click sends the same command
   // without a try block.
   PerformPluginAct(2000, new Object[1] { "OPENDEVICEMANAGER" });

   if(GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop==true)
    this.TopMost = true;
  }
  catch (Exception)
  {
  }
 }

 private void menuCommandConnectivity_Click(object sender, System.EventArgs e)
 {
  try
  {
   // A new FrmConnectivity is created on every click, with no check for an already visible one,
   // unlike menuCommandNetworkConnectivity_Click.
   FrmConnectivity objConnForm = new FrmConnectivity();
   ShowMDIClient(objConnForm);
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx, "CyreZo");
  }
 }

 private void menuCommandExpToSIM_Click(object sender, System.EventArgs e)
 {
  try
  {
   // Code 800 is shared with the SMS and SIM PIN commands, and the string selects the action.
   PerformPluginAct(800, new Object[1] { "OPENEXPTOSIM" });
  }
  catch (Exception)
  {
  }
 }

 private void menuCommandImpFromSIM_Click(object sender, System.EventArgs e)
 {
  try
  {
   PerformPluginAct(800, new Object[1] { "OPENIMPTOSIM" });
  }
  catch (Exception)
  {
  }
 }


 private void menuCommandExpToOutlook_Click(object sender, System.EventArgs e)
 {
  try
  {
   // Code 500 covers the Outlook and file import and export commands.
   PerformPluginAct(500, new Object[1] { "OPENEXPTOOUTLOOK" });
  }
  catch (Exception)
  {
  }
 }

 private void menuCommandImpFromOutlook_Click(object sender, System.EventArgs e)
 {
  try
  {
   PerformPluginAct(500, new Object[1] { "OPENIMPTOOUTLOOK" });
  }
  catch (Exception)
  {
  }
 }

 private void menuCommandExpToFile_Click(object sender, System.EventArgs e)
 {
  try
  {
   PerformPluginAct(500, new Object[1] { "OPENEXPTOFILE" });
  }
  catch (Exception)
  {
  }
 }

 private void menuCommandImpFromFile_Click(object sender, System.EventArgs e)
 {
  try
  {
   PerformPluginAct(500, new Object[1] { "OPENIMPTOFILE" });
  }
  catch (Exception)
  {
  }
 }

 private void menuCommandSwitchGPRS_Click(object sender, System.EventArgs e)
 {
  try
  {
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }

 private void menuCommandChangeDevice_Click(object sender, System.EventArgs e)
 {
  PerformPluginAct( 2000, new object[1] { "OPENDEVICEMANAGER" });
 }

 private void menuCommandConfigureWlanCard_Click(object sender, System.EventArgs e)
 {
  // Does nothing when there is no active WLAN plugin. The Plug and Play ID is taken only from a
  // NetworkAdapter or a CCXNetworkAdapter. Any other selected device type, or none, leaves strPNP
  // null, and no window is shown.
  DevicePlugin objCTDCtrl = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
  if (objCTDCtrl == null) return;
  HardwareDevice ctdSel = objCTDCtrl.SelectedDevice;
  string strPNP = null;

  if (ctdSel is NetworkAdapter)
   strPNP = (ctdSel as NetworkAdapter).PlugNPlayID;
  else if(ctdSel is CCXNetworkAdapter)
   strPNP = (ctdSel as CCXNetworkAdapter).PlugNPlayID;

  if (strPNP != null)
   DevicesUtil.ShowWLANWindow(strPNP);
 }

 private void menuCommandPersonalAccpountCredentials_Click(object sender, System.EventArgs e)
 {
  FrmDialSettings frmSettings = new FrmDialSettings();
  this.ShowMDIDialog(frmSettings);
  // Unlike most handlers here, TopMost is assigned straight from the preference, so it can also
  // become false.
  this.TopMost = GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
 }

 private void onProxyManagerClicked(object sender, System.EventArgs e)
 {
  try
  {
   // Uses GEN_QUERY_CASE, not the INTR_GEN_QUERY_CASE used for the troubleshooting logs.
   PerformPluginAct
    (
    GEN_QUERY_CASE, 
    new object[1] { (MauiQuerryEnums.VIEWPROXYMANAGER).ToString() }
    );
  }
  catch(Exception excep)
  {
   GUIContext.AppBugsHandler.Log(excep,"CyreZo");
  }
 }

 private void menuCommandWLANRadio_Click(object sender, System.EventArgs e)
 {

  // The current radio state is read from the menu text. If the text is the "radio off" string, the
  // radio is on and this click turns it off. Only a WLAN connection is disconnected first, and the
  // cached network list is cleared.
  if (menuCommandWLANRadio.Text == GUIContext.ActiveLang.getString(CyreZo.Common.MenuMessages_WLANRadioOff))
  {
   if(ConnectedNetwork == NetworkType.WLAN)
   {
    GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Disconnecting current WLAN connection due to radio off.", "CyreZo");
    Disconnect();
   }
   wlanNetworks = null;
   changeWLANRadioStatus(false);
   menuCommandWLANRadio.Text = GUIContext.ActiveLang.getString(Common.MenuMessages_WLANRadioOn);
  }
  else
  {
   changeWLANRadioStatus(true);
   menuCommandWLANRadio.Text = GUIContext.ActiveLang.getString(Common.MenuMessages_WLANRadioOff);
  }
 }

 private void menuCommandCellularRadio_Click(object sender, System.EventArgs e)
 {
  // Uses the same text-as-state toggle as the WLAN radio, but no connection is dropped when the
  // cellular radio goes off.
  if (menuCommandCellularRadio.Text == GUIContext.ActiveLang.getString(Common.Menu_SwitchCellularRadioOff))
  {
   changeCellularRadioStatus(false);
   menuCommandCellularRadio.Text = GUIContext.ActiveLang.getString(Common.Menu_SwitchCellularRadioOn);
  }
  else
  {
   changeCellularRadioStatus(true);
   menuCommandCellularRadio.Text = GUIContext.ActiveLang.getString(Common.Menu_SwitchCellularRadioOff);
  }
 }

 private void menuCommandOptions_Click(object sender, System.EventArgs e)
 {
  // The status message is cleared before preferences open.
  StatusMesaages = "";
  this.ResetToolbarButtons();

  PerformPluginAct(1000, new Object[1] { "OPENPREFERENCES" });

  if(GUIContext.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop==true)
   this.TopMost = true;
 }

 private void menuCommandViewTechLogs_Click(object sender, System.EventArgs e)
 {
  // Delegates to the info indicator's mouse-up handler, passing null arguments.
  this.indicatorInfo_MouseUp(null,null);
 }


 private void menuCommandSwitchWLAN_Click(object sender, System.EventArgs e)
 {
  try
  {
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }



 private void menuCommandSMS_Click(object sender, System.EventArgs e)
 {
  PerformPluginAct(800, new Object[1] { "SHOWSMSFORM" });

 }

 private void menuCommandSMSSettings_Click(object sender, System.EventArgs e)
 {
  try
  {
   PerformPluginAct(800, new Object[1] { "OPENSMSSETTINGS" });
   indicatorTicker.ScrollDirection = ZMScrollDirection.Horizontal;
   indicatorTicker.Caption = GUIContext.ActiveLang.getString(Common.SMSManagerAppearing);
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }


 private void menuCommandEnableSIMPIN_Click(object sender, System.EventArgs e)
 {
  try
  {
   // Nothing happens when no active plugin implements ISIM.
   DevicePlugin objISIM = GUIFuncLib.GetActivePlugin(typeof(ISIM));

   if (objISIM != null)
   {
    // This acts as a toggle: a SIM reported as Locked gets Common.Disable, and any other state
    // gets Common.Enable.
    if (((ISIM)objISIM).SIMStatus.getStatus(SIMStateType.Locked))
     PerformPluginAct(800, new Object[1] { Common.Disable });
    else
     PerformPluginAct(800, new Object[1] { Common.Enable });
   }
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }

 private void menuCommandDisableSIMPIN_Click(object sender, System.EventArgs e)
 {
  try
  {
   PerformPluginAct(800, new Object[1] { Common.Disable });
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }

 private void menuCommandChangeSIMPIN_Click(object sender, System.EventArgs e)
 {
  try
  {
   PerformPluginAct(800, new Object[1] { Common.Change });
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }

 private void menuCommandBandSelection_Click(object sender, System.EventArgs e)
 {
 }

 private void menuCommandNetworkSelection_Click(object sender, System.EventArgs e)
 {
  try
  {
   // The dialog is modal and owned by this form. TopMost is set only when the preference asks for
   // it.
   FrmNetworkSel frmNetworkSel = new FrmNetworkSel();
   if(GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop==true) 
    frmNetworkSel.TopMost=true;
   frmNetworkSel.ShowDialog(this);
  }
  catch(Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
 }

 private void menuBand_Click(object sender, System.EventArgs e)
 {
  try
  {
   // Controls are disabled for the duration of the band switch, and the finally block re-enables
   // them even when SelectBand throws.
   enableDisableFormControls(false);

   DevicePlugin objPlugin = GUIFuncLib.GetActivePlugin(typeof(IBandSelection));

   // The chosen Band travels in the clicked menu item's Tag. If sender is not a MenuCommand, the
   // cast yields null, and the Tag access throws into the catch.
   if (objPlugin != null && (objPlugin as IBandSelection).SelectBand((Band)(sender as MenuCommand).Tag))
   {
    // Reset all the Radio Buttons...
    for (int inIndex = 0; inIndex < this.menuCommandBandSelection.MenuCommands.Count; inIndex++)
    {
     // Check marks change only when SelectBand returns true, giving radio-button behaviour. For
     // example, clicking the second of three items yields false, true, false.
     if (this.menuCommandBandSelection.MenuCommands[inIndex] == (sender as MenuCommand))
      this.menuCommandBandSelection.MenuCommands[inIndex].Checked = true;
     else
      this.menuCommandBandSelection.MenuCommands[inIndex].Checked = false;
    }
   }
  }
  catch (Exception objEx)
  {
   GUIContext.AppBugsHandler.Log(objEx,"CyreZo");
  }
  finally
  {
   enableDisableFormControls(true);
  }
 }
 #endregion

}
}
