// Stand-in for the passport server (account sign-in, server list, version check over HTTP); not the real service.
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Servers
{
    /// <summary>
    /// Answers the form POSTs of TelveVoSDK (field "type": 1 register, 2 login, 101 server list,
    /// 29 version check) with the XML fragments the client wraps and parses. Passwords arrive
    /// RSA-encrypted (PKCS#1 v1.5, hex) with the public half of this stand-in's key.
    /// </summary>
    public partial class PassportServer
    {
        public const int TypeRegister = 1;
        public const int TypeLogin = 2;
        public const int TypeServerList = 101;
        public const int TypeVersion = 29;

        private readonly Accounts mAccounts;
        private readonly RSA mKey;
        private readonly Func<int> mGamePort;
        private readonly string mServerName;

        public PassportServer(Accounts accounts, RSA key, Func<int> gamePort, string serverName)
        {
            mAccounts = accounts;
            mKey = key;
            mGamePort = gamePort;
            mServerName = serverName;
        }

        /// <summary>The key's modulus in decimal, as the client's PassportConstant.modulus holds it.</summary>
        public static string ModulusDecimal(RSA key)
        {
            byte[] m = key.ExportParameters(false).Modulus;
            return new System.Numerics.BigInteger(m, true, true).ToString();
        }

        /// <summary>Reads the private key from an XML file, or makes one and writes it there.</summary>
        public static RSA LoadKey(string path)
        {
            RSA rsa = RSA.Create();
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                rsa.FromXmlString(File.ReadAllText(path));
            }
            else
            {
                rsa.KeySize = 1024;
                if (!string.IsNullOrEmpty(path))
                {
                    File.WriteAllText(path, rsa.ToXmlString(true));
                }
            }
            return rsa;
        }

        public HttpResponse Handle(HttpRequest request)
        {
            int type;
            int.TryParse(request.Field("type") ?? string.Empty, out type);
            string xml;
            switch (type)
            {
                case TypeRegister:
                    xml = Register(request);
                    break;
                case TypeLogin:
                    xml = Login(request);
                    break;
                case TypeServerList:
                    xml = ServerList();
                    break;
                case TypeVersion:
                    xml = Version();
                    break;
                default:
                    xml = Element("status", "0") + Element("message", "unknown request type '" + request.Field("type") + "'");
                    break;
            }
            Console.WriteLine("passport: type " + type + " user '" + request.Field("username") + "' -> " + Summary(xml));
            return HttpResponse.Text(xml, "text/xml; charset=utf-8");
        }

        private static string Summary(string xml)
        {
            return xml.Length > 160 ? xml.Substring(0, 160) + "..." : xml;
        }

        private string Register(HttpRequest request)
        {
            string user = (request.Field("username") ?? string.Empty).Trim();
            string password;
            string error = ReadPassword(request, out password);
            if (user.Length == 0)
            {
                error = "The account name is empty.";
            }
            else if (error == null && password.Length == 0)
            {
                error = "The password is empty.";
            }
            if (error == null && !mAccounts.Register(user, password))
            {
                error = "The account '" + user + "' already exists.";
            }
            if (error != null)
            {
                return Element("status", "0") + Element("message", error) + Element("username", user);
            }
            return Element("status", "1") + Element("message", "Registered.") + Element("username", user)
                + Element("time", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()) + Element("sign", string.Empty);
        }

        private string Login(HttpRequest request)
        {
            string user = (request.Field("username") ?? string.Empty).Trim();
            string password;
            string error = ReadPassword(request, out password);
            Account account = null;
            if (error == null)
            {
                if (!mAccounts.Exists(user))
                {
                    error = "The account '" + user + "' does not exist.";
                }
                else
                {
                    account = mAccounts.Login(user, password);
                    if (account == null)
                    {
                        error = "Wrong password.";
                    }
                }
            }
            if (error != null)
            {
                return Element("status", "0") + Element("message", error) + Element("username", user);
            }
            string server = ServerEntry();
            return Element("status", "1") + Element("message", "OK") + Element("username", account.Name)
                + Element("time", account.Time) + Element("sign", account.Token) + Element("srvlist", server)
                + Element("position", string.Empty) + Element("recom", server);
        }

        private string ServerList()
        {
            string server = ServerEntry();
            return Element("srvlist", server) + Element("recom", server);
        }

        /// <summary>
        /// One srvlist entry: areaId, areaName (int), serverId, logicId, state (1 open), modify,
        /// name, public, ip, port, sort.
        /// </summary>
        private string ServerEntry()
        {
            return "1,1,1,1,1,1," + mServerName.Replace(",", " ").Replace("|", " ") + ",1,127.0.0.1," + mGamePort() + ",1";
        }

        private static string Version()
        {
            // No update; the notice windows lie in the past, so no maintenance notice opens.
            return Element("status", "1") + Element("message", string.Empty) + Element("isupdate", "0")
                + Element("updateurl", string.Empty) + Element("update_version_url", string.Empty)
                + Element("resckeck", "0") + Element("restype", "0") + Element("appadcheck", "0")
                + Element("control_key", string.Empty) + Element("ifhd", "0") + Element("srvstate", "1")
                + Element("sys_notice_state", "0") + Element("starttime", "2000-01-01 00:00:00")
                + Element("endtime", "2000-01-01 00:00:00") + Element("sys_starttime", "2000-01-01 00:00:00")
                + Element("sys_endtime", "2000-01-01 00:00:00") + Element("content", string.Empty)
                + Element("sys_content", string.Empty);
        }

        /// <summary>Decrypts the hex RSA password; returns an error text when it can't be read.</summary>
        private string ReadPassword(HttpRequest request, out string password)
        {
            password = string.Empty;
            string hex = request.Field("password") ?? string.Empty;
            if (hex.Length == 0)
            {
                return null;
            }
            try
            {
                byte[] plain = mKey.Decrypt(Convert.FromHexString(hex), RSAEncryptionPadding.Pkcs1);
                password = Encoding.UTF8.GetString(plain);
                return null;
            }
            catch (Exception)
            {
                return "The password can't be read: the client encrypts with a key other than the passport's (see README, passport key).";
            }
        }

        private static string Element(string name, string value)
        {
            return "<" + name + ">" + SecurityElement.Escape(value ?? string.Empty) + "</" + name + ">";
        }
    }
}
