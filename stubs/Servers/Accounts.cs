// Stand-in for the servers' account and role store: kept in memory for the life of the process.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Servers
{
    /// <summary>A role a player created on the game server.</summary>
    public partial class Role
    {
        public long RoleId;
        public string Account = string.Empty;
        public string Name = string.Empty;
        public byte Prof = 1;
        public int Level = 1;
        public int Exp;
        public int NextExp = 100;
        public int VipLevel;
        public int VipExp;
        public int Vit = 100;
        public int MaxVit = 100;
        public int Money = 1000;
        public int Diamond;
        public int MapId = 1;
        public short PackSize = 20;
    }

    /// <summary>A passport account.</summary>
    public partial class Account
    {
        public string Name = string.Empty;
        public string Salt = string.Empty;
        public string PasswordHash = string.Empty;
        public string Token = string.Empty;
        public string Time = string.Empty;
    }

    /// <summary>
    /// Accounts (passport) and roles (game server), shared by the stand-ins of one process: the
    /// game server accepts the token the passport gave at login.
    /// </summary>
    public partial class Accounts
    {
        private readonly object mLock = new object();
        private readonly Dictionary<string, Account> mAccounts = new Dictionary<string, Account>(StringComparer.Ordinal);
        private readonly Dictionary<string, Role> mRoles = new Dictionary<string, Role>(StringComparer.Ordinal);
        private readonly HashSet<string> mRoleNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private long mNextRoleId = 10001;

        /// <summary>Adds an account; false when the name is taken.</summary>
        public bool Register(string name, string password)
        {
            lock (mLock)
            {
                if (mAccounts.ContainsKey(name))
                {
                    return false;
                }
                Account a = new Account();
                a.Name = name;
                a.Salt = RandomHex(8);
                a.PasswordHash = Hash(a.Salt, password);
                mAccounts.Add(name, a);
                return true;
            }
        }

        public bool Exists(string name)
        {
            lock (mLock)
            {
                return mAccounts.ContainsKey(name);
            }
        }

        /// <summary>Checks the password and gives the account a new session token; null when refused.</summary>
        public Account Login(string name, string password)
        {
            lock (mLock)
            {
                Account a;
                if (!mAccounts.TryGetValue(name, out a) || a.PasswordHash != Hash(a.Salt, password))
                {
                    return null;
                }
                a.Token = RandomHex(16);
                a.Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                return a;
            }
        }

        /// <summary>True when the account's last login gave this token.</summary>
        public bool CheckToken(string name, string token)
        {
            lock (mLock)
            {
                Account a;
                return !string.IsNullOrEmpty(token) && mAccounts.TryGetValue(name ?? string.Empty, out a) && a.Token == token;
            }
        }

        public Role RoleOf(string account)
        {
            lock (mLock)
            {
                Role r;
                return mRoles.TryGetValue(account ?? string.Empty, out r) ? r : null;
            }
        }

        public bool NameTaken(string name)
        {
            lock (mLock)
            {
                return mRoleNames.Contains(name);
            }
        }

        /// <summary>Creates the account's role; null when the name is taken.</summary>
        public Role CreateRole(string account, string name, byte prof)
        {
            lock (mLock)
            {
                if (mRoleNames.Contains(name))
                {
                    return null;
                }
                Role r = new Role();
                r.RoleId = mNextRoleId++;
                r.Account = account;
                r.Name = name;
                r.Prof = prof;
                mRoles[account] = r;
                mRoleNames.Add(name);
                return r;
            }
        }

        private static string Hash(string salt, string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(salt + ":" + (password ?? string.Empty))));
            }
        }

        public static string RandomHex(int bytes)
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes));
        }
    }
}
