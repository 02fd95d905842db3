/*
 * Wraps a single server connection, reached through the controller's connection object, as a user
 * provider. It lists, creates, edits and removes plain users and AD users or groups, and it
 * handles the AD connection settings, login, passwords and user-file import and export. Methods
 * that fetch data return an empty list when not connected and null when the server call throws.
 * Editing has to be opened with StartEditing before changes are made. AddADUser and ModifyUser
 * clear the AD user cache so that the next cached read reloads it. Options pages are built once
 * per tag and kept until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.User;
using qualelia.User.Forms;
using qualelia.User.Forms.Controls;
using qualelia.Client;
using qualelia.Client.Properties;
using qualelia.Utility;

namespace qualelia.Con.AD
{
    /// <summary>
    /// Calls go straight to the controller's connection with no local copy of the user list. The
    /// one exception is the AD user list, which is cached for short reuse.
    /// </summary>
    class ADHelperImplementation : IUserProvider, IDisposable
    {
        /// <summary>
        /// Rights given to each user created by AddADUser or AddUser before it is sent to the
        /// server.
        /// </summary>
        const PdaServerRightsFlag DefaultServerRights = (PdaServerRightsFlag)62;
        const PdaClientRightsFlag DefaultClientRights = (PdaClientRightsFlag)3154799;

        /// <summary>
        /// Supplies the connection, m_con, used by almost every member, and the layout and template
        /// helpers used after login.
        /// </summary>
        ClientInstanceControl m_controller;
        /// <summary>
        /// Options controls cached by tag. GetControl fills this and Dispose disposes and clears
        /// every entry.
        /// </summary>
        Dictionary<string, Control> m_controls = new Dictionary<string, Control>();
        public event EventHandler ADConnectionChanged;
        public event Func<string, Control> CreateCustomControl;
        /// <summary>
        /// UTC time of the last GetADUsers call. GetCachedADUsers compares it against a 60 second
        /// window.
        /// </summary>
        DateTime m_ADGroupCacheLoadedAt;
        /// <summary>
        /// Holds the last AD user list, or null when it must be reloaded. It is set to null on add
        /// and modify, and replaced by each GetADUsers call.
        /// </summary>
        List<CytaRioADUser> m_ADGroupCache = null;
        /// <summary>
        /// Backing delegate for UserTreeChanged. It is raised after a successful login and after a
        /// password change so the page tree can refresh.
        /// </summary>
        private EventHandler onUserTreeChanged;

        public ADHelperImplementation(ClientInstanceControl controller)
        {
            m_controller = controller;
        }

        public void Dispose()
        {
            foreach (var item in m_controls.Values)
                item.Dispose();
            m_controls.Clear();
        }

        internal ClientInstanceControl Controller
        {
            get { return m_controller; }
        }

        #region IUserProvider Members

        public string Name
        {
            get { return "cytaRio (" + ConnectedServer + ")"; }
        }

        public int ImageIndex
        {
            get { return 8; }
        }

        public string ConnectedServer
        {
            // An empty address or "localhost", in any letter case, shows the local machine name
            // instead, so the Name text stays meaningful.
            get
            {
                string server = m_controller.m_con.Address;
                if (string.IsNullOrEmpty(server) || String.Equals(server, "localhost", StringComparison.OrdinalIgnoreCase))
                    return Environment.MachineName;    
                return server;
            }
        }

        /// <summary>
        /// Add a new AD user or AD group
        /// </summary>
        /// <param name="domain">the domain of the user or group</param>
        /// <param name="name">the users name or the group name</param>
        /// <param name="sid">the SID of the user or group</param>
        /// <param name="isGroup">true for an AD group</param>
        public IADUser AddADUser(string domain, string name, string sid, bool isGroup)
        {
            // invalidate cache now
            m_ADGroupCache = null;

            // The new AD entry gets the same default rights as a plain user before it is sent. The
            // returned wrapper reports ADGroup or ADUser depending on isGroup.
            var user = new CytaRioADUser(domain, name, sid, isGroup);

            user.ServerRights = DefaultServerRights;

            user.ClientRights = DefaultClientRights;

            m_controller.m_con.AddUser(user, null);

            return new ADUser(user);
        }

        public IUser AddUser(string name, string password)
        {
            // The password is handed to the server with the new user and is not kept here.
            var user = new cytaRioUser(name);
            user.ServerRights = DefaultServerRights;
            user.ClientRights = DefaultClientRights;
            m_controller.m_con.AddUser(user, password);
            return new User(user);
        }

        /// <summary>
        /// Modifies a user on the server.
        /// </summary>
        /// <param name="tag"></param>
        public void ModifyUser(cytaRioUser tag)
        {
            // invalidate cache now
            m_ADGroupCache = null;

            m_controller.m_con.ModifyUser(tag);
        }

        /// <summary>
        /// The first request for a tag builds the control and caches it. Later requests return the
        /// same instance. A tag that yields no control is cached as an empty UserControl, so the
        /// factory is not asked again for that tag.
        /// </summary>
        public Control GetControl(string tag)
        {
            Control ctl;
            if (m_controls.TryGetValue(tag, out ctl))
                return ctl;

            ctl = CreateControl(tag);

            if (ctl == null)
                ctl = new UserControl();
            m_controls.Add(tag, ctl);
            return ctl;
        }

        /// <summary>
        /// Known tags map to built-in pages. Any other tag is passed to the CreateCustomControl
        /// handler, and it returns null when no handler is attached. The event is copied to a local
        /// first so a handler removed between the check and the call cannot cause a null invoke.
        /// </summary>
        protected Control CreateControl(string tag)
        {
            switch (tag)
            {
                case "ADConnection":
                    return new ADConnectionControl(this);
                case "ADNotSupported":
                    return new ADNotSupportedControl(Resources.ADNotSupportedInfo);
                case "UserRights":
                    return new UserRightsControl(this);
                default:
                    var createCustomControl = CreateCustomControl;
                    if (createCustomControl == null)
                        return null;
                    return createCustomControl(tag);
            }
        }

        /// <summary>
        /// Gets a list of all users.
        /// </summary>
        public List<IUser> GetUsers()
        {
            // An empty list means not connected or no users. Null means the server call threw, so
            // callers can tell an error from an empty result.
            try
            {
                var con = m_controller.m_con;
                cytaRioUser[] users = con.Connected ? con.GetUsers() : null;
                if (users == null || users.Length == 0)
                    return new List<IUser>();

                List<IUser> result = new List<IUser>(users.Length);
                foreach (var user in users)
                    result.Add(new User(user));
                return result;
            }
            catch (Exception)
            {
                return null; 
            }
        }

        public bool IsADSupported()
        {
            return m_controller.m_con.SupportsFeature(Features.ADUsers);
        }

        /// <summary>
        /// Each call restarts the cache timer and replaces the cache before contacting the server.
        /// If the server throws, the cache keeps whatever entries were added so far, the method
        /// returns null, and the cache is still fresh for the next 60 seconds.
        /// </summary>
        public List<IADUser> GetADUsers()
        {
            try
            {
                m_ADGroupCacheLoadedAt = DateTime.UtcNow;
                m_ADGroupCache = new List<CytaRioADUser>();

                CytaRioADUser[] aduser = 
                    m_controller.m_con.Connected ? 
                    m_controller.m_con.GetADUsers() :
                    null;

                if (aduser == null || aduser.Length == 0)
                    return new List<IADUser>();

                List<IADUser> result = new List<IADUser>(aduser.Length);
                foreach (var user in aduser)
                {
                    result.Add(new ADUser(user));
                    m_ADGroupCache.Add(user);
                }

                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the AD users, reloading them if the cache is older than 60 seconds.
        /// </summary>
        public List<CytaRioADUser> GetCachedADUsers()
        {
            // For example, a list loaded 59 seconds ago is reused, while one loaded 60 seconds
            // ago, or cleared by AddADUser or ModifyUser, triggers GetADUsers. After a reload the
            // method returns the refreshed m_ADGroupCache, not the list GetADUsers returned.
            if (m_ADGroupCache != null && (DateTime.UtcNow - m_ADGroupCacheLoadedAt).TotalSeconds < 60.0)
                return m_ADGroupCache;
            GetADUsers();
            return m_ADGroupCache;
        }

        public List<string> GetADGroupsForUser(IADUser user)
        {
            try
            {
                // Only wrappers created by this provider carry the underlying AD user. Any other
                // IADUser, and any server failure or non-list reply, gives null.
                var convUser = (user as ADUser);
                if (convUser == null) 
                    return null;

                return m_controller.m_con.DoUserDiagCommand(PdaUserDiagCommandType.GetADGroupsForUser, convUser.m_user) as List<string>;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public IADConnectionConfig GetADConnectionConfig()
        {
            try
            {
                var cadc = m_controller.m_con.Connected ? m_controller.m_con.GetADConfig() : null;

                if (cadc == null)
                    return null;
                return new AdConnectionConfig(cadc);
            }
            catch (Exception)
            {
                return null; 
            }
        }

        /// <summary>
        /// Listeners of ADConnectionChanged are told only after the server call returns. An
        /// exception from SetADConfig skips the notification.
        /// </summary>
        public void SetADConnectionConfig(IADConnectionConfig cfg)
        {
            var con = cfg as AdConnectionConfig;
            m_controller.m_con.SetADConfig(con.Config);
            if (ADConnectionChanged != null)
                ADConnectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The server reply is expected to hold a status on its first line and the report after it.
        /// For example, "OK\r\nBound to domain" returns true with report "Bound to domain". A reply
        /// with no line break, or one that starts with a line break, returns false and leaves
        /// report as the whole reply. Exceptions turn into false with the exception message as the
        /// report.
        /// </summary>
        public bool TestADConnection(IADConnectionConfig con, out string report)
        {
            try
            {
                var cfg = con as AdConnectionConfig;
                report = m_controller.m_con.DoUserDiagCommand(PdaUserDiagCommandType.TestADConfig, cfg.Config) as string;
                bool ok = false;
                int pos = report.IndexOf("\r\n");
                if (pos > 0)
                {
                    ok = report.StartsWith("OK");
                    report = report.Substring(pos + 2);
                }
                return ok;
            }
            catch (Exception ex)
            {
                report = ex.Message;
                return false;
            }
        }

        public bool StartEditing(IWin32Window form)
        {
            try
            {
                // Returns false without a message box when there is no connection.
                if (!m_controller.m_con.Connected)
                    return false;

                string error = "";
                try
                {
                    // The version handed to StartEditingUsers starts from 7.0.1 and is passed
                    // through UpdateNumber with 7.3.0 when the server supports AD users.
                    int version = VersionCompatibility.CreateNumber(7, 0, 1);
                    if (IsADSupported())
                        version = VersionCompatibility.UpdateNumber(version, 7, 3, 0);

                    // request to start the editing
                    if (!m_controller.m_con.StartEditingUsers(version, out error))
                    {
                        // A version mismatch is shown as a localized message that names the
                        // server's main version, or an empty string when it is unknown. Any other
                        // refusal shows the server's error text as is.
                        if (error == "VersionIncompatible")
                        {
                            var versionInfo = m_controller.m_con.GetVersionInfo();
                            string serverVersion = (versionInfo != null ? versionInfo.MainVersion : null) ?? "";
                            throw new Exception(LanguageHelper.Format("ErrorConfigIncompatible", serverVersion));
                        }
                        throw new Exception(error);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    // Refusals and errors from the start request are shown here with one caption.
                    // The outer handler, which uses a different caption, only catches failures
                    // from the connection check.
                    MessageBox.Show(form, ex.Message, "cytaRio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(form, ex.Message, "qualeliaHD", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Errors while closing the edit session are ignored, so calling this when editing was
        /// never started does not throw.
        /// </summary>
        public void StopEditing()
        {
            try
            {
                m_controller.m_con.StopEditingUsers();
            }
            catch (Exception)
            {
            }
        }

        public bool IsConnected()
        {
            return m_controller.m_con.Connected;
        }

        /// <summary>
        /// The logged-in user is wrapped as an AD user when the connection holds an AD entry. This
        /// makes GetUserType and the AD-only properties available to callers.
        /// </summary>
        public IUser GetLoggedInUser()
        {
            var client = m_controller.m_con;
            var user = client.m_user;
            var adUser = user as CytaRioADUser;
            if (adUser != null)
                return new ADUser(adUser);
            return new User(user);
        }

        public bool IsLoginAllowed(IWin32Window form, IUser user)
        {
            return true;
        }

        /// <summary>
        /// attempts to login and sends the message to the server
        /// </summary>
        /// <param name="form"></param>
        /// <param name="contextText">the user name proposed in the login dialog</param>
        /// <returns></returns>
        public bool LoginUser(System.Windows.Forms.IWin32Window form, string contextText)
        {
            // Login always starts with explicit credentials, saving allowed, the name given by the
            // caller and an empty password.
            var loginInfo = new LoginInfo();
            loginInfo.UseCurrentWindowsUser = false;
            loginInfo.AllowSavePassword = true;
            loginInfo.UserName = contextText;
            loginInfo.Password = "";

            using (var login = new LoginForm(null, m_controller.m_con, loginInfo))
            {
                // The dialog is shown again after every failed attempt. The method returns true
                // only after a successful login, and false once the user cancels. A null encoded
                // name loops back to the dialog without a message.
                while (login.ShowDialog(form) == DialogResult.OK)
                {
                    string name = loginInfo.GetEncodedName();
                    if (name != null)
                    {
                        try
                        {
                            using (var cursor = new WaitCursor())
                            {
                                m_controller.m_con.LoginUser(name, loginInfo.Password, loginInfo.SavePassword);
                            }

                            // After the server accepts the login, the credentials and the save
                            // choice are stored in the server info and saved, and the server
                            // configuration is reloaded before the user's rights are checked.
                            ClientConfiguration.SavePasswordPda = loginInfo.SavePassword;
                            var info = m_controller.m_con.ServerInfo;
                            info.UseCurrentWindowsUser = loginInfo.UseCurrentWindowsUser;
                            info.UserName = loginInfo.UserName;
                            info.Password = loginInfo.SavePassword ? loginInfo.Password : ""; // ensure that empty is returned if save is false
                            if (m_controller.m_con != null)
                                m_controller.m_con.SetModifiedFlag();
                            m_controller.m_con.SaveServerInfo();
                            m_controller.LoadServerConfiguration();

                            // Rights are read from the connection's user after LoginUser, so these
                            // checks apply to the account that just logged in.
                            var user = m_controller.m_con.m_user;

                            // ensure the user sees his layouts
                            if (user.HasRight(PdaClientRightsFlag.ManageLayouts) &&
                                m_controller.CheckLayoutSubdirInLayoutPath(user.LayoutDirectory) &&
                                MessageBox.Show(form, LanguageHelper.Format("UserLostLayoutsWarning", user.UserName),
                                                "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            {
                                bool autofix;
                                m_controller.CheckAndFixRepositorySubdir(m_controller.m_con, user.LayoutDirectory, out autofix);
                            }

                            // ensure the user sees his template subdir
                            if (user.HasRight(PdaClientRightsFlag.CreateQualeliaAnalyzer | PdaClientRightsFlag.ModifyQualeliaAnalyzer | PdaClientRightsFlag.MayChangeDefaultTemplate))
                            {
                                m_controller.EnsureTemplateSubdir();
                            }

                            // notify the page tree
                            if (onUserTreeChanged != null)
                                onUserTreeChanged(this, EventArgs.Empty);
                            return true;
                        }
                        catch (Exception ex)
                        {
                            var owner = form as Control;
                            MessageBox.Show(form, ex.Message, (owner != null ? owner.Text : null) ?? "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The server identifies users by encoded name, so AD users are removed by domain, name and
        /// SID, not by display name.
        /// </summary>
        public void RemoveUser(IUser user)
        {
            var impUser = user as User;
            // remove from server
            m_controller.m_con.RemoveUser(this.GetEncodedName(impUser.m_user));
        }

        /// <summary>
        /// Encodes the name properly, depending on if it is an AD User or not.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        string GetEncodedName(cytaRioUser user)
        {
            // AD entries encode domain, name and SID together. Plain users encode the user name
            // alone.
            var addInfo = user as CytaRioADUser;
            if (addInfo != null)
                return ADHelper.EncodeName(addInfo.Domain, addInfo.Name, addInfo.Sid);
            return ADHelper.EncodeName(user.UserName);
        }

        public string FileExtension
        {
            get { return @"pda_users"; }
        }

         public void LoadUsersFromFile(IWin32Window form, string fileName)
         {
             var fileHandler = m_controller.m_con.GetServerSideFileHandler();
             if (fileHandler == null)
                 return;

             // first transfer file to server
             using (ServerFileUploadDialog dig = new ServerFileUploadDialog(
                 new[] { fileName },
                 @"%serverpath%temp", fileHandler))
             {
                 if (dig.ShowDialog(form) != DialogResult.OK)
                     return;
             };

             m_controller.m_con.LoadUsers(@"temp\" + System.IO.Path.GetFileName(fileName));
         }

        /// <summary>
        /// The server writes the users into its temp folder first. The returned file info is then
        /// downloaded to fileName. A null file info means nothing is downloaded.
        /// </summary>
        public void SaveUsersToFile(IWin32Window form, string fileName)
        {
            var fileInfo = m_controller.m_con.SaveUsers(@"temp\" + System.IO.Path.GetFileName(fileName));

            if (fileInfo == null)
                return;

            // now transfer file to client
            var fileHandler = m_controller.m_con.GetServerSideFileHandler();
            using (var status = new ServerFileDownloadDialog(new[] { fileInfo }, fileName, fileHandler, true))
                status.ShowDialog(form);
        }

        /// <summary>
        /// A null password is treated as empty. Admin passwords are limited to 15 characters, all
        /// with codes of 127 or below. For example, a 16-character password, or one containing 'é',
        /// throws before the server is contacted.
        /// </summary>
        public void ChangeUserPassword(IUser user, string password)
        {
            if (password == null)
                password = "";
            // check if all chars are ASCII, if user is admin
            if (user.IsAdmin)
            {
                if (password.Length > 15)
                    throw new Exception(string.Format(Resources.UserChangePassword16Warn, user.Name, 15));

                foreach (var segment in password)
                {
                    if (segment > 127)
                        throw new Exception(string.Format(Resources.UserChangePasswordAsciiWarn, segment, user.Name));
                }
            }

            var loginname = user.Name;

            m_controller.m_con.SetUserPassword(loginname, password);
            // When the changed account is the one currently logged in (compared ignoring case),
            // the stored password is cleared so it is not reused.
            if (string.Compare(loginname, m_controller.m_con.m_login.User.UserName, true) == 0)
                m_controller.m_con.m_password = ""; // invalidate stored password
            if (onUserTreeChanged != null)
                onUserTreeChanged(this, EventArgs.Empty);
        }

        public event EventHandler UserTreeChanged
        {
            add { onUserTreeChanged += value; }
            remove { onUserTreeChanged -= value; }
        }

        /// <summary>
        /// Returns false for any IUser that is not one of this provider's wrappers, instead of
        /// throwing.
        /// </summary>
        public bool HasRight(IUser user, PdaClientRightsFlag right)
        {
            var impUser = user as User;
            return impUser != null && impUser.m_user.HasRight(right);
        }

        public bool IsServerEnabled
        {
            get { return m_controller.m_con.ServerInfo.Enabled; }
        }

        #endregion

        #region internal class implementations
        /// <summary>
        /// A thin view over a server user record. Its m_user field gives the provider's methods
        /// access to the record for encoding, rights checks and diagnostics.
        /// </summary>
        internal class User : IUser, IComparable<IUser>
        {
            public cytaRioUser m_user;

            public User(cytaRioUser user)
            {
                m_user = user;
            }

            #region IUser Members

            public virtual string Name
            {
                get { return m_user.UserName; }
            }

            public bool IsAdmin
            {
                get { return m_user.IsAdmin; }
            }

            public bool IsAnonymous
            {
                get { return false; }
            }

            public bool HasUserAdministrationRight
            {
                get
                {
                    return m_user.HasRight(PdaServerRightsFlag.UserAdministration);
                }
            }

            public bool HasChangePasswordRight
            {
                get
                {
                    return m_user.HasRight(PdaClientRightsFlag.ChangePassword);
                }
            }

            public virtual UserType GetUserType()
            {
                return IsAdmin ? UserType.Administrator : UserType.User;
            }

            #endregion // IUser Implementation

            #region IComparable<IUser> Member

            /// <summary>
            /// Wrappers are ordered by the underlying records. Any IUser that is not a wrapper
            /// makes this one sort first.
            /// </summary>
            public int CompareTo(IUser other)
            {
                var u = other as User;
                return u != null ? m_user.CompareTo(u.m_user) : -1;
            }

            #endregion
        }

        /// <summary>
        /// Exposes the AD name, domain, SID and group flag. Name returns the AD name, not the
        /// record's UserName.
        /// </summary>
        internal class ADUser : User, IADUser
        {

            public ADUser(CytaRioADUser user)
                : base(user)
            {
            }

            public CytaRioADUser AdUser
            {
                // Only set through the constructor with an CytaRioADUser, so the cast does not
                // yield null.
                get { return m_user as CytaRioADUser; }
            }

            public override string Name
            {
                get
                {
                    return AdUser.Name;
                }
            }

            public string Domain
            {
                get { return AdUser.Domain; }
            }

            public string Sid
            {
                get { return AdUser.Sid; }
            }

            public bool IsGroup
            {
                get { return AdUser.IsGroup; }
            }

            public override UserType GetUserType()
            {
                return IsGroup ? UserType.ADGroup : UserType.ADUser;
            }
        }

        /// <summary>
        /// The setters write straight into the wrapped AD configuration, so Config returns the
        /// edited values that SetADConnectionConfig and TestADConnection send to the server.
        /// </summary>
        internal class AdConnectionConfig : IADConnectionConfig
        {
            PdaADConnectionConfig m_adCfg;
            public AdConnectionConfig(PdaADConnectionConfig cfg)
            {
                m_adCfg = cfg;
            }

            public PdaADConnectionConfig Config
            {
                get { return m_adCfg; }
            }

            #region IADConnectionConfig Members

            public bool UseConnectedDomain
            {
                get
                {
                    return m_adCfg.UseConnectedDomain;
                }
                set
                {
                    m_adCfg.UseConnectedDomain = value;
                }
            }

            public bool UseGlobalCatalog
            {
                get
                {
                    return m_adCfg.UseGlobalCatalog;
                }
                set
                {
                    m_adCfg.UseGlobalCatalog = value;
                }
            }

            public string Domain
            {
                get
                {
                    return m_adCfg.Domain;
                }
                set
                {
                    m_adCfg.Domain = value;
                }
            }

            public string User
            {
                get
                {
                    return m_adCfg.User;
                }
                set
                {
                    m_adCfg.User = value;
                }
            }

            public string Password
            {
                get
                {
                    return m_adCfg.Password;
                }
                set
                {
                    m_adCfg.Password = value;
                }
            }

            #endregion
        }

        #endregion
    }

    /// <summary>
    /// Holds the login dialog's inputs and choices. By default it uses explicit credentials, offers
    /// the admin user name with an empty password, and allows both saving the password and using
    /// the current Windows user.
    /// </summary>
    internal class LoginInfo : IUserLoginInfo
    {
        bool m_useCurrentWindowsUser;
        string m_userName;
        string m_password;
        bool m_savePassword;
        bool m_allowSavePassword;
        bool m_allowCurrentWindowsUser;

        public LoginInfo()
        {
            UseCurrentWindowsUser = false;
            UserName = cytaRioUser.Admin.UserName;
            Password = "";
            AllowSavePassword = true;
            AllowCurrentWindowsUser = true;
        }

        public bool UseCurrentWindowsUser
        {
            get { return m_useCurrentWindowsUser; }
            set { m_useCurrentWindowsUser = value; }
        }

        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        public string Password
        {
            get { return m_password; }
            set { m_password = value; }
        }

        public bool SavePassword
        {
            get { return m_savePassword; }
            set { m_savePassword = value; }
        }

        public bool AllowSavePassword
        {
            get { return m_allowSavePassword; }
            set { m_allowSavePassword = value; }
        }

        public bool AllowCurrentWindowsUser
        {
            get { return m_allowCurrentWindowsUser; }
            set { m_allowCurrentWindowsUser = value; }
        }

        /// <summary>
        /// The name sent to the server is the encoded current Windows identity when that option is
        /// chosen. Otherwise it is the typed user name, encoded.
        /// </summary>
        public string GetEncodedName()
        {
            if (UseCurrentWindowsUser)
                return ADHelper.EncodeCurrentWindowsUserName();
            else
                return ADHelper.EncodeName(UserName);
        }
    }
}
