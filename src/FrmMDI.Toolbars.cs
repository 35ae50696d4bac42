/*
 * Builds and drives the main window's top toolbar, its sub-toolbar panels and its menu bar, and
 * gives small entry points that open support, tips, LAN-wizard and user-guide views. Toolbar
 * clicks flow from the top buttons, or through pluginButtonClicked for buttons inside a
 * sub-toolbar panel, into the click*Process methods, which restore the form to its normal state
 * and hand off to ToolbarButton_Click. setLastSubToolBar maps the last pressed button to its
 * panel, and setPosOfSubToolBars places the panels against the toolbar. The radio helpers look up
 * the active device plugin for a network type, cast it to IRadio and set Enabled. Most methods
 * catch and log every exception instead of rethrowing, so their callers do not see failures.
 */
using System;
using System.Collections.Generic;
using System.Drawing ;
using System.Windows.Forms;
using System.IO;
using System.Timers;
using System.Resources;
using Microsoft.Win32;



using Crownwood.DotNetMagic.Menus;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;
using Infragistics.Win.UltraWinGrid;
















namespace CyreZo
    {
    #region Members of Types
    /// <summary>
    /// Has the same sender and EventArgs shape as EventHandler, so any ordinary event handler
    /// method matches it.
    /// </summary>
    public delegate void ButtonActionHandler(object sender, EventArgs e);
    /// <summary>
    /// Signature for a callback that receives a ToolTip together with the control passed alongside
    /// it; the delegate adds no behaviour of its own.
    /// </summary>
    public delegate void CenteredToolTipDelegate(ToolTip toolTip, Control componentToCenter);
    #endregion

    #region FrmMDI
    public partial class FrmMDI : RoundForm, IGUIPluginController
        {
        /// <summary>
        /// Opens FrmSupportNumbers as a modal dialog owned by this form; ShowDialog blocks until
        /// the user closes it. There is no try/catch here, so a failure goes up to the caller.
        /// </summary>
        private void showOnlineSupport()
            {
            FrmSupportNumbers frmSupportNumbers = new FrmSupportNumbers();
            // Copies the always-on-top preference so the dialog stays in front when that
            // preference is on.
            frmSupportNumbers.TopMost = GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
            frmSupportNumbers.ShowDialog(this);
            }
        #region Cls_Methods

        #region Public Methods (IIPassAPI)

        /// <summary>
        /// Calls the support button's MouseUp handler with a null sender and null event args, so
        /// the support page opens by the same path as a click on that button.
        /// </summary>
        public void ShowSupportPage() => imgButtonSupport_MouseUp(null, null);

        /// <summary>
        /// Shows the localized Common.NoSIM text as an information box owned by this form, with
        /// only an OK button.
        /// </summary>
        public void ShowNoSIMMessage() => DisplayMessage.Show(
            GUIContext.ActiveLang.getString(Common.NoSIM), this,
            MessageBoxButtons.OK, MessageBoxIcon.Information);

        /// <summary>
        /// Asks the plugin layer to run action 100 with the single argument "OPENLANWIZARD" and
        /// keeps whatever PerformPluginAct returns in searchedNetworks. There is no try/catch here.
        /// </summary>
        public void ShowLANWizard()
        {
            // Cleared first, so if PerformPluginAct throws, the field is left null and holds no
            // results from an earlier run.
            searchedNetworks = null;

            searchedNetworks = PerformPluginAct(100, new object[]{ "OPENLANWIZARD" });
        }
        /// <summary>
        /// Shows the tips dialog modally and branches on its result. Exceptions here go to
        /// GUIFuncLib.ActiveBugsHandler, not to GUIContext.AppBugsHandler as in the other methods.
        /// </summary>
        public void ShowTopTips()
        {
            try
            {
                frmTopTipsDial dTopTips = new frmTopTipsDial(supportInvoker);
                dTopTips.TopMost = GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop;
                // DialogResult.OK opens the support page through ShowSupportPage. Any other
                // result, such as Cancel or closing the window, calls
                // NetworkManager.Instance.OnCancelSupport.
                if (dTopTips.ShowDialog(this) == DialogResult.OK)
                    ShowSupportPage();
                else
                    NetworkManager.Instance.OnCancelSupport();
            }
            #region catch Exceptions
            catch (Exception ex)
            {
                GUIFuncLib.ActiveBugsHandler.Log(ex, "CyreZo");
            }
            #endregion
        }


        /// <summary>
        /// Replaces the current tracked MDI child with a new FrmUserGuide and hides the toolbar
        /// container panel behind it.
        /// </summary>
        public void showUserGuide()
        {
            try
            {
                // Hides the previous child before m_objLastMDIClient is overwritten, because after
                // that line the old child can no longer be reached through the field.
                hideLastMDIClient();

                FrmUserGuide dclient = new FrmUserGuide();
                // The cast throws when FrmUserGuide is not an MDIClientForm. The catch then logs
                // the error, and no child is shown.
                m_objLastMDIClient = ((MDIClientForm)(dclient));
                // MdiParent is set before Show so the guide opens inside this frame and not as a
                // separate top-level window.
                dclient.MdiParent = this;
                // Subscribes this form's OnGetDimensions and OnMDIClientClosing handlers to the
                // new child's GetDimensions and Closing events.
                dclient.GetDimensions += new MDIClientGetDimensionsHandler(OnGetDimensions);
                dclient.Closing += new System.ComponentModel.CancelEventHandler(OnMDIClientClosing);
                // TopMost is only ever set to true here and is never reset to false.
                if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop) dclient.TopMost = true;
                dclient.Show();

                // Runs only after Show returns. If any earlier step throws, flexPanelContainer
                // stays visible.
                flexPanelContainer.Visible = false;
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }
        #endregion

        #region IRadio API

        /// <summary>
        /// Picks the CDMA plugin first and falls back to GPRS; if neither exists it does nothing.
        /// Form controls are disabled while IRadio.Enabled is set. The finally block re-enables
        /// them, and it also runs on the early return, so controls are re-enabled even when they
        /// were never disabled.
        /// </summary>
        private void switch25G3GRadio(bool blnEnable)
        {
            try
            {
                DevicePlugin actPlugin = GUIFuncLib.GetActivePlugin(NetworkType.CDMA);

                if (actPlugin == null)
                    actPlugin = GUIFuncLib.GetActivePlugin(NetworkType.GPRS);

                if (actPlugin == null)
                    return;

                // The cast on the next line throws InvalidCastException if the plugin does not
                // implement IRadio. The catch logs it, and finally still re-enables the controls.
                enableDisableFormControls(false);

                ((IRadio)actPlugin).Enabled = blnEnable;
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
            finally
            {
                enableDisableFormControls(true);
            }
        }
        /// <summary>
        /// Sets the WLAN radio without first checking its current state and writes three kinds of
        /// Info log entries: intent, success, or failure followed by the exception. Unlike
        /// switchWLANRadio, it leaves the form controls alone.
        /// </summary>
        private void changeWLANRadioStatus(bool newstate)
        {
            try
            {
                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Applying wlan radio " + ((newstate) ? "On" : "Off"), "CyreZo");

                DevicePlugin actPlugin = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);

                // No WLAN plugin means a silent return, after the "Applying" line has already been
                // logged.
                if (actPlugin == null) return;

                ((IRadio)actPlugin).Enabled = newstate;

                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Successfully changed WLAN radio state " + ((newstate) ? "on" : "off"), "CyreZo");
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Fail to change WLAN radio state to " + ((newstate) ? "on" : "off") + ""  , "CyreZo");
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
            #endregion
        }
        /// <summary>
        /// Returns true only when the radio was actually switched. For example, if the radio is
        /// already on and newstate is true, it returns false without logging. It also returns false
        /// when there is no WLAN plugin or when the setter throws.
        /// </summary>
        private bool changeWLANRadioState(bool newstate)
        {
            bool wlanRadioStateChanged = false;
            try
            {
                DevicePlugin actPlugin = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);

                if (actPlugin == null) return false;
                // Comparing first avoids a redundant setter call and log entries when the radio is
                // already in the requested state.
                if (((IRadio)actPlugin).Enabled == newstate) return false;

                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Applying wlan radio " + ((newstate) ? "On" : "Off"), "CyreZo");

                ((IRadio)actPlugin).Enabled = newstate;
                // Set only after the setter returns, so an exception from the setter leaves the
                // result false.
                wlanRadioStateChanged = true;

                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Successfully changed WLAN radio state " + ((newstate) ? "on" : "off"), "CyreZo");
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Fail to change WLAN radio state to " + ((newstate) ? "on" : "off") + "", "CyreZo");
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
            #endregion

            return wlanRadioStateChanged;
        }
        /// <summary>
        /// Looks for a cellular plugin in the fixed order CDMA, then GPRS, then WIMAX, and the
        /// first one found wins. Turning the radio on does not connect. Turning it off can
        /// disconnect first, as shown below.
        /// </summary>
        private void changeCellularRadioStatus(bool newstate)
        {
            try
            {
                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Appliying cellular radio " + ((newstate) ? "On" : "Off"), "CyreZo");
                DevicePlugin actPlugin = GUIFuncLib.GetActivePlugin(NetworkType.CDMA);

                if (actPlugin == null)
                {
                    actPlugin = GUIFuncLib.GetActivePlugin(NetworkType.GPRS);
                    if (actPlugin == null)
                        actPlugin = GUIFuncLib.GetActivePlugin(NetworkType.WIMAX);
                }

                if(actPlugin == null) return ;

                // Before turning the radio off, the current connection is dropped, but only if it
                // runs over CDMA, WIMAX or GPRS. For example, with newstate false and
                // ConnectedNetwork WLAN, Disconnect is skipped and only the cellular radio is
                // switched off.
                if (!newstate && IsConnected)
                    if (ConnectedNetwork == NetworkType.CDMA || ConnectedNetwork == NetworkType.WIMAX || ConnectedNetwork == NetworkType.GPRS)
                        Disconnect();

                ((IRadio) actPlugin).Enabled = newstate;
                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Successfully changed cellular radio state " + ((newstate) ? "on" : "off"), "CyreZo");
                
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Fail to change cellular radio state to " + ((newstate) ? "on" : "off") + "", "CyreZo");
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
            #endregion
        }
        /// <summary>
        /// Works like switch25G3GRadio but for the WLAN plugin. Controls are disabled around the
        /// setter, and finally re-enables them even on the early return.
        /// </summary>
        private void switchWLANRadio(bool blnEnable)
        {
            try
            {
                DevicePlugin actPlugin = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);

                if (actPlugin == null) return ;

                enableDisableFormControls(false);

                ((IRadio)actPlugin).Enabled = blnEnable;
            }

            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
            finally
            {
                enableDisableFormControls(true);
            }
        }

        #endregion


        #region Others (Set/Get/check/..)
        /// <summary>
        /// This function to place sub toolbars exatctly according to the last toolbars buttons.
        /// ( setting the place of the last build toolbars)
        /// </summary>
        /// <param name="flexPanelCurrent"></param>
        private void setPosOfSubToolBars(FlexPanel flexPanelCurrent)
        {
            try
            {
                // With no panel given, every sub-toolbar is repositioned. Each is bottom-aligned
                // with the toolbar: for example, toolbar Top 40 and Height 60 with a panel of
                // Height 30 gives panel Top 70, so both bottoms sit at 100. flexPanelSubConnect
                // sits 5 pixels right of its button. flexPanelSubSupport only has its Top set, so
                // its Left keeps its current value.
                if (flexPanelCurrent == null)
                {
                    flexPanelSubConnect.Left = imgButtonConnect.Left + 5;
                    flexPanelSubMessaging.Left = imgButtonFindAccess.Left;
                    flexPanelSubApplications.Left = imgButtonApplications.Left;
                    flexPanelSubiPass.Left = imgButtoniPass.Left;

                    flexPanelSubConnect.Top = flexPanelToolbar.Top + flexPanelToolbar.Height - flexPanelSubConnect.Height;
                    flexPanelSubMessaging.Top = flexPanelToolbar.Top + flexPanelToolbar.Height - flexPanelSubMessaging.Height;
                    flexPanelSubApplications.Top = flexPanelToolbar.Top + flexPanelToolbar.Height - flexPanelSubApplications.Height;
                    flexPanelSubSupport.Top = flexPanelToolbar.Top + flexPanelToolbar.Height - flexPanelSubSupport.Height;
                    flexPanelSubiPass.Top = flexPanelToolbar.Top + flexPanelToolbar.Height - flexPanelSubiPass.Height;
                }
                else
                    flexPanelCurrent.Top = flexPanelToolbar.Top + flexPanelToolbar.Height - flexPanelCurrent.Height;

            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }

        /// <summary>
        /// This function sets the prev built toolbar..
        /// </summary>
        private void setLastSubToolBar()
        {
            try
            {
                // Maps the last pressed top button to its panel; note that imgButtonFindAccess
                // pairs with flexPanelSubMessaging. A non-null button that matches none of the
                // five leaves m_flexPanelLast unchanged instead of clearing it.
                if (m_imgButtonLast != null)
                {
                    if (m_imgButtonLast == this.imgButtonConnect)
                        m_flexPanelLast = flexPanelSubConnect;
                    else if (m_imgButtonLast == this.imgButtonFindAccess)
                        m_flexPanelLast = flexPanelSubMessaging;
                    else if (m_imgButtonLast == this.imgButtonApplications)
                        m_flexPanelLast = flexPanelSubApplications;
                    else if (m_imgButtonLast == this.imgButtonSupport)
                        m_flexPanelLast = flexPanelSubSupport;
                    else if (m_imgButtonLast == this.imgButtoniPass)
                            m_flexPanelLast = flexPanelSubiPass;
                }
                else
                    m_flexPanelLast = null;
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }

        /// <summary>
        /// When press a plugin button in sub toolbar, it invokes both "SubToolbar_Click" event and the specific function.
        /// </summary>
        /// <param name="sender">plugin Button</param>
        /// <param name="e"></param>
        private void pluginButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not an ImgButton throws InvalidCastException here, and the
                // catch logs it.
                ImgButton imgPluginButton = (ImgButton)sender;
                
                // The parent panel decides which top-level process runs. The matching top button
                // is passed as sender, so ToolbarButton_Click sees the main button and not the
                // plugin button. A parent that matches no known panel does nothing.
                if (imgPluginButton.Parent is FlexPanel)
                {
                    if (imgPluginButton.Parent == flexPanelSubConnect)
                    {
                        // isPluginButton is true only while clickConnectProcess runs. That method
                        // catches all its own exceptions, so the reset on the next lines always
                        // takes place.
                        isPluginButton = true;
                        clickConnectProcess(imgButtonConnect, EventArgs.Empty);
                        isPluginButton = false;
                    }
                    else if (imgPluginButton.Parent == flexPanelSubMessaging)
                        clickMessagingProcess(imgButtonFindAccess, EventArgs.Empty);
                    else if (imgPluginButton.Parent == flexPanelSubApplications)
                        clickApplicationsProcess(imgButtonApplications, EventArgs.Empty);
                    else if (imgPluginButton.Parent == flexPanelSubSupport)
                        clickSupportProcess(imgButtonSupport, EventArgs.Empty);
                    else if (imgPluginButton.Parent == flexPanelSubiPass)
                        clickiPassProcess(imgButtoniPass, EventArgs.Empty);
                }
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }

        /// <summary>
        /// This function init all buttons of both Main Top toolbar.
        /// </summary>
        private void initToolbars()
        {
            // Styles the panels, gives each top button its caption, images and handlers, then
            // rebuilds flexPanelToolbar's child list. Handlers are added with +=, so each extra
            // call subscribes them again and a click would then fire each handler several times.
            try
            {
                
                flexPanelToolbar.BackColor = Color.White;
                flexPanelToolbar.BorderStyle = BorderStyle.None;

                flexPanelSubMessaging.BorderColor = flexPanelSubSupport.BorderColor = Color.Brown;
                flexPanelSubMessaging.BorderStyle = flexPanelSubSupport.BorderStyle = BorderStyle.FixedSingle;
                flexPanelSubMessaging.DrawImage = flexPanelSubSupport.DrawImage = GUIContext.ActiveSkin.IMAGES_BACK_SUBTOOLBAR;

                //img button for connect
                imgButtonConnect.Font = GUIContext.ActiveSkin.FONTS_BUTTON_BOLD;
                // clickConnectProcess compares the caption against this same localized string to
                // choose between opening the sub-toolbar and disconnecting. Changing this caption
                // elsewhere therefore changes what a click on the button does.
                imgButtonConnect.Caption = GUIContext.ActiveLang.getString(Common.VALDAVIOConnectionsOptions);
                imgButtonConnect.ImageOff = GUIContext.ActiveSkin.IMAGES_CONNECTOFF;
                // ImageOn and ImageOff are the same image for the connect, find-access and support
                // buttons, so they look the same in both states. Only imgButtonSkype gets two
                // different images.
                imgButtonConnect.ImageOn = GUIContext.ActiveSkin.IMAGES_CONNECTOFF;
                imgButtonConnect.Click += new EventHandler(imgButtonConnect_Click) ;
                imgButtonConnect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imgButtonConnect_MouseUp);
                imgButtonConnect.MouseEnter += new EventHandler(onMouseOverHandSupportedCtrl);
                imgButtonConnect.MouseLeave += new EventHandler(onMouseOutHandSupportedCtrl);

                //img button for network locator.
                imgButtonFindAccess.Caption = GUIContext.ActiveLang.getString(Common.LocationSearch);
                imgButtonFindAccess.Font = GUIContext.ActiveSkin.FONTS_BUTTON_BOLD;
                imgButtonFindAccess.ImageOff = GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;
                imgButtonFindAccess.ImageOn = GUIContext.ActiveSkin.IMAGES_ZM_LOCATOROFF;
                imgButtonFindAccess.Click += new EventHandler(imgButtonMessaging_Click);
                imgButtonFindAccess.MouseUp += new MouseEventHandler(imgButtonMessaging_MouseUp);
                imgButtonFindAccess.MouseEnter += new EventHandler(onMouseOverHandSupportedCtrl);
                imgButtonFindAccess.MouseLeave += new EventHandler(onMouseOutHandSupportedCtrl);

                //img button for support
                imgButtonSupport.Font = GUIContext.ActiveSkin.FONTS_BUTTON_BOLD;
                imgButtonSupport.Caption = GUIContext.ActiveLang.getString(Common.Support);
                imgButtonSupport.ImageOff = GUIContext.ActiveSkin.IMAGES_SUPPORT_OFF;
                imgButtonSupport.ImageOn = GUIContext.ActiveSkin.IMAGES_SUPPORT_OFF;
                imgButtonSupport.Click += new EventHandler(imgButtonSupport_Click);
                imgButtonSupport.MouseUp += new MouseEventHandler(imgButtonSupport_MouseUp);
                imgButtonSupport.MouseEnter += new EventHandler(onMouseOverHandSupportedCtrl);
                imgButtonSupport.MouseLeave += new EventHandler(onMouseOutHandSupportedCtrl);

                //img button for skype
                imgButtonSkype.Font = GUIContext.ActiveSkin.FONTS_BUTTON_BOLD;
                imgButtonSkype.Caption = "IXNOZA VoIP";
                imgButtonSkype.ImageOff = GUIContext.ActiveSkin.IMAGES_SKYPE_OFF;
                imgButtonSkype.ImageOn = GUIContext.ActiveSkin.IMAGES_SKYPE_ON;
                imgButtonSkype.Click += new EventHandler(imgButtonSkype_Click);
                imgButtonSkype.MouseUp += new MouseEventHandler(imgButtonSkype_MouseUp);
                // imgButtonSkype uses the iPass hover handlers, while the other buttons above use
                // the support hover handlers.
                imgButtonSkype.MouseEnter += new EventHandler(onMouseOverHandiPassCtrl);
                imgButtonSkype.MouseLeave += new EventHandler(onMouseOutHandiPassCtrl);

                //img button for iPass
                imgButtoniPass.Font = GUIContext.ActiveSkin.FONTS_BUTTON_BOLD;
                imgButtoniPass.Caption = "iPass";
                // imgButtoniPass gets only a caption, a font and a Click handler here. It has no
                // images and no hover handlers.
                imgButtoniPass.Click += new EventHandler(imgButtoniPass_Click);

            

                // imgButtonApplications is not added back below, so it never appears on the
                // toolbar after this method runs.
                if (flexPanelToolbar.Controls.Contains(imgButtonApplications))
                    flexPanelToolbar.Controls.Remove(imgButtonApplications);


                imgButtonConnect.CaptionAtBottom = true;
                imgButtonFindAccess.CaptionAtBottom = true;
                imgButtonSupport.CaptionAtBottom = true;
                imgButtonSkype.CaptionAtBottom = true;
                imgButtoniPass.CaptionAtBottom = true;


                // Clear detaches every existing child, including any the designer placed; in
                // WinForms this does not dispose them. The buttons are then added back in a fixed
                // order.
                flexPanelToolbar.Controls.Clear();
                flexPanelToolbar.Controls.Add(imgButtonConnect);
                flexPanelToolbar.Controls.Add(imgButtonFindAccess);
                flexPanelToolbar.Controls.Add(imgButtonSkype);
                flexPanelToolbar.Controls.Add(imgButtonSupport);
                flexPanelToolbar.Controls.Add(imgButtoniPass);
                flexPanelToolbar.Controls.Add(flexPanelMsgs);


                flexPanelMsgs.BackColor = Color.White;
                flexPanelMsgs.BorderColor = Color.White;
                flexPanelMsgs.BorderStyle = BorderStyle.None;
                //logo change by each theme
                pctbxLogo.Image = GUIContext.ActiveSkin.IMAGES_SMALL_LOGO;
                // Chained assignments give flexPanelMsgs and pctbxLogo the exact width and height
                // of the skin's small logo image.
                flexPanelMsgs.Width = pctbxLogo.Width = GUIContext.ActiveSkin.IMAGES_SMALL_LOGO.Width;
                flexPanelMsgs.Height = pctbxLogo.Height = GUIContext.ActiveSkin.IMAGES_SMALL_LOGO.Height;
                pctbxLogo.BorderStyle = BorderStyle.None;
                // Both are docked right. WinForms docks siblings according to their z-order, which
                // the SendToBack calls below adjust.
                flexPanelMsgs.Dock = pctbxLogo.Dock = DockStyle.Right;
                flexPanelMsgs.SendToBack();
                pctbxLogo.SendToBack();

                // Width follows the form, minus 24. Height shrinks by 1 on every call: for
                // example, 61 becomes 60, and a second call gives 59.
                flexPanelToolbar.Size = new System.Drawing.Size(this.Width - 24, flexPanelToolbar.Height-1);
                flexPanelToolbar.BorderColor = Color.White;
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }

        /// <summary>
        /// This function init all sub-toolbars ( toolbars of the main toolbar ).
        /// </summary>
        private void setSubToolbars()
        {
            // Only the connect sub-toolbar is built here; errors from it are logged and not
            // rethrown.
            try
            {
                // sets sub-toolbar buttons.
                setSubConnectButtons();
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }


        /// <summary>
        /// binding the 2.5G button for Connect button sub-toolbar
        /// onto flexPanelSubConnect.
        /// </summary>
        private void setSubConnectButtons()
        {
            // Each call creates a new GPRS-captioned button with no images, adds it to
            // flexPanelSubConnect and replaces the imgButton25G reference. Calling it again leaves
            // the earlier button on the panel as well.
            try
            {
                // set imgButton25G
                imgButton25G = new ImgButton(GUIContext.ActiveLang.getString(Common.GPRS),
                                                null ,
                                                null) ;
                GUIFuncLib.initToolbarImgButton(imgButton25G);
                flexPanelSubConnect.Controls.Add(imgButton25G);
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }

        private void checkSubConnectButtons()
        {
            ProfilesManager prManager = GUIContext.DataHandler.ProfilesMgr ;

            try
            {
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion

            // DoEvents processes pending window messages before returning, so queued clicks or
            // repaints can run other handlers inside this call.
            Application.DoEvents();
        }

        private void setSubMessagingButtons()
        {
        }

        private void checkSubMessagingButtons()
        {
        }

        private void setSubApplicationsButtons()
        {

        }

        private void checkSubApplicationsButtons()
        {

        }

        private void setSubSupportButtons()
        {

        }

        private void checkSubSupportButtons()
        {
       

        }

        /// <summary>
        /// This function does all nesssary things when clicking "Connect" button ( show/map the sub-toolbar )
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clickConnectProcess(object sender, EventArgs e)
        {
            // Restores the form to RoundFormState.NORMAL before acting, so the toolbar response
            // happens on a normal-state window.
            try
            {
                setFormState(RoundFormState.NORMAL);
                // The button caption acts as connection state. If it still matches the text set by
                // initToolbars, the click opens the sub-toolbar; any other caption makes the click
                // disconnect.
                if (imgButtonConnect.Caption == GUIContext.ActiveLang.getString(Common.VALDAVIOConnectionsOptions))
                {
                    ToolbarButton_Click(sender, e);
                }
                else
                    Disconnect();
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }
        
        /// <summary>
        /// This function does all nesssary things when clicking "Network Locator" button ( show/map the sub-toolbar )
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clickMessagingProcess(object sender, EventArgs e)
        {
            // Same pattern as clickConnectProcess, but with no branch: the form is always restored
            // and then ToolbarButton_Click is always called.
            try
            {
                setFormState(RoundFormState.NORMAL);
                ToolbarButton_Click(sender, e);
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }

        /// <summary>
        /// This function does all nesssary things when clicking "Applications" button ( show/map the sub-toolbar )
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clickApplicationsProcess(object sender, EventArgs e)
        {
            // Same restore-then-dispatch sequence, with the sender passed through unchanged.
            try
            {
                setFormState(RoundFormState.NORMAL);
                ToolbarButton_Click(sender, e);
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }

        /// <summary>
        /// This function does all nesssary things when clicking "Support" button ( show/map the sub-toolbar )
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clickSupportProcess(object sender, EventArgs e)
        {
            // Same restore-then-dispatch sequence; errors are logged and not rethrown.
            try
            {
                setFormState(RoundFormState.NORMAL);
                ToolbarButton_Click(sender, e);
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
            #endregion
        }

        /// <summary>
        /// This function does all nesssary things when clicking "iPass" button ( show/map the sub-toolbar )
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clickiPassProcess(object sender, EventArgs e)
        {
            // Same restore-then-dispatch sequence, reached directly or through
            // pluginButtonClicked.
            try
            {
                setFormState(RoundFormState.NORMAL);
                ToolbarButton_Click(sender, e);
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
            #endregion
        }
        #endregion


        #region Menus Functions

        private void closeMenus()
        {
            // Removing a handler through a new delegate instance works because C# delegates are
            // compared by target and method, not by reference.
            menuControlMDI.Click -= new EventHandler(OnHideSubToolbar);
            
            menuCommandCostAssistantSetting.PopupStart -= new CommandHandler(OnCmdHideSubToolbar);

            menuCommandEdit.PopupStart -= new CommandHandler(OnCmdHideSubToolbar);
            menuCommandView.PopupStart -= new CommandHandler(OnCmdHideSubToolbar);
            menuCommandProfMgr.PopupStart -= new CommandHandler(OnCmdHideSubToolbar);
            menuCommandToolKit.PopupStart -= new CommandHandler(OnCmdHideSubToolbar);
            menuCommandHelp.PopupStart -= new CommandHandler(OnCmdHideSubToolbar);


            // Empties the child items of these six commands; the top-level commands themselves
            // stay on menuControlMDI.
            menuCommandCostAssistantSetting.MenuCommands.Clear();
            menuCommandEdit.MenuCommands.Clear();
            menuCommandView.MenuCommands.Clear();
            menuCommandProfMgr.MenuCommands.Clear();
            menuCommandToolKit.MenuCommands.Clear();
            menuCommandHelp.MenuCommands.Clear();
        }
        /// <summary>
        /// This function creates all File menus at the Window form.
        /// </summary>
        private void createMenus()
        {
            try
            {
                // All menu colours come from the active skin, so a skin change shows only after
                // this method runs again.
                menuControlMDI.BackColor = GUIContext.ActiveSkin.COLORS_BACK_CONTROL;
                menuControlMDI.SelectedBackColor = GUIContext.ActiveSkin.COLORS_FILL_MENU_LEFTBAR;
                menuControlMDI.HighlightBackColor = GUIContext.ActiveSkin.COLORS_BACK_CONTROL;
                menuControlMDI.UseCustomColors = true;

                menuControlMDI.ItemBackColor = GUIContext.ActiveSkin.COLORS_BACK_MENUITEM;
                menuControlMDI.SelItemBackColor = GUIContext.ActiveSkin.COLORS_BACK_MENU_SELECTLEFT;
                menuControlMDI.LeftBarColor = GUIContext.ActiveSkin.COLORS_FILL_MENU_LEFTBAR;


                // A click on the menu bar, or the opening of any of the listed top menus, routes
                // to the sub-toolbar hiding handlers.
                menuControlMDI.Click += new EventHandler(OnHideSubToolbar);


                menuCommandFile.PopupStart += new CommandHandler(OnCmdHideSubToolbar);
                menuCommandView.PopupStart += new CommandHandler(OnCmdHideSubToolbar);
                menuCommandSettings.PopupStart += new CommandHandler(OnCmdHideSubToolbar);

                menuCommandTools.PopupStart += new CommandHandler(OnCmdHideSubToolbar);
                menuCommandHelp.PopupStart += new CommandHandler(OnCmdHideSubToolbar);


                // createFileMenuMenus and createEditMenus each catch their own exceptions, so a
                // failure in one of them does not stop the builders after it.
                createFileMenuMenus();
                createEditMenus();
                createViewMenus();
                createSettingsMenus();
                createProfileMgrMenus();
                createToolkitMenus();
                createHelpMenus();

                // The toolkit menu is built in every case but stays visible only when the edition
                // is ZMEdition.VALDAVIO.
                if (GUIContext.MelsatiaEdition != ZMEdition.VALDAVIO)
                    menuCommandToolKit.Visible = false;

            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion


        }
        #region Createing Menus functions
        private void createFileMenuMenus()
        {
            // Adds four items, then inserts the rest just before "Disconnect and Exit", finding
            // its index again each time. The final order is: Network Availability, VoIP, Find
            // Access, Import Proset Profiles, Import Contacts, Export Contacts, Disconnect and
            // Exit.
            try
            {
                //create Menu
                #region Create menuCommandNetworkConnectivity
                menuCommandNetworkConnectivity = new MenuCommand("&Network Availability");
                menuCommandFile.MenuCommands.Add(menuCommandNetworkConnectivity);
                menuCommandNetworkConnectivity.Click += new EventHandler(menuCommandNetworkConnectivity_Click);
                #endregion

                #region Create menuCommandVoIP
                menuCommandVoIP = new MenuCommand("IXNOZA &VoIP");
                menuCommandFile.MenuCommands.Add(menuCommandVoIP);
                menuCommandVoIP.Click += new EventHandler(OnClickFileVoIPMenu);
                #endregion


                #region Create menuCommandNetworkLocator
                menuCommandNetworkLocator = new MenuCommand("Find &Access");
                menuCommandFile.MenuCommands.Add(menuCommandNetworkLocator);
                menuCommandNetworkLocator.Click += new EventHandler(menuCommandNetworkLocator_Click);
                #endregion


                #region Create menuCommandDisconnectAndExit
                menuCommandDisconnectAndExit = new MenuCommand("Disconnect and &Exit");
                menuCommandFile.MenuCommands.Add(menuCommandDisconnectAndExit);
                menuCommandDisconnectAndExit.Click += new EventHandler(menuCommandDisconnectAndExit_Click);
                #endregion

                //create subMenu
                #region Create menuCommandImpFromFile
                menuCommandImpFromFile = new MenuCommand(GUIContext.ActiveLang.getString(Common.Contacts_From_File).Replace("F", "&F"));
                menuCommandImpFromFile.Click += new EventHandler(menuCommandImpFromFile_Click);
                #endregion

                #region Create menuCommandImpFromSIM
                // Replace is case-sensitive and prefixes every matching capital with an ampersand,
                // not just the first one. So a text with more than one capital S gets several
                // ampersands.
                menuCommandImpFromSIM = new MenuCommand(GUIContext.ActiveLang.getString(Common.Contacts_From_SIM_Card).Replace("S", "&S"));
                menuCommandImpFromSIM.Click += new EventHandler(menuCommandImpFromSIM_Click);
                #endregion

                #region create MenuCommand Import From Outlook
                menuCommandImpFromOutlook = new MenuCommand(GUIContext.ActiveLang.getString(Common.Contacts_From_Outlook).Replace("O", "&O"));
                menuCommandImpFromOutlook.Click += new EventHandler(menuCommandImpFromOutlook_Click);
                #endregion

                #region create MenuCommand Import From Lotus
                menuCommandImpFromLotusNotes = new MenuCommand(GUIContext.ActiveLang.getString(Common.Contacts_From_Lotus_Notes).Replace("L", "&L"));
                #endregion

                #region Create menuCommandImpProsetProfiles
                menuCommandImpProsetProfiles = new MenuCommand("Import Proset Profiles");
                // IndexOf is evaluated at insert time, so each inserted item lands directly before
                // "Disconnect and Exit", which stays last.
                menuCommandFile.MenuCommands.Insert(menuCommandFile.MenuCommands.IndexOf(menuCommandDisconnectAndExit), menuCommandImpProsetProfiles);
                menuCommandImpProsetProfiles.Click += new EventHandler(menuCommandImpProsetProfiles_Click);
                #endregion

                #region Create menuCommandExpToFile
                menuCommandExpToFile = new MenuCommand(GUIContext.ActiveLang.getString(Common.Contacts_To_File).Replace("F", "&F"));
                menuCommandExpToFile.Click += new EventHandler(menuCommandExpToFile_Click);
                #endregion

                #region Create menuCommandExpToSIM
                menuCommandExpToSIM = new MenuCommand(GUIContext.ActiveLang.getString(Common.Contacts_To_SIM_Card).Replace("S", "&S"));
                menuCommandExpToSIM.Click += new EventHandler(menuCommandExpToSIM_Click);
                #endregion

                #region create MenuCommand Export To Outlook
                menuCommandExpToOutlook = new MenuCommand(GUIContext.ActiveLang.getString(Common.Contacts_To_Outlook).Replace("O", "&O"));
                menuCommandExpToOutlook.Click += new EventHandler(menuCommandExpToOutlook_Click);
                #endregion

                #region create MenuCommand Export To Lotus
                menuCommandExpToLotusNotes = new MenuCommand(GUIContext.ActiveLang.getString(Common.Contacts_To_Lotus_Notes).Replace("L", "&L"));
                #endregion

                #region Add the contacts import and export submenus (the Lotus Notes items have no handler)
                MenuCommand menuCommandImport = new MenuCommand("&Import Contacts");
                // The import submenu holds exactly three items, in the order file, SIM, then
                // menuCommandImpFromOutlook.
                menuCommandImport.MenuCommands.AddRange(new MenuCommand[] { menuCommandImpFromFile, menuCommandImpFromSIM, menuCommandImpFromOutlook });
                menuCommandFile.MenuCommands.Insert(menuCommandFile.MenuCommands.IndexOf(menuCommandDisconnectAndExit), menuCommandImport);
                MenuCommand menuCommandExport = new MenuCommand("E&xport Contacts");
                // The export submenu mirrors the import one in the same order; both submenus are
                // local variables reachable only through the File menu.
                menuCommandExport.MenuCommands.AddRange(new MenuCommand[] { menuCommandExpToFile, menuCommandExpToSIM, menuCommandExpToOutlook });
                menuCommandFile.MenuCommands.Insert(menuCommandFile.MenuCommands.IndexOf(menuCommandDisconnectAndExit), menuCommandExport);
                #endregion
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }

        private void createEditMenus()
        {
            try
            {
                // The Edit menu is hidden but still fully built, and a PopupStart handler is
                // attached, so making it visible later needs no rebuild.
                menuCommandEdit.Visible = false;
                #region Create prEdit
                menuCommandEdit.PopupStart += new CommandHandler(menuCommandEdit_PopupStart);
                #endregion
                #region Create menuCommandCut
                // Puts the mnemonic before each lowercase t. For the English text Cut this gives
                // Cu&t.
                menuCommandCut = new MenuCommand(GUIContext.ActiveLang.getString(Common.Cut).Replace("t", "&t"));
                menuCommandCut.Click += new EventHandler(menuCommandCut_Click);
                menuCommandEdit.MenuCommands.Add(menuCommandCut);
                #endregion

                #region Create menuCommandCopy
                // A leading ampersand always makes the first character of the localized text the
                // mnemonic, whatever language is active.
                menuCommandCopy = new MenuCommand("&" + GUIContext.ActiveLang.getString(Common.Copy));
                menuCommandCopy.Click += new EventHandler(menuCommandCopy_Click);
                menuCommandEdit.MenuCommands.Add(menuCommandCopy);
                #endregion

                #region Create menuCommandPaste
                menuCommandPaste = new MenuCommand(GUIContext.ActiveLang.getString(Common.Paste).Replace("P", "&P"));
                menuCommandPaste.Click += new EventHandler(menuCommandPaste_Click);
                menuCommandEdit.MenuCommands.Add(menuCommandPaste);
                #endregion

                #region Create menuCommandDelete
                menuCommandDelete = new MenuCommand("&" + GUIContext.ActiveLang.getString(Common.Delete));
                menuCommandDelete.Click += new EventHandler(menuCommandDelete_Click);
                menuCommandEdit.MenuCommands.Add(menuCommandDelete);
                #endregion

                #region Create menuCommandUndo
                menuCommandUndo = new MenuCommand("&" + GUIContext.ActiveLang.getString(Common.Undo));
                menuCommandUndo.Click += new EventHandler(menuCommandUndo_Click);
                menuCommandEdit.MenuCommands.Add(menuCommandUndo);
                #endregion

                #region Create menuCommandSelect
                // Only capital A is marked. A localized text with no capital A gets no mnemonic,
                // and one with several gets an ampersand before each.
                menuCommandSelect = new MenuCommand(GUIContext.ActiveLang.getString(Common.Select_All).Replace("A", "&A"));
                menuCommandSelect.Click += new EventHandler(menuCommandSelect_Click);
                menuCommandEdit.MenuCommands.Add(menuCommandSelect);
                #endregion
            }
            #region Catch Exceptions
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex,"CyreZo");
            }
            #endregion
        }

        #endregion
        #endregion

        #endregion

        }
    #endregion
    }
