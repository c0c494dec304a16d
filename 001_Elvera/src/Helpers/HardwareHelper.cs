using System;
using System.Text;

namespace Elvera.Helpers
{
    /// <summary>
    /// A stable id of this machine and user, sent as the device key at login. Built from plain
    /// environment values (WMI is mostly missing under Mono) and hashed, so nothing readable leaves
    /// the machine.
    /// </summary>
    public static class HardwareHelper
    {
        public static string GetHardwareIDString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Environment.MachineName);
            sb.Append('|');
            sb.Append(Environment.UserName);
            sb.Append('|');
            sb.Append(Environment.ProcessorCount);
            sb.Append('|');
            sb.Append(Environment.OSVersion.Platform);
            sb.Append('|');
            sb.Append(Environment.Is64BitOperatingSystem);

            byte[] hash = MD5.GetMd5String(sb.ToString());
            return BitConverter.ToString(hash).Replace("-", "");
        }
    }
}
