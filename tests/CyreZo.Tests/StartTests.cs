// Job 1, start: the program's start path as Main runs it for "zmstart", and the refusal of any other argument.
using System;
using System.Diagnostics;
using System.IO;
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

		// Waits for a window of the program with that title to show, as xdotool sees the screen.
		private static bool windowShows(string title, int seconds)
		{
			Process find = Process.Start(new ProcessStartInfo("xdotool", "search --sync --onlyvisible --name \"^" + title + "$\"") { UseShellExecute = false, RedirectStandardOutput = true });
			bool found = find.WaitForExit(seconds * 1000) && find.ExitCode == 0;
			if (!find.HasExited)
				find.Kill();
			return found;
		}

		[Fact]
		public void ZmstartShowsTheMainWindowAndItsConnectivityWindowFromTheShippedFiles()
		{
			Process proc = startProgram("zmstart");
			try
			{
				// The main window comes with the devices' first network event, after their detection.
				Assert.True(windowShows("CyreZo 2.7.0.4", 150));
				Assert.True(windowShows("Available Connections", 30));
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
				Process find = Process.Start(new ProcessStartInfo("xdotool", "search --sync --onlyvisible --name \"^CyreZo$\" windowfocus --sync %1 key Return") { UseShellExecute = false });
				Assert.True(find.WaitForExit(30000));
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
