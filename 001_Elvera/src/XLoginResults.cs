using System;
using System.Collections.Generic;

namespace Elvera
{
	/// <summary>
	/// Maps the "error" value of a server answer to a LoginResult: a number (check and login
	/// answers) or a string (plagiarism answers: a number, or a LoginResult name in any case).
	/// Anything unknown gives UnknowAnswer.
	/// </summary>
	public class XLoginResults
	{
		private static XLoginResults _instance = new XLoginResults();

		private Dictionary<long, LoginResult> _codes = new Dictionary<long, LoginResult>();

		public static XLoginResults Instance
		{
			get { return _instance; }
		}

		private XLoginResults()
		{
			_codes[1] = LoginResult.UserNotFound;
			_codes[2] = LoginResult.WrongPassword;
			_codes[3] = LoginResult.EmailIsUsed;
			_codes[4] = LoginResult.WrongLogin;
			_codes[5] = LoginResult.UserFree;
			_codes[6] = LoginResult.UserFreeWasPremium;
			_codes[7] = LoginResult.InstitutionalLicenseNotFound;
			_codes[8] = LoginResult.KeyUsed;
			_codes[9] = LoginResult.LimitsOver;
			_codes[10] = LoginResult.OptionalUpdate;
			_codes[11] = LoginResult.NotLoggedIn;
		}

		public LoginResult GetLoginResult(long code)
		{
			LoginResult result;
			return _codes.TryGetValue(code, out result) ? result : LoginResult.UnknowAnswer;
		}

		public LoginResult GetLoginResult(string error)
		{
			if (string.IsNullOrEmpty(error))
				return LoginResult.UnknowAnswer;

			long code;
			if (long.TryParse(error.Trim(), out code))
				return GetLoginResult(code);

			foreach (LoginResult lr in Enum.GetValues(typeof(LoginResult)))
			{
				if (string.Equals(lr.ToString(), error.Trim(), StringComparison.OrdinalIgnoreCase))
					return lr;
			}
			return LoginResult.UnknowAnswer;
		}
	}
}
