using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Dialog of extra settings for the address book creation of an OPC UA client module (shown with
/// Shift on "Create ADB"): edits the name/value pairs of the given options; OK writes the rows back
/// (rows without a name are dropped), Cancel leaves them as they were.
/// </summary>
public class OpcUaAdbSettingsDialog : Form
{
    private readonly DataGridView grid = new DataGridView
    {
        Dock = DockStyle.Fill,
        AllowUserToAddRows = true,
        AllowUserToDeleteRows = true,
        AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        RowHeadersVisible = false,
    };
    private Dictionary<string, string> options;

    public OpcUaAdbSettingsDialog()
    {
        Text = iomf.ioma("Settings");
        Size = new System.Drawing.Size(420, 300);
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        grid.Columns.Add("Name", iomf.ioma("Name"));
        grid.Columns.Add("Value", iomf.ioma("Value"));
        var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
        var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
        var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
        bar.Controls.Add(cancel);
        bar.Controls.Add(ok);
        Controls.Add(grid);
        Controls.Add(bar);
        AcceptButton = ok;
        CancelButton = cancel;
    }

    /// <summary>Shows the options; they are changed only when the dialog ends with OK.</summary>
    public void ioma(Dictionary<string, string> extraOptions)
    {
        options = extraOptions;
        grid.Rows.Clear();
        foreach (KeyValuePair<string, string> option in extraOptions)
            grid.Rows.Add(option.Key, option.Value);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        if (DialogResult == DialogResult.OK && options != null)
        {
            grid.EndEdit();
            options.Clear();
            foreach (DataGridViewRow row in grid.Rows)
            {
                string name = (row.Cells[0].Value as string)?.Trim();
                if (!row.IsNewRow && !string.IsNullOrEmpty(name))
                    options[name] = row.Cells[1].Value as string ?? "";
            }
        }
        base.OnFormClosing(e);
    }
}

/// <summary>
/// Certificate panel of an OPC UA client module (shown for the certificate logon): a certificate
/// box bound to the module's certificate; choosing an entry sets the module's certificate.
/// </summary>
public class OpcUaCertificatePanel : UserControl
{
    private readonly ComboBox placeholder = new ComboBox { Location = new System.Drawing.Point(100, 8), Width = 260 };
    private readonly qualelia.Client.CertificateComboBox selector;

    public OpcUaCertificatePanel()
    {
        Controls.Add(new Label { Text = iomf.ioma("Certificate"), Location = new System.Drawing.Point(3, 11), AutoSize = true });
        Controls.Add(placeholder);
        // The selector replaces the placeholder box in its parent.
        selector = qualelia.Client.CertificateComboBox.ReplaceComboBox(placeholder, "-OpcUaClient");
    }

    public void ioma(iocanq module)
    {
        qualelia.Certificates.ICertificateInfo info = null;
        foreach (qualelia.Certificates.ICertificateInfo certificate in module.GetCertificateInfo())
        {
            info = certificate;
            break;
        }
        selector.Bind(new DefaultContextHandler(), info);
    }

    public void ioma(bool readOnly)
    {
        selector.Enabled = !readOnly;
    }
}
