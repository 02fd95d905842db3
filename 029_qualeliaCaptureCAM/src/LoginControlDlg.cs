namespace qualelia.CaptureCAM
{
	/// <summary>
	/// Login dialog for one camera of a server (opened by a double click on a player): the server's
	/// LoginForm, titled with the camera; the save-password box only where the caller keeps it.
	/// </summary>
	public class LoginControlDlg : LoginForm
	{
		public LoginControlDlg(string server, string source, bool showSavePassword) : base(server)
		{
			if (!string.IsNullOrEmpty(source))
				Text += "\\" + source;
			ShowSavePassword = showSavePassword;
		}
	}
}
