using System;
using System.Collections.Generic;
using qualelia;

namespace qualelia.HD.Common
{
    /// <summary>A user of the HD server.</summary>
    [Serializable]
    public class HdUser
    {
        public string UserName;

        public HdUser(string userName)
        {
            UserName = userName ?? "";
        }

        public override string ToString()
        {
            return UserName;
        }
    }

    /// <summary>
    /// A user of the client with its rights: client rights (layouts, server change, ...), server
    /// rights and, per store, read rights.
    /// </summary>
    [Serializable]
    public class PdaClientUser : HdUser
    {
        /// <summary>
        /// Names of the client right bits on the HD side. Where a right also exists on the
        /// acquisition side it has the same bit as in PdaClientRightsFlag; the others use free bits.
        /// </summary>
        [Flags]
        public enum ClientFlags : long
        {
            None = 0,
            ChangeLayout = PdaClientRightsFlag.ChangeLayout,
            ChangeServer = PdaClientRightsFlag.ChangeServer,
            SaveLayoutOnServer = PdaClientRightsFlag.SaveLayoutOnServer,
            SaveLayout = 1L << 24,
            DeleteLayout = 1L << 25,
            Layouts = 1L << 26,
            SaveLayoutOnHD = 1L << 27,
            HdUseUserLayouts = 1L << 28,
            UseLayoutCenterAfterLogin = 1L << 29,
            CanRetrieveLayoutfromLayoutfile = 1L << 30,
            CanSaveLayoutToLayoutFile = 1L << 31,
            MonitoringAlways = 1L << 32,
            AllowRemoteLogin = 1L << 33,
            UserManagement_SaveLayout = 1L << 34
        }

        [Flags]
        public enum ServerFlags : long
        {
            None = 0,
            Admin = 1 << 0,
            CanAdministratePdaServer = 1 << 1,
            UserManagement_Administration = 1 << 2,
            All = (1 << 3) - 1
        }

        [Flags]
        public enum StoreFlags
        {
            None = 0,
            Read = 1,
            Write = 2
        }

        /// <summary>Rights on stores: all stores, or only the listed ones.</summary>
        [Serializable]
        public class HdStoreRight
        {
            public enum StoreRightRange { None, all, All = all, Selected }

            public StoreFlags Flag;
            public StoreRightRange StoreRange = StoreRightRange.All;
            public List<string> AllowedStores = new List<string>();

            public HdStoreRight(StoreFlags flag) { Flag = flag; }

            public bool Allows(string storeName)
            {
                return StoreRange == StoreRightRange.All
                    || StoreRange == StoreRightRange.Selected && AllowedStores.Contains(storeName);
            }
        }

        /// <summary>The built-in administrator, holding every right.</summary>
        public static readonly PdaClientUser Admin = CreateAdmin();

        /// <summary>The client right bits (PdaClientRightsFlag and the ClientFlags bits).</summary>
        public PdaClientRightsFlag ClientRights;
        public ServerFlags ServerRights;
        /// <summary>Indexed by StoreFlags value: [1] read, [2] write.</summary>
        public HdStoreRight[] StoreRights = { new HdStoreRight(StoreFlags.None), new HdStoreRight(StoreFlags.Read), new HdStoreRight(StoreFlags.Write) };
        public bool IsAnonymous;
        public string LayoutDirectory = "";
        /// <summary>Minutes without input before the client logs the user off; 0 never.</summary>
        public int InactivityTimeout;
        /// <summary>Minutes without input before the client disconnects; 0 never.</summary>
        public int DisconnectInactivityTimeout;
        public int DisplayStyle;

        public PdaClientUser(string userName) : base(userName)
        {
            LayoutDirectory = userName ?? "";
        }

        static PdaClientUser CreateAdmin()
        {
            PdaClientUser u = new PdaClientUser("Administrator");
            long all = (long)PdaClientRightsFlag.Admin;
            foreach (ClientFlags f in Enum.GetValues(typeof(ClientFlags))) all |= (long)f;
            u.ClientRights = (PdaClientRightsFlag)all;
            u.ServerRights = ServerFlags.All;
            return u;
        }

        /// <summary>True when the user holds every flag asked for.</summary>
        public bool HasRight(ClientFlags flags)
        {
            return ((long)ClientRights & (long)flags) == (long)flags;
        }

        public bool HasRight(ServerFlags flags)
        {
            return (ServerRights & flags) == flags;
        }

        /// <summary>The user administrates the HD server (the client shows it with the admin icon).</summary>
        public bool IsAdmin
        {
            get { return HasRight(ServerFlags.Admin); }
        }

        public bool HasRight(StoreFlags flag, string storeName)
        {
            if ((ServerRights & ServerFlags.Admin) != 0) return true;
            int i = (int)flag;
            return i >= 0 && i < StoreRights.Length && StoreRights[i].Allows(storeName);
        }
    }

    /// <summary>A client user authenticated through the Windows domain.</summary>
    [Serializable]
    public class PdaClientADUser : PdaClientUser
    {
        public string Domain;
        public string FullName;

        public PdaClientADUser(string domain, string user) : base(user)
        {
            Domain = domain ?? "";
            FullName = user;
        }

        public PdaClientADUser(string user, string domain, string fullName) : this(domain, user)
        {
            FullName = fullName ?? user;
        }

        /// <summary>Security id of the domain account or group.</summary>
        public string Sid = "";
        public bool IsGroup;

        /// <summary>A domain account (or group) as the client's Windows login names it.</summary>
        public PdaClientADUser(string domain, string user, string sid, bool isGroup) : this(domain, user)
        {
            Sid = sid ?? "";
            IsGroup = isGroup;
        }
    }

    /// <summary>A domain user after login, with the groups it is member of.</summary>
    [Serializable]
    public class PdaClientADFinalUser : PdaClientADUser
    {
        public List<string> MemberOf = new List<string>();

        public PdaClientADFinalUser(string user, string domain, string fullName) : base(user, domain, fullName) { }
    }
}
