using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using qualelia;

/// <summary>
/// Progress dialog of a file copy between this computer and the server: it starts copying when
/// shown, one file after the other on a worker thread, and closes with OK when all files are
/// copied, with Cancel when the user stops it or a copy fails (the error is shown first).
/// Server files are reached through their UNC name; on the server's own computer the local name
/// is used when the UNC name cannot be reached.
/// </summary>
public abstract class ServerFileTransferForm : Form
{
    private readonly Label lbFile = new Label { Dock = DockStyle.Top, Height = 36, AutoEllipsis = true };
    private readonly ProgressBar progress = new ProgressBar { Dock = DockStyle.Top, Height = 22 };
    private readonly Button btCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
    private readonly BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
    protected readonly IPdaServerFiles fileHandler;

    protected ServerFileTransferForm(IPdaServerFiles fileHandler)
    {
        this.fileHandler = fileHandler;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        ClientSize = new Size(420, 110);
        Padding = new Padding(10);
        btCancel.Location = new Point(ClientSize.Width - btCancel.Width - 10, ClientSize.Height - btCancel.Height - 8);
        Controls.Add(btCancel);
        Controls.Add(progress);
        Controls.Add(lbFile);
        CancelButton = btCancel;
        btCancel.Click += (s, e) => worker.CancelAsync();
        worker.DoWork += (s, e) => Copy(e);
        worker.ProgressChanged += (s, e) =>
        {
            progress.Value = Math.Min(progress.Maximum, e.ProgressPercentage);
            lbFile.Text = e.UserState as string;
        };
        worker.RunWorkerCompleted += OnCompleted;
    }

    /// <summary>Number of copies the dialog makes.</summary>
    protected abstract int Count { get; }

    /// <summary>Copies entry index; returns the name shown while it runs.</summary>
    protected abstract void CopyOne(int index);

    protected abstract string Describe(int index);

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        progress.Maximum = Math.Max(1, Count);
        worker.RunWorkerAsync();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // While copying, closing only asks the worker to stop; the dialog ends when it has.
        if (worker.IsBusy)
        {
            worker.CancelAsync();
            e.Cancel = true;
        }
        base.OnFormClosing(e);
    }

    private void Copy(DoWorkEventArgs e)
    {
        for (int i = 0; i < Count; i++)
        {
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            worker.ReportProgress(i, Describe(i));
            CopyOne(i);
        }
        worker.ReportProgress(Count, string.Empty);
    }

    private void OnCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error != null)
            MessageBox.Show(this, e.Error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        DialogResult = (e.Error == null && !e.Cancelled) ? DialogResult.OK : DialogResult.Cancel;
        Close();
    }

    /// <summary>The server file's UNC name when reachable, else its local name.</summary>
    protected static string Reachable(ServerFileInfo info)
    {
        if (!string.IsNullOrEmpty(info.UNCFileName) && File.Exists(info.UNCFileName))
            return info.UNCFileName;
        return info.LocalFileName;
    }

    /// <summary>
    /// The folder a server path ("%serverpath%..." or a path on the server) names, as this computer
    /// reaches it. The server root is found from the UNC and local names of a file listed there.
    /// </summary>
    protected string ReachableFolder(string serverFolder)
    {
        const string root = "%serverpath%";
        IPdaServerFiles3 creator = fileHandler as IPdaServerFiles3;
        string error;
        if (creator != null)
            creator.TestPath(serverFolder, "", "", true, true, out error);
        string local = serverFolder;
        if (serverFolder.StartsWith(root, StringComparison.OrdinalIgnoreCase))
        {
            ServerFileInfo[] rootFiles = fileHandler.GetFilesInfo(root, "*");
            if (rootFiles == null || rootFiles.Length == 0)
                throw new IOException("The server folder " + serverFolder + " cannot be reached.");
            string rest = serverFolder.Substring(root.Length).TrimStart('\\', '/').Replace('\\', Path.DirectorySeparatorChar);
            string unc = Path.Combine(Path.GetDirectoryName(rootFiles[0].UNCFileName), rest);
            local = Path.Combine(Path.GetDirectoryName(rootFiles[0].LocalFileName), rest);
            if (Directory.Exists(unc))
                return unc;
        }
        else
        {
            string unc = qualelia.Utility.Shares.PathToUnc(serverFolder, true);
            if (Directory.Exists(unc))
                return unc;
        }
        Directory.CreateDirectory(local);
        return local;
    }
}

/// <summary>
/// Download dialog: copies server files into a local folder (keeping their path below a server
/// folder when one is given) or, with toFile, the one file onto the given local file name.
/// </summary>
public class iomb : ServerFileTransferForm
{
    private readonly ServerFileInfo[] files;
    private readonly string serverRoot;
    private readonly string target;
    private readonly bool toFile;

    public iomb(ServerFileInfo[] files, string localFolder, IPdaServerFiles fileHandler)
        : this(files, null, localFolder, fileHandler, false)
    {
    }

    public iomb(ServerFileInfo[] files, string serverRoot, string localFolder, IPdaServerFiles fileHandler)
        : this(files, serverRoot, localFolder, fileHandler, false)
    {
    }

    public iomb(ServerFileInfo[] files, string localFile, IPdaServerFiles fileHandler, bool toFile)
        : this(files, null, localFile, fileHandler, toFile)
    {
    }

    private iomb(ServerFileInfo[] files, string serverRoot, string target, IPdaServerFiles fileHandler, bool toFile)
        : base(fileHandler)
    {
        this.files = files ?? new ServerFileInfo[0];
        this.serverRoot = serverRoot;
        this.target = target;
        this.toFile = toFile;
        Text = "Download";
    }

    protected override int Count => files.Length;

    protected override string Describe(int index) => Path.GetFileName(files[index].LocalFileName);

    protected override void CopyOne(int index)
    {
        ServerFileInfo file = files[index];
        string dest;
        if (toFile)
            dest = target;
        else if (!string.IsNullOrEmpty(serverRoot) && file.LocalFileName.StartsWith(serverRoot, StringComparison.OrdinalIgnoreCase))
            dest = Path.Combine(target, file.LocalFileName.Substring(serverRoot.Length).TrimStart('\\', '/'));
        else
            dest = Path.Combine(target, Path.GetFileName(file.LocalFileName));
        string folder = Path.GetDirectoryName(dest);
        if (!string.IsNullOrEmpty(folder))
            Directory.CreateDirectory(folder);
        File.Copy(Reachable(file), dest, true);
        // The copy keeps the server's time stamp, so later comparisons with the server list match.
        File.SetLastWriteTimeUtc(dest, file.LastWriteTimeUtc);
    }
}

/// <summary>
/// Upload dialog: copies local files into a server folder, or into each of several server folders.
/// </summary>
public class iomc : ServerFileTransferForm
{
    private readonly string[] files;
    private readonly string[] serverFolders;

    public iomc(string[] files, string serverFolder, IPdaServerFiles fileHandler)
        : this(files, new[] { serverFolder }, fileHandler)
    {
    }

    public iomc(string[] files, string[] serverFolders, IPdaServerFiles fileHandler)
        : base(fileHandler)
    {
        this.files = files ?? new string[0];
        this.serverFolders = serverFolders ?? new string[0];
        Text = "Upload";
    }

    protected override int Count => files.Length * serverFolders.Length;

    protected override string Describe(int index) => Path.GetFileName(files[index % files.Length]);

    protected override void CopyOne(int index)
    {
        string file = files[index % files.Length];
        string folder = ReachableFolder(serverFolders[index / files.Length]);
        File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
    }
}
