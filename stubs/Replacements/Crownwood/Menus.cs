// Replaces Crownwood.DotNetMagic.Menus (MenuCommand, MenuControl, PopupMenu) with a small version built on
// the WinForms ToolStrip menus: a MenuCommand holds text, state and sub-commands and raises Click/PopupStart;
// the menu items shown are built from the commands each time a menu opens.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Menus
{
	public delegate void CommandHandler(MenuCommand item);

	public enum Animation
	{
		Default,
		System,
		None,
		Slide,
		Blend
	}

	/// <summary>One menu entry; "-" as text makes a separator.</summary>
	public class MenuCommand : Component
	{
		private string text = "";
		private string description = "";
		private bool enabled = true;
		private bool visible = true;
		private bool isChecked;
		private bool isBold;
		private object tag;
		private MenuCommandCollection menuCommands;

		public event EventHandler Click;
		public event CommandHandler PopupStart;
		internal event EventHandler Changed;
		internal static int Opening;	// > 0 while a PopupStart handler runs

		public MenuCommand()
		{
			menuCommands = new MenuCommandCollection();
			menuCommands.Changed += delegate { OnChanged(); };
		}

		public MenuCommand(string text) : this()
		{
			this.text = text;
		}

		public MenuCommand(string text, EventHandler clickHandler) : this(text)
		{
			if (clickHandler != null)
				Click += clickHandler;
		}

		public string Text
		{
			get { return text; }
			set { text = value; OnChanged(); }
		}

		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; OnChanged(); }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; OnChanged(); }
		}

		public bool Checked
		{
			get { return isChecked; }
			set { isChecked = value; OnChanged(); }
		}

		public bool IsBold
		{
			get { return isBold; }
			set { isBold = value; OnChanged(); }
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public MenuCommandCollection MenuCommands
		{
			get { return menuCommands; }
		}

		public virtual void OnClick(EventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		public virtual void OnPopupStart()
		{
			if (PopupStart != null)
				PopupStart(this);
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>Builds the menu item showing this command (its sub-items are built when it opens).</summary>
		internal ToolStripItem CreateItem()
		{
			if (text == "-")
			{
				ToolStripSeparator separator = new ToolStripSeparator();
				separator.Available = visible;
				return separator;
			}

			ToolStripMenuItem item = new ToolStripMenuItem(text);
			item.Enabled = enabled;
			item.Checked = isChecked;
			item.Available = visible;
			if (isBold)
				item.Font = new Font(item.Font, FontStyle.Bold);
			if (menuCommands.Count > 0)
				item.DropDownItems.Add(new ToolStripMenuItem());	// placeholder, so the item shows it opens a menu
			item.DropDownOpening += delegate
			{
				Opening++;
				try
				{
					OnPopupStart();
				}
				finally
				{
					Opening--;
				}
				FillItems(item.DropDownItems, menuCommands);
			};
			item.Click += delegate
			{
				if (menuCommands.Count == 0)
					OnClick(EventArgs.Empty);
			};
			return item;
		}

		internal static void FillItems(ToolStripItemCollection items, MenuCommandCollection commands)
		{
			items.Clear();
			foreach (MenuCommand command in commands)
				items.Add(command.CreateItem());
		}
	}

	public class MenuCommandCollection : Collection<MenuCommand>
	{
		internal event EventHandler Changed;

		public void AddRange(MenuCommand[] commands)
		{
			foreach (MenuCommand command in commands)
				Add(command);
		}

		protected override void InsertItem(int index, MenuCommand item)
		{
			base.InsertItem(index, item);
			OnChanged();
		}

		protected override void SetItem(int index, MenuCommand item)
		{
			base.SetItem(index, item);
			OnChanged();
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			OnChanged();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			OnChanged();
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	/// <summary>A menu bar showing its MenuCommands.</summary>
	public class MenuControl : MenuStrip
	{
		private MenuCommandCollection menuCommands = new MenuCommandCollection();
		private bool building;
		private bool pending;

		public MenuControl()
		{
			menuCommands.Changed += delegate { Rebuild(); };
			MenuDeactivate += delegate
			{
				if (pending)
					Rebuild();
			};
		}

		public MenuCommandCollection MenuCommands
		{
			get { return menuCommands; }
		}

		// Looks only.
		public bool AllowLayered { get; set; }
		public Animation AnimateStyle { get; set; }
		public int AnimateTime { get; set; }
		public Direction Direction { get; set; }
		public VisualStyle Style { get; set; }
		public bool UseCustomColors { get; set; }
		public Color HighlightTextColor { get; set; }
		public Color HighlightBackColor { get; set; }
		public Color ItemBackColor { get; set; }
		public Color LeftBarColor { get; set; }
		public Color SelItemBackColor { get; set; }
		public Color SelectedBackColor { get; set; }

		private void Rebuild()
		{
			if (building)
				return;
			if (MenuCommand.Opening > 0 || IsMenuOpen())
			{
				pending = true;	// rebuilt once the open menu closes
				return;
			}
			pending = false;
			building = true;
			try
			{
				foreach (MenuCommand command in menuCommands)
				{
					command.Changed -= OnCommandChanged;
					command.Changed += OnCommandChanged;
				}
				MenuCommand.FillItems(Items, menuCommands);
			}
			finally
			{
				building = false;
			}
		}

		private bool IsMenuOpen()
		{
			foreach (ToolStripItem item in Items)
			{
				ToolStripMenuItem menuItem = item as ToolStripMenuItem;
				if (menuItem != null && menuItem.HasDropDownItems && menuItem.DropDown.Visible)
					return true;
			}
			return false;
		}

		private void OnCommandChanged(object sender, EventArgs e)
		{
			if (menuCommands.Contains((MenuCommand)sender))
				Rebuild();
			else
				((MenuCommand)sender).Changed -= OnCommandChanged;
		}
	}

	/// <summary>A context menu showing its MenuCommands at a screen position.</summary>
	public class PopupMenu : Component
	{
		private MenuCommandCollection menuCommands = new MenuCommandCollection();
		private ContextMenuStrip strip;

		public MenuCommandCollection MenuCommands
		{
			get { return menuCommands; }
		}

		/// <summary>
		/// Returns nothing and does not wait for a choice, unlike the library's TrackPopup, which
		/// returns the chosen MenuCommand once the menu closes; here the strip is shown and a click
		/// raises that command's Click.
		/// </summary>
		public void TrackPopup(Point screenPos)
		{
			TrackPopup(screenPos, false);
		}

		public void TrackPopup(Point screenPos, bool selectFirst)
		{
			if (strip == null)
				strip = new ContextMenuStrip();
			MenuCommand.FillItems(strip.Items, menuCommands);
			strip.Show(screenPos);
			if (selectFirst && strip.Items.Count > 0)
				strip.Items[0].Select();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && strip != null)
				strip.Dispose();
			base.Dispose(disposing);
		}
	}
}
