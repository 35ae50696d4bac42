// BugsHandler: the program's logger. Writes timestamped lines to the log file set in LogFilePath
// (GUIContext puts it under <app>\Logs), optionally to the error console, and raises InfoLogged for
// every Log call so the technical log window (FrmLogs) can show the latest lines.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CyreZo
{
	/// <summary>Raised by BugsHandler.InfoLogged for every logged message.</summary>
	public delegate void LogEvent(LogInfoLevel level, string message, Color textColor);

	/// <summary>Severity of a logged message.</summary>
	public enum LogInfoLevel
	{
		/// <summary>An error; written whenever logging is enabled.</summary>
		Error,
		/// <summary>Written even when logging is disabled.</summary>
		LogAlways,
		/// <summary>Normal information; written whenever logging is enabled.</summary>
		Info,
		/// <summary>Detail; written only when DebugTrace is on.</summary>
		Debug,
		/// <summary>Trace of the program flow; written only when DebugTrace is on.</summary>
		LogTraceInfo
	}

	public class BugsHandler
	{
		private static BugsHandler instance;
		private static readonly object syncRoot = new object();

		private static bool logEnabled = true;
		private static bool encryptLogs = false;
		private static bool debugTrace = false;
		private static string uiVersion = "";
		private static string logFilePath;
		private static LogTargetCollection targets = new LogTargetCollection();

		private StreamWriter writer;
		private string writerPath;

		[ThreadStatic]
		private static bool raisingEvent;

		/// <summary>Raised for every Log call (not for TraceMessage).</summary>
		public event LogEvent InfoLogged;

		private BugsHandler()
		{
		}

		public static BugsHandler Instance
		{
			get
			{
				lock (syncRoot)
				{
					if (instance == null)
						instance = new BugsHandler();
					return instance;
				}
			}
		}

		/// <summary>When false only LogAlways messages reach the targets.</summary>
		public static bool LogEnabled
		{
			get { return logEnabled; }
			set { logEnabled = value; }
		}

		/// <summary>Whether the log lines are to be encrypted (GUIContext keeps the GUI's logs plain).</summary>
		public static bool EncryptLogs
		{
			get { return encryptLogs; }
			set { encryptLogs = value; }
		}

		/// <summary>When true Debug, LogTraceInfo and TraceMessage lines are written too.</summary>
		public static bool DebugTrace
		{
			get { return debugTrace; }
			set { debugTrace = value; }
		}

		/// <summary>Version of the program, written at the head of each log file opened.</summary>
		public static string UIVersion
		{
			get { return uiVersion; }
			set { uiVersion = (value == null) ? "" : value; }
		}

		/// <summary>Full path of the log file; its folder is created when the first line is written.</summary>
		public static string LogFilePath
		{
			get { return logFilePath; }
			set
			{
				lock (syncRoot)
				{
					logFilePath = value;
					if (instance != null && instance.writerPath != value)
						instance.closeWriter();
				}
			}
		}

		/// <summary>Where the lines go (File, ConsoleError).</summary>
		public static LogTargetCollection Targets
		{
			get { return targets; }
		}

		#region Log
		public void Log(string message)
		{
			Log(LogInfoLevel.Info, message, "");
		}

		public void Log(string source, string message)
		{
			Log(LogInfoLevel.Info, message, source);
		}

		public void Log(Exception ex, string source)
		{
			Log(LogInfoLevel.Error, describe(ex), source);
		}

		/// <summary>Logs the exception as an error; showMessage also shows its message to the user.</summary>
		public void Log(Exception ex, bool showMessage)
		{
			Log(LogInfoLevel.Error, describe(ex), "");
			if (showMessage && ex != null)
				MessageBox.Show(ex.Message);
		}

		public void Log(LogInfoLevel level, string message, string source)
		{
			string text = (source == null || source.Length == 0) ? message : source + ": " + message;
			if (mayWrite(level))
				write(level.ToString(), text);
			raiseInfoLogged(level, text);
		}

		/// <summary>Writes a trace line when DebugTrace is on.</summary>
		public void TraceMessage(string message)
		{
			TraceMessage("", message);
		}

		public void TraceMessage(string source, string message)
		{
			if (!mayWrite(LogInfoLevel.LogTraceInfo))
				return;
			string text = (source == null || source.Length == 0) ? message : source + ": " + message;
			write("Trace", text);
		}
		#endregion Log

		/// <summary>Deletes the files in the log folder last written more than the given days ago.</summary>
		public void DeleteLogs(int days)
		{
			string path = logFilePath;
			if (days <= 0 || path == null || path.Length == 0)
				return;
			try
			{
				string folder = Path.GetDirectoryName(path);
				if (!Directory.Exists(folder))
					return;
				DateTime limit = DateTime.Now.AddDays(-days);
				foreach (string file in Directory.GetFiles(folder))
				{
					if (String.Compare(Path.GetFullPath(file), Path.GetFullPath(path), true) == 0)
						continue;
					if (File.GetLastWriteTime(file) < limit)
						File.Delete(file);
				}
			}
			catch (Exception ex)
			{
				Log(ex, "BugsHandler DeleteLogs");
			}
		}

		/// <summary>Closes the log file.</summary>
		public void Close()
		{
			lock (syncRoot)
			{
				closeWriter();
			}
		}

		#region Private
		private static bool mayWrite(LogInfoLevel level)
		{
			switch (level)
			{
				case LogInfoLevel.LogAlways:
					return true;
				case LogInfoLevel.Debug:
				case LogInfoLevel.LogTraceInfo:
					return logEnabled && debugTrace;
				default:
					return logEnabled;
			}
		}

		private static Color colorOf(LogInfoLevel level)
		{
			switch (level)
			{
				case LogInfoLevel.Error: return Color.Red;
				case LogInfoLevel.LogAlways: return Color.DarkGreen;
				case LogInfoLevel.Info: return Color.Blue;
				default: return Color.Gray;
			}
		}

		private static string describe(Exception ex)
		{
			if (ex == null)
				return "(no exception)";
			StringBuilder sb = new StringBuilder();
			sb.Append(ex.GetType().Name).Append(": ").Append(ex.Message);
			for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
				sb.Append(" ---> ").Append(inner.GetType().Name).Append(": ").Append(inner.Message);
			if (ex.StackTrace != null)
				sb.Append(Environment.NewLine).Append(ex.StackTrace);
			return sb.ToString();
		}

		private void write(string levelName, string text)
		{
			string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + levelName + "] " + text;
			lock (syncRoot)
			{
				if (targets.IsEnabled(LogTargets.ConsoleError))
				{
					try { Console.Error.WriteLine(line); }
					catch (Exception) { }
				}
				if (targets.IsEnabled(LogTargets.File) && logFilePath != null && logFilePath.Length > 0)
				{
					try
					{
						StreamWriter sw = openWriter();
						sw.WriteLine(line);
					}
					catch (Exception)
					{
						// A log that cannot be written must not stop the program.
						closeWriter();
					}
				}
			}
		}

		private StreamWriter openWriter()
		{
			if (writer != null && writerPath == logFilePath)
				return writer;
			closeWriter();
			string folder = Path.GetDirectoryName(logFilePath);
			if (folder != null && folder.Length > 0 && !Directory.Exists(folder))
				Directory.CreateDirectory(folder);
			FileStream fs = new FileStream(logFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
			writer = new StreamWriter(fs, Encoding.UTF8);
			writer.AutoFlush = true;
			writerPath = logFilePath;
			string head = "---- CyreZo " + uiVersion + " log opened " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ----";
			writer.WriteLine(head);
			return writer;
		}

		private void closeWriter()
		{
			if (writer != null)
			{
				try { writer.Close(); }
				catch (Exception) { }
			}
			writer = null;
			writerPath = null;
		}

		private void raiseInfoLogged(LogInfoLevel level, string text)
		{
			LogEvent handler = InfoLogged;
			// A handler that logs its own failure must not loop back into itself.
			if (handler == null || raisingEvent)
				return;
			raisingEvent = true;
			try
			{
				handler(level, text, colorOf(level));
			}
			catch (Exception)
			{
			}
			finally
			{
				raisingEvent = false;
			}
		}
		#endregion Private
	}
}
