using qualelia;
using qualelia.User;
using qualelia.User.Forms.Controls;

/// <summary>
/// The login dialog that asks for the user name and password another server wants (the login form of
/// qualelia.User.Forms): it starts with the given user's name and an empty password.
/// </summary>
internal class iocaLoginDialog : UserLoginForm
{
    private readonly LoginInfo info;

    public iocaLoginDialog(cytaRioUser user)
        : this(new LoginInfo { UserName = user?.UserName ?? "", Password = "" })
    {
    }

    private iocaLoginDialog(LoginInfo info)
        : base(info)
    {
        this.info = info;
        Text = string.Format(Text, "").TrimEnd(' ', '-');
    }

    public string UserName => info.UserName;

    public string Password => info.Password;

    private class LoginInfo : IUserLoginInfo
    {
        public bool UseCurrentWindowsUser { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool SavePassword { get; set; }
        public bool AllowSavePassword { get; set; }
        public bool AllowCurrentWindowsUser { get; set; }
    }
}
