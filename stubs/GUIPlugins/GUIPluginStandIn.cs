// Stand-in for the add-on GUI plug-ins of CyreZo, which are not here: what the plug-ins of stubs/GUIPlugins have in
// common (each is compiled with this file into its own assembly). A plug-in answers the act codes the program's code
// sends to its kind (FrmMDI.PerformPluginAct runs the first plug-in supporting the code): acts that open a screen of
// the real plug-in show a plain window naming the plug-in, the act and its arguments; queries get an answer in the
// shape their caller reads. The plug-in type itself (derived from this class) names the interfaces, so that
// FrmMDI.loadGUIPlugins finds it, not this class, as the assembly's IGUIPlugin.
using System;
using System.Collections;
using System.Windows.Forms;

namespace CyreZo
{
	public abstract class GUIPluginStandIn
	{
		private static readonly object lastActLock = new object();
		private static int lastActCode = 0;
		private static object[] lastActArguments = null;

		private readonly int[] actCodes;
		protected IGUIPluginController controller = null;
		private ArrayList openWindows = new ArrayList();

		/// <param name="actCodes">The act codes this plug-in answers, as the program's callers write them.</param>
		protected GUIPluginStandIn(params int[] actCodes)
		{
			this.actCodes = actCodes;
		}

		/// <summary>Code of the last act this plug-in got (0: none yet).</summary>
		public static int LastActCode
		{
			get { lock (lastActLock) return lastActCode; }
		}

		/// <summary>Arguments of the last act this plug-in got.</summary>
		public static object[] LastActArguments
		{
			get { lock (lastActLock) return lastActArguments; }
		}

		#region IGUIPlugin

		public void SetControllerRef(IGUIPluginController controller)
		{
			this.controller = controller;
		}

		public void UnloadMenus()
		{
			ArrayList windows;
			lock (openWindows)
			{
				windows = new ArrayList(openWindows);
				openWindows.Clear();
			}
			foreach (Form window in windows)
			{
				try
				{
					if (!window.IsDisposed)
						window.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		#endregion

		#region IGUIPluginExtension

		public bool IsActSupported(int actCode)
		{
			return Array.IndexOf(actCodes, actCode) >= 0;
		}

		public object[] PerformAct(int actCode, object[] arguments)
		{
			lock (lastActLock)
			{
				lastActCode = actCode;
				lastActArguments = arguments;
			}

			string request = (arguments != null && arguments.Length > 0 && arguments[0] != null) ? arguments[0].ToString() : string.Empty;
			return performAct(actCode, request, arguments);
		}

		public object[] PerformAct(int actCode, object[] arguments, out string flag)
		{
			flag = string.Empty;
			return PerformAct(actCode, arguments);
		}

		#endregion

		/// <summary>The act of this plug-in's kind; request is the first argument as text. By default: the act's window.</summary>
		protected virtual object[] performAct(int actCode, string request, object[] arguments)
		{
			showActWindow(actCode, arguments);
			return null;
		}

		#region Screens

		protected static MDIClientForm newScreen(string name, string caption)
		{
			MDIClientForm screen = new MDIClientForm();
			screen.Name = name;
			screen.Text = screen.CaptionText = caption;
			screen.MdiCaptionProperty = MDIClientCaptionProperty.ImageText;
			screen.BackColor = System.Drawing.Color.White;
			return screen;
		}

		protected static void addButton(Form screen, string text, int left, int top, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.SetBounds(left, top, 160, 28);
			button.Click += click;
			screen.Controls.Add(button);
		}

		#endregion

		#region Window

		private static string describe(object argument)
		{
			if (argument == null)
				return "(null)";
			if (argument is string)
				return "\"" + argument + "\"";
			if (argument is ICollection)
			{
				ArrayList items = new ArrayList();
				foreach (object item in (ICollection)argument)
					items.Add(describe(item));
				return argument.GetType().Name + " { " + string.Join(", ", (string[])items.ToArray(typeof(string))) + " }";
			}
			return argument.ToString() + " (" + argument.GetType().Name + ")";
		}

		protected void showActWindow(int actCode, object[] arguments)
		{
			Control owner = controller as Control;
			if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
			{
				owner.BeginInvoke(new MethodInvoker(delegate { openActWindow(actCode, arguments, owner as Form); }));
				return;
			}
			openActWindow(actCode, arguments, owner as Form);
		}

		private void openActWindow(int actCode, object[] arguments, Form owner)
		{
			Form window = new Form();
			window.Text = GetType().Name + " - act " + actCode.ToString();
			window.StartPosition = FormStartPosition.CenterScreen;
			window.ClientSize = new System.Drawing.Size(420, 220);
			window.MinimizeBox = window.MaximizeBox = false;

			TextBox text = new TextBox();
			text.Multiline = true;
			text.ReadOnly = true;
			text.ScrollBars = ScrollBars.Vertical;
			text.Dock = DockStyle.Fill;

			string body = "The add-on plug-in " + GetType().Name + " is not installed: its stand-in received"
				+ "\r\n\r\nAct: " + actCode.ToString() + "\r\nArguments:";
			if (arguments == null || arguments.Length == 0)
				body += " none";
			else
				for (int i = 0; i < arguments.Length; i++)
					body += "\r\n  [" + i.ToString() + "] " + describe(arguments[i]);
			text.Text = body;

			Button close = new Button();
			close.Text = "Close";
			close.Dock = DockStyle.Bottom;
			close.Click += delegate { window.Close(); };

			window.Controls.Add(text);
			window.Controls.Add(close);
			window.CancelButton = close;
			window.ActiveControl = close;
			window.Closed += delegate { lock (openWindows) openWindows.Remove(window); };

			lock (openWindows)
				openWindows.Add(window);
			if (owner != null && owner.Visible)
				window.Show(owner);
			else
				window.Show();
		}

		#endregion
	}
}
