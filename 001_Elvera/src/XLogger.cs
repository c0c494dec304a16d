/*
 * Writes timestamped messages to a log file beside the assembly, serialising callers with one
 * lock.
 */
using System;
using System.IO;
using System.Text;

namespace Elvera
{
	public class XLogger
	{
		private static object logLock = new object();
		private static string _fileName = null;

		/// <summary>
		/// Starts the log over, headed by system information; file errors are swallowed.
		/// </summary>
		private static void RecreateFile()
		{
			try
			{
				File.Delete(_fileName);
				File.AppendAllText(_fileName, XCore.GetSystemInfo());
			}
			catch { }
		}

		public static void LogMessage(string msg)
		{
			lock (logLock)
			{
				if (_fileName == null)
				{
					// The path is resolved on the first message, which also clears any previous
					// log.
					_fileName = XCore.GetAssemblyFolderPath() + "\\log.txt";
					RecreateFile();
				}

				StringBuilder str = new StringBuilder();
				str.Append(DateTime.Now.ToString("HH:mm:ss"));
				str.Append(": ");
				str.AppendLine(msg);

				try 
				{ 
					File.AppendAllText(_fileName, str.ToString());

					FileInfo fi = new FileInfo(_fileName);

					// Past 1 MiB, 1,048,576 bytes, the file restarts; for example, 1,048,600 bytes
					// after an append triggers a reset.
					if (fi.Length > 1024 * 1024)
					{
						RecreateFile();
					}
				}
				catch { }
			}
		}
	}
}
