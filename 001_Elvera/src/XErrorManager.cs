/*
 * Logs any exception it gets with its full details and shows its message. If the user agrees, it
 * mails the system information and those details to support. A failure to send is only logged.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Elvera
{
    /// <summary>
    /// Reports an unexpected error: logs it, shows it to the user and offers to mail it, with the
    /// system information, to support.
    /// </summary>
    public class XErrorManager
    {
        /// <summary>
        /// Created once, when the class is first used; the private constructor keeps it the only
        /// instance.
        /// </summary>
        static XErrorManager _instance = new XErrorManager();

        public static XErrorManager Instance
        {
            get { return _instance; }
        }

        private XErrorManager()
        { }

        public void ShowError(Exception ex)
        {
            // A null exception is ignored, so nothing is logged or shown.
            if (ex == null)
                return;

            // The full text with the stack trace goes to the log and the report. The dialog shows
            // only ex.Message.
            string details = ex.ToString();
            XLogger.LogMessage("Error: " + details);

            DialogResult answer = MessageBox.Show(
                "An error occurred in Elvera:\r\n\r\n" + ex.Message + "\r\n\r\nSend an error report to support?",
                "Elvera", MessageBoxButtons.YesNo, MessageBoxIcon.Error);

            if (answer == DialogResult.Yes)
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(XCore.GetSystemInfo());
                    sb.AppendLine(details);
                    XCore.SendSupportEmail(sb.ToString());
                }
                catch (Exception sendError)
                {
                    XLogger.LogMessage("Can't send error report: " + sendError.Message);
                }
            }
        }
    }
}
