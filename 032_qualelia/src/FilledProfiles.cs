using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// What the "add filled profile modules" dialog hands back: whether it was confirmed (ioma), the
/// signal the modules analyze (iomb), the profile they use (iomc), the number asked for (iomd; the
/// caller counts from 1 below it) and the name the modules get with their number appended (iome).
/// </summary>
public class AddFilledProfilesValues
{
    public bool ioma { get; set; }
    public SignalId iomb { get; set; } = SignalId.Unassigned;
    public string iomc { get; set; } = "";
    public int iomd { get; set; }
    public string iome { get; set; } = "";
}

/// <summary>
/// Dialog that asks how many FPGA filled profile modules to add, their name, profile (the profiles
/// the configuration's filled profile modules use are offered) and signal id; OK fills the values
/// and confirms them, a signal id that does not parse keeps the dialog open.
/// </summary>
public class AddFilledProfilesDialog : Form
{
    private readonly AddFilledProfilesValues values;
    private readonly TextBox name = new TextBox { Text = "Profile", Width = 200 };
    private readonly NumericUpDown count = new NumericUpDown { Minimum = 1, Maximum = 256, Value = 1, Width = 80 };
    private readonly ComboBox profile = new ComboBox { Width = 200 };
    private readonly TextBox signal = new TextBox { Width = 200 };

    public AddFilledProfilesDialog(iocagx config, AddFilledProfilesValues values)
    {
        this.values = values;
        Text = iomf.ioma("AddFilledProfiles");
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Padding = new Padding(8);

        var known = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (iocalv module in config.ioccm)
        {
            string used = (module as iocafq)?.FilledProfile.Profile;
            if (!string.IsNullOrEmpty(used))
                known.Add(used);
        }
        foreach (string used in known)
            profile.Items.Add(used);
        if (profile.Items.Count > 0)
            profile.SelectedIndex = 0;

        var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
        AddRow(table, iomf.ioma("Name"), name);
        AddRow(table, iomf.ioma("Count"), count);
        AddRow(table, iomf.ioma("Profile"), profile);
        AddRow(table, iomf.ioma("Signal"), signal);
        var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
        var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        var bar = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom };
        bar.Controls.Add(cancel);
        bar.Controls.Add(ok);
        Controls.Add(table);
        Controls.Add(bar);
        AcceptButton = ok;
        CancelButton = cancel;
    }

    private static void AddRow(TableLayoutPanel table, string caption, Control editor)
    {
        table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
        table.Controls.Add(editor);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        values.ioma = false;
        if (DialogResult == DialogResult.OK)
        {
            SignalId id = SignalId.Unassigned;
            bool parsed = true;
            string text = signal.Text.Trim();
            if (text.Length > 0)
                id = SignalId.Parse(text, out parsed, text.StartsWith("["));
            if (!parsed || name.Text.Trim().Length == 0)
            {
                e.Cancel = true;
                return;
            }
            values.iome = name.Text.Trim();
            values.iomd = (int)count.Value;
            values.iomc = profile.Text.Trim();
            values.iomb = id;
            values.ioma = true;
        }
        base.OnFormClosing(e);
    }
}
