// Stand-in for the add-on GUI plug-in CyreZo.GUIImpExpContactsPlugin: contacts imported from and exported to a file or
// Outlook (act 500: OPENIMPTOFILE, OPENEXPTOFILE, OPENIMPTOOUTLOOK, OPENEXPTOOUTLOOK; FrmMDI.loadGUIPlugins enables
// File > Import/Export Contacts > From/To File and Outlook for it), each shown as a plain window naming the act and
// its arguments.
namespace CyreZo
{
	public class GUIImpExpContactsPlugin : GUIPluginStandIn, IGUIPluginImpExp
	{
		public GUIImpExpContactsPlugin() : base(500)
		{
		}

		public bool IsContactTypeSupported(int actCode, ContactSourceType contactSourceType)
		{
			return IsActSupported(actCode);
		}
	}
}
