using System;
using System.Collections.Generic;
using System.Net.Sockets;
using qualelia;
using System.ServiceModel;

namespace qualelia
{
    /// <summary>
    /// Final User list.<br/>
    /// This is a list of all CytaRioADFinalUsers, (one user is one combination of user/group, rights, ...)<br/>
    /// This list is the user and group authorization stored in the layout.<br/>
    /// </summary>
    [Serializable]
    public class CytaRioADFinalUser : CytaRioADUser
    {
        //stored in Layout
        private string layoutDirectory;//if null then UserName is used, not set from configuration file

        //not stored in Layout
        //only for test purposes or information to the system admins
        private List<string> memberOf;//Groupnames, every group (this user might be a member of)

        [NonSerialized]
        private bool bDisplayStyleConflict;

        public CytaRioADFinalUser(string domain, string name, string sid)
            : base(domain, name, sid, false)
        {
            memberOf = new List<string>();
        }

        /// <summary>
        /// Merges a user or group entry into this final user: the admin server right and the masked
        /// client rights are ORed, while the grouped fields follow their own rules.
        /// </summary>
        public void CombineRights(CytaRioADUser user)
        {
            //server rights
            ServerRights |= user.ServerRights & PdaServerRightsFlag.Admin;//only Admin flag

            //client rights
            ClientRights |= user.ClientRights & PdaClientRightsFlag.CombineMask;
            // Within 0x1C00 the lowest non-zero value wins; for example 0x800 and 0x400 combine to
            // 0x400.
            ClientRights = (PdaClientRightsFlag)CombineMinExcludingZero((int)ClientRights, (int)user.ClientRights, 0x1C00);
            // Within 0x1C000 both values must match; after one conflict the field stays cleared
            // for all later merges.
            ClientRights = (PdaClientRightsFlag)CombineSameNonZero((int)ClientRights, (int)user.ClientRights, 0x1C000, ref bDisplayStyleConflict);
            ClientRights = (PdaClientRightsFlag)CombineMinExcludingZero((int)ClientRights, (int)user.ClientRights, 0xE0000);

            // The first entry with a layout load or save right fixes the directory; later entries
            // do not change it.
            if (layoutDirectory == null)
            {
                //in the moment UMG is only provided in the Layout.
                //but we need the correct layoutdirectory when UMG is included
                if (user.HasRight(PdaClientRightsFlag.LoadLayoutFromServer) || user.HasRight(PdaClientRightsFlag.SaveLayoutOnServer))
                    layoutDirectory = user.LayoutDirectory;
            }

            if (user.IsGroup)
            {
                MemberOf.Add(user.UserName);
            }
        }

        /// <summary>
        /// Zero means unset, so it never beats a set value; two set values give the smaller one.
        /// </summary>
        protected int CombineMinExcludingZero(int right1, int right2, int mask)
        {
            int value2m = right2 & mask;
            if (value2m == 0) return right1;

            int value1m = right1 & mask;
            if (value1m == 0) return right1 | value2m;

            return (right1 & ~mask) | Math.Min(value1m, value2m);
        }

        /// <summary>
        /// Once bConflict is true the masked field is always returned cleared, whatever the inputs.
        /// </summary>
        protected int CombineSameNonZero(int right1, int right2, int mask, ref bool bConflict)
        {
            if (bConflict) return right1 & ~mask;

            int value2m = right2 & mask;
            if (value2m == 0) return right1;

            int value1m = right1 & mask;
            if (value1m == 0) return right1 | value2m;

            if (value1m == value2m) return right1;

            bConflict = true;
            return right1 & ~mask;
        }


        public override string LayoutDirectory
        {
            get {
                // Falls back to the domain-qualified UserName when no directory was taken from a
                // group or user.
                return layoutDirectory ?? UserName;
            }
        }

        public List<string> MemberOf
        {
            get { return memberOf; }
        }
    }



    [Serializable]
    public class PdaADConnectionConfig
    {
        public bool UseConnectedDomain;
        public bool UseGlobalCatalog;
        public string Domain;
        public string User;

        string encryptedPassword;//Base64 string
        /// <summary>
        /// Only the encrypted form is held and serialized; every read decrypts it again.
        /// </summary>
        public string Password { get { return qualelia.Utility.Crypt.Decrypt(encryptedPassword); } set { encryptedPassword = qualelia.Utility.Crypt.Encrypt(value); } }

        public PdaADConnectionConfig()
        {
            UseConnectedDomain = true;
            UseGlobalCatalog = false;
            Domain = "";
            User = "";
            // Stored as an empty string, not through the Password setter, so no encryption call
            // runs here.
            encryptedPassword = "";
        }
    }

    /// <summary>
    /// Used for the import list, all returned users and groups from the eventually
    /// GlobalCatalog are cricked down to CytaRioADUser classes
    /// </summary>
    [Serializable]
    public class CytaRioADUser : cytaRioUser
    {
        /// <summary>
        /// Domainname the User/Group is a member of
        /// </summary>
        private string domain;
        public string Domain
        {
            get { return domain; }
            set
            {
                domain = value;
                UpdateFullName();
            }
        }

        /// <summary>
        /// UserName, or GroupName
        /// </summary>
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                UpdateFullName();
            }
        }//used by [read-only] LayoutDirectory

        private void UpdateFullName()
        {
            // Both the Domain and Name setters rebuild UserName; with only one set so far the
            // other part is empty or null.
            UserName = Domain + "\\" + Name;
        }

        /// <summary>
        /// User/Group SecurityID (+domain)
        /// </summary>
        public string Sid;

        /// <summary>
        /// IsGroup member, if false then this is a user property
        /// </summary>
        public bool IsGroup;

        public CytaRioADUser(string domain, string name, string sid, bool bIsGroup)
            : base(name)
        {
            // Name goes through its setter after base(name), so UserName ends up as "domain\name".
            Domain = domain;
            Name = name;
            Sid = sid;
            IsGroup = bIsGroup;
        }

        /// <summary>A domain user (not a group), e.g. the current Windows account.</summary>
        public CytaRioADUser(string domain, string name, string sid = "")
            : this(domain, name, sid, false)
        {
        }

        /// <summary>
        /// Users are smaller than groups.<br/>
        /// AdminGroup is the smallest one, followed by AdminUser, all other groups follow up to the last one "Everyone"
        /// </summary>
        public override int CompareTo(cytaRioUser other)
        {
            // Users sort before groups and like kinds sort by UserName; other user types fall back
            // to the base comparison.
            CytaRioADUser adUser2 = other as CytaRioADUser;
            if (adUser2 != null) {
                if (IsGroup != adUser2.IsGroup) {
                    if (!IsGroup) return -1;
                    return 1;
                }
                else
                    return string.Compare(UserName, adUser2.UserName);
            }

            return base.CompareTo(other);
        }
    }
}
