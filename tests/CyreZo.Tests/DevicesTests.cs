// Tests of the device plug-in layer: the PluginsManager loads the device stand-in from a Plugins folder and hands out
// the plug-in per network type.
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace CyreZo.Tests
{
	public class DevicesTests
	{
		[Fact]
		public void PluginsManagerLoadsPluginsFolderAndHandsOutPluginPerNetworkType()
		{
			// A fresh folder on each run, so no earlier run's files are picked up.
			string dir = Path.Combine(Path.GetTempPath(), "CyreZoPlugins" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string assembly = typeof(CyreZo.Devices.SimWLANPlugin).Assembly.Location;
			File.Copy(assembly, Path.Combine(dir, Path.GetFileName(assembly)));
			// The world file decides which devices exist: a WLAN card and a modem with a SIM, but
			// no LAN adapter.
			File.WriteAllText(Path.Combine(dir, "DevicesWorld.xml"),
				"<World><WLANCard present='true'/><LANAdapter present='false'/><Modem present='true'><SIM present='true'/></Modem></World>");

			// the manager is the program's one instance: begin from no plug-ins, whatever ran before
			PluginsManager manager = PluginsManager.Instance;
			manager.UnloadPlugins();
			manager.PathOfPlugins = dir;
			manager.LoadPlugins();
			// The load is done when State is back at AsyncNOP. This waits at most 100 x 100 ms =
			// 10 s, and the assert below catches a timeout.
			for (int i = 0; i < 100 && manager.State != PluginsManagerActState.AsyncNOP; i++)
				Thread.Sleep(100);

			Assert.Equal(PluginsManagerActState.AsyncNOP, manager.State);
			Assert.Single(manager.NetworkPlugins[NetworkType.WLAN]);
			Assert.True(manager.GetActivePlugin(NetworkType.WLAN) is IConnection);
			// one modem serves the 2.5G and 3G types and is the SIM plug-in
			Assert.NotNull(manager.GetActivePlugin(NetworkType.UMTS));
			Assert.Same(manager.GetActivePlugin(NetworkType.UMTS), manager.GetActivePlugin(NetworkType.GPRS));
			Assert.Same(manager.GetActivePlugin(NetworkType.UMTS), manager.GetActivePlugin(typeof(ISIM)));
			// a device the world does not have gets no plug-in
			Assert.Empty(manager.NetworkPlugins[NetworkType.LAN]);
			Assert.Null(manager.GetActivePlugin(NetworkType.LAN));

			// after a resume the folder is read again: a device already loaded keeps its one plug-in
			manager.StartRegisterWindowThread();
			manager.LoadPlugins();
			for (int i = 0; i < 100 && manager.State != PluginsManagerActState.AsyncNOP; i++)
				Thread.Sleep(100);
			Assert.Single(manager.NetworkPlugins[NetworkType.WLAN]);
			manager.UnloadPlugins();
		}
	}
}
