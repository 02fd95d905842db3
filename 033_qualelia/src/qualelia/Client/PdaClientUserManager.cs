/*
 * Adapts the HD user provider for the PDA client, binding it to the parent's HD reader and
 * reporting the parent's configured client user as the logged-in user. After a login it copies the
 * credentials into both the reader's login info and the stored server info. It then refreshes the
 * parent, offers to delete layouts the user may no longer use, and applies monitoring rights.
 * UserLoggedIn is raised after a login and after a password change.
 */
using qualelia.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Client.User;
using System;
using System.Text;
using System.Windows.Forms;
using qualelia.HD.Common;
using qualelia.User;

namespace qualelia.Client
{
    /// <summary>
    /// Provides the qualeliaHD user management functions for the PDA client side.
    /// </summary>

    internal class PdaClientUserManager : HdUserProviderBase
    {
        private ClientInstanceControl m_parent;
        public event EventHandler UserLoggedIn;

        /// <summary>
        /// The parent must already have its HdReader, since the provider takes it at construction.
        /// </summary>
        public PdaClientUserManager(ClientInstanceControl parent)
        {
            m_parent = parent;
            SetReader(parent.HdReader);
        }

        public override string Name { get { return "qualeliaHD (" + ConnectedServer + ")"; } }

        /// <summary>
        /// Active Directory users are wrapped as HdADUser and every other user as HdUser, so
        /// callers see the right IUser kind.
        /// </summary>
        public override IUser GetLoggedInUser()
        {
            PdaClientUser ibaser = m_parent.Configuration.CurrentClientUser;
            if (ibaser is PdaClientADUser adu)
                return new HdADUser(adu);
            else
                return new HdUser(ibaser);
        }

        protected override void BeforeLoginUser(IWin32Window owner, HdUserLoginInfo loginInfo)
        {
            base.BeforeLoginUser(owner, loginInfo);
            // Set after the base call so the dialog always offers saving the password.
            loginInfo.AllowSavePassword = true;
        }

        protected override void AfterLoginUser(IWin32Window owner, HdUserLoginInfo loginInfo)
        {
            base.AfterLoginUser(owner, loginInfo);
            // The current client user is taken from the reader first, so every later step works on
            // the user who just logged in.
            m_parent.Configuration.SetCurrentClientUser(m_parent.HdReader.UserManager.GetCurrentUser() as PdaClientUser);

            hdReader.UserLoginInfo.UseCurrentWindowsUser = loginInfo.UseCurrentWindowsUser;
            hdReader.UserLoginInfo.UserName = loginInfo.UserName;
            // The password is kept only when the user chose to save it; otherwise an empty string
            // is stored. The same rule applies to the configuration below.
            hdReader.UserLoginInfo.Password = loginInfo.SavePassword ? loginInfo.Password : "";
            ClientConfiguration.SavePasswordHd = loginInfo.SavePassword;

            m_parent.Configuration.HdServerInfo.UseCurrentWindowsUser = loginInfo.UseCurrentWindowsUser;
            m_parent.Configuration.HdServerInfo.UserName = loginInfo.UserName;
            m_parent.Configuration.HdServerInfo.Password = loginInfo.SavePassword ? loginInfo.Password : "";
            if (m_parent.Configuration != null) m_parent.Configuration.SetModifiedFlag();

            // Parent views are refreshed before the layout and monitoring checks, which read the
            // new user from the configuration.
            m_parent.OnUserChanged();
            PdaClientUser qualeliaUser = m_parent.Configuration.CurrentClientUser;

            // Asks to remove stored layouts only when the user lacks the layouts right and layouts
            // already exist in their directory.
            bool removeLayouts = !qualeliaUser.HasRight(PdaClientUser.ClientFlags.Layouts) && m_parent.HdReader.UserManager.HasLayout(qualeliaUser.LayoutDirectory);
            if (removeLayouts)
            {
                if (MessageBox.Show(owner, LocalizedMessages.GetString("UserLostLayoutsWarning", ((qualelia.HD.Common.HdUser)qualeliaUser).UserName), "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    m_parent.RemoveLayoutsOfUser(qualeliaUser.LayoutDirectory, out _);
                }
            }
            if (qualeliaUser.HasRight(PdaClientUser.ClientFlags.MonitoringAlways))
            {
                m_parent.ApplyMonitoringRights();
            }

            // Raised last, after configuration, layouts and monitoring rights are all updated.
            UserLoggedIn?.Invoke(this, EventArgs.Empty);
        }

        public override void ChangeUserPassword(IUser factory, string password)
        {
            base.ChangeUserPassword(factory, password);
            UserLoggedIn?.Invoke(this, EventArgs.Empty);
        }

        public bool HasRight(IUser factory, PdaClientUser.ClientFlags right)
        {
            // Gives false when the user is null or not an HdUser, instead of throwing.
            return (factory as HdUser)?.User.HasRight(right) ?? false;
        }

        public bool HdAllowed { get { return m_parent.Configuration.HdServerInfo.Enabled; } }
    }
}
