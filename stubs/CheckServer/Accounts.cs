// Stand-in for the check service's account store: sign-up and login of the add-in's users,
// kept in accounts.txt (e-mail, password hash, name; tab-separated) in the stand-in's data folder.
// Every account is unpaid; only a test's own code makes one paid, through SetPaid (billing is
// not part of the stand-in, so no request, file or switch does).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CheckServer
{
    public class Accounts
    {
        // Error codes the client's XLoginResults maps.
        public const int Ok = 0, UserNotFound = 1, WrongPassword = 2, EmailIsUsed = 3, WrongLogin = 4, UserFree = 5;

        class Account
        {
            public string Email, Hash, Name;
        }

        readonly string _file;
        readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> _paid = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Accounts(string file)
        {
            _file = file;
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] f = line.Split('\t');
                    if (f.Length == 3)
                        _accounts[f[0]] = new Account { Email = f[0], Hash = f[1], Name = f[2] };
                }
            }
        }

        /// <summary>The hash the client sends as pwd: Base64 of the MD5 of the UTF-8 password (XCore.GetMd5).</summary>
        public static string Hash(string password)
        {
            using (MD5 md5 = MD5.Create())
                return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(password)));
        }

        public int SignUp(string email, string name, string password)
        {
            email = (email ?? "").Trim();
            name = (name ?? "").Replace('\t', ' ').Trim();
            if (email.IndexOf('@') <= 0 || email.IndexOf('\t') >= 0 || string.IsNullOrEmpty(password))
                return WrongLogin;
            lock (_accounts)
            {
                if (_accounts.ContainsKey(email))
                    return EmailIsUsed;
                var account = new Account { Email = email, Hash = Hash(password), Name = name };
                _accounts[email] = account;
                File.AppendAllText(_file, account.Email + "\t" + account.Hash + "\t" + account.Name + "\n");
                return Ok;
            }
        }

        /// <summary>Ok, UserNotFound or WrongPassword for an e-mail and password hash.</summary>
        public int Verify(string email, string hash)
        {
            lock (_accounts)
            {
                if (string.IsNullOrEmpty(email) || !_accounts.TryGetValue(email, out Account account))
                    return UserNotFound;
                return account.Hash == hash ? Ok : WrongPassword;
            }
        }

        public string NameOf(string email)
        {
            lock (_accounts)
                return _accounts.TryGetValue(email ?? "", out Account account) ? account.Name : null;
        }

        public bool IsPaid(string email)
        {
            lock (_accounts)
                return _paid.Contains(email ?? "");
        }

        /// <summary>Test-only: makes an account paid (or unpaid again), in memory.</summary>
        public void SetPaid(string email, bool paid)
        {
            lock (_accounts)
            {
                if (paid)
                    _paid.Add(email);
                else
                    _paid.Remove(email);
            }
        }
    }
}
