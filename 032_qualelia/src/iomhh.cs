using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

/// <summary>
/// Symbol window of an EtherCAT module (EtherCATModuleControl.eaf): the process image variables of
/// the module's EtherCAT symbol file (the network information XML: each Variable with Name, DataType
/// and BitSize), as a tree split at the dots of their names. "Add" hands the selected symbols to the
/// module (ioob), which writes them into its signal rows. digital: several symbols are added at once
/// (opened from the "edit symbols" link) rather than one for the focused row; analog: which data
/// types are offered; selectedSymbol: the symbol to select when shown (shown as a dialog, the one
/// picked). iomb is read both as the configuration name of the file shown and as whether the picked
/// symbol is a bit of a word, so it is a Shown value converting to either; iomc reads the file again.
/// </summary>
internal class iomhh : Form
{
    public bool digital;
    public DataTypeMode analog;
    public string selectedSymbol;

    /// <summary>What the window shows: the symbol file's configuration name, and whether the picked symbol is a bit of a word.</summary>
    public struct Shown
    {
        public string ConfigName;
        public bool Digibit;

        public static implicit operator string(Shown s) { return s.ConfigName; }
        public static implicit operator bool(Shown s) { return s.Digibit; }
    }

    Shown shown;

    readonly EtherCATModuleControl owner;
    readonly TreeView tree = new TreeView();

    public iomhh(EtherCATModuleControl owner)
    {
        this.owner = owner;
        this.Text = iomf.ioma("Symbols");
        this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.Manual;
        this.Size = new Size(420, 560);
        this.tree.SetBounds(8, 8, 388, 470);
        this.tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.tree.HideSelection = false;
        this.tree.NodeMouseDoubleClick += (s, e) => this.AddSelected();
        Button add = new Button { Text = iomf.ioma("Add"), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        add.SetBounds(240, 488, 75, 25);
        add.Click += (s, e) => this.AddSelected();
        Button close = new Button { Text = iomf.ioma("Close"), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        close.SetBounds(321, 488, 75, 25);
        close.Click += (s, e) => this.Hide();
        this.Controls.AddRange(new Control[] { this.tree, add, close });
    }

    public Shown iomb
    {
        get { return this.shown; }
    }

    /// <summary>Reads the symbol file again (its settings changed).</summary>
    public void iomc()
    {
        if (this.Visible)
            this.Fill();
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        if (this.Visible)
            this.Fill();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // Closing the window by the user only hides it; the module control disposes it.
        if (!this.Modal && e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            this.Hide();
        }
        base.OnFormClosing(e);
    }

    /// <summary>Brings the symbol file up to date, reads it and shows the symbols of the asked types.</summary>
    void Fill()
    {
        iocud settings = this.owner.eag();
        string file = settings == null ? null : settings.iocg;
        this.shown.ConfigName = settings == null ? null : settings.iocl.ConfigName;
        if (settings != null)
            settings.ioib(false);
        List<iocuj> symbols = file != null && File.Exists(file) ? Read(file) : new List<iocuj>();
        this.tree.BeginUpdate();
        this.tree.Nodes.Clear();
        foreach (iocuj symbol in symbols)
        {
            if (this.analog == DataTypeMode.Analog && symbol.ioca || this.analog == DataTypeMode.Digital && !symbol.ioca)
                continue;
            TreeNodeCollection level = this.tree.Nodes;
            string[] parts = symbol.GetFullSymbolName().Split('.');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                TreeNode folder = level[parts[i]] ?? level.Add(parts[i], parts[i]);
                level = folder.Nodes;
            }
            TreeNode node = level.Add(parts[parts.Length - 1], parts[parts.Length - 1]);
            node.Tag = symbol;
            if (symbol.GetFullSymbolName() == this.selectedSymbol)
                this.tree.SelectedNode = node;
        }
        this.tree.EndUpdate();
        if (this.tree.SelectedNode != null)
            this.tree.SelectedNode.EnsureVisible();
    }

    /// <summary>The variables of the file as symbols: name path by dots, digital when one bit wide.</summary>
    static List<iocuj> Read(string file)
    {
        List<iocuj> symbols = new List<iocuj>();
        Dictionary<string, iocuj> folders = new Dictionary<string, iocuj>(StringComparer.OrdinalIgnoreCase);
        XmlDocument doc = new XmlDocument();
        try
        {
            doc.Load(file);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            return symbols;
        }
        foreach (XmlNode variable in doc.GetElementsByTagName("Variable"))
        {
            string name = variable["Name"] == null ? null : variable["Name"].InnerText.Trim();
            if (string.IsNullOrEmpty(name))
                continue;
            int bits;
            bool digital = variable["BitSize"] != null && int.TryParse(variable["BitSize"].InnerText, out bits) && bits == 1;
            int dot = name.LastIndexOf('.');
            symbols.Add(new iocuj(Folder(folders, dot < 0 ? "" : name.Substring(0, dot)), name.Substring(dot + 1), digital));
        }
        return symbols;
    }

    static iocuj Folder(Dictionary<string, iocuj> folders, string path)
    {
        if (path.Length == 0)
            return null;
        iocuj folder;
        if (!folders.TryGetValue(path, out folder))
        {
            int dot = path.LastIndexOf('.');
            folder = new iocuj(Folder(folders, dot < 0 ? "" : path.Substring(0, dot)), path.Substring(dot + 1), false);
            folders[path] = folder;
        }
        return folder;
    }

    /// <summary>
    /// Shown as a dialog: the selected symbol is the answer. Else hands the selected symbol (or, with
    /// digital, all symbols below the selected folder) to the module.
    /// </summary>
    void AddSelected()
    {
        TreeNode selected = this.tree.SelectedNode;
        if (selected == null)
            return;
        if (this.Modal)
        {
            iocuj symbol = selected.Tag as iocuj;
            if (symbol == null)
                return;
            this.selectedSymbol = symbol.GetFullSymbolName();
            this.shown.Digibit = false;
            this.DialogResult = DialogResult.OK;
            return;
        }
        List<iocuj> picked = new List<iocuj>();
        Collect(selected, picked, this.digital);
        foreach (iocuj symbol in picked)
            if (!this.owner.ioob(symbol, false))
                break;
        if (!this.digital)
            this.Hide();
    }

    static void Collect(TreeNode node, List<iocuj> picked, bool below)
    {
        iocuj symbol = node.Tag as iocuj;
        if (symbol != null)
            picked.Add(symbol);
        else if (below)
            foreach (TreeNode child in node.Nodes)
                Collect(child, picked, true);
    }
}
