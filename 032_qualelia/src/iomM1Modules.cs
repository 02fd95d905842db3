using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

// Module controls of devices reached through an M1 connection (address books of the M1 manager):
// the common base with the connection page and the symbol window, the diagnostics page and the
// symbol window.

/// <summary>
/// Settings panel of a module reached through an M1 connection: iotq (run by the constructor) makes
/// the connection page iomfa, shown as the "Connection" tab when iomii is set; iooi gives the symbol
/// window iombp of the device; iome is called when the address books were read again.
/// </summary>
internal class iomalw : iomjl
{
    /// <summary>Whether the connection page is shown as a tab.</summary>
    protected bool iomii;

    /// <summary>The connection page (made by iotq).</summary>
    protected iomall iomfa;

    /// <summary>The symbol window, while it is open.</summary>
    protected iomalt iombp;

    Crownwood.DotNetMagic.Controls.TabPage connectionTab;

    public iomalw()
    {
        this.iotq();
    }

    /// <summary>Makes the pages of the control; the base has none.</summary>
    protected virtual void iotq()
    {
    }

    /// <summary>The symbol window of the device, made when first asked for.</summary>
    public virtual iomalt iooi()
    {
        if (this.iombp == null)
        {
            this.iombp = new iomalt(this);
            Form parent = this.ParentForm;
            if (parent != null)
                this.iombp.Location = parent.Location + new Size(10, 10);
            this.iombp.Disposed += this.ioma;
            if (iomjp.ape != null)
                iomjp.ape.AddOwnedForm(this.iombp);
        }
        if (this.iomfa != null)
            this.iombp.iomb = this.iomfa.ionj;
        return this.iombp;
    }

    /// <summary>The symbol window was closed.</summary>
    protected void ioma(object sender, EventArgs e)
    {
        if (this.iombp == null)
            return;
        this.iombp.Disposed -= this.ioma;
        if (iomjp.ape != null)
            iomjp.ape.RemoveOwnedForm(this.iombp);
        this.iombp = null;
    }

    /// <summary>The address books were read again: an open symbol window shows the new book.</summary>
    public virtual void iome()
    {
        if (this.iombp != null && this.iomfa != null)
            this.iombp.iomb = this.iomfa.ionj;
    }

    public override void iomax(object selectedObject, object module)
    {
        base.iomax(selectedObject, module);
        iocajo device = this.iomcz as iocajo;
        if (this.iomfa != null && device != null)
            this.iomfa.iotn(device);
    }

    public override void iomay()
    {
        if (this.iomfa != null)
            this.iomfa.ioto();
        base.iomay();
    }

    protected override void ionk()
    {
        base.ionk();
        if (this.iomfa != null)
            this.iomfa.iotp(this.iomcz == null || this.iomcz.IsReadOnly);
    }

    protected override void iomag(bool flag = false)
    {
        base.iomag(flag);
        Control page = this.iomfa as Control;
        if (!this.iomii || page == null)
            return;
        if (this.connectionTab == null)
        {
            page.Dock = DockStyle.Fill;
            this.connectionTab = new Crownwood.DotNetMagic.Controls.TabPage(iomf.ioma("Connection"), page, this.iomcv.ImageList, 89);
        }
        // The connection page follows the general page.
        if (this.iomcv.TabPages.IndexOf(this.connectionTab) != 1)
        {
            if (this.iomcv.TabPages.Contains(this.connectionTab))
                this.iomcv.TabPages.Remove(this.connectionTab);
            this.iomcv.TabPages.Insert(Math.Min(1, this.iomcv.TabPages.Count), this.connectionTab);
        }
    }
}

/// <summary>
/// Base of iomalp holding the methods named like its property ioma (a call finds these, a read the
/// derived property): module, requests and answers of the M1 module diagnostics.
/// </summary>
internal class M1ModuleDiagnosticsPanel : UserControl
{
    protected iocalv Module;
    protected readonly ListView Values = new ListView();
    int requestIndex = int.MaxValue;

    protected M1ModuleDiagnosticsPanel()
    {
        this.Values.View = System.Windows.Forms.View.Details;
        this.Values.FullRowSelect = true;
        this.Values.Dock = DockStyle.Fill;
        this.Values.Columns.Add(iomf.ioma("Name"), 200);
        this.Values.Columns.Add(iomf.ioma("Value"), 300);
        this.Controls.Add(this.Values);
    }

    /// <summary>Shows the diagnostics of the module (the list is emptied).</summary>
    public void ioma(iocalv module)
    {
        this.Module = module;
        this.requestIndex = int.MaxValue;
        this.Values.Items.Clear();
    }

    /// <summary>Adds the module diagnose request; asks to be polled every half second.</summary>
    public void ioma(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime)
    {
        if (provider == null || this.Module == null)
            return;
        this.requestIndex = requests.Count;
        requests.Add(new DiagnoseRequest(DiagnoseRequestType.M1XplorerModDiag, this.Module.ModuleNr, 0, 0));
        updateTime = 500;
    }

    /// <summary>Shows the answer to the request: one line per item (an item of a list answer or the answer itself).</summary>
    public void ioma(object[] results)
    {
        if (results == null || this.requestIndex >= results.Length)
            return;
        object answer = results[this.requestIndex];
        List<object> items = new List<object>();
        if (answer is IEnumerable && !(answer is string))
            foreach (object item in (IEnumerable)answer)
                items.Add(item);
        else if (answer != null)
            items.Add(answer);
        this.Values.BeginUpdate();
        while (this.Values.Items.Count > items.Count)
            this.Values.Items.RemoveAt(this.Values.Items.Count - 1);
        for (int i = 0; i < items.Count; i++)
        {
            string value = items[i] == null ? "" : items[i].ToString();
            if (i < this.Values.Items.Count)
                this.Values.Items[i].SubItems[1].Text = value;
            else
                this.Values.Items.Add(new ListViewItem(new[] { (i + 1).ToString(), value }));
        }
        this.Values.EndUpdate();
    }
}

/// <summary>Diagnostics page of an M1 module (ioma is the page itself, to be put on a tab).</summary>
internal class iomalp : M1ModuleDiagnosticsPanel
{
    /// <summary>The page of the module control owner (its module is set by ioma(module)).</summary>
    public iomalp(iomalw owner)
    {
    }

    public new Control ioma
    {
        get { return this; }
    }
}

/// <summary>
/// Symbol window of an M1 device: the symbols of the device's address book (iomb: the device address
/// naming the book "address.adr" in the M1 address book folder), one a line, tab-separated name,
/// type and comment; a filter narrows the list.
/// </summary>
internal class iomalt : Form
{
    readonly TextBox filter = new TextBox();
    readonly ListView symbols = new ListView();
    readonly List<string[]> book = new List<string[]>();
    string address = "";

    /// <summary>The window of the module control owner (which owns it and shows it).</summary>
    public iomalt(iomalw owner)
    {
        this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.Manual;
        this.Size = new Size(480, 560);
        this.filter.Dock = DockStyle.Top;
        this.filter.TextChanged += (s, e) => this.Fill();
        this.symbols.View = System.Windows.Forms.View.Details;
        this.symbols.FullRowSelect = true;
        this.symbols.Dock = DockStyle.Fill;
        this.symbols.Columns.Add(iomf.ioma("Name"), 220);
        this.symbols.Columns.Add(iomf.ioma("DataType"), 80);
        this.symbols.Columns.Add(iomf.ioma("Comment"), 160);
        this.Controls.Add(this.symbols);
        this.Controls.Add(this.filter);
    }

    /// <summary>The device address whose address book is shown; setting it reads the book.</summary>
    public string iomb
    {
        get { return this.address; }
        set
        {
            this.address = value ?? "";
            this.Text = iomf.ioma("Symbols") + " - " + this.address;
            this.Read();
        }
    }

    void Read()
    {
        this.book.Clear();
        string file = Path.Combine(M1AddressBookManager.Instance.AddressBookPath ?? "", this.address + ".adr");
        if (this.address.Length > 0 && File.Exists(file))
            foreach (string line in File.ReadAllLines(file))
                if (line.Trim().Length > 0 && !line.StartsWith("#"))
                    this.book.Add(line.Split('\t'));
        this.Fill();
    }

    void Fill()
    {
        string text = this.filter.Text.Trim();
        this.symbols.BeginUpdate();
        this.symbols.Items.Clear();
        foreach (string[] f in this.book)
            if (text.Length == 0 || f[0].IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                this.symbols.Items.Add(new ListViewItem(new[] { f[0].Trim(), f.Length > 1 ? f[1].Trim() : "", f.Length > 2 ? f[2].Trim() : "" }));
        this.symbols.EndUpdate();
    }
}
