// Replaces the parts of Crownwood.DotNetMagic.Common the screens use (menu looks), and provides the
// Crownwood.DotNetMagic.Docking/Forms/Commands namespaces the screens import.
namespace Crownwood.DotNetMagic.Common
{
	public enum VisualStyle
	{
		IDE,
		Plain,
		Office2003
	}

	public enum Direction
	{
		Vertical,
		Horizontal
	}
}

