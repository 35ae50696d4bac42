// Rules the screens rest on that live in the custom controls (lib/Controls): a RoundForm rolls up to
// MinimizedHeight and back, telling WindowStateChanged.
using System;
using System.Windows.Forms;
using CyreZo;
using Xunit;

namespace CyreZo.Tests
{
	public class ControlsTests
	{
		[Fact]
		public void RoundFormRollsUpToMinimizedHeightAndBack()
		{
			using (RoundForm frm = new RoundForm())
			{
				frm.Height = 400;
				frm.MinimizedHeight = 120;
				// told starts as Maximized, which neither call asks for, so each check below
				// proves the event fired.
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
