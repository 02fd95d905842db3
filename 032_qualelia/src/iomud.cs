using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

/// <summary>
/// The symbol form of the X-Pact link module page (iomtz): it lists the signals of the X-Pact address book iome (the
/// book of the module's configuration) of the type asked for (DataTypeMode: Auto all of them, Analog the analog ones,
/// Digital the digital ones); the symbol iomb is typed or picked, and the book gives the resource ioma holding it (the
/// symbol takes the book's spelling). In add mode (iomf), opened by the page's "Select symbols", the form stays open
/// and Add gives each symbol to the page's focused row (the analog or the digital tab by the symbol's type); otherwise
/// (the Symbol cell's editor) OK closes it and the caller takes ioma, iomb and iomc. iomc is the "Use comment" box,
/// handed on with the symbol.
/// </summary>
internal class iomud : Form
{
    readonly iomtz page;
    bool addMode;
    DataTypeMode dataTypeMode;
    iocbld book;
    XPactIoManager reader;
    bool updating;

    TextBox tbSymbol;
    Label lbSymbol;
    ListBox lbSymbols;
    CheckBox ckUseComment;
    Button btOK;
    Button btCancel;

    public iomud(iomtz page)
    {
        this.page = page;
        InitializeComponent();
        iomf = false;
    }

    /// <summary>Add mode: the form stays open and adds symbols to the page (Add, Close); else a dialog (OK, Cancel).</summary>
    public bool iomf
    {
        get { return addMode; }
        set
        {
            addMode = value;
            btOK.Text = addMode ? global::iomf.ioma("Add") : "OK";
            btCancel.Text = global::iomf.ioma(addMode ? "Close" : "Cancel");
        }
    }

    /// <summary>The type of the signals listed.</summary>
    public DataTypeMode DataTypeMode
    {
        get { return dataTypeMode; }
        set
        {
            dataTypeMode = value;
            FillSymbols();
        }
    }

    /// <summary>The "Use comment" box.</summary>
    public bool iomc
    {
        get { return ckUseComment.Checked; }
        set { ckUseComment.Checked = value; }
    }

    /// <summary>The address book the symbols come from.</summary>
    public iocbld iome
    {
        get { return book; }
        set
        {
            if (book != value)
                reader = null;
            book = value;
            FillSymbols();
        }
    }

    /// <summary>The resource holding the symbol.</summary>
    public iocblg ioma { get; set; }

    /// <summary>The symbol.</summary>
    public string iomb
    {
        get { return tbSymbol.Text; }
        set { tbSymbol.Text = value ?? ""; }
    }

    void FillSymbols()
    {
        updating = true;
        lbSymbols.BeginUpdate();
        try
        {
            lbSymbols.Items.Clear();
            if (book == null)
                return;
            if (reader == null)
                reader = XPactLinkModules.Read(book);
            foreach (XPactConfigDevice device in reader.Devices)
                foreach (XPactConfigChannel channel in device.Channels)
                    foreach (XPactConfigSignal signal in channel.Signals)
                        if (dataTypeMode == DataTypeMode.Auto || signal.DatatypeDigital == (dataTypeMode == DataTypeMode.Digital))
                            lbSymbols.Items.Add(signal);
        }
        finally
        {
            lbSymbols.EndUpdate();
            updating = false;
        }
        SelectTyped();
    }

    /// <summary>Selects the listed signal the typed symbol names (case does not matter), none when it names none.</summary>
    void SelectTyped()
    {
        updating = true;
        int found = -1;
        for (int i = 0; i < lbSymbols.Items.Count && found < 0; i++)
            if (string.Equals(lbSymbols.Items[i].ToString(), tbSymbol.Text, StringComparison.OrdinalIgnoreCase))
                found = i;
        lbSymbols.SelectedIndex = found;
        updating = false;
    }

    void tbSymbol_TextChanged(object sender, EventArgs e)
    {
        if (!updating)
            SelectTyped();
    }

    void lbSymbols_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (updating || lbSymbols.SelectedItem == null)
            return;
        updating = true;
        tbSymbol.Text = lbSymbols.SelectedItem.ToString();
        updating = false;
    }

    void lbSymbols_DoubleClick(object sender, EventArgs e)
    {
        if (lbSymbols.SelectedItem != null)
            btOK_Click(sender, e);
    }

    /// <summary>The book's resource and spelling of the symbol; false (after telling the user) when the book has no such symbol.</summary>
    bool LookUp()
    {
        string tag = tbSymbol.Text;
        iocblg resource = book == null || tag.Length == 0 ? null : book.ioca(tag, ref tag);
        if (resource == null)
        {
            MessageBox.Show(this, global::iomf.ioma("UnknownSymbol", tbSymbol.Text), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
        ioma = resource;
        iomb = tag;
        return true;
    }

    void btOK_Click(object sender, EventArgs e)
    {
        if (!LookUp())
            return;
        if (!addMode)
        {
            DialogResult = DialogResult.OK;
            return;
        }
        // The symbol goes to the digital tab when the book types it digital, or when only digital ones are asked for.
        XPactConfigSignal signal = lbSymbols.SelectedItem as XPactConfigSignal;
        bool digital = signal != null ? signal.DatatypeDigital : dataTypeMode == DataTypeMode.Digital;
        page.ioma(ioma, iomb, digital, iomc);
    }

    /// <summary>
    /// Mono's ShowDialog disables every form of Application.OpenForms before it runs the dialog, so the form shown by
    /// "Select symbols" and only hidden by its Close came up as a Symbol cell's dialog disabled itself: the dialog
    /// enables itself when it shows.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        if (Visible && Modal)
            Enabled = true;
        base.OnVisibleChanged(e);
    }

    void btCancel_Click(object sender, EventArgs e)
    {
        // In add mode the form is only hidden, so the page opens it again as it was.
        if (addMode)
            Hide();
        else
            DialogResult = DialogResult.Cancel;
    }

    void InitializeComponent()
    {
        this.lbSymbol = new Label();
        this.tbSymbol = new TextBox();
        this.lbSymbols = new ListBox();
        this.ckUseComment = new CheckBox();
        this.btOK = new Button();
        this.btCancel = new Button();
        this.SuspendLayout();

        this.lbSymbol.AutoSize = true;
        this.lbSymbol.Location = new Point(8, 11);
        this.lbSymbol.Name = "lbSymbol";
        this.lbSymbol.Text = "Symbol";

        this.tbSymbol.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.tbSymbol.Location = new Point(64, 8);
        this.tbSymbol.Name = "tbSymbol";
        this.tbSymbol.Size = new Size(296, 20);
        this.tbSymbol.TabIndex = 0;
        this.tbSymbol.TextChanged += new EventHandler(this.tbSymbol_TextChanged);

        this.lbSymbols.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.lbSymbols.IntegralHeight = false;
        this.lbSymbols.Location = new Point(8, 36);
        this.lbSymbols.Name = "lbSymbols";
        this.lbSymbols.Size = new Size(352, 280);
        this.lbSymbols.TabIndex = 1;
        this.lbSymbols.SelectedIndexChanged += new EventHandler(this.lbSymbols_SelectedIndexChanged);
        this.lbSymbols.DoubleClick += new EventHandler(this.lbSymbols_DoubleClick);

        this.ckUseComment.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.ckUseComment.AutoSize = true;
        this.ckUseComment.Location = new Point(8, 328);
        this.ckUseComment.Name = "ckUseComment";
        this.ckUseComment.TabIndex = 2;
        this.ckUseComment.Text = "Use comment";

        this.btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.btOK.Location = new Point(204, 324);
        this.btOK.Name = "btOK";
        this.btOK.Size = new Size(75, 23);
        this.btOK.TabIndex = 3;
        this.btOK.Click += new EventHandler(this.btOK_Click);

        this.btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.btCancel.Location = new Point(285, 324);
        this.btCancel.Name = "btCancel";
        this.btCancel.Size = new Size(75, 23);
        this.btCancel.TabIndex = 4;
        this.btCancel.Click += new EventHandler(this.btCancel_Click);

        this.AcceptButton = this.btOK;
        this.CancelButton = this.btCancel;
        this.ClientSize = new Size(368, 356);
        this.Controls.Add(this.lbSymbol);
        this.Controls.Add(this.tbSymbol);
        this.Controls.Add(this.lbSymbols);
        this.Controls.Add(this.ckUseComment);
        this.Controls.Add(this.btOK);
        this.Controls.Add(this.btCancel);
        this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
        this.Name = "XPactSymbolForm";
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.Manual;
        this.Text = global::iomf.ioma("SelectSymbols");
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
