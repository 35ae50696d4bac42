// AsyncEmail: the program's mail from the About box. sendMailViaOutlook opens a mailto: link with the
// system's mail program; when none can be started it throws an exception whose message says that a mail
// client must be installed (the About box shows that message).
using System;
using System.Diagnostics;

namespace CyreZo
{
	public class AsyncEmail
	{
		public void sendMailViaOutlook(string to, string subject, string body)
		{
			string link = "mailto:" + (to == null ? "" : to.Trim())
				+ "?subject=" + Uri.EscapeDataString(subject == null ? "" : subject)
				+ "&body=" + Uri.EscapeDataString(body == null ? "" : body);
			try
			{
				ProcessStartInfo start = new ProcessStartInfo(link);
				start.UseShellExecute = true;
				Process.Start(start);
			}
			catch (Exception ex)
			{
				throw new Exception("Please install and configure a mail client to send mail to " + to + ".", ex);
			}
		}
	}
}
