// Input validation of the screens added in src/Screens: each screen is built as its caller builds it, its
// fields are filled in, and its checks are asked directly (a refusal would show a modal message box).
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CyreZo.Tests
{
	public class ScreensTests
	{
		private static readonly object contextLock = new object();

		/// <summary>
		/// Gives GUIContext the data, language and skin it reads at start-up, from the shipped files beside the tests.
		/// </summary>
		private static void ensureContext()
		{
			lock (contextLock)
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				AppDataHandler data = AppDataHandler.Instance;
				if (data.PathOfData.Length == 0)
					data.PathOfData = dir;
				if (SkinResources.GetSkin() == null)
					SkinResources.ReadSkin(Path.Combine(Path.Combine(dir, "Skins"), data.CriticalDetails.SkinName));
				setContextField("bugHandler", BugsHandler.Instance);
				setContextField("dataHandler", data);
				setContextField("langMgrRef", LanguageHandler.Instance);
				setContextField("skinRef", SkinResources.GetSkin());
			}
		}

		// GUIContext keeps them in private fields behind internal properties.
		private static void setContextField(string name, object value)
		{
			typeof(GUIContext).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
		}

		private static void setText(Form frm, string field, string text)
		{
			((Control)frm.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm)).Text = text;
		}

		// The profile editors' check: the message of the first rule the fields break, or null.
		private static string inputError(Form frm)
		{
			object[] args = new object[2];
			return (string)frm.GetType().GetMethod("getInputError", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, args);
		}

		private static void clickOk(Form frm)
		{
			frm.GetType().GetMethod("imgButtonOk_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { frm, EventArgs.Empty });
		}

		private static string text(string key)
		{
			return LanguageHandler.Instance.getString(key);
		}

		[Fact]
		public void DialupEditorRefusesBadNameMissingPhoneAndDuplicate()
		{
			ensureContext();
			string userDir = Path.Combine(Path.Combine(GUIFuncLib.DataHandler.ProfilesMgr.ProfilesRootPath, "UserDefined"), "DIALUP");
			Directory.CreateDirectory(userDir);
			string existing = Path.Combine(userDir, "ZMTest Existing.xml");
			File.WriteAllText(existing, "<DialupProfile />");
			try
			{
				DialupProfile prof = new DialupProfile();
				using (FrmDialupProf frm = new FrmDialupProf(prof, UserAction.New, text(Common.New)))
				{
					setText(frm, "txtPhone", "5551234");
					setText(frm, "txtProfName", "");
					Assert.Equal(text(Common.PleaseEnterProfName), inputError(frm));
					setText(frm, "txtProfName", "Office/dial");
					Assert.Equal(text(Common.Profile_Error), inputError(frm));
					setText(frm, "txtProfName", "ZMTest Existing");
					Assert.Equal(text(Common.ProfileAlreadyExists), inputError(frm));
					setText(frm, "txtProfName", "ZMTest Office");
					setText(frm, "txtPhone", " ");
					Assert.Equal(text(Common.EnterMandatoryProfDet), inputError(frm));

					setText(frm, "txtPhone", "5551234");
					setText(frm, "txtPrefix", "9");
					Assert.Null(inputError(frm));
					clickOk(frm);
					Assert.Equal(DialogResult.OK, frm.DialogResult);
				}
				Assert.Equal("ZMTest Office", prof.Name);
				Assert.Equal("5551234", prof.DialupInformation.Phone);
				Assert.Equal("9", prof.DialupInformation.Options.Prefix);
			}
			finally
			{
				File.Delete(existing);
			}
		}

		[Fact]
		public void CDMAEditorRefusesBadNameAndMissingPhone()
		{
			ensureContext();
			Gen25NetworkProfile prof = new Gen25NetworkProfile();
			using (FrmCDMAProf frm = new FrmCDMAProf(prof, UserAction.New, text(Common.New), true))
			{
				setText(frm, "txtPhone", "#777");
				setText(frm, "txtProfName", "cdma*1");
				Assert.Equal(text(Common.Profile_Error), inputError(frm));
				setText(frm, "txtProfName", "ZMTest CDMA");
				setText(frm, "txtPhone", "");
				Assert.Equal(text(Common.EnterMandatoryProfDet), inputError(frm));

				setText(frm, "txtPhone", "#777");
				setText(frm, "txtUserName", "user");
				clickOk(frm);
				Assert.Equal(DialogResult.OK, frm.DialogResult);
			}
			Assert.Equal("#777", prof.DialupInformation.Phone);
			Assert.Equal("user", prof.UserCredentials.UserName);
			Assert.Equal(VPNConnectionType.GPRS, prof.TypeOfVPN);
		}

		[Fact]
		public void VPNCredentialsNeedUserNameAndPassword()
		{
			ensureContext();
			using (frmVPNCredentials frm = new frmVPNCredentials())
			{
				MethodInfo missing = frm.GetType().GetMethod("getMissingField", BindingFlags.NonPublic | BindingFlags.Instance);
				setText(frm, "txtUserName", "vpnuser");
				setText(frm, "txtPassword", "");
				Assert.Equal("txtPassword", ((Control)missing.Invoke(frm, null)).Name);

				setText(frm, "txtPassword", "secret");
				setText(frm, "txtDomain", "CORP");
				Assert.Null(missing.Invoke(frm, null));
				clickOk(frm);
				Assert.Equal(DialogResult.OK, frm.DialogResult);
			}
			Assert.Equal("vpnuser", FrmConnectivity.Username);
			Assert.Equal("secret", FrmConnectivity.Password);
			Assert.Equal("CORP", FrmConnectivity.Domain);
		}
	}
}
