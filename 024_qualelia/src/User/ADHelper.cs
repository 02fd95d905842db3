using System;
using System.Security.Principal;

namespace qualelia.User
{
    /// <summary>
    /// Names of domain accounts as the servers receive them: a local user keeps its plain name, a
    /// domain account is "DOMAIN\name", followed by "|SID" when its SID is known. The server
    /// decides whether it accepts the account; nothing here grants a login.
    /// </summary>
    public static class ADHelper
    {
        const char SidSeparator = '|';

        public static string EncodeName(string name)
        {
            return (name ?? "").Trim();
        }

        public static string EncodeName(string domain, string name, string sid)
        {
            string encoded = string.IsNullOrEmpty(domain) ? EncodeName(name) : domain + "\\" + EncodeName(name);
            return string.IsNullOrEmpty(sid) ? encoded : encoded + SidSeparator + sid;
        }

        /// <summary>The Windows account of this process; its plain user name when it cannot be read.</summary>
        public static string EncodeCurrentWindowsUserName()
        {
            string domain, user, sid;
            if (GetCurrentWindowsUser(out domain, out user, out sid))
                return EncodeName(domain, user, sid);
            return EncodeName(Environment.UserName);
        }

        /// <summary>Domain, name and SID of the Windows account this process runs as.</summary>
        public static bool GetCurrentWindowsUser(out string domain, out string user, out string sid)
        {
            domain = user = sid = null;
            try
            {
                using (WindowsIdentity id = WindowsIdentity.GetCurrent())
                {
                    if (!SplitADName(id.Name, out domain, out user))
                    {
                        domain = Environment.UserDomainName;
                        user = id.Name;
                    }
                    sid = id.User != null ? id.User.Value : "";
                }
            }
            catch (Exception)
            {
                // No Windows identity (e.g. not supported by the runtime): fall back to the environment.
                try
                {
                    domain = Environment.UserDomainName;
                    user = Environment.UserName;
                    sid = "";
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return !string.IsNullOrEmpty(user);
        }

        /// <summary>Splits "DOMAIN\name"; false for a name without a domain part.</summary>
        public static bool SplitADName(string name, out string domain, out string user)
        {
            domain = user = null;
            if (string.IsNullOrEmpty(name))
                return false;
            int pos = name.IndexOf('\\');
            if (pos <= 0 || pos == name.Length - 1)
                return false;
            domain = name.Substring(0, pos);
            user = name.Substring(pos + 1);
            return true;
        }
    }
}
