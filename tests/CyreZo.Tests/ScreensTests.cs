// Input validation of the screens added in src/Screens: each screen is built as its caller builds it, its
// fields are filled in, and its checks are asked directly (a refusal would show a modal message box).
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CyreZo.Tests
{
	public class ScreensTests
	{
		/// <summary>
		/// Looks up the screen's private field by name through JobContext and sets its Text. The
		/// cast to Control lets one helper fill text boxes and any other text-bearing control.
		/// </summary>
		private static void setText(Form frm, string field, string text)
		{
			((Control)JobContext.Field(frm, field)).Text = text;
		}

		// The profile editors' check: the message of the first rule the fields break, or null.
		private static string inputError(Form frm)
		{
			// A two-element array of nulls, handed on as the argument list of getInputError.
			object[] args = new object[2];
			return (string)JobContext.Call(frm, "getInputError", args);
		}

		private static void clickOk(Form frm)
		{
			// Calls the OK handler directly, with the form as sender, so no modal box is shown.
			// Callers then read DialogResult to see whether the input was accepted.
			JobContext.Call(frm, "imgButtonOk_Click", frm, EventArgs.Empty);
		}

		[Fact]
		public void DialupEditorRefusesBadNameMissingPhoneAndDuplicate()
		{
			JobContext.Ensure();
			// The new-profile check looks for a clash among the files in this folder. The file
			// written below is what makes the name "ZMTest Existing" report ProfileAlreadyExists.
			string userDir = Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), "DIALUP");
			Directory.CreateDirectory(userDir);
			string existing = Path.Combine(userDir, "ZMTest Existing.xml");
			File.WriteAllText(existing, "<DialupProfile />");
			try
			{
				DialupProfile prof = new DialupProfile();
				using (FrmDialupProf frm = new FrmDialupProf(prof, UserAction.New, JobContext.Text(Common.New)))
				{
					// The phone is filled first, so each name case below fails on the name alone.
					setText(frm, "txtPhone", "5551234");
					setText(frm, "txtProfName", "");
					Assert.Equal(JobContext.Text(Common.PleaseEnterProfName), inputError(frm));
					setText(frm, "txtProfName", "Office/dial");
					Assert.Equal(JobContext.Text(Common.Profile_Error), inputError(frm));
					setText(frm, "txtProfName", "ZMTest Existing");
					Assert.Equal(JobContext.Text(Common.ProfileAlreadyExists), inputError(frm));
					setText(frm, "txtProfName", "ZMTest Office");
					// A single space is refused like an empty phone, so the phone is checked after
					// trimming.
					setText(frm, "txtPhone", " ");
					Assert.Equal(JobContext.Text(Common.EnterMandatoryProfDet), inputError(frm));

					setText(frm, "txtPhone", "5551234");
					setText(frm, "txtPrefix", "9");
					Assert.Null(inputError(frm));
					// Accepting copies the fields into prof, which the asserts after the using
					// block read.
					clickOk(frm);
					Assert.Equal(DialogResult.OK, frm.DialogResult);
				}
				Assert.Equal("ZMTest Office", prof.Name);
				Assert.Equal("5551234", prof.DialupInformation.Phone);
				Assert.Equal("9", prof.DialupInformation.Options.Prefix);
			}
			finally
			{
				// Removes the clashing profile file even when an assert failed, so it does not
				// linger in the profile folder.
				File.Delete(existing);
			}
		}

		[Fact]
		public void CDMAEditorRefusesBadNameAndMissingPhone()
		{
			JobContext.Ensure();
			Gen25NetworkProfile prof = new Gen25NetworkProfile();
			using (FrmCDMAProf frm = new FrmCDMAProf(prof, UserAction.New, JobContext.Text(Common.New), true))
			{
				setText(frm, "txtPhone", "#777");
				setText(frm, "txtProfName", "cdma*1");
				Assert.Equal(JobContext.Text(Common.Profile_Error), inputError(frm));
				setText(frm, "txtProfName", "ZMTest CDMA");
				setText(frm, "txtPhone", "");
				Assert.Equal(JobContext.Text(Common.EnterMandatoryProfDet), inputError(frm));

				setText(frm, "txtPhone", "#777");
				setText(frm, "txtUserName", "user");
				clickOk(frm);
				Assert.Equal(DialogResult.OK, frm.DialogResult);
			}
			Assert.Equal("#777", prof.DialupInformation.Phone);
			Assert.Equal("user", prof.UserCredentials.UserName);
			// The editor sets GPRS as the VPN type although no field named it.
			Assert.Equal(VPNConnectionType.GPRS, prof.TypeOfVPN);
		}

		[Fact]
		public void VPNCredentialsNeedUserNameAndPassword()
		{
			JobContext.Ensure();
			using (frmVPNCredentials frm = new frmVPNCredentials())
			{
				setText(frm, "txtUserName", "vpnuser");
				setText(frm, "txtPassword", "");
				// getMissingField returns the first empty required control, or null when all are
				// filled.
				Assert.Equal("txtPassword", ((Control)JobContext.Call(frm, "getMissingField")).Name);

				setText(frm, "txtPassword", "secret");
				setText(frm, "txtDomain", "CORP");
				Assert.Null(JobContext.Call(frm, "getMissingField"));
				clickOk(frm);
				Assert.Equal(DialogResult.OK, frm.DialogResult);
			}
			// OK stores the credentials in static members of FrmConnectivity, so they outlive the
			// disposed form and stay set for later tests.
			Assert.Equal("vpnuser", FrmConnectivity.Username);
			Assert.Equal("secret", FrmConnectivity.Password);
			Assert.Equal("CORP", FrmConnectivity.Domain);
		}
	}
}
