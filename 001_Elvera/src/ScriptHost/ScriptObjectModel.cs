using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace ScriptHost
{
	/// <summary>
	/// Global object of a proxy auto-configuration script: the PAC helper functions, named as the
	/// scripts call them.
	/// </summary>
	public class ScriptObjectModel
	{
		public bool isPlainHostName(string host)
		{
			return host.IndexOf('.') < 0;
		}

		public bool dnsDomainIs(string host, string domain)
		{
			return host.EndsWith(domain, StringComparison.OrdinalIgnoreCase);
		}

		public bool localHostOrDomainIs(string host, string hostdom)
		{
			return string.Equals(host, hostdom, StringComparison.OrdinalIgnoreCase)
				|| (isPlainHostName(host) && hostdom.StartsWith(host + ".", StringComparison.OrdinalIgnoreCase));
		}

		public bool isResolvable(string host)
		{
			return dnsResolve(host) != null;
		}

		/// <summary>
		/// The first IPv4 address of the host, or null when it does not resolve.
		/// </summary>
		public string dnsResolve(string host)
		{
			try
			{
				foreach (IPAddress address in Dns.GetHostAddresses(host))
				{
					if (address.AddressFamily == AddressFamily.InterNetwork)
					{
						return address.ToString();
					}
				}
			}
			catch (SocketException)
			{
			}
			return null;
		}

		public string myIpAddress()
		{
			return dnsResolve(Dns.GetHostName()) ?? "127.0.0.1";
		}

		public bool isInNet(string host, string pattern, string mask)
		{
			string address = dnsResolve(host);
			if (address == null)
			{
				return false;
			}
			uint maskBits = ToUInt32(mask);
			return (ToUInt32(address) & maskBits) == (ToUInt32(pattern) & maskBits);
		}

		public int dnsDomainLevels(string host)
		{
			return host.Split('.').Length - 1;
		}

		/// <summary>
		/// Shell expression match: * stands for any run of characters, ? for one.
		/// </summary>
		public bool shExpMatch(string str, string shexp)
		{
			string pattern = "^" + Regex.Escape(shexp).Replace("\\*", ".*").Replace("\\?", ".") + "$";
			return Regex.IsMatch(str, pattern);
		}

		private static uint ToUInt32(string address)
		{
			byte[] bytes = IPAddress.Parse(address).GetAddressBytes();
			return (uint)(bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
		}
	}
}
