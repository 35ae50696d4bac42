/*
 * Records per-network connection sessions for the main MDI form and reacts to Windows shutdown,
 * restore and power messages. logSessionBeginning adds or reuses the newest session log in the
 * shared GUIContext.GUINetSessions table for the connected network and sends a begin message
 * through SCMClient. For a new session it also starts checkForUnsentLogs asynchronously to replay
 * earlier sessions that were never marked Logged. logSessionTraffic and logSessionApp update that
 * same newest entry while connected, and logSessionEnd closes it, sends the end message or adds it
 * to monthly totals. WndProc intercepts the end-session query, a custom restore message and
 * WM_POWERBROADCAST to prepare for standby and to restart plugin threads on resume.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Security.Principal;
namespace CyreZo
{
	#region frmCyreZoMDI
	public partial class FrmMDI : RoundForm, IGUIPluginController
	{
        #region Session

        #region Logging
        /// <summary>
        /// When reuseExistingCurrent is false, a new GUISessionLog is appended under a new key and
        /// stamped with start time and home network. When true, the existing newest entry keeps its
        /// start time, network and stored profile, and only the begin message is rebuilt and sent.
        /// Either way the entry at Sessions.LastKey is treated as the current session, as it is in
        /// the other logging methods. Any exception is logged and swallowed.
        /// </summary>
        private void logSessionBeginning(bool reuseExistingCurrent)
        {
            try
            {
                //Session logging
                GUISessionLogsData objGUISessionLogs = null;
                // Nothing is logged at all when the session table has not been loaded.
                if (GUIContext.GUINetSessions != null)
                {
                    // The table lock is held only for the lookup by connected network type, not
                    // for the work that follows.
                    lock (GUIContext.GUINetSessions)
                        objGUISessionLogs = GUIContext.GUINetSessions[m_enConnectedNetwork];

                    if (!reuseExistingCurrent)
                    {
                        lock (objGUISessionLogs)
                            objGUISessionLogs.Sessions.Add(objGUISessionLogs.Sessions.NewKey, new GUISessionLog());
                    }

                    // LastKey selects the newest entry: the one just added or, when reusing, the
                    // one already open.
                    GUISessionLog objCurrentSessionLog = objGUISessionLogs.Sessions[objGUISessionLogs.Sessions.LastKey];
                    if (!reuseExistingCurrent)
                    {
                        objCurrentSessionLog.BeganOn = DateTime.Now;
                        objCurrentSessionLog.HomeNetwork = m_NetworkName;
                    }
                 
                    DevicePlugin objSelectedPlugin;
                    CriticalData objCriticalData = GUIContext.DataHandler.CriticalDetails;
                    SessionBeginData objSessionBegin = new SessionBeginData();
                    objSessionBegin.AlternateKey = GUIContext.DataHandler.CriticalDetails.ProductKey;
                    // Removes every literal "[c" from the stored home network name and trims
                    // spaces for the outgoing message only; the stored name is unchanged. Example:
                    // "Net [c" becomes "Net".
                    objSessionBegin.HomeNetwork = Regex.Replace(objCurrentSessionLog.HomeNetwork, @"\[c", "").Trim();
                    objSessionBegin.TypeOfNetwork = objGUISessionLogs.TypeOfNetwork;
                    objSessionBegin.ActivationId = objCriticalData.ServerDetails.ActivationId;
                    SessionProfile objSessionProfiles = new SessionProfile();
                    // Fills the profile from the active plugin; for WLAN it may also set the
                    // stored session's IsRoaming directly through the ref argument.
                    this.getProfileOfSession(ref objSessionProfiles, ref objCurrentSessionLog.IsRoaming);
                    objSessionBegin.Profile = objSessionProfiles;
                    // The stored profile is copied only for a new session, so a reused entry keeps
                    // the profile captured when it began.
                    if (!reuseExistingCurrent)
                    {
                        objCurrentSessionLog.Profile = new GUISessionProfile();
                        objCurrentSessionLog.Profile.Domain = objSessionBegin.Profile.Domain;
                        objCurrentSessionLog.Profile.Phone = objSessionBegin.Profile.Phone;
                        objCurrentSessionLog.Profile.Network = objSessionBegin.Profile.Network;
                    }
                    objSessionBegin.SessionBeganOn = objCurrentSessionLog.BeganOn;
                    objSessionBegin.VolumeUnit = objGUISessionLogs.VolumeUnit;

                    // For these cellular, satellite serial and dialup types, roaming is forced to
                    // false on both the message and the stored log when an active
                    // IWirelessNetworkState plugin exists; without one the message's IsRoaming is
                    // left unset. Other types, such as WLAN, copy the flag computed by
                    // getProfileOfSession.
                    if
                        (
                            this.m_enConnectedNetwork == NetworkType.EDGE ||
                            this.m_enConnectedNetwork == NetworkType.SatelitteSerial ||
                            this.m_enConnectedNetwork == NetworkType.UMTS ||
                            this.m_enConnectedNetwork == NetworkType.DIALUP ||
                            this.m_enConnectedNetwork == NetworkType.HSDPA 
                        )
                    {
                        objSelectedPlugin = GUIFuncLib.GetActivePlugin(typeof(IWirelessNetworkState));
                        if (objSelectedPlugin != null)
                            objSessionBegin.IsRoaming = objCurrentSessionLog.IsRoaming = false;
                    }
                    else
                        objSessionBegin.IsRoaming = objCurrentSessionLog.IsRoaming;

                    // The UI handler gets the cleaned home network name and the roaming flag
                    // before anything is sent.
                    this.onConnectionInitInfoUpdated(objSessionBegin.HomeNetwork, objSessionBegin.IsRoaming);

                    // Only a new session starts the replay of unsent sessions; the current log is
                    // passed so the replay skips it.
                    if (!reuseExistingCurrent)
                    {
                        objCurrentSessionLog.IsUMTS = (m_enConnectedNetwork == NetworkType.UMTS);
                        GUIContext.AppBugsHandler.TraceMessage("Checking for unsent logs. Current session logged: " + objCurrentSessionLog.Logged.ToString());
                        UnsentSessionLogs sfd = new UnsentSessionLogs(this.checkForUnsentLogs);
                        // BeginInvoke runs checkForUnsentLogs on a thread-pool thread without
                        // waiting for it, so this method returns before the replay finishes.
                        sfd.BeginInvoke(objCurrentSessionLog, null, null);
                    }

                    // A session marked IsUMTS is reported as UMTS even if its network set has
                    // another type; when reusing, IsUMTS keeps the value saved at the session's
                    // start.
                    if (objCurrentSessionLog.IsUMTS)
                        objSessionBegin.TypeOfNetwork = NetworkType.UMTS;

                    // The begin message goes out only with session logging enabled and a positive
                    // activation id; if the client is not connected nothing is sent and nothing is
                    // queued here.
                    if (GUIContext.DataHandler.ZMToolkitPreferences.EnableSessionLog && objSessionBegin.ActivationId > 0)
                    {
                        if (SCMClient.Instance.IsConnected)
                        {
                            GUIContext.AppBugsHandler.TraceMessage("Sending beginning of session log for current session...");
                            SCMClient.Instance.SendMessageToSCM(SCMMessageCode.LogSessionBeginning, objSessionBegin);
                        }
                    }
                    else
                        GUIContext.AppBugsHandler.TraceMessage("Skipping sending beginning of session log for current session...");
                }

            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Signature used to start checkForUnsentLogs asynchronously through BeginInvoke.
        /// </summary>
        private delegate void UnsentSessionLogs(GUISessionLog objCurrentSessionLog);
        /// <summary>
        /// Walks every network type's session set and, for each session other than the current one
        /// that is not Logged, first sends a synchronous begin message to obtain a SessionId when
        /// it has none, then sends the end message and marks it Logged. The walk stops as soon as
        /// the connection is gone or a disconnect starts. Failures are counted, the table is always
        /// saved in finally, and while still connected any failure makes the method call itself
        /// again, bounded by the m_intUnsentLogTries field, which is not reset here so the limit
        /// spans all calls.
        /// </summary>
        private void checkForUnsentLogs(GUISessionLog objCurrentSessionLog)
        {
            GUISessionLogsData objGUISessionLogs = null;
            GUISessionLog objSessionLog = null;
            SessionBeginData objSessionBegin = null;
            SessionEndData objSessionEnd = null;
            // Counts begin sends that yielded no id plus caught exceptions; any non-zero value
            // triggers a retry in finally.
            int intFailedCount = 0;

            try
            {
                if (GUIContext.GUINetSessions != null)
                {
                    try
                    {
                        // Builds a hashtable of the enum names so each NetworkType is visited
                        // once; Hashtable key order is undefined, so networks are visited in no
                        // set order.
                        Hashtable objNetTypes = new Hashtable();
                        string[] enumName = Enum.GetNames(typeof(NetworkType));
                        for (int index = 0; index < enumName.Length; index++)
                            objNetTypes.Add(enumName[index], enumName[index]);

                        foreach (object sKey in objNetTypes.Keys)
                        {
                            // This check is repeated before each network, before each session and
                            // between the begin and end steps, so a disconnect cuts the replay
                            // short.
                            if (m_enConnectedNetwork == NetworkType.None || this.m_blnDisconnecting == true)
                                break;
                            // Turns the name back into the enum value used to index the session
                            // table.
                            NetworkType enKey = (NetworkType)Enum.Parse(typeof(NetworkType), sKey.ToString(), true);

                            lock (GUIContext.GUINetSessions)
                                objGUISessionLogs = GUIContext.GUINetSessions[enKey];
                            if (objGUISessionLogs != null)
                            {
                                GUIContext.AppBugsHandler.TraceMessage("FrmMDI checkForUnsentLogs", "Sessions found " + objGUISessionLogs.Sessions.Count.ToString() + " for " + objGUISessionLogs.TypeOfNetwork.ToString());
                                // The network's set stays locked for its whole inner loop,
                                // including the sleeps, so logSessionBeginning waits here if it
                                // tries to add a session to the same set.
                                lock (objGUISessionLogs)
                                {
                                    foreach (object iKey in objGUISessionLogs.Sessions.Keys)
                                    {
                                        // Fresh message objects per session keep fields of an
                                        // earlier session from carrying over.
                                        objSessionBegin = new SessionBeginData();
                                        objSessionEnd = new SessionEndData();

                                        // The unboxing cast requires the Sessions keys to be
                                        // stored as int.
                                        objSessionLog = objGUISessionLogs.Sessions[(int)iKey];
                                        if (m_enConnectedNetwork == NetworkType.None || this.m_blnDisconnecting == true)
                                            break;
                                        
                                        // Skips null entries, the session just begun and sessions
                                        // already Logged.
                                        if (objSessionLog != null && objSessionLog != objCurrentSessionLog && !objSessionLog.Logged)
                                        {
                                            try
                                            {
                                                #region Sending Begin of Session Logging
                                                // A SessionId of 0 means the session never received
                                                // an id, so its begin message is rebuilt from the
                                                // stored log.
                                                if (objSessionLog.SessionId == 0) //Session Beginning Needs to log
                                                {
                                                    objSessionBegin.AlternateKey = GUIContext.DataHandler.CriticalDetails.ProductKey;
                                                    objSessionBegin.HomeNetwork = objSessionLog.HomeNetwork;
                                                    objSessionBegin.TypeOfNetwork = objGUISessionLogs.TypeOfNetwork;
                                                    objSessionBegin.ActivationId = GUIContext.DataHandler.CriticalDetails.ServerDetails.ActivationId;

                                                    objSessionBegin.Profile = new SessionProfile();
                                                    // Logs saved without a profile send an empty
                                                    // profile.
                                                    if(objSessionLog.Profile!=null)
                                                    {
                                                        objSessionBegin.Profile.Domain = objSessionLog.Profile.Domain;
                                                        objSessionBegin.Profile.Phone = objSessionLog.Profile.Phone;
                                                        objSessionBegin.Profile.Network = objSessionLog.Profile.Network;
                                                    }
                                                    objSessionBegin.SessionBeganOn = objSessionLog.BeganOn;
                                                    objSessionBegin.VolumeUnit = objGUISessionLogs.VolumeUnit;
                                                    objSessionBegin.IsRoaming = objSessionLog.IsRoaming;

                                                    if (objSessionLog.IsUMTS)
                                                        objSessionBegin.TypeOfNetwork = NetworkType.UMTS;


                                                    object objSessionId = null;
                                                    if (GUIContext.DataHandler.ZMToolkitPreferences.EnableSessionLog && objSessionBegin.ActivationId > 0)
                                                    {
                                                        if (SCMClient.Instance.IsConnected)
                                                        {
                                                            // Sent synchronously because the reply is the
                                                            // session id the end message below needs.
                                                            objSessionId = SCMClient.Instance.SendSyncMessageToSCM(SCMMessageCode.LogUnsentSessionBeginning, objSessionBegin);
                                                        }

                                                        // The reply is parsed through ToString and
                                                        // int.Parse; a non-numeric reply throws and is
                                                        // counted by the catch below.
                                                        if (objSessionId != null)
                                                            objSessionLog.SessionId = int.Parse(objSessionId.ToString());
                                                    }
                                                    GUIContext.AppBugsHandler.TraceMessage("Retrieved previously unsent session ID: " + objSessionLog.SessionId.ToString());

                                                    // Still 0 means no id was obtained (logging
                                                    // disabled, no activation id, client disconnected or
                                                    // no reply), which counts as a failure and leads to
                                                    // a retry.
                                                    if (objSessionLog.SessionId == 0)
                                                        intFailedCount++;
                                                    #endregion

                                                }


                                                if (m_enConnectedNetwork == NetworkType.None || this.m_blnDisconnecting == true)
                                                    break; 

                                                #region Sending End of Session logging
                                                // Only sessions with an id get an end message,
                                                // including an id obtained just above in the same
                                                // pass.
                                                if (objSessionLog.SessionId > 0) //Session ended.
                                                {
                                                    GUIContext.AppBugsHandler.Log("FrmMDI checkForUnsentLogs", "Sending session end log for id: " + objSessionLog.SessionId.ToString());

                                                    objSessionEnd.SessionId = objSessionLog.SessionId;
                                                    objSessionEnd.SessionEndedOn = objSessionLog.EndOn;
                                                    objSessionEnd.VolumeReceived = (int)objSessionLog.VolumeRecd;
                                                    objSessionEnd.VolumeSent = (int)objSessionLog.VolumeSent;
                                                    if (objSessionLog.LaunchedApps != null)
                                                    {
                                                        // Launched application names are copied into a
                                                        // string array; without a list an empty array is
                                                        // sent.
                                                        objSessionEnd.UsedApplications = new string[objSessionLog.LaunchedApps.Count];
                                                        objSessionLog.LaunchedApps.CopyTo(objSessionEnd.UsedApplications);
                                                    }
                                                    else
                                                        objSessionEnd.UsedApplications = new string[] { };

                                                    if (GUIContext.DataHandler.ZMToolkitPreferences.EnableSessionLog && objSessionEnd.SessionId > 0)
                                                    {
                                                        if (SCMClient.Instance.IsConnected)
                                                            SCMClient.Instance.SendMessageToSCM(SCMMessageCode.LogSessionEnd, objSessionEnd);
                                                    }
                                                    // Logged is set once an id exists, whether or not
                                                    // the end message went out in the branch above, so
                                                    // the session is not replayed again.
                                                    objSessionLog.Logged = true;
                                                }
                                                #endregion

                                                if (m_enConnectedNetwork == NetworkType.None || this.m_blnDisconnecting == true)
                                                    break;
                                            }
                                            catch (Exception exc)
                                            {
                                                // A failure in one session is counted and the loop
                                                // continues with the next session.
                                                intFailedCount++;
                                                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
                                            }
                                        }

                                        // Each visited session adds a half-second pause and pumps
                                        // the message queue while the set stays locked.
                                        Thread.Sleep(500);
                                        Application.DoEvents();
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        intFailedCount++;
                        GUIContext.AppBugsHandler.Log(exc, "CyreZo");
                    }
                }
            }
            catch (Exception exc)
            {
                intFailedCount++;
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
            finally
            {
                // The table is saved even after an exception, persisting any SessionId and Logged
                // changes made in this pass.
                saveSessions(false);

                // Retries only while connected and not disconnecting, by a recursive call on the
                // same thread. Example: with m_intUnsentLogTries at 0, the pre-increment yields 1
                // through 9 for nine further calls, and the tenth increment stops with a log
                // entry.
                if (intFailedCount > 0 && this.m_enConnectedNetwork != NetworkType.None && this.m_blnDisconnecting == false)
                {
                    if (++m_intUnsentLogTries < 10)
                        this.checkForUnsentLogs(objCurrentSessionLog);
                    else
                        GUIContext.AppBugsHandler.Log("Max tries reached, for sending unsent logs.");
                }
            }
        }

        /// <summary>
        /// Reads the active plugin's profile for the connected network into objSessionProfile:
        /// phone, domain and APN for EDGE, UMTS and HSDPA; profile name, plus phone for DIALUP, for
        /// dialup and satellite serial; SSID for WLAN. For WLAN it also sets blnIsRoaming to true
        /// when the SSID is not predefined. Other network types leave both arguments untouched. A
        /// missing plugin or a profile of another class throws, which is logged and keeps whatever
        /// fields were already set.
        /// </summary>
        private void getProfileOfSession(ref SessionProfile objSessionProfile, ref bool blnIsRoaming)
        {
            try
            {
                DevicePlugin objSelectedPlugin = GUIFuncLib.GetActivePlugin(m_enConnectedNetwork);
                if (this.m_enConnectedNetwork == NetworkType.EDGE ||
                    this.m_enConnectedNetwork == NetworkType.UMTS ||
                    this.m_enConnectedNetwork == NetworkType.HSDPA 
                    )
                {
                    // These casts require the profile of EDGE, UMTS and HSDPA plugins to be a
                    // Gen25NetworkProfile; otherwise the cast exception is caught below.
                    objSessionProfile.Phone = ((Gen25NetworkProfile)objSelectedPlugin.ZMProfile).DialupInformation.Phone;
                    objSessionProfile.Domain = ((Gen25NetworkProfile)objSelectedPlugin.ZMProfile).DialupInformation.Domain;
                }

                if (this.m_enConnectedNetwork == NetworkType.EDGE ||
                    this.m_enConnectedNetwork == NetworkType.UMTS ||
                    this.m_enConnectedNetwork == NetworkType.HSDPA 
                    )
                    objSessionProfile.Network = ((Gen25NetworkProfile)objSelectedPlugin.ZMProfile).NetworkInformation.APN;
                else if (this.m_enConnectedNetwork == NetworkType.DIALUP || this.m_enConnectedNetwork == NetworkType.SatelitteSerial)
                {
                    objSessionProfile.Network = objSelectedPlugin.ZMProfile.Name;
                    if (this.m_enConnectedNetwork == NetworkType.DIALUP)
                        objSessionProfile.Phone = ((DialupProfile)objSelectedPlugin.ZMProfile).DialupInformation.Phone;
                }
                else if (this.m_enConnectedNetwork == NetworkType.WLAN)
                    objSessionProfile.Network = ((WLANProfile)objSelectedPlugin.ZMProfile).GeneralInformation.SSID;
                GUIContext.AppBugsHandler.Log("Connected: " + this.m_enConnectedNetwork.ToString() +" Network: "+ objSessionProfile.Network);
                // The second argument is true only in the Standalone edition.
                if(m_enConnectedNetwork == NetworkType.WLAN)
                    blnIsRoaming = !GUIContext.DataHandler.ProfilesMgr.IsSSIDPreDefined(((WLANProfile)objSelectedPlugin.ZMProfile).GeneralInformation.SSID ,GUIContext.MelsatiaEdition == ZMEdition.Standalone, typeof(WLANProfile));
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Handles the result of a begin message: a positive id is stored on the newest session of
        /// the current network set and the table is saved, so a later end message can carry it. A
        /// non-positive id only logs the exception message when one is given.
        /// </summary>
        private void OnSessionBeginningLogged(int intSessionId, Exception objExc)
        {
            try
            {
                GUIContext.AppBugsHandler.Log("FrmMDI OnSessionBeginningLogged", "Session Id retrieved: " + intSessionId.ToString());
                if (intSessionId > 0)
                {
                    GUISessionLogsData objGUISessionLogs = getCurrentSessionData();
                    objGUISessionLogs.Sessions[objGUISessionLogs.Sessions.LastKey].SessionId = intSessionId;

                    saveSessions(false);
                }
                else if (objExc != null)
                    GUIContext.AppBugsHandler.Log("FrmMDI OnSessionBeginningLogged", "Session begin log exception: " + objExc.Message);
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Closes the newest session of the connected network, loading the table first if needed.
        /// For a session not yet Logged it stamps EndOn, rolls monthly totals on the 1st, builds
        /// the end message and sends it only when blnSendLog is true; with blnSendLog false it adds
        /// the session's volumes and length to CurrentMonth and leaves the session pending. For an
        /// already Logged session, only the false case adds to the monthly totals.
        /// </summary>
        private void logSessionEnd(bool blnSendLog)
        {
            try
            {
                GUISessionLogsData objGUISessionLogs = null;
                if (GUIContext.GUINetSessions == null)
                    this.loadSessions();

                if (GUIContext.GUINetSessions != null)
                {
                    lock (GUIContext.GUINetSessions)
                        objGUISessionLogs = GUIContext.GUINetSessions[m_enConnectedNetwork];

                    // A set whose last key is 0 or less is treated as having no session to close.
                    if (objGUISessionLogs != null && objGUISessionLogs.Sessions != null && objGUISessionLogs.Sessions.LastKey > 0)
                    {
                        GUISessionLog objCurrentSessionLog = objGUISessionLogs.Sessions[objGUISessionLogs.Sessions.LastKey];
                        if (!objCurrentSessionLog.Logged)
                        {
                            #region Logging to SCM (010124)
                            objCurrentSessionLog.EndOn = DateTime.Now;

                            // On the 1st, if CurrentMonth is not marked, its totals and dates move
                            // to PreviousMonth, CurrentMonth is cleared and marked Logged; on the
                            // 2nd the mark is cleared so a later 1st can roll again. Example: two
                            // sessions ending on the 1st roll the month only once. Nothing rolls
                            // when CurrentMonth is still null.
                            if (objGUISessionLogs.CurrentMonth != null)
                                if (DateTime.Today.Day == 1 && !objGUISessionLogs.CurrentMonth.Logged)
                                {
                                    if (objGUISessionLogs.PreviousMonth == null)
                                        objGUISessionLogs.PreviousMonth = new GUISessionLog();

                                    objGUISessionLogs.PreviousMonth.VolumeRecd = objGUISessionLogs.CurrentMonth.VolumeRecd;
                                    objGUISessionLogs.PreviousMonth.VolumeSent = objGUISessionLogs.CurrentMonth.VolumeSent;
                                    objGUISessionLogs.PreviousMonth.BeganOn = objGUISessionLogs.CurrentMonth.BeganOn;
                                    objGUISessionLogs.PreviousMonth.EndOn = objGUISessionLogs.CurrentMonth.EndOn;


                                    // Logged is set after Reset, marking this month as already
                                    // rolled over.
                                    objGUISessionLogs.CurrentMonth.VolumeRecd = objGUISessionLogs.CurrentMonth.VolumeSent = 0;
                                    objGUISessionLogs.CurrentMonth.Reset();
                                    objGUISessionLogs.CurrentMonth.Logged = true;
                                }
                                else if (DateTime.Today.Day == 2)
                                    objGUISessionLogs.CurrentMonth.Logged = false;

                            // Makes sure a totals record exists for the additions below.
                            if (objGUISessionLogs.CurrentMonth == null)
                                objGUISessionLogs.CurrentMonth = new GUISessionLog();

                            // The end message carries the stored id, end time, volumes narrowed to
                            // int and the launched application names.
                            SessionEndData objSessionEnd = new SessionEndData();
                            objSessionEnd.SessionEndedOn = objCurrentSessionLog.EndOn;
                            objSessionEnd.SessionId = objCurrentSessionLog.SessionId;
                            objSessionEnd.VolumeReceived = (int)objCurrentSessionLog.VolumeRecd;
                            objSessionEnd.VolumeSent = (int)objCurrentSessionLog.VolumeSent;

                            objSessionEnd.UsedApplications = new string[objCurrentSessionLog.LaunchedApps.Count];
                            objCurrentSessionLog.LaunchedApps.CopyTo(objSessionEnd.UsedApplications);

                            // Sent only with logging enabled, a positive id, blnSendLog true and a
                            // connected client, and synchronously so it finishes before the
                            // session is marked Logged.
                            if (GUIContext.DataHandler.ZMToolkitPreferences.EnableSessionLog && objCurrentSessionLog.SessionId > 0)
                            {
                                if (blnSendLog && SCMClient.Instance.IsConnected)
                                    SCMClient.Instance.SendSyncMessageToSCM(SCMMessageCode.LogSessionEnd, objSessionEnd);
                            }

                            // On the pending path the session's traffic and length go into the
                            // month totals instead of a message.
                            if (!blnSendLog)
                            {
                                try
                                {
                                    objGUISessionLogs.CurrentMonth.VolumeRecd += objCurrentSessionLog.VolumeRecd;
                                    objGUISessionLogs.CurrentMonth.VolumeSent += objCurrentSessionLog.VolumeSent;

                                    // CurrentMonth.EndOn is advanced by the session's length in
                                    // ticks. Example: a session from 10:00 to 10:30 moves it
                                    // forward by 30 minutes.
                                    objGUISessionLogs.CurrentMonth.EndOn = objGUISessionLogs.CurrentMonth.EndOn.AddTicks(new TimeSpan(objCurrentSessionLog.EndOn.Ticks - objCurrentSessionLog.BeganOn.Ticks).Ticks);

                                }
                                catch (Exception exc)
                                {
                                    GUIContext.AppBugsHandler.Log(exc, "CyreZo");
                                }
                            }

                            // Logged is set only with a positive id and blnSendLog true; otherwise
                            // the session stays unlogged, so a later checkForUnsentLogs pass can
                            // send it once it is no longer the current session.
                            if (objCurrentSessionLog.SessionId > 0 && blnSendLog != false)
                            {
                                objCurrentSessionLog.Logged = true;
                                GUIContext.AppBugsHandler.Log("Session ending successfully logged for id: " + objCurrentSessionLog.SessionId.ToString());
                            }
                            else if(objCurrentSessionLog.SessionId > 0 && !blnSendLog)//If Plugin is being unloaded
                                GUIContext.AppBugsHandler.Log("Session ending pending for id: " + objCurrentSessionLog.SessionId.ToString());

                            // UserDisconnected is set on every close of an unlogged session,
                            // whichever path was taken.
                            objCurrentSessionLog.UserDisconnected = true;
                            #endregion
                        }
                        else
                        {
                            // For a session already Logged, only the month totals change, and only
                            // on the pending path.
                            if (objGUISessionLogs.CurrentMonth == null)
                                objGUISessionLogs.CurrentMonth = new GUISessionLog();

                            if (!blnSendLog)
                            {
                                objGUISessionLogs.CurrentMonth.VolumeRecd += objCurrentSessionLog.VolumeRecd;
                                objGUISessionLogs.CurrentMonth.VolumeSent += objCurrentSessionLog.VolumeSent;

                                objGUISessionLogs.CurrentMonth.EndOn = objGUISessionLogs.CurrentMonth.EndOn.AddTicks(new TimeSpan(objCurrentSessionLog.EndOn.Ticks - objCurrentSessionLog.BeganOn.Ticks).Ticks);
                            }
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Notifies the UI of the launch first, then, while connected with session logging enabled,
        /// records the upper-cased name once in the newest session's LaunchedApps. Example:
        /// launching "mail" and then "Mail" stores a single "MAIL". The lookup runs under the table
        /// lock; the list update does not.
        /// </summary>
        private void logSessionApp(string strApp)
        {
            try
            {
                GUISessionLogsData objGUISessionLogs = null;
                GUISessionLog objGUISessionLog = null;
                this.onApplicationLaunched(strApp.ToUpper());
                if (GUIContext.DataHandler.ZMToolkitPreferences.EnableSessionLog &&
                    this.IsConnected &&
                    GUIContext.GUINetSessions != null)
                {
                    lock (GUIContext.GUINetSessions)
                    {
                        objGUISessionLogs = GUIContext.GUINetSessions[m_enConnectedNetwork];
                        if (objGUISessionLogs != null)
                            objGUISessionLog = objGUISessionLogs.Sessions[objGUISessionLogs.Sessions.LastKey];
                    }
                    if (objGUISessionLog != null)
                    {
                        if (objGUISessionLog.LaunchedApps == null)
                            objGUISessionLog.LaunchedApps = new ArrayList();

                        if (!objGUISessionLog.LaunchedApps.Contains(strApp.ToUpper()))
                            objGUISessionLog.LaunchedApps.Add(strApp.ToUpper());
                    }
                    else
                        GUIContext.AppBugsHandler.Log("Log for session not found, skipping logging of application launch.");
                }
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        /// <summary>
        /// Turns cumulative byte counters into per-session volumes. The first call for a session
        /// stores the counters as a baseline; later calls store the difference from it. Example: a
        /// first call with sent 5000 and received 8000 sets the baseline, and a later call with
        /// 7000 and 20000 gives VolumeSent 2000 and VolumeRecd 12000. Every call also moves EndOn
        /// to now.
        /// </summary>
        private void logSessionTraffic(long lngSent, long lngRecd)
        {
            GUISessionLogsData objGUISessionLogs = null;
            GUISessionLog objGUISessionLog = null;
            try
            {
                objGUISessionLogs = null;
                if (GUIContext.GUINetSessions != null && this.IsConnected)
                {
                    lock (GUIContext.GUINetSessions)
                        objGUISessionLogs = GUIContext.GUINetSessions[m_enConnectedNetwork];
                    if (objGUISessionLogs != null)
                        if (objGUISessionLogs.Sessions != null)
                        {
                            objGUISessionLog = objGUISessionLogs.Sessions[objGUISessionLogs.Sessions.LastKey];
                            if (objGUISessionLog != null)
                            {
                                // A session replayed by checkForUnsentLogs without a normal close
                                // still has the time of its last traffic update as its end.
                                objGUISessionLog.EndOn = DateTime.Now;
                                if (!objGUISessionLog.InitVolLogged)
                                {
                                    objGUISessionLog.InitVolumeRecd = lngRecd;
                                    objGUISessionLog.InitVolumeSent = lngSent;
                                    objGUISessionLog.InitVolLogged = true;
                                }
                                else
                                {
                                    objGUISessionLog.VolumeRecd = lngRecd - objGUISessionLog.InitVolumeRecd;
                                    objGUISessionLog.VolumeSent = lngSent - objGUISessionLog.InitVolumeSent;
                                }
                            }
                            else
                                GUIContext.AppBugsHandler.Log("Log reference not found.");
                        }
                        else
                            GUIContext.AppBugsHandler.Log("Log reference of current session not found.");
                    else
                        GUIContext.AppBugsHandler.Log("Log reference of connected network not found.");

                    // The UI receives the raw counters narrowed to int, not the per-session
                    // differences, plus the session's start and latest end.
                    this.onConnectionInfoUpdated(this.m_enConnectedNetwork, (int)lngSent, (int)lngRecd, objGUISessionLog.BeganOn, objGUISessionLog.EndOn);
                }
            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }
        }

        #endregion
  
        #endregion

        #region Form Methods

        /// <summary>
        /// Write form handle to Handle.txt </summary>
        private void writeHandle()
        {
            TextWriter objWriter = null;
            try
            {
                // Any existing Handle.txt beside the executable is deleted and rewritten, so it
                // holds only the current window handle as a decimal number.
                if (File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Handle.txt")))
                    File.Delete(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Handle.txt"));
                objWriter = new StreamWriter(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Handle.txt"));

                objWriter.WriteLine(this.Handle.ToString());
                objWriter.Flush();
                objWriter.Close();
            }
            catch (Exception exc)
            {
                // On failure the writer is closed if it was opened and the error text is shown in
                // a message box; nothing is rethrown.
                if (objWriter != null)
                {
                    objWriter.Flush();
                    objWriter.Close();
                }
                MessageBox.Show(exc.Message);
            }
        }

        #endregion

        /// <summary>
        /// Window message handler, to intercept system restart/shutdown, restore and hibernation messages. 
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Every message reaches base.WndProc at the end except WM_QUERYENDSESSION, which
            // returns early; an exception is logged and then the base call is skipped.
            try
            {
                // Sets m_boolShuttingDown before running the exit menu handler, then returns
                // without calling base.WndProc.
                if (m.Msg == 0x0011)// WM_QUERYENDSESSION
                {
                    GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Session Ending due to system restart/shutdown", "CyreZo");
                    m_boolShuttingDown = true;
                    menuItemExit_Click(null, null);
                    return;
                }

                // Message 41251 restores the window only when the tray icon is visible and the
                // third context menu item is enabled; TopMost is set briefly to bring the window
                // forward and then put back.
                if (m.Msg == 41251)//0xA123
                    if (this.notifyIconMDI.Visible && this.notifyIconMDI.ContextMenu.MenuItems.Count > 1 && this.notifyIconMDI.ContextMenu.MenuItems[2].Enabled == true)
                    {
                        bool boolOldTopMostStatus = this.TopMost;
                        this.TopMost = true;
                        this.WindowState = FormWindowState.Normal;
                        this.restoreFormState();
                        this.TopMost = boolOldTopMostStatus;
                    }

                // Only the suspend query and the four resume codes do work; the other listed codes
                // just fall through to the base handler.
                if (m.Msg == 536)//WM_POWERBROADCAST
                {
                    switch (m.WParam.ToInt32())
                    {
                        case 0x0000: // PBT_APMQUERYSUSPEND
                            GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Power state change request...", "CyreZo");    
                            // Suspend is allowed only when the power management preference is
                            // Standby; otherwise BROADCAST_QUERY_DENY is returned in m.Result.
                            if (GUIContext.DataHandler.ZMPreferences.HibernatePreferences.PowerManagement == PowerMgmtPrefs.Standby)
                            {
                                #region Disable functionality on hibernation

                                // The UI is hidden and the message queue pumped before any plugin
                                // or network state is touched.
                                this.Hide();
                                if(logsForm != null)
                                    logsForm.Hide();
                                
                                byPassRadioStateonHiberantion = true;
                                Application.DoEvents();
                               
                                DevicePlugin objSelectedPlugin = GUIFuncLib.GetActivePlugin(NetworkType.WLAN);
                                // The WLAN plugin gets the hibernation flag only if it implements
                                // IHibernationStandBy, checked by interface name.
                                if (objSelectedPlugin != null && objSelectedPlugin.GetType().GetInterface("IHibernationStandBy") != null)
                                {
                                    //Sets the hibernation flag in the wireless plugin.
                                    ((IHibernationStandBy)objSelectedPlugin).IsCallFromHibernate = byPassRadioStateonHiberantion;

                                }

                                this.blnDisableDisplay = true;

                                GUIContext.NetworkHandler.StopScanning();
                                GUIContext.AppBugsHandler.Log(LogInfoLevel.Info, "Hibernation/Standby - Stop Network scanning...", "CyreZo");

                                blnNoInitializationAfterHibernation = true;

                                issuspending = true;

                                DisableNotificationMenus();

                                hookToPluginsUnloadedEvents();

                                // Satellite serial connections are skipped, and a WLAN connection
                                // stays up here and is disconnected on resume instead; both log
                                // lines are written whenever this branch is entered.
                                if (this.IsConnected && this.ConnectedNetwork  != NetworkType.SatelitteSerial)
                                {
                                    GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Disconnecting Current Connection..." + this.ConnectedNetwork.ToString(), "CyreZo");
                                    GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Skipping Disconnection for" + this.ConnectedNetwork.ToString(), "CyreZo");

                                    if (this.IsConnected && this.ConnectedNetwork != NetworkType.WLAN)
                                        Disconnect();
                                }

                                IsHibernationActivated = true;


                                // Picks the first active plugin among EDGE, UMTS and HSDPA in that
                                // order; enNetworkType follows the last lookup, so it names the
                                // type whose plugin was found.
                                NetworkType enNetworkType = NetworkType.None;
                                objSelectedPlugin = GUIFuncLib.GetActivePlugin(NetworkType.EDGE);
                                enNetworkType = NetworkType.EDGE;

                                if (objSelectedPlugin == null)
                                {
                                    objSelectedPlugin = GUIFuncLib.GetActivePlugin(NetworkType.UMTS);
                                    enNetworkType = NetworkType.UMTS;
                                }
                                if (objSelectedPlugin == null)
                                {
                                    objSelectedPlugin = GUIFuncLib.GetActivePlugin(NetworkType.HSDPA);
                                    enNetworkType = NetworkType.HSDPA;
                                }


                                //when one of EDGE, UMTS or HSDPA is active
                                if (objSelectedPlugin != null)
                                {
                                    // The completion flag is cleared before stopping the plugin
                                    // threads, and the loop below pumps messages and logs a line
                                    // on every pass until ispluginunloadcompleted is set again.
                                    ispluginunloadcompleted = false;
                                    GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Stopping device plugins threads...for GPRS (If Present)", "CyreZo");
                                    GUIContext.ThreadOfPlugins.StopPluginsThread(enNetworkType, objSelectedPlugin.SelectedDevice.Name);

                                    while (!ispluginunloadcompleted)
                                    {
                                        GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Forcefully trying to unload device plug-ins.", "CyreZo");
                                        Application.DoEvents();
                                    }

                                    this.checkSettingsMenu(false);

                                    GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Successfully Plugins unloaded and devices closed...", "CyreZo");
                                    Thread.Sleep(10000);//Hibernation thread will sleep for 10 secs.
                                }


                                // Foreground windows are closed and the device monitor is stopped
                                // before returning TRUE (1) in m.Result, which lets the suspend
                                // proceed.
                                GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Allowing Power Change request...", "CyreZo");
                                CloseForegroundWindows();

                                PluginsManager.Instance.DeInitializeDeviceMonitor();

                                m.Result = new IntPtr(0x0001);

                                #endregion

                            }
                            else
                            {
                                GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Denying Power Change request...", "CyreZo");
                                m.Result = new IntPtr(0x424D5144);    // BROADCAST_QUERY_DENY
                            }
                            break;
                        case 0x0001: // PBT_APMQUERYSTANDBY
                            break;
                        case 0x0004: // PBT_APMSUSPEND
                            break;
                        case 0x0005: // PBT_APMSTANDBY
                            break;
                        case 0x0007: // PBT_APMRESUMESUSPEND
                        case 0x0006: // PBT_APMRESUMECRITICAL
                        case 0x0008: // PBT_APMRESUMESTANDBY
                        case 0x0012: // PBT_APMRESUMEAUTOMATIC
                            // All four resume codes share this handler, and it runs only when the
                            // accepted suspend path set IsHibernationActivated, so only the first
                            // resume after such a suspend reinitialises anything.
                            try
                            {
                                if (this.IsHibernationActivated)
                                {
                                    if (this.IsConnected && this.ConnectedNetwork == NetworkType.WLAN)
                                        Disconnect();

                                    // Restarts the window registration, device monitor and plugin
                                    // threads that suspend stopped or deinitialised, then clears
                                    // the suspend flags.
                                    PluginsManager.Instance.StartRegisterWindowThread();
                                    PluginsManager.Instance.StartDeviceMonitorThread();

                                    GUIContext.RunPluginsThread();

                                    this.IsHibernationActivated = false;
                                    this.blnDisableDisplay = false;

                                    this.flagForGPRSOnly = true;

                                    // Stops the service named WZCSVC only if it exists.
                                    if (GUIContext.ServiceExists("WZCSVC"))
                                        GUIContext.StopService("WZCSVC");

                                    GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Resuming from Hibernation/Standby...", "CyreZo");
                                    GUIContext.AppBugsHandler.Log(LogInfoLevel.LogAlways, "Disabling Connectivity options screen...", "CyreZo");
                                    // Shows a top-most notice form, makes the tray icon visible
                                    // again with the version text and re-subscribes to
                                    // notification, plugin and device events, including
                                    // PluginsLoaded.
                                    frmMsgAfterHibernation frmAfterHibernation = new frmMsgAfterHibernation();
                                    frmAfterHibernation.TopMost = true;
                                    frmAfterHibernation.Show();
                                    MTUSettings.IgnoreMTUSetting = false;
                                    notifyIconMDI.Visible = true;
                                    notifyIconMDI.Text = GUIFuncLib.getZMVersion();
                                    HookToNotificationIcon();

                                    GUIContext.ThreadOfPlugins.PluginsLoaded += new EventHandler(onPluginsLoaded);

                                    hookToDeviceRelatedEvents();
                                    hookToPluginsEvents();

                                    if (this.m_objFrmConnectivity != null)
                                        this.m_objFrmConnectivity.ShowDialupBorder(false);
                                }
                            }
                            catch (Exception exc)
                            {
                                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
                            }

                            break;
                        case 0x0009: // PBT_APMBATTERYLOW
                            break;
                            
                        case 0x000A:  // PBT_APMPOWERSTATUSCHANGE
                        default:
                            break;

                    }
                }
                // Runs for every message that did not return early, so default processing also
                // follows the power handling above.
                base.WndProc(ref m);

            }
            catch (Exception exc)
            {
                GUIContext.AppBugsHandler.Log(exc, "CyreZo");
            }

        }
    }
	#endregion
}
