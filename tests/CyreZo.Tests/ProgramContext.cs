// What the tests share: the program's context as start-up sets it (data, language, skin from the shipped files beside
// the tests), access to the forms' private parts, the program's message boxes answered as a user answers them, and
// the files beside the running program given back as they were.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace CyreZo.Tests
{
	internal static class JobContext
	{
		private static readonly object contextLock = new object();

		/// <summary>GUIContext's data, language and skin as start-up sets them, from the shipped files beside the tests.</summary>
		public static void Ensure()
		{
			// Tests may run in parallel and share these singletons. Ensure can be called many
			// times: the data path is only set while empty, and the skin is only read while none
			// is loaded.
			lock (contextLock)
			{
				AppDataHandler data = AppDataHandler.Instance;
				if (data.PathOfData.Length == 0)
					data.PathOfData = AppDomain.CurrentDomain.BaseDirectory;
				if (SkinResources.GetSkin() == null)
					SkinResources.ReadSkin(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skins"), data.CriticalDetails.SkinName));
				// Set on every call, so GUIContext points at the current singletons even if a test
				// changed them.
				SetStatic("bugHandler", BugsHandler.Instance);
				SetStatic("dataHandler", data);
				SetStatic("langMgrRef", LanguageHandler.Instance);
				SetStatic("skinRef", SkinResources.GetSkin());
			}
		}

		// GUIContext keeps its state in private static fields behind internal properties.
		public static object GetStatic(string name)
		{
			// GetField gives null for a name it cannot find, so a renamed field fails here with a
			// NullReferenceException.
			return typeof(GUIContext).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		}

		public static void SetStatic(string name, object value)
		{
			typeof(GUIContext).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
		}

		// A form's members, private or not (a few of FrmMDI's fields are public).
		private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		public static object Field(object obj, string name)
		{
			return obj.GetType().GetField(name, Members).GetValue(obj);
		}

		public static void SetField(object obj, string name, object value)
		{
			obj.GetType().GetField(name, Members).SetValue(obj, value);
		}

		public static object Call(object obj, string name, params object[] args)
		{
			// GetMethod throws when the name has overloads, and Invoke needs args to match the
			// parameters in number and type.
			return obj.GetType().GetMethod(name, Members).Invoke(obj, args);
		}

		/// <summary>The text of the active language for this key.</summary>
		public static string Text(string key)
		{
			return LanguageHandler.Instance.getString(key);
		}

		/// <summary>The main window without its frame: its constructor does not run (no timers, device hooks, tray).</summary>
		public static FrmMDI MainWindowWithoutFrame()
		{
			// Every field is null or zero and no form window exists, so a test must set each field
			// the code under test reads.
			FrmMDI mdi = (FrmMDI)FormatterServices.GetUninitializedObject(typeof(FrmMDI));
			// The finalizer would run on an object whose constructor never ran.
			GC.SuppressFinalize(mdi);
			return mdi;
		}
	}

	/// <summary>
	/// A file beside the running program (here the test host), where the program writes its files and looks for those it
	/// ships: what was there is kept and given back (or the file removed) when disposed.
	/// </summary>
	internal sealed class ProgramFile : IDisposable
	{
		public readonly string FullName;
		private readonly byte[] m_bytBefore;

		public ProgramFile(string name)
		{
			FullName = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), name);
			// Null means no file was there, and Dispose then deletes what the test wrote. An
			// existing empty file is kept as an empty array and written back.
			m_bytBefore = File.Exists(FullName) ? File.ReadAllBytes(FullName) : null;
		}

		public void Dispose()
		{
			if (m_bytBefore != null)
				File.WriteAllBytes(FullName, m_bytBefore);
			else if (File.Exists(FullName))
				File.Delete(FullName);
		}
	}

	/// <summary>
	/// The user at the program's dialogs while it lives: notes each modal dialog that opens on this thread (a message box
	/// by its text) and answers it as the test chose for its class, or closes it.
	/// </summary>
	internal sealed class User : IDisposable
	{
		/// <summary>
		/// A Windows Forms timer ticks on the thread that pumps messages. A modal dialog's own loop
		/// pumps them, so answers arrive while ShowDialog blocks the test.
		/// </summary>
		private readonly Timer timer = new Timer();
		private readonly Dictionary<string, Action<Form>> answers = new Dictionary<string, Action<Form>>();
		private readonly List<Form> answered = new List<Form>();
		public readonly List<string> Seen = new List<string>();

		public User()
		{
			timer.Interval = 100;
			timer.Tick += delegate { answer(); };
			timer.Start();
		}

		public User Answers(string dialog, Action<Form> press)
		{
			// A later answer for the same dialog class replaces the earlier one.
			answers[dialog] = press;
			return this;
		}

		/// <summary>Message boxes are answered with the button of that result.</summary>
		public User AnswersMessages(DialogResult result)
		{
			return Answers(typeof(DisplayMessageForm).Name, delegate(Form box)
			{
				foreach (ImgButton btn in box.Controls.OfType<ImgButton>())
					if ((DialogResult)btn.Tag == result)
						btn.PerformClick();
			});
		}

		/// <summary>What the user saw last (a message's text or a dialog's class name), or null.</summary>
		public string Last
		{
			get { return Seen.Count == 0 ? null : Seen[Seen.Count - 1]; }
		}

		private void answer()
		{
			foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !answered.Contains(f)).ToList())
			{
				// Noted before it is answered, so a dialog still open at the next tick is not
				// answered twice.
				answered.Add(dialog);
				string name = dialog.GetType().Name;
				Control message = dialog.Controls["lblMessage"];
				// A message box is recorded by its text, any other dialog by its class name.
				Seen.Add(dialog is DisplayMessageForm && message != null ? message.Text : name);
				if (answers.ContainsKey(name))
					answers[name](dialog);
				else
					dialog.Close();
			}
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
		}
	}
}
