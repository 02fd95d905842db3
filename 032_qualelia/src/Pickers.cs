using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>A dialog that lists items with check boxes; OK takes the checked ones (CheckedItems).</summary>
public class CheckedItemsDialog<T> : Form
{
    private readonly CheckedListBox list = new CheckedListBox();

    protected CheckedItemsDialog(string title)
    {
        Text = title;
        ClientSize = new Size(360, 420);
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;

        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        CheckBox all = new CheckBox { Text = "All", AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
        list.CheckOnClick = true;
        list.IntegralHeight = false;
        list.SetBounds(8, 8, 344, 370);
        list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        all.Location = new Point(8, 390);
        ok.SetBounds(196, 386, 75, 25);
        cancel.SetBounds(277, 386, 75, 25);
        all.CheckedChanged += (s, e) =>
        {
            for (int i = 0; i < list.Items.Count; i++)
                list.SetItemChecked(i, all.Checked);
        };
        Controls.AddRange(new Control[] { list, all, ok, cancel });
        AcceptButton = ok;
        CancelButton = cancel;
    }

    /// <summary>Lists the items (shown by <paramref name="text"/>), checking those <paramref name="check"/> picks.</summary>
    protected void Fill(IEnumerable<T> items, System.Func<T, string> text, System.Func<T, bool> check)
    {
        list.Items.Clear();
        foreach (T item in items)
            list.Items.Add(new Entry { Item = item, Text = text(item) }, check(item));
    }

    protected List<T> CheckedItems => list.CheckedItems.Cast<Entry>().Select(e => e.Item).ToList();

    private class Entry
    {
        public T Item;
        public string Text;
        public override string ToString() => Text;
    }
}

/// <summary>
/// Picks the modules of the open configuration to export: ioma(server, item) fills the list and
/// checks the module of the item (a module or a slot holding one), or all modules when there is
/// none; ioma() gives the checked modules.
/// </summary>
public class iomei : CheckedItemsDialog<iocalv>
{
    public iomei() : base("Modules")
    {
    }

    public void ioma(IPdaServerManager server, object item)
    {
        iocalv selected = item as iocalv ?? (item as iocals)?.ioca;
        iocagx config = iomjp.ape?.IoConfig;
        IEnumerable<iocalv> modules = config == null ? Enumerable.Empty<iocalv>() : config.ioccm;
        Fill(modules, m => m.DisplayName, m => selected == null || ReferenceEquals(m, selected));
    }

    public List<iocalv> ioma() => CheckedItems;
}

/// <summary>Picks profiles to export from the ones handed in (all checked at first); ioma() gives the checked ones.</summary>
public class iomapd : CheckedItemsDialog<ProfileBase>
{
    public iomapd(IEnumerable<ProfileBase> profiles) : base("Profiles")
    {
        Fill(profiles.ToList(), p => p.Name, p => true);
    }

    public List<ProfileBase> ioma() => CheckedItems;
}
