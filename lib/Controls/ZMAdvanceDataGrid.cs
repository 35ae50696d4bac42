// ZMAdvanceDataGrid: the program's advanced grid (available connections, supported devices, update history),
// the UltraGrid of the Infragistics replacement (stubs/Replacements) under the name the screens use.
using System;

namespace CyreZo
{
	public class ZMAdvanceDataGrid : Infragistics.Win.UltraWinGrid.UltraGrid
	{
	}
}
