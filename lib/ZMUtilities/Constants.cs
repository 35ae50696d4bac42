// Constants shared by the program's modules: the log source of the device messages and the name of the
// Windows wireless zero-configuration service.
namespace CyreZo
{
	public class Constants
	{
		public const string MESSAGEBASE = "CyreZo";
		public const string WZCSVC_SERVICE = "wzcsvc";
	}
}
