// Start and exit: the program's start path as Main runs it for "zmstart", File > Disconnect and Exit, and the
// refusal of any other argument.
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
			// Standard output is redirected, so it has to be drained. Otherwise the program can
			// block once the pipe fills. The empty handler throws the lines away.
			proc.OutputDataReceived += delegate { };
			proc.BeginOutputReadLine();
			return proc;
		}

		// What a command prints on its standard output, and whether it ended well.
		internal static bool run(string file, string arguments, out string output)
		{
			ProcessStartInfo info = new ProcessStartInfo(file, arguments);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			Process proc = Process.Start(info);
			// Output is read to the end before waiting for exit, so a full pipe cannot hold both
			// sides.
			output = proc.StandardOutput.ReadToEnd().Trim();
			proc.WaitForExit();
			return proc.ExitCode == 0;
		}

		// The id of a shown window with that title, as xdotool sees the screen, looked for until the time is up (the
		// tests' own windows come and go on the same screen, which can fail one search).
		private static string windowShown(string title, int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (DateTime.Now < end)
			{
				string ids;
				// The anchors make the title match whole, not as part of a longer title. xdotool
				// fails when nothing matches, and only the first of several ids is used.
				if (run("xdotool", "search --onlyvisible --name \"^" + title + "$\"", out ids) && ids.Length > 0)
					return ids.Split('\n')[0];
				Thread.Sleep(500);
			}
			return null;
		}

		[Fact]
		public void ZmstartShowsTheMainWindowAndItsConnectivityWindowAndDisconnectAndExitEndsIt()
		{
			Process proc = startProgram("zmstart");
			try
			{
				// The main window comes with the devices' first network event, after their detection.
				string main = windowShown("CyreZo 2.7.0.4", 150), output;
				Assert.NotNull(main);
				Assert.NotNull(windowShown("Available Connections", 30));
				Assert.False(proc.HasExited);

				// File (the first menu of the bar) > Disconnect and Exit (its last item): the program ends cleanly.
				run("xdotool", "mousemove --window " + main + " 27 14 click 1 sleep 1 key Up Return", out output);
				Assert.True(proc.WaitForExit(60000));
				Assert.Equal(0, proc.ExitCode);
			}
			finally
			{
				// The program is killed even when an assertion fails, so it does not stay on the
				// screen shared with later tests.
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
				// The message box the user sees, its text copied (Ctrl+C) as a user can, answered with OK; then the program ends.
				string box = windowShown("CyreZo", 30), text;
				Assert.NotNull(box);
				run("xdotool", "windowfocus --sync " + box + " key ctrl+c sleep 1", out text);
				// The text Ctrl+C put on the clipboard is read back with xclip.
				Assert.True(run("xclip", "-o -selection clipboard", out text));
				Assert.Contains("You are trying to execute invalid program.", text);
				run("xdotool", "windowfocus --sync " + box + " key Return", out text);
				Assert.True(proc.WaitForExit(30000));
				// The refusal still ends with exit code 0.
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
