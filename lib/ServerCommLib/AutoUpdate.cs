// Auto-update data: the updates the ZMSCM service offers (scmmUpdateAvailable, shown by FrmUpdAvailable)
// and the update history file UpdateHistory.zbn (read by FrmUpdateHistory).
using System;

namespace CyreZo
{
	[Serializable]
	public enum UpdatePriority
	{
		upNormal,
		upCritical
	}

	/// <summary>One update offered by the service.</summary>
	[Serializable]
	public struct UpdateStruct
	{
		public int UpdateId;
		public string UpdateName;
		public string Version;
		public long SizeofFile;
		public string Remarks;
		public UpdatePriority PriorityOfUpdate;
	}

	/// <summary>The update server an offer comes from (element 0 of the scmmUpdateAvailable list).</summary>
	[Serializable]
	public class AUServerData
	{
	}

	/// <summary>Contents of UpdateHistory.zbn (BinaryFormatter): the history as XML,
	/// a root element holding one &lt;UpdateHistory Date="..."&gt; element per applied update.</summary>
	[Serializable]
	public class AUHistory
	{
		public string strXml;
	}
}
