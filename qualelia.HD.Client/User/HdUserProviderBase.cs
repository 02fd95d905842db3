/*
 * Adapts the HD reader's user manager to IUserProvider. SetReader must come first, and every
 * member then goes through UserManager, which is null while no reader is set or the reader is
 * disconnected; such calls return empty, null or false. Server users are wrapped as HdUser or
 * HdADUser. LoginUser loops over HdLoginForm, calls the BeforeLoginUser and AfterLoginUser hooks,
 * and raises UserTreeChanged on success. Editing and domain members throw NotSupportedException.
 * Panels from GetControl are cached per tag and disposed together with the provider.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.User;

namespace qualelia.HD.Client.User
{
    /// <summary>
    /// The users of an HD server for the user management: read through the reader's user manager,
    /// which decides who may log in. The HD server offers no user editing through the reader, so
    /// adding, removing, password and domain changes are refused here.
    /// </summary>
    public abstract class HdUserProviderBase : IUserProvider, IDisposable
    {
        /// <summary>Index of the HD server image in the user image list.</summary>
        const int HdServerImageIndex = 9;

        /// <summary>
        /// Null until SetReader; every member checks it, directly or through UserManager.
        /// </summary>
        protected IHdReader hdReader;
        /// <summary>
        /// Panels cached by tag; this provider owns them, including those returned by
        /// ControlRequested handlers, and disposes them in Dispose.
        /// </summary>
        readonly Dictionary<string, Control> controls = new Dictionary<string, Control>();

        public event EventHandler UserTreeChanged;
        /// <summary>Asked for the panel of a tree node; returning null leaves an empty panel.</summary>
        public event Func<string, Control> ControlRequested;

        public void SetReader(IHdReader reader)
        {
            hdReader = reader;
        }

        public abstract string Name { get; }

        public int ImageIndex { get { return HdServerImageIndex; } }

        /// <summary>Null: the reader offers no export of the users.</summary>
        public string FileExtension { get { return null; } }

        public string ConnectedServer
        {
            get
            {
                string server = hdReader?.ServerHost;
                // An empty host or "localhost" becomes Environment.MachineName, so the login title
                // names a real machine.
                if (string.IsNullOrEmpty(server) || string.Equals(server, "localhost", StringComparison.OrdinalIgnoreCase))
                    return Environment.MachineName;
                return server;
            }
        }

        IHdUserManager UserManager
        {
            // Null both without a reader and while disconnected; IsConnected and all user calls
            // rely on this single check.
            get { return hdReader != null && hdReader.IsConnected() ? hdReader.UserManager : null; }
        }

        public bool IsConnected()
        {
            return UserManager != null;
        }

        public bool StartEditing(IWin32Window form)
        {
            // No editing session exists; the result only tells whether the server is reachable.
            return IsConnected();
        }

        public void StopEditing()
        {
        }

        public List<IUser> GetUsers()
        {
            try
            {
                var manager = UserManager;
                if (manager == null)
                    return new List<IUser>();
                var result = new List<IUser>();
                // A null list from the manager counts as no users.
                foreach (var user in manager.GetAllUsers() ?? new List<qualelia.HD.Common.HdUser>())
                {
                    IUser wrapped = Wrap(user);
                    // Users that are not PdaClientUser are left out of the result.
                    if (wrapped != null)
                        result.Add(wrapped);
                }
                return result;
            }
            catch (Exception)
            {
                // Null on a failed read, unlike the empty list returned while disconnected, so
                // callers can tell the two cases apart.
                return null;
            }
        }

        static IUser Wrap(qualelia.HD.Common.HdUser user)
        {
            // PdaClientADUser is passed to the HdUser base as a PdaClientUser, so it is tested
            // first; otherwise domain users would be wrapped as plain HdUser.
            if (user is PdaClientADUser adUser)
                return new HdADUser(adUser);
            if (user is PdaClientUser clientUser)
                return new HdUser(clientUser);
            return null;
        }

        public virtual IUser GetLoggedInUser()
        {
            try
            {
                // Without a manager, Wrap receives null and returns null, because the type tests
                // fail on null.
                return Wrap(UserManager?.GetCurrentUser());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Fills the dialog's defaults from the reader's login data.</summary>
        protected virtual void BeforeLoginUser(IWin32Window owner, HdUserLoginInfo loginInfo)
        {
            loginInfo.Parent = owner;
            // Defaults come from the reader only when contextText gave no name; a preset name
            // keeps the dialog's Windows-user option off.
            if (string.IsNullOrEmpty(loginInfo.UserName) && hdReader != null)
            {
                loginInfo.UserName = hdReader.UserLoginInfo.UserName;
                loginInfo.UseCurrentWindowsUser = hdReader.UserLoginInfo.UseCurrentWindowsUser;
            }
        }

        /// <summary>Runs after the server accepted the login, before the user tree is told.</summary>
        protected virtual void AfterLoginUser(IWin32Window owner, HdUserLoginInfo loginInfo)
        {
        }

        public bool LoginUser(IWin32Window form, string contextText)
        {
            var manager = UserManager;
            if (manager == null)
                return false;

            var loginInfo = new HdUserLoginInfo { UserName = contextText ?? "" };
            BeforeLoginUser(form, loginInfo);
            using (var dialog = new HdLoginForm(loginInfo, ConnectedServer))
            {
                // If the user list cannot be fetched, the drop-down stays empty but the login can
                // still proceed.
                try { dialog.SetUsers(manager.GetAllUsers()); } catch (Exception) { }

                // Asked again after each refused login until it succeeds or is cancelled.
                while (dialog.ShowDialog(form) == DialogResult.OK)
                {
                    // A Windows login sends the encoded current identity and ignores the typed
                    // name.
                    string name = loginInfo.UseCurrentWindowsUser ? ADHelper.EncodeCurrentWindowsUserName() : ADHelper.EncodeName(loginInfo.UserName);
                    try
                    {
                        // A refusal throws, the message is shown, and the loop reopens the dialog
                        // with the last name and a cleared password.
                        manager.LoginUser(name, loginInfo.Password);
                        AfterLoginUser(form, loginInfo);
                        UserTreeChanged?.Invoke(this, EventArgs.Empty);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(form, ex.Message, "qualeliaHD", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // Reached on cancel or when not connected.
            return false;
        }

        static Exception NotOffered()
        {
            return new NotSupportedException("The HD server does not offer this change through the client.");
        }

        public IUser AddUser(string name, string password) { throw NotOffered(); }
        public void RemoveUser(IUser user) { throw NotOffered(); }
        public virtual void ChangeUserPassword(IUser user, string password) { throw NotOffered(); }

        public bool IsADSupported() { return false; }
        public List<IADUser> GetADUsers() { return new List<IADUser>(); }
        public IADUser AddADUser(string domain, string name, string sid, bool isGroup) { throw NotOffered(); }
        public IADConnectionConfig GetADConnectionConfig() { return null; }
        public void SetADConnectionConfig(IADConnectionConfig config) { throw NotOffered(); }

        public bool TestADConnection(IADConnectionConfig config, out string report)
        {
            // Reports the refusal as text instead of throwing, so a connection test just shows as
            // failed.
            report = NotOffered().Message;
            return false;
        }

        public void LoadUsersFromFile(IWin32Window form, string fileName) { throw NotOffered(); }
        public void SaveUsersToFile(IWin32Window form, string fileName) { throw NotOffered(); }

        /// <summary>One control per tag, made once by the ControlRequested handler (a plain panel without one).</summary>
        public Control GetControl(string tag)
        {
            if (!controls.TryGetValue(tag, out Control ctl))
            {
                // The handler is asked only once per tag; its result, or the fallback panel, is
                // reused from then on.
                ctl = ControlRequested?.Invoke(tag);
                if (ctl == null)
                {
                    ctl = new UserControl();
                    // Only this tag gets an explanatory label; other tags with no handler result
                    // stay empty.
                    if (tag == "ADNotSupported")
                        ctl.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "The HD server manages no domain users through the client." });
                }
                controls.Add(tag, ctl);
            }
            return ctl;
        }

        public virtual void Dispose()
        {
            foreach (var ctl in controls.Values)
                ctl.Dispose();
            controls.Clear();
        }

        /// <summary>An HD client user as IUser.</summary>
        public class HdUser : IUser, IComparable<IUser>
        {
            public HdUser(PdaClientUser user)
            {
                User = user;
            }

            public PdaClientUser User { get; private set; }

            public virtual string Name { get { return User.UserName; } }
            public bool IsAdmin { get { return User.HasRight(PdaClientUser.ServerFlags.Admin); } }
            public bool IsAnonymous { get { return User.IsAnonymous; } }
            /// <summary>
            /// Administrators have the administration right implicitly, without the separate server
            /// flag.
            /// </summary>
            public bool HasUserAdministrationRight { get { return IsAdmin || User.HasRight(PdaClientUser.ServerFlags.UserManagement_Administration); } }
            public bool HasChangePasswordRight { get { return (User.ClientRights & PdaClientRightsFlag.ChangePassword) != 0; } }

            public virtual UserType GetUserType()
            {
                return IsAdmin ? UserType.Administrator : UserType.User;
            }

            public int CompareTo(IUser other)
            {
                // A null other returns -1, so this user sorts before null; names compare
                // ordinally, ignoring case.
                return other == null ? -1 : string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
            }

            public override string ToString() { return Name; }
        }

        /// <summary>An HD client user authenticated through the domain.</summary>
        public class HdADUser : HdUser, IADUser
        {
            public HdADUser(PdaClientADUser user) : base(user) { }

            /// <summary>
            /// The cast holds because the only constructor takes a PdaClientADUser and User has a
            /// private setter.
            /// </summary>
            public PdaClientADUser ADUser { get { return (PdaClientADUser)User; } }
            public string Domain { get { return ADUser.Domain; } }
            /// <summary>The HD user record holds no SID.</summary>
            public string Sid { get { return null; } }
            public bool IsGroup { get { return false; } }

            /// <summary>
            /// Domain users report ADUser even when they hold the Admin right.
            /// </summary>
            public override UserType GetUserType() { return UserType.ADUser; }
        }
    }
}
