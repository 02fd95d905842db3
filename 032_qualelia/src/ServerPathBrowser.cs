using System;
using System.IO;
using System.Windows.Forms;
using qualelia;

/// <summary>
/// Dialog that picks a file or a folder on the acquisition server, browsing the server's file
/// system through its file handler. ioma (bool) asks for a file instead of a folder, ioma (string)
/// is the start path and the choice, iomb (bool) offers a button that creates a new folder,
/// iomb (string) is the file pattern (e.g. "*.pist").
/// Callers use ioma and iomb with two types each (the obfuscated class overloads them by type), so
/// each is one property of a value that converts from and to those types.
/// </summary>
public class ServerPathBrowser : Form
{
    /// <summary>What callers put into or read from ioma / iomb: a flag or a text.</summary>
    public struct Setting
    {
        internal readonly bool? Flag;
        internal readonly string Text;

        private Setting(bool? flag, string text) { Flag = flag; Text = text; }

        public static implicit operator Setting(bool flag) { return new Setting(flag, null); }
        public static implicit operator Setting(string text) { return new Setting(null, text ?? ""); }
        public static implicit operator string(Setting s) { return s.Text; }
        public static implicit operator bool(Setting s) { return s.Flag ?? false; }
    }

    private readonly IPdaServerFiles files;
    private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
    private readonly TextBox pathBox = new TextBox { Dock = DockStyle.Top };
    private readonly Button newFolderButton = new Button { Text = "New folder", AutoSize = true, Visible = false };
    private bool selectFile;
    private string path = "";
    private string pattern = "*.*";

    public ServerPathBrowser(IPdaServerManager2 manager)
    {
        files = manager.GetServerSideFileHandler();
        Text = "Server";
        Size = new System.Drawing.Size(420, 480);
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
        var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
        var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
        bar.Controls.AddRange(new Control[] { cancel, ok, newFolderButton });
        Controls.Add(tree);
        Controls.Add(pathBox);
        Controls.Add(bar);
        AcceptButton = ok;
        CancelButton = cancel;
        tree.BeforeExpand += (s, e) => Fill(e.Node);
        tree.AfterSelect += (s, e) => pathBox.Text = (string)e.Node.Tag;
        newFolderButton.Click += OnNewFolder;
    }

    public Setting ioma
    {
        get { return path; }
        set { if (value.Flag.HasValue) selectFile = value.Flag.Value; else path = value.Text; }
    }

    public Setting iomb
    {
        get { return pattern; }
        set { if (value.Flag.HasValue) newFolderButton.Visible = value.Flag.Value; else pattern = value.Text; }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        pathBox.Text = path;
        tree.Nodes.Clear();
        foreach (FileSystemEntry root in Browse(""))
            tree.Nodes.Add(NewNode(root.Name, root.Name, root.IsFile));
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        if (DialogResult == DialogResult.OK)
        {
            string chosen = pathBox.Text.Trim();
            // A folder node chosen while a file is asked for keeps the dialog open.
            bool folderChosen = tree.SelectedNode != null && (string)tree.SelectedNode.Tag == chosen && tree.SelectedNode.Name != "file";
            if (chosen.Length == 0 || (selectFile && folderChosen))
                e.Cancel = true;
            else
                path = chosen;
        }
        base.OnFormClosing(e);
    }

    private FileSystemEntry[] Browse(string folder)
    {
        try
        {
            return (selectFile ? files.Browse(folder, false, pattern) : files.Browse(folder, false)) ?? new FileSystemEntry[0];
        }
        catch (Exception)
        {
            return new FileSystemEntry[0];
        }
    }

    private TreeNode NewNode(string name, string fullPath, bool isFile)
    {
        var node = new TreeNode(name) { Tag = fullPath, Name = isFile ? "file" : "folder" };
        if (!isFile)
            node.Nodes.Add(new TreeNode());
        return node;
    }

    private void Fill(TreeNode folder)
    {
        if (folder.Nodes.Count != 1 || folder.Nodes[0].Tag != null)
            return;
        folder.Nodes.Clear();
        foreach (FileSystemEntry entry in Browse((string)folder.Tag))
        {
            if (entry.IsFile && !selectFile)
                continue;
            folder.Nodes.Add(NewNode(entry.Name, Path.Combine((string)folder.Tag, entry.Name), entry.IsFile));
        }
    }

    private void OnNewFolder(object sender, EventArgs e)
    {
        string parent = pathBox.Text.Trim();
        if (parent.Length == 0)
            return;
        string created = Path.Combine(parent, "New folder");
        string error = "";
        var withTest = files as IPdaServerFiles3;
        if (withTest != null && withTest.TestPath(created, "", "", true, true, out error))
            pathBox.Text = created;
        else
            MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
}
