using System.Drawing;
using System.Security;
using System.Windows.Forms;

/// <summary>
/// Asks for an administrator's user name and password, with which the monitor relaunches itself
/// to control the service. stae is the caption, stad the message above the fields.
/// </summary>
internal class staaj : Form
{
	readonly Label m_message;
	readonly TextBox m_user;
	readonly TextBox m_password;

	public staaj()
	{
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = MinimizeBox = ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		ClientSize = new Size(360, 150);
		m_message = new Label { Left = 12, Top = 12, Size = new Size(336, 36) };
		m_user = new TextBox { Left = 110, Top = 52, Width = 238 };
		m_password = new TextBox { Left = 110, Top = 80, Width = 238, UseSystemPasswordChar = true };
		var ok = new Button { Text = "OK", Left = 192, Top = 114, DialogResult = DialogResult.OK };
		var cancel = new Button { Text = "Cancel", Left = 273, Top = 114, DialogResult = DialogResult.Cancel };
		Controls.AddRange(new Control[] { m_message,
			new Label { Text = "User", Left = 12, Top = 55, Width = 95 }, m_user,
			new Label { Text = "Password", Left = 12, Top = 83, Width = 95 }, m_password, ok, cancel });
		AcceptButton = ok;
		CancelButton = cancel;
	}

	public string stae
	{
		get { return Text; }
		set { Text = value; }
	}

	public string stad
	{
		get { return m_message.Text; }
		set { m_message.Text = value; }
	}

	public string UserName
	{
		get { return m_user.Text; }
	}

	/// <summary>The password as ProcessStartInfo takes it.</summary>
	public SecureString Password
	{
		get
		{
			var password = new SecureString();
			foreach (char c in m_password.Text)
				password.AppendChar(c);
			password.MakeReadOnly();
			return password;
		}
	}
}
