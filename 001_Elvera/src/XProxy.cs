using System;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;
using System.Security.Cryptography;

namespace Elvera
{
	/// <summary>
	/// Holds one set of proxy settings, loads and saves it as XML, and applies it to HttpWebRequest
	/// or WebClient objects. A process-wide shared instance is reached through Proxy. Manual and
	/// Script modes resolve a WebProxy once on first use and reuse it until Initialized is set
	/// again.
	/// </summary>
	public class XProxy
	{
		bool _initialized;
		private bool _authentificationRequired;

		/// <summary>
		/// Setting this also drops the cached WebProxy, so setting it to false makes the next Apply
		/// rebuild the proxy for that call's destination.
		/// </summary>
		public bool Initialized
		{
			get { return _initialized; }
			set
			{
				_initialized = value;
				_webProxy = null;
			}
		}

		public string Address
		{
			get { return _address; }
		}


		public string Port
		{
			get { return _port; }
		}

		public string ScriptAddress
		{
			get { return _scriptAddress; }
		}

		public bool AuthentificationRequired
		{
			get { return _authentificationRequired; }
		}

		private string _login;

		public string Login
		{
			get { return _login; }
			// Clears the cached Credentials so the next read rebuilds them with the new login.
			set { _login = value; _credentials = null; }
		}

		private bool _rememberPassword = true;

		public bool RememberPassword
		{
			get { return _rememberPassword; }
			set { _rememberPassword = value; }
		}

		private string _password;

		/// <summary>
		/// The field keeps only the encrypted Base64 form. The getter decrypts it as UTF-16 text
		/// and returns "" when nothing is stored or when decoding or decryption throws. Setting
		/// null or "" stores null; any other value is encrypted before it is kept.
		/// </summary>
		public string Password
		{
			get
			{
				if (!string.IsNullOrEmpty(_password))
				{
					try
					{
						ICryptoTransform decryptor = CreateRM().CreateDecryptor(); 
						byte[] encryptedData = Convert.FromBase64String(_password);
						return Encoding.Unicode.GetString(decryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length));
					}
					catch
					{
					}
				}
				return "";
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					_password = null;
				}
				else
				{
					ICryptoTransform encryptor = CreateRM().CreateEncryptor();
					byte[] encryptedData = Encoding.Unicode.GetBytes(value);
					_password = Convert.ToBase64String(encryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length));
				}
				_credentials = null;
			}
		}

		/// <summary>
		/// Builds a new cipher on each call from fixed inputs, so encrypting and decrypting always
		/// use the same key and IV. The key is the first 32 bytes of the UTF-8 source string, which
		/// must be at least 32 bytes long. The IV is one block (BlockSize / 8 bytes) taken from
		/// Rfc2898DeriveBytes over the same string and salt.
		/// </summary>
		private RijndaelManaged CreateRM()
		{
			byte[] Key = new byte[32];

			byte[] KeySource = UTF8Encoding.UTF8.GetBytes("PLACEHOLDER-ENCRYPTION-KEY-000000000000000000");

			for (int i = 0; i < Key.Length; i++)
			{
				Key[i] = KeySource[i];
			}

			System.Security.Cryptography.RijndaelManaged rm = new System.Security.Cryptography.RijndaelManaged();
			Rfc2898DeriveBytes derivedEncryptionMaterial = new Rfc2898DeriveBytes("PLACEHOLDER-ENCRYPTION-KEY-000000000000000000", Encoding.UTF8.GetBytes("PLACEHOLDER-SALT"));

			rm.Key = Key;
			rm.IV = derivedEncryptionMaterial.GetBytes(rm.BlockSize / 8);

			return rm;
		}

		string _domain;

		private string _address = "";
		private string _port = "";
		private string _scriptAddress = "";
		private ProxyMode _proxyMode = ProxyMode.Auto;

		public string Domain
		{
			get { return _domain; }
			set { _domain = value; _credentials = null; }
		}

		NetworkCredential _credentials;

		/// <summary>
		/// Built lazily and cached until Login, Password or Domain changes. Returns null when no
		/// login is set. The domain is passed only when it is non-empty.
		/// </summary>
		public NetworkCredential Credentials
		{
			get 
			{ 
				if (_credentials == null)
				{
					if (!string.IsNullOrEmpty(_login))
					{
						if (string.IsNullOrEmpty(_domain))
						{
							_credentials = new NetworkCredential(_login, Password);
						}
						else
						{
							_credentials = new NetworkCredential(_login, Password, _domain);
						}
					}
				}
				return _credentials; 
			}
		}

		/// <summary>
		/// Downloads the script from ScriptAddress on every call and asks the script host for the
		/// proxy list for destinationUri. Returns null for an empty script, an empty result, or a
		/// result of just "direct" in any letter case.
		/// </summary>
		public string[] GetProxyForUrlUsingPac(Uri destinationUri)
		{
			WebClient wc = new WebClient();
			string scriptCode = wc.DownloadString(_scriptAddress);

			if (!string.IsNullOrEmpty(scriptCode))
			{
				ScriptHost.ProxyScriptHost host = new ScriptHost.ProxyScriptHost();

				try
				{				
					host.Start(scriptCode);
				
					string proxyString = host.FindProxyForUrl(destinationUri);
				
					if (!string.IsNullOrEmpty(proxyString) && proxyString.ToLower().Trim() != "direct")
					{
						// Splits on ';' and removes the "PROXY" token, so "PROXY a:8080; DIRECT"
						// gives ["a:8080", "DIRECT"]. "DIRECT" entries are left in place for Init
						// to handle. The Replace is case-sensitive.
						string[] proxyes = proxyString.Split(';');

						for (int i = 0; i < proxyes.Length; i++)
						{
							proxyes[i] = proxyes[i].Replace("PROXY", "").Trim();
						}

						return proxyes;
					}
				}
				catch (Exception exc)
				{
					throw exc;
				}
				finally
				{
					// The host is closed on both the success and the exception path.
					if (host != null)
						host.Close();
				}
			}
			return null;
		}


		public XProxy(ProxyMode proxyMode, string proxyAddress, string proxyPort, string scriptAddress, bool authentificationRequired, string login, string password, string domain, bool rememberPassword)
		{
			_proxyMode = proxyMode;
			_address = proxyAddress;
			_port = proxyPort;
			_scriptAddress = scriptAddress;
			_authentificationRequired = authentificationRequired;
			_rememberPassword = rememberPassword;
			// Goes through the property so the plain-text password is stored encrypted.
			Password = password;
			_login = login;
			_domain = domain;
		}

		public XProxy()
		{
		}

		/// <summary>
		/// Reads settings from XML by element local name. ReadStartElement moves to the element's
		/// text node, whose Value is then read. Password is taken as already encrypted, the form
		/// Save writes. An unknown ProxyMode value leaves the default Auto. A value bool.Parse
		/// rejects throws, and the exception is passed on to the caller.
		/// </summary>
		public XProxy(string xmlFilePath)
		{
			XmlTextReader reader = new XmlTextReader(xmlFilePath);
			// A null resolver stops the reader from resolving external resources referenced by the
			// file.
			reader.XmlResolver = null;

			try
			{
				while (reader.Read())
				{
					if (reader.IsStartElement())
					{
						switch (reader.LocalName)
						{
							case "ProxyMode":
								{
									reader.ReadStartElement();
									switch (reader.Value)
									{
										case "NoProxy":
											_proxyMode = ProxyMode.NoProxy;
											break;
										case "Auto":
											_proxyMode = ProxyMode.Auto;
											break;
										case "Manual":
											_proxyMode = ProxyMode.Manual;
											break;
										case "Script":
											_proxyMode = ProxyMode.Script;
											break;
									}
									break;
								}
							case "AuthentificationRequired":
								{
									reader.ReadStartElement();
									_authentificationRequired = bool.Parse(reader.Value);
									break;
								}
							case "Login":
								{
									reader.ReadStartElement();
									_login = reader.Value;
									break;
								}
							case "RememberPassword":
								{
									reader.ReadStartElement();
									_rememberPassword = bool.Parse(reader.Value);
									break;
								}
							case "Password":
								{
									reader.ReadStartElement();
									_password = reader.Value;
									break;
								}
							case "Domain":
								{
									reader.ReadStartElement();
									_domain = reader.Value;
									break;
								}
							case "Address":
								{
									reader.ReadStartElement();
									_address = reader.Value;
									break;
								}
							case "Port":
								{
									reader.ReadStartElement();
									_port = reader.Value;
									break;
								}
							case "ScriptAddress":
								{
									reader.ReadStartElement();
									_scriptAddress = reader.Value;
									break;
								}
						}
					}
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				try
				{
					reader.Close();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Writes UTF-16 XML. Empty optional fields are left out, so on reload they keep their
		/// defaults. The encrypted password is written only when RememberPassword is true.
		/// </summary>
		public void Save(string xmlFilePath)
		{
			XmlTextWriter writer = new XmlTextWriter(xmlFilePath, Encoding.Unicode);

			writer.WriteStartDocument();
			writer.WriteStartElement("ProxySettings");

			writer.WriteElementString("ProxyMode", _proxyMode.ToString());
			writer.WriteElementString("AuthentificationRequired", _authentificationRequired.ToString());
			if (!string.IsNullOrEmpty(_login))
			{
				writer.WriteElementString("Login", _login);
			}
			if (_rememberPassword && !string.IsNullOrEmpty(_password))
			{
				writer.WriteElementString("Password", _password);
			}
			writer.WriteElementString("RememberPassword", _rememberPassword.ToString());
			if (!string.IsNullOrEmpty(_domain))
			{
				writer.WriteElementString("Domain", _domain);
			}
			if (!string.IsNullOrEmpty(_address))
			{
				writer.WriteElementString("Address", _address);
			}
			if (!string.IsNullOrEmpty(_port))
			{
				writer.WriteElementString("Port", _port);
			}
			if (!string.IsNullOrEmpty(_scriptAddress))
			{
				writer.WriteElementString("ScriptAddress", _scriptAddress);
			}
			
			writer.WriteEndDocument();
			writer.Close();
		}

		private static XProxy _proxy = null;
		private static object _proxyLock = new object();

		/// <summary>
		/// On first read, loads ProxySettings.xml from the folder returned by
		/// XCore.GetAssemblyFolderPath. If the file is missing or fails to parse, it falls back to
		/// the defaults, which are Auto mode and empty addresses. Assigning a value saves it to
		/// that file, and assigning null deletes the file.
		/// </summary>
		internal static XProxy Proxy
		{
			get
			{
				lock (_proxyLock)
				{
					if (_proxy == null)
					{
						string filePath = XCore.GetAssemblyFolderPath() + "\\ProxySettings.xml";

						if (File.Exists(filePath))
						{
							try
							{
								_proxy = new XProxy(filePath);
							}
							catch
							{
								_proxy = new XProxy();
							}
						}
						else
						{
							_proxy = new XProxy();
						}
					}
					return _proxy;
				}
			}
			set
			{ 
				lock (_proxyLock)
				{
					_proxy = value;
					if (_proxy != null)
					{
						_proxy.Save(XCore.GetAssemblyFolderPath() + "\\ProxySettings.xml");
					}
					else
					{
						File.Delete(XCore.GetAssemblyFolderPath() + "\\ProxySettings.xml");
					}
				}
			}
		}

		/// <summary>
		/// Writes the shared instance back to the same file, or deletes the file when no instance
		/// has been created or assigned.
		/// </summary>
		public static void SaveProxySettings()
		{
			lock (_proxyLock)
			{
				if (_proxy != null)
				{
					_proxy.Save(XCore.GetAssemblyFolderPath() + "\\ProxySettings.xml");
				}
				else
				{
					File.Delete(XCore.GetAssemblyFolderPath() + "\\ProxySettings.xml");
				}
			}		
		}

		public ProxyMode Mode
		{
			get { return _proxyMode; }
		}

		WebProxy _webProxy;

		/// <summary>
		/// Resolves _webProxy for Manual and Script modes only. Other modes never set _initialized,
		/// so Apply calls this every time and it does nothing. Once it has run, _initialized stays
		/// true even if no proxy was found.
		/// </summary>
		private void Init(Uri destinationUri)
		{
			switch (_proxyMode)
			{
				case ProxyMode.Manual:
				{
					if (!_initialized)
					{
						if (!string.IsNullOrEmpty(_address))
						{
							int port;

							// A numeric port gives a host:port proxy that bypasses local
							// addresses. Otherwise the address string is used alone, with local
							// bypass also on. For example, "8080" gives WebProxy(address, 8080),
							// while "" gives WebProxy(address, true).
							if (int.TryParse(_port, out port))
							{
								_webProxy = new WebProxy(_address, port);
								_webProxy.BypassProxyOnLocal = true;
							}
							else
							{
								_webProxy = new WebProxy(_address, true);
							}
						}
						else
						{
							throw new Exception("Proxy address is empty");
						}
					}

					_initialized = true;

					break;
				}
				case ProxyMode.Script:
				{
					if (!_initialized)
					{
						if (!string.IsNullOrEmpty(_scriptAddress))
						{
							string[] proxyList = GetProxyForUrlUsingPac(destinationUri);

							if (proxyList == null || proxyList.Length == 0)
							{
								_webProxy = null;
							}
							else
							{
								// Tries the candidates in script order and keeps the first one
								// whose test request succeeds. If no candidate works, _webProxy
								// keeps its previous value. An entry that fails to build or test
								// is skipped.
								for (int i = 0; i < proxyList.Length; i++)
								{
									if (proxyList[i].ToLower() != "direct")
									{
										try
										{

											WebProxy wp = new WebProxy(proxyList[i]);
											wp.Credentials = Credentials;

											if (CheckProxy(destinationUri, wp))
											{
												_webProxy = wp;
												break;
											}
										}
										catch
										{
										}
									}
									else
									{
										// A direct entry is tested without assigning a proxy. If
										// it succeeds, _webProxy is set to null so requests keep
										// their default proxy setting.
										if (CheckProxy(destinationUri, null))
										{
											_webProxy = null;
											break;
										}
									}
								}
							}
						}
						else
						{
							throw new Exception("Script address is empty");
						}
					}
					_initialized = true;
					break;
				}
				default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// NoProxy removes any proxy. Other modes replace the request's proxy only when one was
		/// resolved. Credentials are attached only when authentication is required and a login
		/// exists.
		/// </summary>
		public void Apply(HttpWebRequest w)
		{
			if (!_initialized)
			{
				Init(w.RequestUri);
			}

			if (Mode == ProxyMode.NoProxy)
			{
				w.Proxy = null;
			}
			else
			{
				if (_webProxy != null)
					w.Proxy = _webProxy;
			}

			if (Mode != ProxyMode.NoProxy && _authentificationRequired && w.Proxy != null && Credentials != null)
				w.Proxy.Credentials = Credentials;
		}

		/// <summary>
		/// Works like the HttpWebRequest overload. The destination must be passed in because a
		/// WebClient has no request URI to resolve the proxy from.
		/// </summary>
		public void Apply(WebClient w, Uri destinationUri)
		{
			if (!_initialized)
			{
				Init(destinationUri);
			}

			if (Mode == ProxyMode.NoProxy)
			{
				w.Proxy = null;
			}
			else
			{
				if (_webProxy != null)
					w.Proxy = _webProxy;
			}

			if (Mode != ProxyMode.NoProxy && _authentificationRequired && w.Proxy != null && Credentials != null)
				w.Proxy.Credentials = Credentials;
		}

		/// <summary>
		/// Sends an empty POST with a 60-second timeout. Any response counts as success. Any
		/// exception, including WebException for an error status from GetResponse, returns false.
		/// </summary>
		private bool CheckProxy(Uri destinationUri, WebProxy webProxy)
		{
			try
			{
				HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(destinationUri);
				wr.ContentType = "application/x-www-form-urlencoded";
				wr.Method = "POST";
				wr.Timeout = 60000;
				wr.ContentLength = 0;
				if (webProxy != null)
				{
					wr.Proxy = webProxy;
				}
				WebResponse resp = wr.GetResponse();
				if (resp != null)
				{
					resp.Close();
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// The timeout is in milliseconds. The response body is read and discarded. Returns false
		/// with a message instead of throwing.
		/// </summary>
		public bool TryConnect(string destinationUrl, int timeout, out string errorMessage)
		{
			errorMessage = null;
			HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(destinationUrl);
			wr.ContentType = "application/x-www-form-urlencoded";
			wr.Method = "POST";
			wr.Timeout = timeout;
			wr.ContentLength = 0;
			try
			{
				Apply(wr);
				WebResponse resp = wr.GetResponse();
				if (resp != null)
				{
					StreamReader sr =  new StreamReader(resp.GetResponseStream());
					sr.ReadToEnd().Trim();
					resp.Close();
				}
				return true;
			}
			catch (WebException exc)
			{
				SetEnglishCulture();
				errorMessage = exc.Message;
				try
				{
					// Prefixes the status name, for example "NotFound: ...". When the exception
					// carries no response, the cast yields null and the dereference throws. That
					// is caught, and the message is left without a prefix.
					string ers = ((HttpWebResponse)exc.Response).StatusCode.ToString();
					if (!string.IsNullOrEmpty(ers))
					{
						errorMessage = ers + ": " + errorMessage;
					}
				}
				catch
				{
				}
			}
			catch (Exception exc)
			{
				SetEnglishCulture();
				errorMessage = exc.Message;
			}
			return false;
		}

		/// <summary>
		/// Changes the calling thread's culture and UI culture to en-US. The change remains in
		/// effect after the method returns, and failures are ignored.
		/// </summary>
		public void SetEnglishCulture()
		{
			try
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
			}
			catch
			{
			}
		}
	}
}
