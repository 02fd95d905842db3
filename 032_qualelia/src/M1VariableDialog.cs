using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager;

/// <summary>
/// The variable picker of the M1 request panel: the variables of the controller's address book (M1Variables),
/// filtered by SelectionMode (Bits: bit variables, NoBits: the others, Auto: all) and by the text typed. Opened
/// beside the panel (Show; SelectAssignedVariables) its Add gives each picked variable to the panel, into the next
/// free signal of its kind (SetVariable); opened as a dialog for a Symbol cell its OK gives the picked variable's
/// symbol link (Variable).
/// </summary>
internal class M1VariableDialog : Form
{
    private readonly AudioDeviceConfigurationModule owner;
    private readonly TextBox tbVariable = new TextBox();
    private readonly ListView list = new ListView();
    private readonly Button btOK = new Button();
    private readonly Button btCancel = new Button();
    private List<M1Variable> variables = new List<M1Variable>();
    private DataTypeMode selectionMode = DataTypeMode.Auto;

    public M1VariableDialog(AudioDeviceConfigurationModule owner)
    {
        this.owner = owner;
        Text = ResourceHelper.GetString("M1Variables");
        FormBorderStyle = FormBorderStyle.SizableToolWindow;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.Manual;
        Size = new Size(480, 560);
        tbVariable.Name = "tbVariable";
        tbVariable.Dock = DockStyle.Top;
        tbVariable.TextChanged += (s, e) => Fill();
        list.Name = "lvVariables";
        list.View = System.Windows.Forms.View.Details;
        list.FullRowSelect = true;
        list.HideSelection = false;
        list.Dock = DockStyle.Fill;
        list.Columns.Add(ResourceHelper.GetString("Name"), 300);
        list.Columns.Add(ResourceHelper.GetString("DataType"), 100);
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
        btCancel.Name = "btCancel";
        btCancel.Text = ResourceHelper.GetString("Close");
        btCancel.Click += (s, e) => { if (Modal) DialogResult = DialogResult.Cancel; else Hide(); };
        btOK.Name = "btOK";
        btOK.Text = "OK";
        btOK.Click += OnOK;
        buttons.Controls.Add(btCancel);
        buttons.Controls.Add(btOK);
        Controls.Add(list);
        Controls.Add(tbVariable);
        Controls.Add(buttons);
    }

    /// <summary>The variables of the controller's address book.</summary>
    public List<M1Variable> M1Variables
    {
        get { return variables; }
        set { variables = value ?? new List<M1Variable>(); Fill(); }
    }

    /// <summary>Set: the picked variables are handed to the panel (opened beside it); cleared: one is picked for a cell.</summary>
    public bool SelectAssignedVariables { get; set; }

    /// <summary>Whether the controller's hardware (its modules) is offered besides its variables; this picker lists variables only.</summary>
    public bool ShowHardwareTab { get; set; }

    /// <summary>The kind of variables offered: Bits, NoBits or Auto (all).</summary>
    public DataTypeMode SelectionMode
    {
        get { return selectionMode; }
        set { selectionMode = value; Fill(); }
    }

    /// <summary>The variable shown (typed, or picked: its symbol link module/name).</summary>
    public string Variable
    {
        get { return tbVariable.Text; }
        set { tbVariable.Text = value ?? ""; }
    }

    /// <summary>The list is shown anew (the variables' layout changed).</summary>
    public void UpdateVariableLayout()
    {
        Fill();
    }

    /// <summary>A bit variable (BOOL, BIT) goes to a digital signal.</summary>
    private static bool IsBit(M1Variable v)
    {
        string type = (v.DataType ?? "").ToUpperInvariant();
        return type.StartsWith("BOOL") || type == "BIT";
    }

    private void Fill()
    {
        string text = tbVariable.Text.Trim();
        list.BeginUpdate();
        list.Items.Clear();
        foreach (M1Variable v in variables)
        {
            if (selectionMode == DataTypeMode.Digital && !IsBit(v) || selectionMode == DataTypeMode.Analog && IsBit(v))
                continue;
            // The typed text narrows the list, unless it is the symbol of a variable (the one to start at).
            if (text.Length > 0 && v.GetSymbolLink().IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0 && !variables.Any(x => x.GetSymbolLink() == text))
                continue;
            var item = new ListViewItem(new[] { v.GetSymbolLink(), v.DataType ?? "" }) { Tag = v };
            item.Selected = v.GetSymbolLink() == text;
            list.Items.Add(item);
        }
        list.EndUpdate();
    }

    private void OnOK(object sender, EventArgs e)
    {
        List<M1Variable> picked = list.SelectedItems.Cast<ListViewItem>().Select(i => (M1Variable)i.Tag).ToList();
        if (picked.Count == 0)
            return;
        if (Modal)
        {
            Variable = picked[0].GetSymbolLink();
            DialogResult = DialogResult.OK;
            return;
        }
        foreach (M1Variable v in picked)
            if (!owner.SetVariable(v, IsBit(v)))
                break;
    }
}

/// <summary>The M1 picker's names of the kinds of variables offered: Bits for a digital grid, NoBits for an analog one.</summary>
internal static class M1VariableDialogModes
{
    extension(DataTypeMode)
    {
        public static DataTypeMode Bits => DataTypeMode.Digital;
        public static DataTypeMode NoBits => DataTypeMode.Analog;
    }
}

/// <summary>The M1 request panel's call on the I/O manager window.</summary>
internal static class M1RequestPanelWindowCalls
{
    extension(iomjp window)
    {
        /// <summary>The module's link changed its bus: the tree shows the links anew.</summary>
        public void SynchronizeTabs(iocals link)
        {
            window.iomcl();
        }
    }
}
