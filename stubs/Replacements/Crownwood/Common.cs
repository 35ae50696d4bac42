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

// The screens import these namespaces but use none of their members: an internal marker type in each makes
// the namespace exist, so those using lines compile.
namespace Crownwood.DotNetMagic.Docking
{
	internal static class NamespaceMarker
	{
	}
}

namespace Crownwood.DotNetMagic.Forms
{
	internal static class NamespaceMarker
	{
	}
}

namespace Crownwood.DotNetMagic.Commands
{
	internal static class NamespaceMarker
	{
	}
}
