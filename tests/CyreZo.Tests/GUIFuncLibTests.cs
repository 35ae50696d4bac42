// The GUIFuncLib rules the screens rest on: enum combos filled and searched by value/text (the WLAN
// profile editor, the update reminder), the log file of a period, the bearer names of the profile
// screens and the strongest-first order of WLAN networks.
using System;
using CyreZo;
using Xunit;

namespace CyreZo.Tests
{
	public class GUIFuncLibTests
	{
		[Fact]
		public void EnumComboIsFilledWithTheMembersAndSearchedByValue()
		{
			FlexComboBox combo = new FlexComboBox();
			GUIFuncLib.initCombo(combo);
			GUIFuncLib.FillComboWithEnum(combo, typeof(WLANAuthMode));

			// FrmWLANProf removes WPA_None this way ...
			int index = GUIFuncLib.FindByValueInFlexCombo(combo, WLANAuthMode.WPA_None.ToString(), false);
			Assert.True(index > -1);
			// The item text is the display form, with a space for the underscore. The value stays
			// the member name.
			Assert.Equal("WPA None", ((FlexListItem)combo.Items[index]).ItemText);
			combo.Items.RemoveAt(index);
			Assert.Equal(-1, GUIFuncLib.FindByValueInFlexCombo(combo, WLANAuthMode.WPA_None.ToString(), false));

			// ... and shows a stored profile's value by selecting it, read back through ItemValue.
			index = GUIFuncLib.FindByValueInFlexCombo(combo, WLANAuthMode.WPA2.ToString(), true);
			Assert.Equal(index, combo.SelectedIndex);
			Assert.Equal(WLANAuthMode.WPA2, (WLANAuthMode)Enum.Parse(typeof(WLANAuthMode), ((FlexListItem)combo.SelectedItem).ItemValue, true));
		}

		[Fact]
		public void ComboItemIsSelectedByItsText()
		{
			FlexComboBox combo = new FlexComboBox();
			// Item values are tick counts: 36000000000 ticks = 3600 s = one hour, and 864000000000
			// = 86400 s = one day.
			combo.Items.Add(new FlexListItem("One hour", "36000000000", null));
			combo.Items.Add(new FlexListItem("One day", "864000000000", null));

			Assert.Equal(1, GUIFuncLib.FindByTextInFlexCombo(combo, "One day", true));
			Assert.Equal("864000000000", ((FlexListItem)combo.SelectedItem).ItemValue);
			Assert.Equal(-1, GUIFuncLib.FindByTextInFlexCombo(combo, "One week", true));
		}

		[Fact]
		public void OneLogFileCoversLogFrequencyDays()
		{
			// 1 January 2024 is a Monday. A file is named after the first day of its period.
			DateTime monday = new DateTime(2024, 1, 1);
			Assert.Equal("CyreZo_20240101.log", GUIFuncLib.getLogFileName(1, monday));
			Assert.Equal("CyreZo_20240102.log", GUIFuncLib.getLogFileName(1, monday.AddDays(1)));

			// weekly: Monday to Sunday write the same file, the next Monday a new one
			Assert.Equal("CyreZo_20240101.log", GUIFuncLib.getLogFileName(7, monday.AddDays(6)));
			// Day 7 begins the next period: 20240101 + 7 days = 20240108.
			Assert.Equal("CyreZo_20240108.log", GUIFuncLib.getLogFileName(7, monday.AddDays(7)));
		}

		[Fact]
		public void DataNetworksAreBearerFoldersThatParseAsNetworkTypes()
		{
			string[] all = GUIFuncLib.GetDataNetworks(NetworkType.DATA_NETWORK, NetworkType.None);
			Assert.Equal(new string[] { "WLAN", "LAN", "GPRS", "EDGE", "UMTS", "CDMA", "DIALUP" }, all);
			foreach (string bearer in all)
			{
				Enum.Parse(typeof(NetworkType), bearer, true);
				Assert.NotNull(GUIFuncLib.GetNetworkProfileType(bearer));
			}
			Assert.Equal(typeof(WLANProfile), GUIFuncLib.GetNetworkProfileType("WLAN"));
			// Passing CDMA as the first argument drops CDMA from the list.
			Assert.DoesNotContain("CDMA", GUIFuncLib.GetDataNetworks(NetworkType.CDMA, NetworkType.None));
		}

		[Fact]
		public void WLANNetworksSortStrongestFirstAndUnchangedScansCompareEqual()
		{
			WLANNetwork weak = new WLANNetwork();
			weak.SSID = "cafe";
			weak.SignalStrength = SignalStrengthType.Low;
			WLANNetwork strong = new WLANNetwork();
			strong.SSID = "office";
			strong.SignalStrength = SignalStrengthType.VeryGood;

			Network[] networks = new Network[] { weak, strong };
			// true sorts descending, so VeryGood comes before Low.
			Array.Sort(networks, new ObjectComparer(new string[] { "SignalStrength" }, new bool[] { true }));
			Assert.Same(strong, networks[0]);

			ObjectComparer scan = new ObjectComparer(new string[] { "SSID", "SignalStrength", "MACAddress", "IsSecured" }, new bool[] { true });
			// networks is now {strong, weak}, the same as the scan. A shorter array compares
			// unequal.
			Assert.True(scan.CompareArray(networks, new Network[] { strong, weak }));
			Assert.False(scan.CompareArray(networks, new Network[] { strong }));
		}
	}
}
