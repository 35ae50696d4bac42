// Where BugsHandler sends its lines: the log file and/or the error console.
using System;

namespace CyreZo
{
	[Flags]
	public enum LogTargets
	{
		None = 0,
		File = 1,
		ConsoleError = 2
	}

	/// <summary>The set of enabled log targets (BugsHandler.Targets). File is enabled by default.</summary>
	public class LogTargetCollection
	{
		private LogTargets enabled = LogTargets.File;

		public void EnableTargets(LogTargets targets)
		{
			lock (this) { enabled |= targets; }
		}

		public void DisableTargets(LogTargets targets)
		{
			lock (this) { enabled &= ~targets; }
		}

		public bool IsEnabled(LogTargets target)
		{
			return (enabled & target) == target && target != LogTargets.None;
		}
	}
}
