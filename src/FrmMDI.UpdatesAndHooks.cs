using System.Windows.Forms;
using System;
using System.IO;
using System.Collections;
using System.Threading;
using System.Reflection;
using System.Security.Principal;
#if !VistaSmartDialer
#endif
using System.Drawing;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Microsoft.Win32;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Menus;
namespace CyreZo
{
    /// <summary>
    /// Windows Form Class for Top Level Form of CyreZo. Most of the the Interface functions are implemented here.
    /// </summary>
    public partial class FrmMDI : RoundForm, IGUIPluginController
    {
        #region Methods: private - Autoupdate / Maintenance Releated

        /// <summary>
        /// Initiates the autoupdate by sending the messages to the SCMClient
        /// </summary>
        private void initAutoupdate()
        {
            try
            {
                if (SCMClient.Instance.IsConnected)
                {
                    SCMClient.Instance.SendMessageToSCM(SCMMessageCode.KeepMelsatiaStartupPath, Application.ExecutablePath);
                    string updateFolderPath = Path.Combine(Application.StartupPath, "Updates");
                    SCMClient.Instance.SendMessageToSCM(SCMMessageCode.KeepUpdatesSourcePath, updateFolderPath);
                    AUServerData aUServerData = new AUServerData();
                    SCMClient.Instance.SendMessageToSCM(SCMMessageCode.EnableAU, GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.EnableAutoUpdates);
                    SCMClient.Instance.SendMessageToSCM(SCMMessageCode.IntializeAutoUpdate, null);
                }
                else
                {
                    GUIContext.AppBugsHandler.Log("SCMClient not connected, skipping autoupdate configuration...");
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        /// <summary>
        /// Stop theSCM service if it is not stopped in the Exit process
        /// </summary>
        private void stopSCMThread()
        {
            try
            {
                if (SCMClient.Instance.IsConnected)
                {
                    SCMClient.Instance.SendSyncMessageToSCM(SCMMessageCode.StopSCM, null);
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }

        }
        /// <summary>
        /// Query user if (s)he wants to suspend the currently running data session for applying product updates
        /// </summary>
        /// <returns></returns>
        private bool shouldApplyUpdates()
        {
            bool shouldApply = false;
            try
            {
                DialogResult result = DisplayMessage.Show(GUIContext.ActiveLang.getString(Common.AutoUpdatesDownloaded), this, MessageBoxButtons.YesNo, MessageBoxIcon.Question, 10000);
                if (result == DialogResult.Yes)
                    shouldApply = true;
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }

            return shouldApply;

        }
        /// <summary>
        /// Check if any updates are queued for installation
        /// </summary>
        private void checkForPendingUpdates()
        {
            try
            {
                if (SCMClient.Instance.IsConnected)
                {
                    object objReply = SCMClient.Instance.SendSyncMessageToSCM(SCMMessageCode.GetPendingUpdatesState, null);
                    if (objReply != null)
                    {
                        GUIContext.AppBugsHandler.TraceMessage("Pending updates reply: " + objReply.ToString());
                        bool updatesRead;
                        if (objReply.ToString() == "True")
                            updatesRead = true;
                        else
                            updatesRead = false;

                        if (updatesRead == true)
                        {
                            for (int i = 0; i++ < 8; Thread.Sleep(250))
                                Application.DoEvents();
                            applyPendingUpdates(); //Shuting off
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        /// <summary>
        /// Initiate Application update
        /// </summary>
        private void applyPendingUpdates()
        {
            try
            {
                if (SCMClient.Instance.IsConnected)
                {
                    SCMClient.Instance.SendMessageToSCM(SCMMessageCode.ApplyPendingUpdates, null);
                    GUIContext.DonotStopZMSCMService = true;
                    DisplayMessage.ShowWithoutButtton(GUIContext.ActiveLang.getString(Common.AutoUpdateReboot), this, MessageBoxButtons.OK, MessageBoxIcon.Information, CONNECTIVITY_TIMER_INTERVAL);
                    zmForcedClosing = true;
                    m_boolShuttingDown = false;
                    menuCommandDisconnectAndExit_Click(this.menuCommandDisconnectAndExit,EventArgs.Empty);

                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }

        }

        /// <summary>
        /// Handle availability of product updates - SCM notifies the same
        /// </summary>
        /// <param name="objValue"></param>
        private void handleAvailableUpdates(object objValue)
        {
            try
            {
                if (!isMDIUP)
                {
                    if (SCMClient.Instance.IsConnected)
                        SCMClient.Instance.SendMessageToSCM(SCMMessageCode.MDIAreadyUp, null);
                    return;
                }

                ArrayList al = (System.Collections.ArrayList)objValue;

                selUpdates = new FrmUpdAvailable(al);
                selUpdates.TopMost = true;
                selUpdates.ShowDialog(GUIContext.Instance.MainForm);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        /// <summary>
        /// Messages of the SCM service (SCMClient.ServerEvent, raised on a pool thread): offered updates go to
        /// handleAvailableUpdates, on the window's thread once the window is up.
        /// </summary>
        private void onSCMServerEvent(SCMMessageCode messageCode, object messageValue)
        {
            try
            {
                if (messageCode != SCMMessageCode.scmmUpdateAvailable)
                    return;
                if (isMDIUP && this.IsHandleCreated)
                    this.BeginInvoke(new WaitCallback(handleAvailableUpdates), new object[] { messageValue });
                else
                    handleAvailableUpdates(messageValue);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        #endregion

        private void SetPosOfConPictureBox(bool blnValue)
        {
        }

        #region Methods : Callback event handlers for timers and threads

        /// <summary>
        /// Callback event to send # query
        /// </summary>
        /// <param name="state"></param>
        private void onSendSMS(object state)
        {
            try
            {
                if (m_tmrSendSMS != null)
                {
                    m_tmrSendSMS.Change(-1, -1);
                    DevicePlugin objActivePlugin = GUIFuncLib.GetActivePlugin(typeof(ISIM));
                    if (objActivePlugin != null && objActivePlugin.IsReady == true &&
                        ((ISIM)objActivePlugin).SIMStatus.getStatus(SIMStateType.Secured))
                    {
                        int ID = ((int)ProgressActivityIDs.SMS_THREAD_START);
                        this.PerformPluginAct(ID, new object[] { "SMSTHREADSTART" });
                    }
                }
                if (m_tmrSendSMS != null)
                    m_tmrSendSMS.Change(INT_SMS_CHECK_DURATION, INT_SMS_CHECK_DURATION);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        #endregion
        #region Methods : private

        /// <summary>
        /// Method to add event handlers to the device's events
        /// </summary>
        #region event to hashing and unhashing

        private void hookToMediaStateEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IMediaState).Name) != null))
                    {
                        ((IMediaState)objPlugin).MediaStateChanged -= new StateChangedDelegate(OnMediaStateChanged);
                        ((IMediaState)objPlugin).MediaStateChanged += new StateChangedDelegate(OnMediaStateChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToAutoScanNetworksEvents()
        {
            try
            {
                unhookFromAutoScanNetworksEvents();

                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IAutoscanNetworks).Name) != null))
                    {
                        ((IAutoscanNetworks)objPlugin).NetworksAutoScanned -= new NetworksAutoScannedDelegate(OnNetworksAutoScanned);
                        ((IAutoscanNetworks)objPlugin).NetworksAutoScanned += new NetworksAutoScannedDelegate(OnNetworksAutoScanned);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToConnectionEvents()
        {
            try
            {
                unhookFromConnectionEvents();

                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IConnection).Name) != null))
                    {
                        ((IConnection)objPlugin).ConnectionStateChanged -= new StateChangedDelegate(OnConnectionStateChanged);
                        ((IConnection)objPlugin).ConnectionStateChanged += new StateChangedDelegate(OnConnectionStateChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToDialupConnectionEvents()
        {
            try
            {
                unhookFromDialupConnectionEvents();

                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IDialupConnection).Name) != null))
                    {
                        ((IDialupConnection)objPlugin).DialupStateChanged -= new DialupConStateChangedDelegate(OnDialupStateChanged);
                        ((IDialupConnection)objPlugin).DialupStateChanged += new DialupConStateChangedDelegate(OnDialupStateChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToNetworkSelectionEvents()
        {
            try
            {
                unhookFromNetworkSelectionEvents();

                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(INetworkSelection).Name) != null))
                    {
                        ((INetworkSelection)objPlugin).NetworkSelected -= new StateChangedDelegate(OnNetworkSelected);
                        ((INetworkSelection)objPlugin).NetworkSelected += new StateChangedDelegate(OnNetworkSelected);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToNetworkStateEvents()
        {
            try
            {
                unhookFromNetworkStateEvents();

                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(INetworkState).Name) != null))
                    {
                        ((INetworkState)objPlugin).NetworkStateChanged -= new NetworkStateChangedDelegate(OnNetworkStateChanged);
                        ((INetworkState)objPlugin).TrafficOccurred -= new TrafficOccurredDelegate(OnTrafficOccurred);
                        ((INetworkState)objPlugin).NetworkStateChanged += new NetworkStateChangedDelegate(OnNetworkStateChanged);
                        ((INetworkState)objPlugin).TrafficOccurred += new TrafficOccurredDelegate(OnTrafficOccurred);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToSIMEvents()
        {
            try
            {
                unhookFromSIMEvents();

                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(ISIM).Name) != null))
                    {
                        ((ISIM)objPlugin).SIMSecurityEventOccurred -= new StateChangedDelegate(OnSIMSecurityEventOccurred);
                        ((ISIM)objPlugin).SIMSecurityEventOccurred += new StateChangedDelegate(OnSIMSecurityEventOccurred);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToSMSEvents()
        {
            try
            {
                unhookFromSMSEvents();

                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(ISMS).Name) != null))
                    {
                        ((ISMS)objPlugin).SMSArrived -= new SMSArrivedDelegate(OnSMSArrived);
                        ((ISMS)objPlugin).SMSArrived += new SMSArrivedDelegate(OnSMSArrived);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToNetworkSwitchEvents()
        {
            try
            {
                unhookFromNetworkSwitchEvents();

                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(ISwitchableNetwork).Name) != null))
                    {
                        ((ISwitchableNetwork)objPlugin).NetworkSwitched -= new StateChangedDelegate(OnNetworkSwitched);
                        ((ISwitchableNetwork)objPlugin).NetworkSwitched += new StateChangedDelegate(OnNetworkSwitched);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToRadioStateEvents()
        {
            try
            {
                unhookFromRadioStateEvents();

                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IRadio2).Name) != null))
                    {
                        ((IRadio2)objPlugin).RadioStatusChanged -= new RadioStatusDelegate(OnRadioStatusChanged);
                        ((IRadio2)objPlugin).RadioStatusChanged += new RadioStatusDelegate(OnRadioStatusChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToWirelessNetworkStateEvents()
        {
            try
            {
                unhookFromWirelessNetworkStateEvents();

                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IWirelessNetworkState).Name) != null))
                    {
                        ((IWirelessNetworkState)objPlugin).SignalStrengthChanged -= new SignalStrengthDelegate(OnSignalStrengthChanged);
                        ((IWirelessNetworkState)objPlugin).SignalStrengthChanged += new SignalStrengthDelegate(OnSignalStrengthChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void hookToDeviceRelatedEvents()
        {
            PluginsManager.Instance.hookToPublicEvents();

            PluginsManager.Instance.AddDeviceStarted -= new ActivityOccurredDelegate(DeviceDetectionStarted);
            PluginsManager.Instance.AddDeviceStarted += new ActivityOccurredDelegate(DeviceDetectionStarted);

            PluginsManager.Instance.AddDeviceCompleted -= new ActivityOccurredDelegate(DeviceDetectionCompleted);
            PluginsManager.Instance.AddDeviceCompleted += new ActivityOccurredDelegate(DeviceDetectionCompleted);

            PluginsManager.Instance.RemoveDeviceStarted -= new ActivityOccurredDelegate(DeviceRemovalStarted);
            PluginsManager.Instance.RemoveDeviceStarted += new ActivityOccurredDelegate(DeviceRemovalStarted);

            PluginsManager.Instance.RemoveDeviceCompleted -= new ActivityOccurredDelegate(DeviceRemovalCompleted);
            PluginsManager.Instance.RemoveDeviceCompleted += new ActivityOccurredDelegate(DeviceRemovalCompleted);

            PluginsManager.Instance.StopSMSThread -= new StopSMSThreadsDelegate(StopSMSThread);
            PluginsManager.Instance.StopSMSThread += new StopSMSThreadsDelegate(StopSMSThread);

            PluginsManager.Instance.DeviceUnSupported -= new DeviceUnsupportedDelegate(UnsupportedCardFound);
            PluginsManager.Instance.DeviceUnSupported += new DeviceUnsupportedDelegate(UnsupportedCardFound);

            PluginsManager.Instance.DeviceUnSupportedRemoved -= new DeviceUnsupportedDelegate(UnsupportedCardRemoved);
            PluginsManager.Instance.DeviceUnSupportedRemoved += new DeviceUnsupportedDelegate(UnsupportedCardRemoved);

            PluginsManager.Instance.DeviceNotInstalled -= new DeviceNotInstalledDelegate(UninstalledDeviceFound);
            PluginsManager.Instance.DeviceNotInstalled += new DeviceNotInstalledDelegate(UninstalledDeviceFound);

        }

        private void hookToPluginsUnloadedEvents()
        {
            PluginsManager.Instance.PluginsRemoved -= new PluginsRemovedDelegate(Instance_PluginsRemoved);
            PluginsManager.Instance.PluginsRemoved += new PluginsRemovedDelegate(Instance_PluginsRemoved);
        }

        internal void hookToPluginsEvents()
        {
            hookToAutoScanNetworksEvents();
            hookToConnectionEvents();
            hookToDialupConnectionEvents();
            hookToNetworkSelectionEvents();
            hookToNetworkStateEvents();
            hookToNetworkSwitchEvents();
            hookToSIMEvents();
            hookToSMSEvents();
            hookToWirelessNetworkStateEvents();
            hookToMediaStateEvents();
            HookToDeviceInitEvents();
            hookToRadioStateEvents();
            SCMClient.Instance.ServerEvent -= new NotificationDelegate(onSCMServerEvent);
            SCMClient.Instance.ServerEvent += new NotificationDelegate(onSCMServerEvent);
        }

        private void unhookFromMediaStateEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IMediaState).Name) != null))
                    {
                        ((IMediaState)objPlugin).MediaStateChanged -= new StateChangedDelegate(OnMediaStateChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromAutoScanNetworksEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IAutoscanNetworks).Name) != null))
                    {
                        ((IAutoscanNetworks)objPlugin).NetworksAutoScanned -= new NetworksAutoScannedDelegate(OnNetworksAutoScanned);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromConnectionEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IConnection).Name) != null))
                    {
                        ((IConnection)objPlugin).ConnectionStateChanged -= new StateChangedDelegate(OnConnectionStateChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromDialupConnectionEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IDialupConnection).Name) != null))
                    {
                        ((IDialupConnection)objPlugin).DialupStateChanged -= new DialupConStateChangedDelegate(OnDialupStateChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromNetworkSelectionEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(INetworkSelection).Name) != null))
                    {
                        ((INetworkSelection)objPlugin).NetworkSelected -= new StateChangedDelegate(OnNetworkSelected);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromNetworkStateEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(INetworkState).Name) != null))
                    {
                        ((INetworkState)objPlugin).NetworkStateChanged -= new NetworkStateChangedDelegate(OnNetworkStateChanged);
                        ((INetworkState)objPlugin).TrafficOccurred -= new TrafficOccurredDelegate(OnTrafficOccurred);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromSIMEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface("ISIM") != null))
                    {
                        ((ISIM)objPlugin).SIMSecurityEventOccurred -= new StateChangedDelegate(OnSIMSecurityEventOccurred);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromSMSEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(ISMS).Name) != null))
                    {
                        ((ISMS)objPlugin).SMSArrived -= new SMSArrivedDelegate(OnSMSArrived);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromNetworkSwitchEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(ISwitchableNetwork).Name) != null))
                    {
                        ((ISwitchableNetwork)objPlugin).NetworkSwitched -= new StateChangedDelegate(OnNetworkSwitched);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromRadioStateEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IRadio2).Name) != null))
                    {
                        ((IRadio2)objPlugin).RadioStatusChanged -= new RadioStatusDelegate(OnRadioStatusChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromWirelessNetworkStateEvents()
        {
            try
            {
                string[] strDataNetwork = GUIFuncLib.GetDataNetworks(NetworkType.Any, NetworkType.Any);
                DevicePlugin objPlugin;
                for (int i = 0; i < strDataNetwork.Length; ++i)
                {
                    objPlugin = GUIFuncLib.GetActivePlugin((NetworkType)Enum.Parse(typeof(NetworkType), strDataNetwork[i], true));

                    if (objPlugin != null && (objPlugin.GetType().GetInterface(typeof(IWirelessNetworkState).Name) != null))
                    {
                        ((IWirelessNetworkState)objPlugin).SignalStrengthChanged -= new SignalStrengthDelegate(OnSignalStrengthChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        private void unhookFromPluginsEvents()
        {
            unhookFromAutoScanNetworksEvents();
            unhookFromConnectionEvents();
            unhookFromDialupConnectionEvents();
            unhookFromNetworkSelectionEvents();
            unhookFromNetworkStateEvents();
            unhookFromNetworkSwitchEvents();
            unhookFromSIMEvents();
            unhookFromSMSEvents();
            unhookFromWirelessNetworkStateEvents();
            unhookFromMediaStateEvents();
            UnhookFromDeviceInitEvents();
            unhookFromRadioStateEvents();
        }

        private void unhookFromPluginsEvents(bool isAll)
        {
            unhookFromAutoScanNetworksEvents();
            unhookFromConnectionEvents();
            unhookFromDialupConnectionEvents();
            unhookFromNetworkSelectionEvents();
            unhookFromNetworkStateEvents();
            unhookFromNetworkSwitchEvents();
            unhookFromSIMEvents();
            unhookFromSMSEvents();
            unhookFromWirelessNetworkStateEvents();
            if (isAll)
                unhookFromMediaStateEvents();
            UnhookFromDeviceInitEvents();
            unhookFromRadioStateEvents();

        }
        #endregion
        /// <summary>
        /// Method to Initialize Main Window settings
        /// </summary>
        private void initVisibility()
        {
            try
            {
                resizeContainerPanel();
                enableDisableFormControls(true);
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        /// <summary>
        /// Method to initialize Toolbar
        /// </summary>
        private void initShortcutBar()
        {
            try
            {
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        #endregion
        #region Methods : private - form state and support
        /// <summary>
        /// Method to restore and show MDI Form
        /// </summary>
        private void restoreFormState()
        {
            try
            {
                if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                    this.TopMost = true;
                this.StartPosition = FormStartPosition.CenterScreen;
                bool blnTopmost = this.TopMost;
                this.TopMost = true;
                this.WindowState = FormWindowState.Normal;
                if (this.Size.Width != 795 || this.Size.Height != 622)
                    this.Size = new System.Drawing.Size(795, 622);
                this.Show();
                
                this.TopMost = blnTopmost;

                setPosOfSubToolBars(m_flexPanelLast);
                Application.DoEvents();

                if (isMDIUP)
                    return;
                if (!shouldexit)
                {
                    if (m_objFrmConnectivity.GetNATableRows() > 1 && GUIContext.Instance.ReadRegistryKey(Microsoft.Win32.Registry.CurrentUser, "Software\\CyreZo", "TopTips") == "TRUE" && blnShowIntelPreferred && m_lanNetwork == LANStatus.Disconnected)
                    {
                        menuItemRestore.Enabled = true;
                        frmTopTips frmIPTip = new frmTopTips();
                        frmIPTip.TopMost = this.TopMost;
                        frmIPTip.ShowDialog(this);
                        blnShowIntelPreferred = false;
                    }
                    blnShowIntelPreferredDlg = true;
                }
                isMDIUP = true;
                CheckSIMPresence();
                CheckSimState();
                isMDIUP = true;

                if (SCMClient.Instance.IsConnected)
                    SCMClient.Instance.SendMessageToSCM(SCMMessageCode.MDIAreadyUp, null);

                menuItemRestore.Enabled = true;
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }
        /// <summary>
        /// Method to show IT Help Form
        /// </summary>
        private void showITSupport()
        {
            try
            {
                hideLastMDIClient();
                if (GUIContext.DataHandler.CriticalDetails.Edition == ZMEdition.LumberTemplate && GUIContext.DataHandler.CriticalDetails.OEMFlag == OEMCard.KrquavilorXE0900)
                    openWebInZM(System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Support"), "Bluetooth_support"), "index.htm"));
                else
                {
                    FrmITSupport frmITSupport = new FrmITSupport();
                    m_objLastMDIClient = frmITSupport;
                    frmITSupport.MdiParent = this;
                    frmITSupport.GetDimensions += new MDIClientGetDimensionsHandler(OnGetDimensions);
                    frmITSupport.Closing += new System.ComponentModel.CancelEventHandler(OnMDIClientClosing);
                    if (GUIFuncLib.DataHandler.ZMPreferences.MelsatiaPreferences.AlwaysOnTop)
                        frmITSupport.TopMost = true;
                    frmITSupport.Show();
                }
                flexPanelContainer.Visible = false;
            }
            catch (Exception ex)
            {
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        #endregion
    }

}
