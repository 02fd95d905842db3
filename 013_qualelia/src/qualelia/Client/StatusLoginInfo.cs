/*
 * Holds the login choices for the status login form. It starts with the admin user name and an
 * empty password, and allows both saving the password and using the current Windows user, though
 * neither is switched on. GetEncodedUserName turns whichever identity is selected into its encoded
 * name.
 */
using qualelia.User;
using qualelia.User.Forms;

namespace qualelia.Client
{
    class StatusLoginInfo : IUserLoginInfo
    {
        #region constructor

        public StatusLoginInfo()
        {
            UseCurrentWindowsUser = false;
            UserName = cytaRioUser.Admin.UserName;
            Password = @"";
            AllowSavePassword = true;
            AllowCurrentWindowsUser = true;
        }

        #endregion

        #region interface members

        public bool UseCurrentWindowsUser
        {
            get => useCurrentWindowsUser;
            set => useCurrentWindowsUser = value;
        }

        public string UserName
        {
            get => userName;
            set => userName = value;
        }

        public string Password
        {
            get => password;
            set => password = value;
        }

        public bool SavePassword
        {
            get => savePassword;
            set => savePassword = value;
        }

        public bool AllowSavePassword
        {
            get => allowSavePassword;
            set => allowSavePassword = value;
        }

        public bool AllowCurrentWindowsUser
        {
            get => allowCurrentWindowsUser;
            set => allowCurrentWindowsUser = value;
        }

        public string GetEncodedUserName()
        {
            // The flag is checked on every call, so toggling UseCurrentWindowsUser switches the
            // encoded identity without clearing or changing UserName.
            if (UseCurrentWindowsUser)
                return ADHelper.EncodeCurrentWindowsUserName();
            else
                return ADHelper.EncodeName(UserName);
        }

        #endregion

        private bool useCurrentWindowsUser;
        private string userName;
        private string password;
        private bool savePassword;
        private bool allowSavePassword;
        private bool allowCurrentWindowsUser;
    }
}
