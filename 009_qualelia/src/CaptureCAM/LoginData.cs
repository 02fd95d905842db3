using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Xml;
using qualelia.CaptureCAM.Utility;
using qualelia.CaptureCAM.Utility.AD;

namespace qualelia.CaptureCAM
{
    [DataContract]
    public class LoginData
    {
        /// <summary>
        /// Save prefixes this marker to UserName in place of a real password, and Load checks for
        /// exactly that form.
        /// </summary>
        const string WinAuthPwd = "WINDOWS-AUTHENTICATED";
        public LoginData()
        {
            Succeeded = false;
            RedoDomainAuthentication = false;
            ClientName = System.Environment.MachineName.ToUpper();
        }
        public LoginData(string username, string pwd)
        {
            SetUser(username, pwd);
            ClientName = System.Environment.MachineName.ToUpper();
        }

        public LoginData(CCUser user)
        {
            ClientName = System.Environment.MachineName.ToUpper();
            if (user != null)
            {
                SetUser(user.name, user.Password);
                if (!string.IsNullOrEmpty(user.Domain) && string.IsNullOrEmpty(Domain))
                {
                    Domain = user.Domain;
                    DomainUserName = user.Name;
                }

                if (IsDomainAccount)
                {
                    IsAuthenticated = true;
                    // An empty password on a domain account means Windows authentication is used
                    // instead.
                    DoWindowsAuth = string.IsNullOrEmpty(Pwd);

                    List<CCUser> groups = user.Groups;
                    if (groups != null)
                    {
                        MappedAdGroupSids = new List<byte[]>();
                        foreach (CCUser group in groups)
                        {
                            byte[] bytes = null;
                            // Null groups and SIDs that TryGetSidBytes cannot convert are skipped
                            // instead of failing the login.
                            if (group != null && ADHelper.TryGetSidBytes(group.SID, ref bytes))
                            {
                                MappedAdGroupSids.Add(bytes);
                            }
                        }
                    }
                }
            }
        }

        public LoginData(string username, string pwd, string domainname, IEnumerable<byte[]> mappedgroups)
        {
            ClientName = System.Environment.MachineName.ToUpper();
            SetUser(username, pwd);
            if (!string.IsNullOrEmpty(domainname))
            {
                if (string.IsNullOrEmpty(Domain))
                {
                    UserName = string.Format("{0}\\{1}", domainname, username);
                    Domain = domainname;
                    DomainUserName = username;
                }
                // Any non-empty domainname marks the login authenticated, even when the user name
                // already had its own domain.
                IsAuthenticated = true;
                if (mappedgroups != null)
                {
                    MappedAdGroupSids = new List<byte[]>(mappedgroups);
                }
            }
        }

        public void SetUser(string username, string pwd)
        {
            Succeeded = true;
            UserName = username;
            Pwd = pwd;
            if (username != null)
            {
                int usepos = username.IndexOf("\\");
                if (usepos > 0 && username.Length > usepos + 1)
                { //seems to be a domain user
                    Domain = username.Substring(0, usepos);
                    DomainUserName = username.Substring(usepos + 1);
                }
            }
        }

        /// <summary>
        /// Needs both parts; a name with only a domain or only a user part counts as a local
        /// account.
        /// </summary>
        public bool IsDomainAccount => !string.IsNullOrEmpty(Domain) && !string.IsNullOrEmpty(DomainUserName);

        /// <summary>
        /// Not a DataMember, so data-contract serialization does not carry it; besides the default
        /// constructor, only Load and RevokeAuthentication set it.
        /// </summary>
        public bool RedoDomainAuthentication { get; private set; }

        public override string ToString()
        {
            if (IsDomainAccount)
                return string.Format("{0}\\{1}", Domain, DomainUserName);
            return UserName;
        }

        #region loginfunctions
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Pwd { get; set; }

        [DataMember]
        public string NewPwd { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public byte[] UserSID { get; set; }

        [DataMember]
        public bool DoWindowsAuth { get; set; }

        [DataMember]
        public bool IsAuthenticated { get; set; }

        [DataMember]
        public List<byte[]> MappedAdGroupSids { get; set; }

        [DataMember]
        public List<string> MappedAdGroupNames { get; set; }
        #endregion loginfunctions
        #region act functions

        [DataMember]
        public bool SavePwd { get; set; }
        [DataMember]
        public string DomainUserName { get; set; }

        #endregion act functions

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string ClientName { get; set; }

        public void Load(XmlNode xmlIn)
        {
            DoWindowsAuth = XmlHelper.LoadElementBool(xmlIn, "DoWindowsAuthentication", false);
            UserName = XmlHelper.LoadElementString(xmlIn, "UserName", "");
            Domain = XmlHelper.LoadElementString(xmlIn, "Domain", "");
            DomainUserName = XmlHelper.LoadElementString(xmlIn, "DomainUserName", "");
            Pwd = Crypt.Decrypt(XmlHelper.LoadElementString(xmlIn, "Pwd", ""));

            if (DoWindowsAuth)
            {
                bool bCheckOk = false;
                if (!string.IsNullOrEmpty(Pwd))
                {
                    if (Pwd.Length > WinAuthPwd.Length && Pwd.StartsWith(WinAuthPwd) && Pwd.Substring(WinAuthPwd.Length) == UserName)
                    {
                        IsAuthenticated = true;
                        SavePwd = true;
                        bCheckOk = true;
                    }

                    // The marker is never kept as a password, whether or not it matched.
                    Pwd = string.Empty;
                }

                // A missing or mismatched marker turns Windows authentication off entirely.
                if (!bCheckOk)
                {
                    DoWindowsAuth = false;
                    IsAuthenticated = false;
                    SavePwd = false;
                }
                RedoDomainAuthentication = IsAuthenticated;
            }
            else
            {
                // A stored plain password counts as authenticated; for a domain account it also
                // asks for the domain login to be redone.
                IsAuthenticated = !string.IsNullOrEmpty(Pwd);
                RedoDomainAuthentication = IsAuthenticated && IsDomainAccount;
                SavePwd = !string.IsNullOrEmpty(Pwd);
            }

            XmlNode domainGroups = xmlIn["DomainGroups"];
            if (domainGroups != null)
            {
                MappedAdGroupSids = new List<byte[]>();
                // Only GroupSID children are read.
                foreach (XmlNode group in domainGroups.ChildNodes)
                {
                    if (group.Name == "GroupSID")
                    {
                        string sid = group.InnerText;
                        byte[] bytes = null;
                        if (ADHelper.TryGetSidBytes(sid, ref bytes))
                        {
                            MappedAdGroupSids.Add(bytes);
                        }
                    }
                }
            }

            Succeeded = true;
        }

        public void Save(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("LoginData");

            // The flag is written only together with the marker below, so Load's marker check
            // always has a marker to find when the flag is true.
            XmlHelper.AddElement(xmlOut, "DoWindowsAuthentication", DoWindowsAuth && SavePwd);
            XmlHelper.AddElement(xmlOut, "UserName", UserName ?? string.Empty);
            if (DoWindowsAuth && SavePwd)
            {
                XmlHelper.AddElement(xmlOut, "Pwd", Crypt.Encrypt(WinAuthPwd + UserName));
            }
            else
            {
                // Without SavePwd an empty Pwd is written, so the next Load comes back
                // unauthenticated.
                XmlHelper.AddElement(xmlOut, "Pwd", SavePwd? Crypt.Encrypt(Pwd) : string.Empty);
            }
            XmlHelper.AddElement(xmlOut, "Domain", Domain ?? string.Empty);
            XmlHelper.AddElement(xmlOut, "DomainUserName", DomainUserName ?? string.Empty);

            if (MappedAdGroupSids != null)
            {
                xmlOut.WriteStartElement("DomainGroups");
                foreach (byte[] groupSid in MappedAdGroupSids)
                {
                    try
                    {
                        // Binary SIDs are written in string form, the form Load passes to
                        // ADHelper.TryGetSidBytes; a malformed byte array is logged and skipped.
                        XmlHelper.AddElement(xmlOut, "GroupSID", new SecurityIdentifier(groupSid, 0).ToString());
                    }
                    catch (Exception ex)
                    {
                        Utility.Logging.HandleSilent(ex, "LoginData Save");
                    }
                }
                xmlOut.WriteEndElement();
            }

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// After this, Save writes no password and no Windows-auth flag, because SavePwd is false.
        /// </summary>
        public void RevokeAuthentication()
        {
            IsAuthenticated = false;
            SavePwd = false;
            Pwd = string.Empty;
            RedoDomainAuthentication = false;
        }
    }
}
