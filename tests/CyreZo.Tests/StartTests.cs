// Job 1, start: the program's start path as Main runs it for "zmstart", and the refusal of any other argument.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace CyreZo.Tests
{
	public class StartTests
	{
		// The program as built, beside its data, device and GUI plug-in folders.
		private static readonly string programFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
			"..", "..", "..", "..", "..", "src", "bin", "Debug", "net48"));

		private static Process startProgram(string argument)
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", "CyreZo.exe " + argument);
			info.WorkingDirectory = programFolder;
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process proc = Process.Start(info);
			proc.OutputDataReceived += delegate { };
			proc.BeginOutputReadLine();
			return proc;
		}

		// The id of a shown window with that title, as xdotool sees the screen, looked for until the time is up (the
		// tests' own windows come and go on the same screen, which can fail one search).
		private static string windowShown(string title, int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (DateTime.Now < end)
			{
				ProcessStartInfo info = new ProcessStartInfo("xdotool", "search --onlyvisible --name \"^" + title + "$\"");
				info.UseShellExecute = false;
				info.RedirectStandardOutput = true;
				info.RedirectStandardError = true;
				Process find = Process.Start(info);
				string ids = find.StandardOutput.ReadToEnd().Trim();
				find.WaitForExit();
				if (find.ExitCode == 0 && ids.Length > 0)
					return ids.Split('\n')[0];
				Thread.Sleep(500);
			}
			return null;
		}

		[Fact]
		public void ZmstartShowsTheMainWindowAndItsConnectivityWindowFromTheShippedFiles()
		{
			Process proc = startProgram("zmstart");
			try
			{
				// The main window comes with the devices' first network event, after their detection.
				Assert.NotNull(windowShown("CyreZo 2.7.0.4", 150));
				Assert.NotNull(windowShown("Available Connections", 30));
				Assert.False(proc.HasExited);
			}
			finally
			{
				if (!proc.HasExited)
					proc.Kill();
			}
		}

		[Fact]
		public void AnyOtherArgumentIsRefusedWithItsMessage()
		{
			Process proc = startProgram("start");
			try
			{
				// The message box the user sees, answered with OK as a user does; then the program ends.
				string box = windowShown("CyreZo", 30);
				Assert.NotNull(box);
				Process.Start(new ProcessStartInfo("xdotool", "windowfocus --sync " + box + " key Return") { UseShellExecute = false }).WaitForExit();
				Assert.True(proc.WaitForExit(30000));
				Assert.Equal(0, proc.ExitCode);
			}
			finally
			{
				if (!proc.HasExited)
					proc.Kill();
			}
		}
	}
}
