using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The search filters of the HPCi symbol browser: wildcard patterns ('*', '?') for the KKS name parts (KName,
/// KKName, SName) and the symbol, the symbol's also tried on the comments when asked. An empty box sets no
/// filter (null; for SName "*"); the patterns are upper-cased, as SearchHelper.MatchString compares.
/// </summary>
internal class HPCiSearchDialog : Form
{
    private readonly TextBox tbKName = new TextBox { Name = "tbKName" };
    private readonly TextBox tbKKName = new TextBox { Name = "tbKKName" };
    private readonly TextBox tbSName = new TextBox { Name = "tbSName" };
    private readonly TextBox tbSymbol = new TextBox { Name = "tbSymbol" };
    private readonly CheckBox ckComments = new CheckBox { Name = "ckComments", Text = "Search in comments" };

    public HPCiSearchDialog()
    {
        Name = "HPCiSearchDialog";
        Text = "Search";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(320, 190);
        int y = 10;
        foreach (var row in new[] { ("KName:", tbKName), ("KKName:", tbKKName), ("SName:", tbSName), ("Symbol:", tbSymbol) })
        {
            Controls.Add(new Label { Text = row.Item1, Location = new Point(10, y + 3), Size = new Size(70, 17) });
            row.Item2.Location = new Point(84, y);
            row.Item2.Size = new Size(226, 20);
            Controls.Add(row.Item2);
            y += 26;
        }
        ckComments.Location = new Point(84, y);
        ckComments.Size = new Size(226, 20);
        Controls.Add(ckComments);
        Button ok = new Button { Name = "btOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(154, 158), Size = new Size(75, 23) };
        Button cancel = new Button { Name = "btCancel", Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(235, 158), Size = new Size(75, 23) };
        Controls.Add(ok);
        Controls.Add(cancel);
        AcceptButton = ok;
        CancelButton = cancel;
    }

    /// <summary>The symbol pattern is also tried on the signals' comments.</summary>
    public bool SearchInComments
    {
        get { return ckComments.Checked; }
        set { ckComments.Checked = value; }
    }

    public string GetKNameFilter() { return Filter(tbKName); }
    public string GetKKNameFilter() { return Filter(tbKKName); }
    /// <summary>The SName pattern; "*" (any SName) when none is given, as the browser matches it whenever no symbol pattern is given.</summary>
    public string GetSNameFilter() { return Filter(tbSName) ?? "*"; }
    public string GetSymbolFilter() { return Filter(tbSymbol); }

    private static string Filter(TextBox box)
    {
        string text = box.Text.Trim();
        return text.Length == 0 ? null : text.ToUpperInvariant();
    }
}
