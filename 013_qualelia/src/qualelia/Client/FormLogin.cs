using qualelia.User;
using qualelia.User.Forms.Controls;

namespace qualelia.Client
{
	/// <summary>Login values a server manager hands to its login form and reads back.</summary>
	public class UserInfo : IUserLoginInfo
	{
		public bool UseCurrentWindowsUser { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public bool SavePassword { get; set; }
		public bool AllowSavePassword { get; set; }
		public bool AllowCurrentWindowsUser { get; set; } = true;
	}

	/// <summary>The login dialog a server manager shows when the server refused its stored login.</summary>
	public class FormLogin : UserLoginForm
	{
		readonly IPdaServer2 m_server;

		public FormLogin(IPdaServer2 server, IServerConnection connection, UserInfo info)
			: base(info)
		{
			m_server = server;
			Text = string.Format(Text, connection.IpAddress + ":" + connection.PortNr);
		}

		/// <summary>Windows logins need a server that knows the user manager interface.</summary>
		protected override bool IsADSupported()
		{
			return m_server is IPdaServer4;
		}
	}
}
