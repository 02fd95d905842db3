/*
 * Lets the user build a four-part address from slave, group and signal (0 to 255) and bit (0 to
 * 31), choose input or output and give a name, then passes it to the owning sub-module control
 * through AddSymbol. Close only hides the form, so one instance and its entered values are reused
 * each time the owner shows it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;

/// <summary>
/// Symbol dialog of an SSI (HB_SSI) sub-module: the user enters slave, group, signal and bit of an
/// input or output (ioma: input) and a name; Add hands "slave.group.signal.bit" to the sub-module
/// control (AddSymbol), which puts it on the next free row.
/// </summary>
internal class iomgz : Form
{
    readonly qualelia.Modules.IoModules.DdcsSubModuleControl owner;
    readonly NumericUpDown slave = Number(255), group = Number(255), signal = Number(255), bit = Number(31);
    readonly TextBox name = new TextBox { Width = 200 };
    readonly RadioButton input = new RadioButton { Checked = true, AutoSize = true };
    readonly RadioButton output = new RadioButton { AutoSize = true };

    public iomgz(qualelia.Modules.IoModules.DdcsSubModuleControl owner)
    {
        this.owner = owner;
        this.Text = iomf.ioma("SymbolBrowser");
        this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
        this.ShowInTaskbar = false;
        this.AutoSize = true;
        this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        this.input.Text = iomf.ioma("Input");
        this.output.Text = iomf.ioma("Output");
        var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
        Row(table, "", this.input);
        Row(table, "", this.output);
        Row(table, "Slave", this.slave);
        Row(table, "Group", this.group);
        Row(table, "Signal", this.signal);
        Row(table, "Bit", this.bit);
        Row(table, "Name", this.name);
        var add = new Button { Text = iomf.ioma("Add") };
        add.Click += (s, e) => this.Add();
        var close = new Button { Text = iomf.ioma("Close") };
        close.Click += (s, e) => this.Hide();
        var buttons = new FlowLayoutPanel { AutoSize = true };
        buttons.Controls.AddRange(new Control[] { add, close });
        table.Controls.Add(buttons);
        table.SetColumnSpan(buttons, 2);
        this.Controls.Add(table);
        this.AcceptButton = add;
        // Both radio buttons sit in the same table, so they exclude each other, and input's
        // CheckedChanged fires on every switch in either direction; the owner then shows the page
        // for the new state.
        this.input.CheckedChanged += (s, e) => this.owner.ShowPage(this.ioma);
    }

    /// <summary>True while the dialog adds inputs.</summary>
    public bool ioma
    {
        get { return this.input.Checked; }
    }

    void Add()
    {
        string symbol = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", this.slave.Value, this.group.Value, this.signal.Value, this.bit.Value);
        // A blank or whitespace-only name falls back to the address itself.
        string text = this.name.Text.Trim().Length > 0 ? this.name.Text.Trim() : symbol;
        // When the owner refuses the symbol, every field keeps its value so the user can correct
        // it.
        if (!this.owner.AddSymbol(symbol, text, this.ioma))
            return;
        // The next bit follows, so consecutive bits are added quickly.
        if (this.bit.Value < this.bit.Maximum)
            this.bit.Value++;
        this.name.Clear();
    }

    static NumericUpDown Number(int max)
    {
        return new NumericUpDown { Minimum = 0, Maximum = max, Width = 80 };
    }

    static void Row(TableLayoutPanel table, string key, Control control)
    {
        // An empty key gives a blank label, so each radio button still lands in the table's second
        // column.
        table.Controls.Add(new Label { Text = key.Length > 0 ? iomf.ioma(key) : "", AutoSize = true, Anchor = AnchorStyles.Left });
        table.Controls.Add(control);
    }
}
