// Stand-in for the add-on GUI plug-in CyreZo.GUIDevMgrPlugin: the device manager (act 2000 OPENDEVICEMANAGER, from
// Settings > Change Device and the unsupported card screen's OK), shown as a plain window naming the act and its
// arguments.
namespace CyreZo
{
	public class GUIDevMgrPlugin : GUIPluginStandIn, IGUIPluginExtension
	{
		public GUIDevMgrPlugin() : base(2000)
		{
		}
	}
}
