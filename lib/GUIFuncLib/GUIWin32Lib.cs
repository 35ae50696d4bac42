// GUIWin32Lib and Win32_API: the few user32/kernel32 calls the screens make.
// Off Windows (Mono on Linux) there is no user32/kernel32: the window calls do nothing there,
// SetEnvironmentVariable uses its managed equivalent.
using System;
using System.Runtime.InteropServices;

namespace CyreZo
{
	public class GUIWin32Lib
	{
		/// <summary>
		/// Callback for EnumThreadWindows; in Win32, returning false stops the enumeration.
		/// </summary>
		public delegate bool EnumThreadProc(IntPtr hwnd, IntPtr lParam);

		/// <summary>
		/// GetWindowText fills this fixed 256-character buffer, so the count passed should not
		/// exceed 256.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct STRINGBUFFER
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string szText;
		}

		/// <summary>
		/// Standard WM_SYSCOMMAND wParam values.
		/// </summary>
		public enum SYSCOMMAND
		{
			SC_SIZE = 0xF000,
			SC_MOVE = 0xF010,
			SC_MINIMIZE = 0xF020,
			SC_MAXIMIZE = 0xF030,
			SC_CLOSE = 0xF060,
			SC_RESTORE = 0xF120
		}

		/// <summary>
		/// Only Win32NT counts as Windows; Unix, MacOSX and any other platform take the fallback
		/// paths below.
		/// </summary>
		internal static bool IsWindows
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
		}

		/// <summary>
		/// The natives are private and renamed through EntryPoint so that the public wrappers can
		/// check the platform first. Calling them where user32 or kernel32 is missing fails at call
		/// time.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "EnumThreadWindows")]
		private static extern bool NativeEnumThreadWindows(int threadId, EnumThreadProc callback, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "GetWindowText", CharSet = CharSet.Auto)]
		private static extern int NativeGetWindowText(IntPtr hWnd, out STRINGBUFFER text, int count);

		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		private static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

		[DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
		private static extern bool NativeSetProcessWorkingSetSize(IntPtr process, int minimumSize, int maximumSize);

		public static bool EnumThreadWindows(int threadId, EnumThreadProc callback, IntPtr lParam)
		{
			if (!IsWindows)
				return false;
			return NativeEnumThreadWindows(threadId, callback, lParam);
		}

		public static int GetWindowText(IntPtr hWnd, out STRINGBUFFER text, int count)
		{
			// Off Windows the caller gets an empty title and a length of 0, as for a window
			// without text.
			if (!IsWindows)
			{
				text = new STRINGBUFFER();
				text.szText = "";
				return 0;
			}
			return NativeGetWindowText(hWnd, out text, count);
		}

		public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam)
		{
			if (!IsWindows)
				return IntPtr.Zero;
			return NativeSendMessage(hWnd, msg, wParam, lParam);
		}

		// Trims the working set; nothing to do off Windows.
		public static bool SetProcessWorkingSetSize(IntPtr process, int minimumSize, int maximumSize)
		{
			if (!IsWindows)
				return false;
			return NativeSetProcessWorkingSetSize(process, minimumSize, maximumSize);
		}

		/// <summary>
		/// No platform check is needed here because the managed call works everywhere. It always
		/// reports true, and argument errors from the framework propagate.
		/// </summary>
		public static bool SetEnvironmentVariable(string name, string value)
		{
			Environment.SetEnvironmentVariable(name, value);
			return true;
		}
	}

	/// <summary>
	/// Has its own imports but uses the same IsWindows test, so it behaves the same off Windows.
	/// </summary>
	public class Win32_API
	{
		[DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
		private static extern bool NativeReleaseCapture();

		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		private static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

		public static bool ReleaseCapture()
		{
			if (!GUIWin32Lib.IsWindows)
				return false;
			return NativeReleaseCapture();
		}

		public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam)
		{
			if (!GUIWin32Lib.IsWindows)
				return IntPtr.Zero;
			return NativeSendMessage(hWnd, msg, wParam, lParam);
		}
	}
}
