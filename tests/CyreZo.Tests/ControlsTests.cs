// Rules the screens rest on that live in the custom controls (lib/Controls): a FlexComboBox shows its
// FlexListItems by text and gives back the value of the one selected; DisplayMessage answers with the
// button pressed; a RoundForm rolls up to MinimizedHeight and back, telling WindowStateChanged.
using System;
using System.Windows.Forms;
using CyreZo;
using Xunit;

namespace CyreZo.Tests
{
	public class ControlsTests
	{
		[Fact]
		public void FlexComboBoxShowsItemsByTextAndGivesTheSelectedValue()
		{
			using (FlexComboBox cmb = new FlexComboBox())
			{
				cmb.Sorted = true;
				cmb.Items.Add(new FlexListItem("One Week", "168", null));
				cmb.Items.Add(new FlexListItem("One Day", "24", null));
				cmb.Items.Add(new FlexListItem("One Hour", "1", null, DateTime.MinValue));

				Assert.Equal("One Day", cmb.Items[0].ToString());
				cmb.SelectedIndex = 2;
				FlexListItem item = (FlexListItem)cmb.SelectedItem;
				Assert.Equal("One Week", item.ItemText);
				Assert.Equal("168", item.ItemValue);
			}
		}

		[Fact]
		public void DisplayMessageAnswersWithThePressedButton()
		{
			using (DisplayMessageForm frm = new DisplayMessageForm("Apply the updates now?", null,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, null, null))
			{
				Assert.Equal(2, frm.Buttons.Length);
				frm.Buttons[0].PerformClick();
				Assert.Equal(DialogResult.Yes, frm.Result);
			}
		}

		[Fact]
		public void RoundFormRollsUpToMinimizedHeightAndBack()
		{
			using (RoundForm frm = new RoundForm())
			{
				frm.Height = 400;
				frm.MinimizedHeight = 120;
				RoundFormState told = RoundFormState.Maximized;
				frm.WindowStateChanged += delegate(RoundFormState state) { told = state; };

				frm.setFormState(RoundFormState.MINIMIZED);
				Assert.Equal(120, frm.Height);
				Assert.Equal(RoundFormState.MINIMIZED, told);

				frm.setFormState(RoundFormState.NORMAL);
				Assert.Equal(400, frm.Height);
				Assert.Equal(RoundFormState.NORMAL, told);
			}
		}
	}
}
