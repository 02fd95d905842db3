using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

// Small panels and dialogs of the OPC UA client and server pages.

/// <summary>
/// Host dialog of an OPC UA server endpoint (the hostname column of iomanr's endpoint grid): the
/// host is typed or picked from the server's network configuration (its host name); OK gives it back
/// in ioma.
/// </summary>
internal class iomanu : Form
{
    private readonly ComboBox cbHost = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Location = new Point(12, 30), Width = 300 };

    public iomanu(NetworkConfiguration config)
    {
        Text = iomf.ioma("Hostname");
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        ClientSize = new Size(324, 96);
        if (config != null && !string.IsNullOrEmpty(config.Hostname))
            cbHost.Items.Add(config.Hostname);
        var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 62) };
        var cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(237, 62) };
        Controls.Add(new Label { Text = iomf.ioma("Hostname"), Location = new Point(12, 10), AutoSize = true });
        Controls.Add(cbHost);
        Controls.Add(ok);
        Controls.Add(cancel);
        AcceptButton = ok;
        CancelButton = cancel;
    }

    public string ioma
    {
        get { return cbHost.Text.Trim(); }
        set { cbHost.Text = value ?? ""; }
    }
}

/// <summary>
/// Read-only state of the user logon panel. iomang calls its user name ioma as well; one class
/// cannot hold a property and a method of one name, so the method sits in this base (the property
/// hides it for reading, a call still finds it).
/// </summary>
internal class UserLogonPanelBase : UserControl
{
    protected readonly TextBox tbUser = new TextBox { Location = new Point(100, 8), Width = 200 };
    protected readonly TextBox tbPassword = new TextBox { Location = new Point(100, 34), Width = 200, UseSystemPasswordChar = true };

    public UserLogonPanelBase()
    {
        Controls.Add(new Label { Text = iomf.ioma("UserName"), Location = new Point(3, 11), AutoSize = true });
        Controls.Add(new Label { Text = iomf.ioma("Password"), Location = new Point(3, 37), AutoSize = true });
        Controls.Add(tbUser);
        Controls.Add(tbPassword);
    }

    public void ioma(bool readOnly)
    {
        tbUser.ReadOnly = readOnly;
        tbPassword.ReadOnly = readOnly;
    }
}

/// <summary>
/// User logon panel of an OPC UA client module (shown for the user logon mode, iomanh): the user
/// name (ioma) and the password (iomb).
/// </summary>
internal class iomang : UserLogonPanelBase
{
    public new string ioma
    {
        get { return tbUser.Text; }
        set { tbUser.Text = value ?? ""; }
    }

    public string iomb
    {
        get { return tbPassword.Text; }
        set { tbPassword.Text = value ?? ""; }
    }
}
