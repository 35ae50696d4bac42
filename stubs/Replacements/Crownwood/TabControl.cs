// Replaces Crownwood.DotNetMagic.Controls.TabControl/TabPage with the WinForms tab control: a page's Title is its
// tab text, its ToolTip the tab's tool tip; SelectionChanged reports the page left and the page shown.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
	public delegate void SelectTabHandler(TabControl sender, TabPage oldPage, TabPage newPage);

	public class TabControl : System.Windows.Forms.TabControl
	{
		private TabPage currentPage;

		public event SelectTabHandler SelectionChanged;

		public TabControl()
		{
			ShowToolTips = true;
		}

		public bool PositionTop
		{
			get { return Alignment == TabAlignment.Top; }
			set { Alignment = value ? TabAlignment.Top : TabAlignment.Bottom; }
		}

		public new TabPage SelectedTab
		{
			get { return base.SelectedTab as TabPage; }
			set { base.SelectedTab = value; }
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (currentPage == null && SelectedIndex < TabCount)	// (a SelectedIndex set before the pages are added)
				currentPage = SelectedTab;	// the first page added is shown without a selection change
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			TabPage oldPage = currentPage;
			currentPage = SelectedTab;
			if (SelectionChanged != null && oldPage != currentPage)
				SelectionChanged(this, oldPage, currentPage);
		}
	}

	public class TabPage : System.Windows.Forms.TabPage
	{
		public enum Property
		{
			Title,
			ToolTip,
			Selected
		}

		public delegate void PropChangeHandler(TabPage page, Property prop, object oldValue);

		public event PropChangeHandler PropertyChanged;

		public string Title
		{
			get { return Text; }
			set
			{
				string old = Text;
				Text = value;
				OnPropertyChanged(Property.Title, old);
			}
		}

		public string ToolTip
		{
			get { return ToolTipText; }
			set
			{
				string old = ToolTipText;
				ToolTipText = value;
				OnPropertyChanged(Property.ToolTip, old);
			}
		}

		/// <summary>Whether this page is the one shown by its tab control; setting true shows it.</summary>
		public bool Selected
		{
			get
			{
				System.Windows.Forms.TabControl owner = Parent as System.Windows.Forms.TabControl;
				return owner != null && owner.SelectedTab == this;
			}
			set
			{
				System.Windows.Forms.TabControl owner = Parent as System.Windows.Forms.TabControl;
				if (value && owner != null)
					owner.SelectedTab = this;
			}
		}

		// Looks only.
		public Color InactiveBackColor { get; set; }
		public Color InactiveTextBackColor { get; set; }
		public Color InactiveTextColor { get; set; }
		public Color SelectBackColor { get; set; }
		public Color SelectTextBackColor { get; set; }
		public Color SelectTextColor { get; set; }

		private void OnPropertyChanged(Property prop, object oldValue)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, prop, oldValue);
		}
	}
}
