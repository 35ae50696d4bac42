// State of an enterprise (MAUI) dial-up connection, sent by the MAUI plug-in with
// MainPluginActs.ACT_VPN_CONNECTION_STATE_CHANGED (FrmMDI.PerformGUIAct).
using System;

namespace CyreZo
{
	[Serializable]
	public class MAUIConnectionArgs
	{
		/// <summary>10202 connected, 10204 disconnected.</summary>
		public int ConnectionStatus;

		/// <summary>Handle of the RAS connection (IRas.RasInstance).</summary>
		public IntPtr rasHandle;
	}
}
