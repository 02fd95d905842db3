using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Dialog of the "click to add module" entry: picks one of the offered module types (sorted, with
/// their tree images) and the name of the new module. ioma is the choice; callers read it both as
/// the module type and as the name (iomef(type, node, name)), so it converts to either.
/// </summary>
internal class AddModuleDialog : Form
{
    /// <summary>The chosen module type and name.</summary>
    public struct Choice
    {
        public ModuleType Type;
        public string Name;

        public static implicit operator ModuleType(Choice c) { return c.Type; }
        public static implicit operator string(Choice c) { return c.Name; }
    }

    readonly ListView list = new ListView();
    readonly TextBox name = new TextBox();
    readonly Button ok = new Button();

    public AddModuleDialog(ModuleType[] types)
    {
        ModuleType[] sorted = (ModuleType[])types.Clone();
        Array.Sort(sorted, iocalf.ioca);
        this.Text = iomf.ioma("addModule");
        this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
        this.StartPosition = FormStartPosition.CenterParent;
        this.ShowInTaskbar = false;
        this.ClientSize = new Size(360, 420);
        this.list.View = System.Windows.Forms.View.List;
        this.list.MultiSelect = false;
        this.list.HideSelection = false;
        this.list.SmallImageList = SignalTreeImageList.List;
        this.list.SetBounds(8, 8, 344, 336);
        this.list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        foreach (ModuleType type in sorted)
        {
            iocale info = iocalf.ioca(type);
            this.list.Items.Add(new ListViewItem((string)info ?? type.ToString(), (int)info) { Tag = type });
        }
        this.list.SelectedIndexChanged += (s, e) => this.OnSelectionChanged();
        this.list.DoubleClick += (s, e) => { if (this.ok.Enabled) this.ok.PerformClick(); };
        Label label = new Label { Text = iomf.ioma("Name"), AutoSize = true, Location = new Point(8, 356), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
        this.name.SetBounds(80, 352, 272, 20);
        this.name.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.ok.Text = "OK";
        this.ok.DialogResult = DialogResult.OK;
        this.ok.Enabled = false;
        this.ok.SetBounds(196, 386, 75, 25);
        this.ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        Button cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        cancel.SetBounds(277, 386, 75, 25);
        this.Controls.AddRange(new Control[] { this.list, label, this.name, this.ok, cancel });
        this.AcceptButton = this.ok;
        this.CancelButton = cancel;
        if (this.list.Items.Count == 1)
            this.list.Items[0].Selected = true;
    }

    /// <summary>The chosen module type and name (valid after OK).</summary>
    public Choice ioma
    {
        get
        {
            Choice c = new Choice { Name = this.name.Text.Trim() };
            if (this.list.SelectedItems.Count > 0)
                c.Type = (ModuleType)this.list.SelectedItems[0].Tag;
            return c;
        }
    }

    void OnSelectionChanged()
    {
        bool selected = this.list.SelectedItems.Count > 0;
        this.ok.Enabled = selected;
        // The name follows the type until the user typed one of his own.
        if (selected && (this.name.Tag == null || this.name.Text == (string)this.name.Tag))
        {
            this.name.Text = this.list.SelectedItems[0].Text;
            this.name.Tag = this.name.Text;
        }
    }
}
