// ExternalApplications: the outside programs GUIFuncLib.openApp opens a file with.
namespace CyreZo
{
	public enum ExternalApplications
	{
		HELP		// the compiled help viewer (.chm)
	}
}
