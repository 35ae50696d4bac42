// Stand-in for the add-on GUI plug-in CyreZo.GUISessionPlugin: the session and usage reports (act 200:
// OPENSESSIONREPORT, OPENUSAGEREPORT; FrmMDI.loadGUIPlugins enables View > Connection Info and Usage Report for it)
// and the cost assistant's reports and settings (act 7000: OPEN_CA_REPORT, OPEN_CA_SETUP, OPEN_CA_CONFIG), each shown
// as a plain window naming the act and its arguments.
namespace CyreZo
{
	public class GUISessionPlugin : GUIPluginStandIn, IGUIPluginExtension
	{
		public GUISessionPlugin() : base(200, 7000)
		{
		}
	}
}
