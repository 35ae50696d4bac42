// Messages between the program (SCMClient) and the ZMSCM service over .NET remoting (tcp://localhost:20000/SCMServer).
using System;

namespace CyreZo
{
	[Serializable]
	public enum SCMMessageCode
	{
		// program -> service: connection and session logs
		CON_CONNECTED,
		Disconnect,
		LogSessionBeginning,
		LogUnsentSessionBeginning,
		LogSessionEnd,
		ChangeStatusVisibility,
		MDIAreadyUp,
		StopSCM,

		// program -> service: auto-update
		KeepMelsatiaStartupPath,
		KeepUpdatesSourcePath,
		EnableAU,
		IntializeAutoUpdate,
		GetPendingUpdatesState,
		ApplyPendingUpdates,
		scmmUpdateFormResponse,
		scmmAutoUpdStart,

		// service -> program: updates are available (value: ArrayList, [0] AUServerData, [1..] UpdateStruct)
		scmmUpdateAvailable
	}

	/// <summary>A message from the other side (SCMClient.ServerEvent; the owner of a ServerCommHandler).</summary>
	public delegate void NotificationDelegate(SCMMessageCode messageCode, object messageValue);
}
