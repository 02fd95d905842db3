/*
 * Implements IUserProvider on top of an IPdaUserManager fetched anew on each access through a
 * delegate, so a null manager means not connected at that moment. Server users are wrapped as
 * PdaUser or PdaADUser. Reading calls catch exceptions and return null or empty values, while
 * changing calls let exceptions reach the caller. Panels are created on their first request per
 * tag, cached, and disposed together with the provider. Whether the server supports domain users
 * is asked once and remembered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.User;
using qualelia.User.Forms.Controls;
using qualelia.Utility;

namespace qualelia.User.Forms
{
    /// <summary>
    /// The users of an acquisition server, through its user manager. The server checks every
    /// login, change and the right to edit; this class only passes the calls on.
    /// </summary>
    public class PdaUserManagementProvider : IUserProvider, IDisposable
    {
        readonly Func<IPdaUserManager> getManager;
        /// <summary>
        /// Panel cache by control tag; filled by GetControl and emptied by Dispose.
        /// </summary>
        readonly Dictionary<string, Control> controls = new Dictionary<string, Control>();
        /// <summary>
        /// Null until a check has finished without an exception; a check that throws is not cached.
        /// </summary>
        bool? adSupported;

        public event EventHandler UserTreeChanged;
        /// <summary>Asked first for the panel of a tree node; null leaves it to the built-in panels.</summary>
        public event Func<string, Control> ControlRequested;

        public PdaUserManagementProvider(Func<IPdaUserManager> getManager)
        {
            this.getManager = getManager;
        }

        protected IPdaUserManager Manager
        {
            // The delegate runs on every access, so the manager can change or disappear between
            // two uses; methods that need it several times copy it into a local first.
            get { return getManager(); }
        }

        public virtual string Name { get { return "cytaRio"; } }
        public int ImageIndex { get { return UserImageList.CytaRioServer; } }
        public string FileExtension { get { return "pda_users"; } }

        protected void OnUserTreeChanged()
        {
            UserTreeChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual bool IsConnected()
        {
            return Manager != null;
        }

        public bool StartEditing(IWin32Window form)
        {
            var manager = Manager;
            if (manager == null)
                return false;
            try
            {
                int version = VersionCompatibility.CreateNumber(7, 0, 1);
                // The version number passed to the server is updated when the server supports
                // domain users.
                if (IsADSupported())
                    version = VersionCompatibility.UpdateNumber(version, 7, 3, 0);
                // On refusal, the server's error text is shown and false is returned.
                if (manager.StartEditingUsers(version, out string error))
                    return true;
                MessageBox.Show(form, error, Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(form, ex.Message, Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return false;
        }

        public void StopEditing()
        {
            try
            {
                // Without a manager there is nothing to stop.
                Manager?.StopEditingUsers();
            }
            catch (Exception)
            {
                // the connection may be gone; the server ends the editing then itself
            }
        }

        static IUser Wrap(cytaRioUser user)
        {
            if (user == null)
                return null;
            // Domain entries become PdaADUser and others PdaUser; null stays null.
            return user is CytaRioADUser adUser ? new PdaADUser(adUser) : new PdaUser(user);
        }

        public List<IUser> GetUsers()
        {
            try
            {
                // No manager gives an empty list. An exception gives null, which the management
                // tree shows as "users not available".
                var users = Manager?.GetUsers();
                return users == null ? new List<IUser>() : new List<IUser>(Array.ConvertAll(users, Wrap));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public IUser GetLoggedInUser()
        {
            try
            {
                return Wrap(Manager?.GetLoggedOnUser());
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool HasRight(IUser user, PdaClientRightsFlag right)
        {
            // Only PdaUser wrappers carry rights; anything else yields false.
            return (user as PdaUser)?.User.HasRight(right) ?? false;
        }

        public IUser AddUser(string name, string password)
        {
            // New users start with the non-admin server and client rights.
            var user = new cytaRioUser(name, PdaServerRightsFlag.AllNonAdmin, PdaClientRightsFlag.AllNonAdmin);
            Manager.AddUser(user, password);
            return new PdaUser(user);
        }

        public IADUser AddADUser(string domain, string name, string sid, bool isGroup)
        {
            var user = new CytaRioADUser(domain, name, sid, isGroup) { ServerRights = PdaServerRightsFlag.AllNonAdmin, ClientRights = PdaClientRightsFlag.AllNonAdmin };
            // Domain accounts are added without a password.
            Manager.AddUser(user, null);
            return new PdaADUser(user);
        }

        /// <summary>Writes changed rights of a user to the server.</summary>
        public void UpdateUser(cytaRioUser user)
        {
            Manager.ModifyUser(user);
        }

        public void RemoveUser(IUser user)
        {
            // Removal goes by the encoded name; domain users are encoded with domain, name and
            // SID.
            Manager.RemoveUser(EncodedName(user));
        }

        static string EncodedName(IUser user)
        {
            var ad = user as PdaADUser;
            return ad != null ? ADHelper.EncodeName(ad.Domain, ad.Name, ad.Sid) : ADHelper.EncodeName(user.Name);
        }

        public virtual void ChangeUserPassword(IUser user, string password)
        {
            if (user is IADUser)
                throw new InvalidOperationException("The password of a domain account is kept by the domain.");
            Manager.SetUserPassword(user.Name, password ?? "");
            // Raising the event makes a subscribed management control refill its tree.
            OnUserTreeChanged();
        }

        public bool LoginUser(IWin32Window form, string contextText)
        {
            var manager = Manager;
            if (manager == null)
                return false;
            // The dialog is prefilled with the given name.
            var info = new LoginInfo { UserName = contextText ?? "" };
            using (var login = new UserLoginForm(info))
            {
                // The dialog's title is used as a format string, with the provider's name as its
                // first argument.
                login.Text = string.Format(login.Text, Name);
                // A failed login shows the error and reopens the dialog; only OK with a successful
                // login returns true, and cancel returns false.
                while (login.ShowDialog(form) == DialogResult.OK)
                {
                    // Either the current Windows account or the typed name is encoded before it is
                    // sent.
                    string name = info.UseCurrentWindowsUser ? ADHelper.EncodeCurrentWindowsUserName() : ADHelper.EncodeName(info.UserName);
                    try
                    {
                        manager.LoginAsUser(name, info.Password);
                        OnUserTreeChanged();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(form, ex.Message, Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            return false;
        }

        public virtual bool IsADSupported()
        {
            if (adSupported == null)
            {
                // A missing manager counts as no support and is remembered. An exception returns
                // false without caching, so the next call asks again.
                try { adSupported = Manager?.GetADConfig() != null; }
                catch (Exception) { return false; }
            }
            return adSupported.Value;
        }

        /// <summary>The domain users and groups the server knows; empty when it cannot say.</summary>
        public List<CytaRioADUser> GetAllADUsers()
        {
            try
            {
                // A null result from the server becomes an empty list.
                return new List<CytaRioADUser>(Manager?.GetADUsers() ?? new CytaRioADUser[0]);
            }
            catch (Exception)
            {
                return new List<CytaRioADUser>();
            }
        }

        public List<IADUser> GetADUsers()
        {
            return GetAllADUsers().ConvertAll(u => (IADUser)new PdaADUser(u));
        }

        public IADConnectionConfig GetADConnectionConfig()
        {
            try
            {
                var cfg = Manager?.GetADConfig();
                return cfg == null ? null : new ADConfig(cfg);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void SetADConnectionConfig(IADConnectionConfig config)
        {
            Manager.SetADConfig(((ADConfig)config).Config);
        }

        /// <summary>The server's report starts with a status line ("OK" when it could connect).</summary>
        public bool TestADConnection(IADConnectionConfig config, out string report)
        {
            try
            {
                // A result that is not a string counts as empty, which fails the line check below.
                report = Manager.DoUserDiagCommand(PdaUserDiagCommandType.TestADConnection, ((ADConfig)config).Config) as string ?? "";
                int pos = report.IndexOf("\r\n", StringComparison.Ordinal);
                // Without a line break, or with one at the very start, the test counts as failed
                // and the report is left whole.
                if (pos <= 0)
                    return false;
                // E.g. "OK\r\ndetails" returns true with report "details"; "Failed\r\nx" returns
                // false with report "x".
                bool ok = report.StartsWith("OK", StringComparison.Ordinal);
                report = report.Substring(pos + 2);
                return ok;
            }
            catch (Exception ex)
            {
                report = ex.Message;
                return false;
            }
        }

        /// <summary>The users file lies on the server; a client that can transfer files overrides this.</summary>
        public virtual void LoadUsersFromFile(IWin32Window form, string fileName)
        {
            throw new NotSupportedException("This client cannot transfer the users file to the server.");
        }

        public virtual void SaveUsersToFile(IWin32Window form, string fileName)
        {
            throw new NotSupportedException("This client cannot transfer the users file from the server.");
        }

        public Control GetControl(string tag)
        {
            if (!controls.TryGetValue(tag, out Control ctl))
            {
                // The event is asked first and its non-null result wins. Either way the control is
                // cached, so the event is not asked again for that tag.
                ctl = ControlRequested?.Invoke(tag) ?? CreateControl(tag);
                controls.Add(tag, ctl);
            }
            return ctl;
        }

        /// <summary>The built-in panels; a client overrides this for its own rights grid.</summary>
        protected virtual Control CreateControl(string tag)
        {
            switch (tag)
            {
                case "ADConnection": return new ADConnectionControl(this);
                case "ADNotSupported": return new ADNotSupportedControl("This server does not support domain users.");
                case "UserRights": return new UserRightsControl(this);
                // Unknown tags get an empty panel.
                default: return new UserControl();
            }
        }

        public virtual void Dispose()
        {
            // Disposes every cached panel, including panels supplied through ControlRequested.
            foreach (var ctl in controls.Values)
                ctl.Dispose();
            controls.Clear();
        }

        /// <summary>A user of the acquisition server.</summary>
        public class PdaUser : IUser
        {
            public PdaUser(cytaRioUser user)
            {
                User = user;
            }

            public cytaRioUser User { get; private set; }
            public virtual string Name { get { return User.UserName; } }
            public bool IsAdmin { get { return User.IsAdmin; } }
            public bool IsAnonymous { get { return false; } }
            public bool HasUserAdministrationRight { get { return User.HasRight(PdaServerRightsFlag.UserAdministration); } }
            public bool HasChangePasswordRight { get { return User.HasRight(PdaClientRightsFlag.ChangePassword); } }

            public virtual UserType GetUserType()
            {
                // Combines the admin or user flag with the CytaRioUser flag.
                return (IsAdmin ? UserType.Administrator : UserType.User) | UserType.CytaRioUser;
            }

            public override string ToString() { return Name; }
        }

        /// <summary>A domain user or group of the acquisition server.</summary>
        public class PdaADUser : PdaUser, IADUser
        {
            public PdaADUser(CytaRioADUser user) : base(user) { }

            /// <summary>
            /// The only constructor takes a CytaRioADUser, so this cast holds.
            /// </summary>
            public CytaRioADUser ADUser { get { return (CytaRioADUser)User; } }
            public override string Name { get { return ADUser.Name; } }
            public string Domain { get { return ADUser.Domain; } }
            public string Sid { get { return ADUser.Sid; } }
            public bool IsGroup { get { return ADUser.IsGroup; } }

            public override UserType GetUserType()
            {
                return (IsGroup ? UserType.ADGroup : UserType.ADUser) | UserType.CytaRioUser;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the wrapped server config; SetADConnectionConfig and
        /// TestADConnection expect this type.
        /// </summary>
        class ADConfig : IADConnectionConfig
        {
            public ADConfig(PdaADConnectionConfig config) { Config = config; }
            public PdaADConnectionConfig Config { get; private set; }
            public bool UseConnectedDomain { get { return Config.UseConnectedDomain; } set { Config.UseConnectedDomain = value; } }
            public bool UseGlobalCatalog { get { return Config.UseGlobalCatalog; } set { Config.UseGlobalCatalog = value; } }
            public string Domain { get { return Config.Domain; } set { Config.Domain = value; } }
            public string User { get { return Config.User; } set { Config.User = value; } }
            public string Password { get { return Config.Password; } set { Config.Password = value; } }
        }

        class LoginInfo : IUserLoginInfo
        {
            public bool UseCurrentWindowsUser { get; set; }
            public string UserName { get; set; }
            public string Password { get; set; } = "";
            public bool SavePassword { get; set; }
            public bool AllowSavePassword { get; set; }
            public bool AllowCurrentWindowsUser { get; set; } = true;
        }
    }
}
