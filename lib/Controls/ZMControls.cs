// The program's plain controls: the standard WinForms controls under the names the screens use. They take the
// skin's fonts and colours the screens assign, and draw transparent backgrounds over the skinned panels.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyreZo
{
	public class ZMLabel : Label
	{
		public ZMLabel()
		{
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
		}
	}

	public class ZMTextBox : TextBox
	{
	}

	public class ZMCheckBox : CheckBox
	{
		public ZMCheckBox()
		{
			this.BackColor = Color.Transparent;
		}
	}

	public class ZMRadioButton : RadioButton
	{
		public ZMRadioButton()
		{
			this.BackColor = Color.Transparent;
		}
	}

	public class ZMPictureBox : PictureBox
	{
		public ZMPictureBox()
		{
			this.BackColor = Color.Transparent;
		}
	}

	public class ZMPanel : Panel
	{
		public ZMPanel()
		{
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
	}

	public class ZMTreeView : TreeView
	{
		public ZMTreeView()
		{
			this.HideSelection = false;
		}
	}

	public class ZMContextMenu : ContextMenu
	{
	}
}
