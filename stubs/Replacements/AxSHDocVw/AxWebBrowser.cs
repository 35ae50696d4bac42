// Stands in for AxSHDocVw.AxWebBrowser, the Internet Explorer ActiveX control (there is no HTML renderer here):
// a read-only text box that loads the document it is navigated to and shows its text, without the markup.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : TextBox, ISupportInitialize
	{
		public AxWebBrowser()
		{
			Multiline = true;
			ReadOnly = true;
			ScrollBars = ScrollBars.Vertical;
		}

		/// <summary>Kept only (the saved state of the ActiveX control).</summary>
		public AxHost.State OcxState { get; set; }

		public string LocationURL { get; private set; }

		public void Navigate(string url, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
		{
			LocationURL = url;
			string path = url;
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
				path = uri.LocalPath;
			if (File.Exists(path))
				Text = ToPlainText(File.ReadAllText(path));
			else
				Text = "The page cannot be displayed: " + url;
		}

		/// <summary>The text of an HTML document: scripts, styles and tags removed, entities decoded.</summary>
		private static string ToPlainText(string html)
		{
			string text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace(text, @"<!--.*?-->", "", RegexOptions.Singleline);
			text = Regex.Replace(text, @"<\s*(br|/p|/div|/h\d|/li|/tr|/title)[^>]*>", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<[^>]*>", "");
			text = WebUtility.HtmlDecode(text);
			text = Regex.Replace(text, @"[ \t\r\f\v]+", " ");
			text = Regex.Replace(text, @" ?\n ?", "\n");
			text = Regex.Replace(text, @"\n{3,}", "\n\n");
			return text.Trim().Replace("\n", Environment.NewLine);
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
