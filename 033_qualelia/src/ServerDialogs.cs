using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Server.Archiver;

/// <summary>
/// Message window of a server: it applies a data store configuration and lists what the server
/// reported while validating it, or lists the server's version information.
/// </summary>
internal class ibaq : Form, IValidateCallback
{
    readonly ibaau server;
    readonly ListView list;
    bool hasErrors;

    public ibaq(ibaau server)
    {
        this.server = server;
        Text = server.Host;
        Size = new Size(560, 360);
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = false;
        ShowInTaskbar = false;
        list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.None };
        list.Columns.Add("", 520);
        var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
        Controls.Add(list);
        Controls.Add(ok);
        AcceptButton = ok;
    }

    /// <summary>
    /// Sends the configuration to the server's archiver. The server hands back the configuration it
    /// accepted. The reported messages are shown when the server refused it or reported errors or warnings.
    /// </summary>
    public bool ibaa(ref ArchiverConfiguration config)
    {
        bool accepted = false;
        try
        {
            using (new qualelia.Utility.WaitCursor())
            {
                // the configuration travels as compressed XML (it is no serializable object); the server
                // hands back the one it holds, which replaces the edited one once accepted (a refused one
                // stays as edited, to be corrected)
                CompressedXml compressed = config.Compress();
                accepted = ((IArchiverCompressedXml)server.Archiver).SetNewArchiverConfigCompressed(ref compressed, this);
                if (accepted)
                    config = ArchiverConfiguration.Uncompress(compressed);
            }
        }
        catch (Exception ex)
        {
            Add(qualeliaMessageType.Error, 0, ex.Message);
        }
        if (!accepted || hasErrors || list.Items.Count > 0)
            ShowDialog();
        return accepted;
    }

    /// <summary>Shows the server's versions: main, dongle, driver and the loaded modules.</summary>
    public void ibaa()
    {
        try
        {
            PdaServerVersionInfo info = server.GetVersionInfo();
            if (info != null)
            {
                Add(qualeliaMessageType.Info, 0, info.MainVersion);
                Add(qualeliaMessageType.Info, 0, info.DongleVersion);
                Add(qualeliaMessageType.Info, 0, info.DriverVersion);
                if (info.Dlls != null)
                    foreach (var dll in info.Dlls)
                        Add(qualeliaMessageType.Info, 1, dll.Name + " " + dll.Version);
            }
        }
        catch (Exception ex)
        {
            Add(qualeliaMessageType.Error, 0, ex.Message);
        }
        ShowDialog();
    }

    public void Report(ValidationMessage[] messages)
    {
        if (InvokeRequired)
        {
            Invoke(new Action<ValidationMessage[]>(Report), new object[] { messages });
            return;
        }
        foreach (ValidationMessage m in messages)
        {
            if (m.overwrite && list.Items.Count > 0)
                list.Items.RemoveAt(list.Items.Count - 1);
            Add(m.type, m.level, m.message);
        }
    }

    void Add(qualeliaMessageType type, int level, string text)
    {
        if (string.IsNullOrEmpty(text))
            return;
        if (type == qualeliaMessageType.Debug)
            return;
        if (type == qualeliaMessageType.Error)
            hasErrors = true;
        var item = list.Items.Add(new string(' ', 4 * Math.Max(level, 0)) + text);
        if (type == qualeliaMessageType.Error)
            item.ForeColor = Color.Red;
        else if (type == qualeliaMessageType.Warning)
            item.ForeColor = Color.DarkOrange;
    }
}

/// <summary>How BitmapRegion uses the transparent colour: ibaa keeps the other pixels, ibab keeps the pixels of that colour.</summary>
internal enum ibabh
{
    ibaa,
    ibab,
}
