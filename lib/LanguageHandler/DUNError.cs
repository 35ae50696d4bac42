// DUNError: turns a dial-up (RAS) or connection error code into the key of its message in the
// string table ("DUNError_<code>", or "DUNError_Unknown" for a code the table does not hold).
using System;

namespace CyreZo
{
	public static class DUNError
	{
		private const string KEY_PREFIX = "DUNError_";

		// Codes that have a message in the string table.
		private static readonly int[] knownCodes = new int[] { 600, 601, 602, 603, 604, 606, 608, 610, 611, 613, 615, 617, 618, 619, 621, 623, 624, 628, 629, 630, 631, 633, 635, 638, 645, 649, 650, 651, 668, 676, 677, 678, 679, 680, 691, 692, 718, 720, 721, 734, 735, 738, 769, 777, 789, 797, 800, 10000 };

		public static string getString(int errorCode)
		{
			if (Array.IndexOf(knownCodes, errorCode) >= 0)
				return KEY_PREFIX + errorCode.ToString();
			return KEY_PREFIX + "Unknown";
		}
	}
}
