// Stand-in for the add-on GUI plug-in CyreZo.GUIElementPlugin: preferences, technical logs and diagnostics (act 1000:
// OPENPREFERENCES, OPENLOGS, OPENDIAGNOSTICS), shown as a plain window naming the act and its arguments, and the
// enterprise MAUI/VPN queries (act 11105, which the program also names PluginActionTypes.Enterprise and SmartClient,
// WINDOWMESSAGES.WM_USER_REQUEST, MAUI_COMMAND_CONSTANTS.DO_DIAL and DevicePluginFlags.ActivateConnectionHandler):
// there is no MAUI card here, so the queries get the answers of a machine without one, and the enterprise VPN tunnel
// (VPN_IL_EXIST) is the one CriticalData.xml's VPNDetails configure.
using System.Collections;

namespace CyreZo
{
	public class GUIElementPlugin : GUIPluginStandIn, IGUIPluginExtension
	{
		public GUIElementPlugin() : base(1000, 11105)
		{
		}

		protected override object[] performAct(int actCode, string request, object[] arguments)
		{
			if (actCode == 1000)
				return base.performAct(actCode, request, arguments);

			if (arguments != null && arguments.Length > 0 && arguments[0] is int
				&& (int)arguments[0] == (int)MauiQuerryEnums.ADDDIALENTRY)
				return new object[] { true };

			if (request == MauiQuerryEnums.VIEWTROUBLESHOOTINGLOGS.ToString()
				|| request == MauiQuerryEnums.VIEWPROXYMANAGER.ToString())
			{
				showActWindow(actCode, arguments);
				return null;
			}

			// no MAUI card here; the enterprise network's VPN tunnel is the one the program's data configure
			if (request == VPNQueryEnums.VPN_IL_EXIST.ToString())
				return enterpriseTunnel();
			if (request == MauiQuerryEnums.MAUIIsLocatorCard.ToString()
				|| request == MauiQuerryEnums.ConnectDialup.ToString())
				return new object[] { false };
			if (request == MauiQuerryEnums.SetInside.ToString())
				return new object[] { true };
			if (request == MauiQuerryEnums.MAUIGETCONSOLIDATEDSTATUS.ToString())
				return new object[] { new string[] { "None", "00:00:00" } };
			if (request == MauiQuerryEnums.ReadConnProfileList.ToString())
				return new object[] { new ArrayList() };
			if (request == SmartQueryEnums.HostFileState.ToString())
			{
				GUIFuncLib.BlnSmartClientCheck = true;
				return null;
			}

			// VPN disconnect / auto connect, MUQ_DisconnectDialog, the LAN connection notifications
			return null;
		}

		/// <summary>
		/// The enterprise network's VPN tunnel (VPN_IL_EXIST), as the MAUI plug-in hands it to the connectivity window:
		/// the one the program's CriticalData.xml VPNDetails configure (address, account, tunnel type and the custom VPN
		/// program to start); none when no VPN address is configured.
		/// </summary>
		private static object[] enterpriseTunnel()
		{
			var vpn = AppDataHandler.Instance.CriticalDetails.VPNDetails;
			if (vpn.VPNAddress.Trim().Length == 0)
				return new object[0];
			RasConnData tunnel = new RasConnData();
			tunnel.ConnectionName = vpn.VPNAddress;
			tunnel.conType = vpn.DefaultVPN;
			tunnel.DeviceName = vpn.CustomVPNExe;
			tunnel.UserName = vpn.VPNUserName;
			tunnel.Password = vpn.VPNPwd;
			tunnel.Domain = vpn.DomainName;
			return new object[] { tunnel };
		}
	}
}
