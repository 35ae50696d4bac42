using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
    // Members of the main window that its disconnect and corporate-network code uses.
    public partial class FrmMDI
    {
        /// <summary>
        /// Listed in the order the status is tested: getCurrentConnectionStatus returns Connected
        /// only while IsConnected is true.
        /// </summary>
        internal enum ConnectionStatus
        {
            Disconnected,
            Connected
        }

        /// <summary>
        /// A VPN host plug-in attached to the client (GUIFuncLib.IsHostAttached); none is attached here.
        /// </summary>
        internal interface IVPNHostPlugin
        {
            void DisconnectVPNConnection();
        }

        /// <summary>
        /// The plug-in act that carries the MAUI/VPN queries (as PerformPluginAct(11105, ...) elsewhere).
        /// </summary>
        private const int GEN_QUERY_CASE = 11105;
        /// <summary>
        /// Holds the same act number as GEN_QUERY_CASE.
        /// </summary>
        private const int INTR_GEN_QUERY_CASE = 11105;

        /// <summary>
        /// Stays null unless a host plug-in is assigned, so check it before calling
        /// DisconnectVPNConnection.
        /// </summary>
        private IVPNHostPlugin m_objHostPlugin = null;
        private bool m_blnCorpNetworkDisconnected = false;
        private bool m_ISInternetPubConnection = false;
        private bool isTrinityDialupConnection = false;

        /// <summary>
        /// Set while the dark window beside the arc is shown; nothing in this client shows it.
        /// </summary>
        private bool m_BesideArc = false;

        private void VisibleDarkWindow(bool visible)
        {
            m_BesideArc = visible;
        }

        // The Tools > Diagnostic windows commands: each runs the system's own tool.
        private void showIPReleaseRenew()
        {
            // Process.Start throws if the tool cannot be started; each menu handler catches and
            // logs this.
            System.Diagnostics.Process.Start("ipconfig", "/renew");
        }

        private void showNetworkRoutingData()
        {
            System.Diagnostics.Process.Start("route", "print");
        }

        private void showIPConfiguration()
        {
            System.Diagnostics.Process.Start("ipconfig", "/all");
        }

        private void showCheckIPSECServices()
        {
            System.Diagnostics.Process.Start("sc", "query PolicyAgent");
        }

        private void showRestartIPSECServices()
        {
            System.Diagnostics.Process.Start("net", "start PolicyAgent");
        }

        /// <summary>
        /// A client screen takes the place of the container panel, in the coordinates of the MDI area.
        /// </summary>
        private Rectangle OnGetDimensions(MDIClientForm client)
        {
            Rectangle area = flexPanelContainer.Bounds;
            // The panel's bounds are relative to its parent, so the location passes through screen
            // coordinates into the MdiClient's space. Example: with the parent at screen (100,50),
            // the panel at (10,20) and the MdiClient at screen (100,80), the location becomes
            // (10,-10). If no MdiClient is present, the bounds come back unchanged.
            foreach (Control ctl in this.Controls)
                if (ctl is MdiClient)
                    area.Location = ctl.PointToClient(flexPanelContainer.Parent.PointToScreen(area.Location));
            return area;
        }

        private ConnectionStatus getCurrentConnectionStatus()
        {
            return IsConnected ? ConnectionStatus.Connected : ConnectionStatus.Disconnected;
        }

        /// <summary>
        /// Brings the menus that depend on the connection in line with its status.
        /// </summary>
        private void UpdateProfileStatusData(ConnectionStatus status)
        {
            EnableDisableOnConnectDisconnect();
            setNotifyIconMenusState();
            // The VPN controls are refreshed only for a Disconnected status and only while the
            // connectivity form exists.
            if (m_objFrmConnectivity != null && status == ConnectionStatus.Disconnected)
                m_objFrmConnectivity.EnableDisableVPNControls();
        }
    }
}
