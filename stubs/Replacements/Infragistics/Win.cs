// Replaces the shared parts of Infragistics.Win the screens use: Appearance (colours, font, image and alignment of
// a grid element) and the enums set on grids; provides the Infragistics.Win sub-namespaces the screens import.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public enum DefaultableBoolean { Default, True, False }
	public enum HAlign { Default, Left, Center, Right }
	public enum VAlign { Default, Top, Middle, Bottom }
	public enum UIElementBorderStyle { Default, None, Solid, Dotted, Dashed, Etched, Inset, Raised, InsetSoft, RaisedSoft }
	public enum GradientStyle { Default, None, Vertical, Horizontal, VerticalBump, HorizontalBump, Elliptical, Circular }
	public enum GradientAlignment { Default, Element, Client, Form }
	public enum TextTrimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
	public enum HeaderStyle { Default, Standard, WindowsXPCommand }
	public enum ShowInkButton { Default, Never, Always, ShowWhenInkAvailable }
	public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }

	public class FontData
	{
		public DefaultableBoolean Bold { get; set; }
		public DefaultableBoolean Italic { get; set; }
		public DefaultableBoolean Underline { get; set; }
		public string Name { get; set; }
		public float SizeInPoints { get; set; }

		public string UnderlineAsString
		{
			get { return Underline.ToString(); }
			set { Underline = (DefaultableBoolean)System.Enum.Parse(typeof(DefaultableBoolean), value, true); }
		}

		internal Font Apply(Font font)
		{
			FontStyle style = font.Style;
			style = Set(style, FontStyle.Bold, Bold);
			style = Set(style, FontStyle.Italic, Italic);
			style = Set(style, FontStyle.Underline, Underline);
			string name = string.IsNullOrEmpty(Name) ? font.FontFamily.Name : Name;
			float size = SizeInPoints > 0 ? SizeInPoints : font.SizeInPoints;
			if (style == font.Style && name == font.FontFamily.Name && size == font.SizeInPoints)
				return font;
			return new Font(name, size, style, GraphicsUnit.Point);
		}

		private static FontStyle Set(FontStyle style, FontStyle flag, DefaultableBoolean value)
		{
			if (value == DefaultableBoolean.True)
				return style | flag;
			if (value == DefaultableBoolean.False)
				return style & ~flag;
			return style;
		}
	}

	/// <summary>How a grid element is drawn; empty colours and Default values leave the inherited look.</summary>
	public class Appearance
	{
		private FontData fontData = new FontData();

		public Color BackColor { get; set; }
		public Color BackColor2 { get; set; }
		public Color BackColorDisabled { get; set; }
		public Color BackColorDisabled2 { get; set; }
		public Alpha BackColorAlpha { get; set; }
		public GradientStyle BackGradientStyle { get; set; }
		public GradientAlignment BackGradientAlignment { get; set; }
		public Color BorderColor { get; set; }
		public Color ForeColor { get; set; }
		public Color ForeColorDisabled { get; set; }
		public Cursor Cursor { get; set; }
		public object Image { get; set; }
		public HAlign ImageHAlign { get; set; }
		public VAlign ImageVAlign { get; set; }
		public HAlign TextHAlign { get; set; }
		public VAlign TextVAlign { get; set; }
		public TextTrimming TextTrimming { get; set; }

		public FontData FontData
		{
			get { return fontData; }
		}
	}
}

