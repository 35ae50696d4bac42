/*
 * Keeps one process-wide timer that, once armed, repeatedly asks the main MDI window to show an
 * auto-disconnect dialog. StartConnectionTimer reads the duration for a network type and the popup
 * time from AutoDisconnect's XML and converts both from minutes to milliseconds. It then arms the
 * timer with the duration as both first delay and period, and each tick marshals onto the UI
 * thread. StopConnectionTimer disarms the timer and unloads the XML.
 */
using System;
using System.Threading;

namespace CyreZo
{
    public class ConnectionHelper :IDisposable 
    {
        private static readonly ConnectionHelper instance;
        static ConnectionHelper()
        {
            instance = new ConnectionHelper();
        }

        internal static ConnectionHelper Instance
        {
            get
            {
                return instance;
            }
        }
        private Timer tmrConnect;

        int m_intDelayTime;
        int m_intPeriodTime;
        int m_intPopupTime;
        NetworkType m_enNetworkType;

        ConnectionTimerState objState; 
        class ConnectionTimerState
        {
            public Timer TimerOriginator;
        }

        private ConnectionHelper()
        {
            m_enNetworkType = NetworkType.None;
            objState = new ConnectionTimerState();
            // Created with infinite due time and period, so nothing fires until
            // StartConnectionTimer arms it.
            tmrConnect = new Timer(new TimerCallback(onConnectionEventOccurred), objState, Timeout.Infinite, Timeout.Infinite);
            objState.TimerOriginator = tmrConnect;
        }

        private delegate void DialogAutoDisconnectDelegate(int arg1);
        
        /// <summary>
        /// Timer event callback for Connection Duration
        /// </summary>
        private void onConnectionEventOccurred(Object state)
        {
            try
            {
                ConnectionTimerState objTimerState = (ConnectionTimerState)state;
                if (objTimerState != null && objTimerState.TimerOriginator != null)
                {
                    // Converts milliseconds back to whole minutes for the dialog; 300000 ms gives
                    // 5, and integer division drops any remainder.
                    int intPopupTimeInMiniutes = (m_intPopupTime) / (60 * 1000);
                    DialogAutoDisconnectDelegate d = new DialogAutoDisconnectDelegate(FrmMDI.Current.ShowAutoDisconnectDialog);
                    // Invoke runs the dialog call on the form's UI thread and blocks this timer
                    // thread until it returns.
                    FrmMDI.Current.Invoke(d, new object[] { intPopupTimeInMiniutes });
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged rather than rethrown, so a failing tick does not escape on
                // the timer thread.
                GUIContext.AppBugsHandler.Log(ex, "CyreZo");
            }
        }

        /// <summary>
        /// StartConnectionTimer
        /// </summary>
        public void StartConnectionTimer(NetworkType enNetType,string xmlPath)
        {
            lock (this)
            {
                m_enNetworkType = enNetType;
                AutoDisconnect.LoadXml(xmlPath);
                // Sets the Duration and PopupTime
                m_intPeriodTime = m_intDelayTime = AutoDisconnect.GetDuration(enNetType) * (60 * 1000);
                m_intPopupTime = (AutoDisconnect.GetPopupDuration()) * (60 * 1000);
                // Example: a 30-minute duration and 5-minute popup give 1800000 and 300000 ms, so
                // the timer first fires after 30 minutes and then every 30. A zero duration, or
                // one not longer than the popup time, leaves the timer as it already was.
                if (m_intPeriodTime != 0)
                {
                    if (m_intPeriodTime > m_intPopupTime)
                    {
                        tmrConnect.Change(m_intDelayTime, m_intPeriodTime);
                    }
                }
            }
        }
        /// <summary>
        /// StopConnectionTimer
        /// </summary>
        public void StopConnectionTimer()
        {
            lock (this)
            {
                // Stops the Connection timer to be u/s again
                tmrConnect.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);

                AutoDisconnect.UnLoadXml();
            }
        }
        public void Dispose()
        {
            tmrConnect.Dispose();
        }
    }
}
