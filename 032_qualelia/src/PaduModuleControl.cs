/*
 * Shows the analog sub-module channels of one module's links as rows of name, type, min and max,
 * and edits them. ioma(module) keeps the module only when it is an iocxw, and ioma() rebuilds the
 * rows from it. The add, change and remove buttons call the module's own methods and then rebuild
 * the rows. A read-only module, or none, disables every editing control.
 */
using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Settings page of a Padu16M (FOB-M) module: lists the sub-module channels of its links (name,
/// sub-module type, range) and adds, retypes and removes them. ioma(module) shows a module,
/// ioma() shows the current one again after the tree changed it, ecv(channel) asks for a new
/// sub-module type of a channel (true when it was changed).
/// </summary>
public class FobMModuleControl : UserControl, iomid
{
    private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, HideSelection = false };
    private readonly ComboBox types = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
    private readonly NumericUpDown count = new NumericUpDown { Minimum = 1, Maximum = 16, Value = 1, Width = 50 };
    private readonly Button add = new Button { AutoSize = true };
    private readonly Button retype = new Button { AutoSize = true };
    private readonly Button remove = new Button { AutoSize = true };
    /// <summary>
    /// Null when nothing is shown or the shown module is not an iocxw; every edit path checks it
    /// first.
    /// </summary>
    private iocxw module;

    public FobMModuleControl()
    {
        list.Columns.Add(iomf.ioma("Name"), 180);
        list.Columns.Add(iomf.ioma("Type"), 110);
        list.Columns.Add("Min", 70);
        list.Columns.Add("Max", 70);
        // The choice of types is filled once, from the same iocxw.StandardAnalogs list the change
        // dialog in ecv offers.
        foreach (iocxv type in iocxw.StandardAnalogs)
            types.Items.Add(new TypeItem(type));
        types.SelectedIndex = 0;
        add.Text = iomf.ioma("Add");
        retype.Text = iomf.ioma("Change");
        remove.Text = iomf.ioma("Remove");
        var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
        bar.Controls.AddRange(new Control[] { types, count, add, retype, remove });
        Controls.Add(list);
        Controls.Add(bar);
        add.Click += (s, e) => AddChannels();
        // Change acts only with exactly one row selected, and the rows are rebuilt only when ecv
        // reports that a new type was set.
        retype.Click += (s, e) => { if (list.SelectedItems.Count == 1 && ecv((iocxx)list.SelectedItems[0].Tag)) ioma(); };
        remove.Click += (s, e) => RemoveSelected();
    }

    public void iomax(object data, object context)
    {
        // Data that is not an iocalv arrives as null, which empties the list and disables editing.
        ioma(data as iocalv);
    }

    public void iomay()
    {
    }

    /// <summary>Shows the module (nothing for another kind of module).</summary>
    public void ioma(iocalv shown)
    {
        // Any other kind of module yields null here, so the list stays empty.
        module = shown as iocxw;
        ioma();
    }

    /// <summary>Shows the channels of the module again.</summary>
    public void ioma()
    {
        list.BeginUpdate();
        list.Items.Clear();
        if (module != null)
        {
            foreach (iocals link in module.Links)
            {
                foreach (iocbap signal in link.iocag)
                {
                    // Only iocxx signals become rows; each row's Tag keeps its channel for the
                    // change, add and remove handlers.
                    iocxx channel = signal as iocxx;
                    if (channel == null)
                        continue;
                    list.Items.Add(new ListViewItem(new[] { channel.Name, channel.ioca, channel.Min.ToString(), channel.Max.ToString() }) { Tag = channel });
                }
            }
        }
        list.EndUpdate();
        bool editable = module != null && !module.IsReadOnly;
        add.Enabled = retype.Enabled = remove.Enabled = types.Enabled = count.Enabled = editable;
    }

    /// <summary>Asks for the sub-module type of the channel; true when a new type was set.</summary>
    public bool ecv(iocxx channel)
    {
        if (module == null || channel == null || module.IsReadOnly)
            return false;
        using (var form = new Form { Text = channel.Name, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false,
            MaximizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(8) })
        {
            var choice = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            foreach (iocxv type in iocxw.StandardAnalogs)
            {
                choice.Items.Add(new TypeItem(type));
                // The current type is preselected by name; with no name match nothing is selected,
                // and OK then returns false at the pattern check below.
                if (type.Name == channel.ioca)
                    choice.SelectedIndex = choice.Items.Count - 1;
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var layout = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            layout.Controls.AddRange(new Control[] { choice, ok, cancel });
            form.Controls.Add(layout);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            // False on cancel, no selection, or the same type as before, so the caller skips the
            // rebuild.
            if (form.ShowDialog(this) != DialogResult.OK || !(choice.SelectedItem is TypeItem chosen) || chosen.Type.Name == channel.ioca)
                return false;
            module.ReplaceAnalog(channel, chosen.Type);
            return true;
        }
    }

    private void AddChannels()
    {
        if (module == null || module.Links.Length == 0 || !(types.SelectedItem is TypeItem chosen))
            return;
        // New channels go to the link of the selected channel, else to the first link.
        int linkNr = 0;
        // The link of the first selected row is looked up in module.Links, e.g. found at index 2
        // gives linkNr 2; a link not in the array gives IndexOf -1, which Math.Max turns into 0,
        // the first link, valid because Links is known to be non-empty.
        if (list.SelectedItems.Count > 0)
            linkNr = Math.Max(0, Array.IndexOf(module.Links, ((iocxx)list.SelectedItems[0].Tag).Link));
        // The count is 1 to 16, bounded by the NumericUpDown.
        module.AddAnalogs(linkNr, chosen.Type, (int)count.Value);
        ioma();
    }

    private void RemoveSelected()
    {
        if (module == null)
            return;
        foreach (ListViewItem item in list.SelectedItems)
            module.ioca((iocxx)item.Tag);
        // The rows are rebuilt only after the loop, so SelectedItems is not cleared while it is
        // being walked.
        ioma();
    }

    /// <summary>
    /// Wraps a type so both combo boxes show its Name.
    /// </summary>
    private sealed class TypeItem
    {
        public TypeItem(iocxv type) { Type = type; }
        public iocxv Type { get; }
        public override string ToString() { return Type.Name; }
    }
}
