using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

class iomfj : iomjl
{
    private IContainer components = null;

    // Needed so we don't have to resize when OnSizeChanged / OnResize is triggered when switching tabs
    private int lastHeight;

    // the encoder object depends on the type of configuration 
    private iomaaq encoder;

    // index of the extra diagnose request for output names
    private int nameRequestIndex;

    // the panel at the bottom of the tab control with config
    protected iomfi textPanel;

    protected Splitter analogSplitter;

    protected Splitter binarySplitter;
    protected Panel bottomPanel;
    protected Panel infoPanel;
    protected Label infoLabel;
    protected Button addAllButton;

    // last text that was used to parse the Json data
    private string lastParsedText;

    // last JSON content that was parsed
    private JToken jsonRoot;

    private RepositoryItemSpinEdit[] spinEdits;
    private RepositoryItemTextEdit[] textEdits;
    private GridView[] gridViews;

    // grid row handle whose highlighted column is focused
    private int hoverRowHandle;

    // prevents buildup of stuff on undo stack
    private bool updatingFromText;


    public iomfj()
    {
        spinEdits = new RepositoryItemSpinEdit[2];
        textEdits = new RepositoryItemTextEdit[2];
        hoverRowHandle = -1;

        InitializeComponent();

        // splitter for resizing height of analog config
        analogSplitter = new Splitter();
        analogSplitter.Dock = DockStyle.Bottom;
        analogSplitter.LocationChanged += new EventHandler(OnSplitterLocationChanged);
        iomdb.Controls.Add(analogSplitter);
        // splitter for resizing height of binary config
        binarySplitter = new Splitter();
        binarySplitter.Dock = DockStyle.Bottom;
        binarySplitter.LocationChanged += new EventHandler(OnSplitterLocationChanged);
        iomdc.Controls.Add(binarySplitter);

        // parent panel of the splitted text bloc in the tab control
        bottomPanel = new Panel();
        bottomPanel.Height = 134;
        bottomPanel.Dock = DockStyle.Bottom;
        iomdb.Controls.Add(bottomPanel);
        iomcv.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(OnTabSelectionChanged);

        // panel around the "info" text
        infoPanel = new Panel();
        // The info strip is three font-heights tall. AutoScaleDimensions is only set in
        // InitializeComponent, so it must run before this.
        infoPanel.Height = (int)(AutoScaleDimensions.Height * 3);
        infoPanel.Width = bottomPanel.Width + 2;
        infoPanel.Location = new Point(-1, 0);
        infoPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        infoPanel.BorderStyle = BorderStyle.FixedSingle;
        bottomPanel.Controls.Add(infoPanel);
        // label with "info" text
        infoLabel = new Label();
        infoLabel.Height = (int)(AutoScaleDimensions.Height * 3);
        infoLabel.Width = bottomPanel.Width;
        infoLabel.Location = new Point(0, 0);
        infoLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        infoLabel.TextAlign = ContentAlignment.MiddleLeft;
        infoLabel.Text = IOManagerResources.iombdo;
        infoLabel.BorderStyle = BorderStyle.None;
        infoPanel.Controls.Add(infoLabel);

        // button for adding Json paths
        addAllButton = new Button();
        addAllButton.UseVisualStyleBackColor = true;
        addAllButton.AutoSize = true;
        addAllButton.Text = IOManagerResources.iomo;
        addAllButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        addAllButton.Location = new Point(bottomPanel.Width - addAllButton.Width - 2, (infoLabel.Height - addAllButton.Height) / 2);
        addAllButton.Visible = false;
        addAllButton.Click += this.OnAddAllJsonValuesClick;
        infoPanel.Controls.Add(addAllButton);

        // panel with text and selection
        textPanel = new iomfi();
        textPanel.Location = new Point(0, infoLabel.Bottom);
        textPanel.Size = new Size(bottomPanel.Width, bottomPanel.Height - infoLabel.Height);
        textPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        textPanel.SelectionChanged += this.OnTextSelectionChanged; // new selection made
        textPanel.KeyPress += this.OnTextKeyPress;
        textPanel.CommandKey += this.OnTextKeyDown;
        textPanel.SelectionEnabled = false;
        bottomPanel.Controls.Add(textPanel);

        if (this.components == null)
            this.components = new System.ComponentModel.Container();
        iomdd.iomh += this.OnGridCellValueChanged;       // cell value changed
        iomdd.iomm += this.DisableFilterForNonText;      // check if a cell may be edited
        iomdd.iomb.FocusedRowChanged += this.OnFocusedRowChanged;    // cell entered
        iomdd.iomb.FocusedColumnChanged += this.OnFocusedColumnChanged;
        iomdd.iomb.CustomDrawCell += this.OnCustomDrawCell;
        iomde.iomh += this.OnGridCellValueChanged;
        iomde.iomm += this.DisableConnectedBinaryEditing;
        iomde.iomb.FocusedRowChanged += this.OnFocusedRowChanged;
        iomde.iomb.FocusedColumnChanged += this.OnFocusedColumnChanged;
        iomde.iomb.CustomDrawCell += this.OnCustomDrawCell;

        // The analog view must stay at index 0 and the binary view at index 1. GetActiveGridView,
        // UpdateStringDataType and the JSON drop all rely on this order.
        gridViews = new GridView[] { iomdd.iomb, iomde.iomb };
    }

    private void OnTabSelectionChanged(Crownwood.DotNetMagic.Controls.TabControl a, Crownwood.DotNetMagic.Controls.TabPage bb, Crownwood.DotNetMagic.Controls.TabPage cb)
    {
        // make sure the panel is in the correct tab
        if (cb == iomdb || cb == iomdc)
        {
            // The shared text panel is moved into whichever signal tab is being shown.
            if (!cb.Controls.Contains(bottomPanel))
                cb.Controls.Add(bottomPanel);

            // set IO-headers for the configuration texts
            GridView dc = GetActiveGridView();
            // The focus handlers are called again with the current state, so the text selection
            // matches the newly shown grid.
            OnFocusedRowChanged(dc, new FocusedRowChangedEventArgs(dc.FocusedRowHandle, dc.FocusedRowHandle));
            OnFocusedColumnChanged(dc, new FocusedColumnChangedEventArgs(null, dc.FocusedColumn));

            GridColumn q = dc.Columns["Filter"];
            if (q != null)
                q.ToolTip = IOManagerResources.iombdl;
        }
    }

    protected override void Dispose(bool a)
    {
        if (a)
        {
            if (components != null) components.Dispose();
        }
        base.Dispose(a);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
        iomcv.SuspendLayout();
        iomcw.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
        iomdb.SuspendLayout();
        iomdc.SuspendLayout();
        this.SuspendLayout();

        // 
        // tabPageGeneral
        // 
        iomcv.Controls.SetChildIndex(iomcw, 0);
        iomcw.Title = "Allgemein";
        // 
        // dataGridProps
        // 
        iomcy.Location = new Point(377, 10);
        // 
        // tabPageAnalog
        // 
        iomdb.AccessibleDescription = IOManagerResources.iomkg;
        iomdb.AccessibleName = IOManagerResources.iomkg;
        iomdb.Title = "Analogique";
        // 
        // tabPageBinary
        // 
        iomdc.AccessibleDescription = IOManagerResources.iomkg;
        iomdc.AccessibleName = IOManagerResources.iomkg;
        iomdc.Title = "Binaire";
        // 
        // TextSplitterModuleControl
        // 
        this.AccessibleDescription = IOManagerResources.iomkg;
        this.AccessibleName = IOManagerResources.iomkg;
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.Name = "TextSplitterModuleControl";
        //
        iomcv.ResumeLayout(false);
        iomcw.ResumeLayout(false);
        iomcw.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
        iomdb.ResumeLayout(false);
        iomdc.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion

    // perform the check and update the split of the text
    public override void iomax(object a, object b)
    {
        // perform the same things as the standard module updates
        base.iomax(a, b);

        // look up gui content & set text
        if (encoder == null ||
            encoder.ionf != iomcz)
        {
            lastParsedText = null;
            jsonRoot = null;
            encoder?.iorr();
            encoder = ionq();
        }
        UpdateModeDisplay();

        // restore splitter size
        if (this.Height <= 0)
            return;

        // The panel height is stored per module type in thousandths of the control height.
        // Example: a 134-pixel panel in a 536-pixel control is stored as 250.
        int ia = Profiler.ReadProfileInt("IOManager", "TextSplitterPanelHeight." + iomcz.iojn, (int)Math.Round(bottomPanel.Height * 1000.0 / this.Height));
        // protect against very small or very big text field
        if (ia > 10 && ia < 990) 
            bottomPanel.Height = (int)Math.Round(ia * this.Height / 1000.0);
        else bottomPanel.Height = this.Height / 4;

        lastHeight = this.Height;
    }


    // store the height of the text panel
    public override void iomay()
    {
        base.iomay();
        // store splitter size 
        if (this.Height > 0 && bottomPanel.Height > 0)
            Profiler.WriteProfileInt("IOManager", "TextSplitterPanelHeight." + iomcz.iojn, (int)Math.Round(bottomPanel.Height * 1000.0 / this.Height));
    }

    // called when the control is resized
    protected override void OnResize(EventArgs a)
    {
        base.OnResize(a);

        // adjust relative size of splitter bars
        int h = iomcw.Height;
        // Before the first real layout, lastHeight is 0, and scaling is skipped to avoid dividing
        // by zero.
        if (lastHeight == 0 || h == 0 || bottomPanel.Height == 0)
            return;

        float factor = (float)h / (float)lastHeight;
        int p = (int)Math.Round(bottomPanel.Height * factor);

        // make new position for splitter bars
        int s = h - 10 - analogSplitter.Height;
        bottomPanel.Height = Math.Max(0, Math.Min(p, s));

        lastHeight = h;
    }

    // keep the splitter below the top of the tab
    private void OnSplitterLocationChanged(object a, EventArgs b)
    {
        // check splitter
        Splitter s = a as Splitter;
        if (s == null) 
            return;

        // A splitter dragged within 10 pixels of the top is pushed back, and the panel shrinks to
        // match.
        if (s.Top < 10)
        {
            bottomPanel.Height = Math.Max(0, iomcw.Height - 10 - s.Height);
            s.Top = 10;
        }
    }

    private void UpdateModeDisplay()
    {
        switch (((iocbgz)iomcz).Mode)
        {
            case SplitMode.Fixed:
                textPanel.LineMode = false;
                infoLabel.Text = IOManagerResources.iombdo;
                infoLabel.Width = infoLabel.Parent.Width;
                addAllButton.Visible = false;
                break;
            case SplitMode.Delimited:
                textPanel.LineMode = true;
                infoLabel.Text = IOManagerResources.iombdn;
                infoLabel.Width = infoLabel.Parent.Width;
                addAllButton.Visible = false;
                break;
            case SplitMode.Json_paths:
                textPanel.LineMode = true;
                infoLabel.Text = IOManagerResources.iombdp;
                // In JSON mode, the label is shortened so it ends before the add-all button.
                infoLabel.Width = addAllButton.Left - 2;
                addAllButton.Visible = true;
                // The button is enabled only when the config is editable and valid JSON has been
                // parsed.
                addAllButton.Enabled = !iomcz.IsReadOnly && jsonRoot != null;
                break;
        }
        UpdateHighlights();
        UpdateCellEditors();
    }

    // Build a encoder object for this GUI content type
    protected virtual iomaaq ionq()
    {
        switch (iomcz.iojn)
        {
            case ModuleType.iogfw:
                return new iomaap(iomcz);
            case ModuleType.iogfy:
            case ModuleType.iogfff:
                return new iomaao(iomcz);
            default:
                return new iomaan(iomcz); // default
        }
    }

    protected override void iomar(IDiagnoseProvider a, List<DiagnoseRequest> b, ref int c)
    {
        // insert diag requests using encoder object
        if (encoder == null)
            return;

        // The count is taken before the encoder adds its requests, so everything from i onward
        // belongs to this control.
        int i = b.Count;
        encoder.ioro(a, b, ref c);

        // EXTRA request for output names !!
        if (iomcz is iocbgb &&
            iomcz.Links[0].iocah.Length > 0)
        {
            // The name request's index in the result array passed to iomac is its list index less
            // i, because the results are built in list order from i.
            nameRequestIndex = b.Count - i;

            DiagnoseRequest req = new DiagnoseRequest();
            req.RequestType = qualelia.DiagnoseRequestType.iogar;
            req.Id = (int)iomcz.Links[0].iocj;
            req.Offset = iomcz.ModuleNr;
            req.Size = (int)iomcz.iojn;
            b.Add(req);
        }
        else nameRequestIndex = Int32.MaxValue;

        // check for extra requests that we added
        if (b.Count > i)
        {
            // Without IDiagnoseProvider3 the result array stays all null, and iomac still runs so
            // the text display is refreshed.
            IDiagnoseProvider3 d3 = a as IDiagnoseProvider3;
            object[] objs = new object[b.Count - i];
            if (d3 != null)
                for (int j = 0; j < objs.Length; j++)
                    objs[j] = d3.DoCommandEx(DiagCommandType.iogas, b[i + j]);

            iomac(null, iomdh, objs);
        }
    }

    // accept call to parse diag results using encoder object
    public override void iomac(string a, int b, object[] c)
    {
        // Results addressed to another module number are ignored.
        if (iomdh != b) 
            return;

        // decode diag result using encoder object
        string text = encoder?.iorp(c);
        SetReceivedText(text);

        // examine extra diag info
        if (c != null && nameRequestIndex < c.Length)
        {
            // look up GUI content
            iocals linked = iomcz.Links[0];

            CVirtualSignalDiag[] binsigsinfo = c[nameRequestIndex] as CVirtualSignalDiag[];
            if (binsigsinfo != null)
                foreach (CVirtualSignalDiag d in binsigsinfo)
                {
                    SignalId signalId = new SignalId(d.Id);
                    iocbao sig = null;
                    // The signal number is checked against the array length, because the
                    // diagnostic result may list signals the configuration no longer has.
                    if (signalId.Digital)
                    {
                        if (signalId.SignalNr < linked.iocah.Length)
                            sig = linked.iocah[(int)signalId.SignalNr];
                    }
                    else if (signalId.SignalNr < linked.iocag.Length)
                        sig = linked.iocag[(int)signalId.SignalNr];

                    if (sig != null)
                        sig.CurrentValue = d.Value;
                }
        }

        addAllButton.Enabled = (!iomcz.IsReadOnly && jsonRoot != null);
    }

    // property changed by user
    protected override void iomae(object a, PropertyValueChangedEventArgs b)
    {
        string pi = b.ChangedItem.PropertyDescriptor.Name;

        // update text in text box
        if (pi == "Encoding"
            || encoder != null && encoder.iorq(pi))
        {
            textPanel.Text = "";
            ioml();
        }
        // parse text and filter
        else if (pi == "Mode")
        {
            // Clearing the cache makes ShowJson rebuild the view under the new mode.
            lastParsedText = null;
            jsonRoot = null;

            iong();
            iomr();
            UpdateModeDisplay();
        }

        // specific part handled by base class
        base.iomae(a, b);
    }

    // Adjust split mode within help file url 
    protected override void iomaz(iomcm a, iocahb b, bool c)
    {
        base.iomaz(a, b, c);

        // Append specific mode to help topic
        if (((iocbgz)iomcz).Mode == SplitMode.Delimited)
            a.wt += ".Delimited";
        else if (((iocbgz)iomcz).Mode == SplitMode.Json_paths)
            a.wt += ".Json";
    }

    // update text box and parse text in grid rows
    protected void SetReceivedText(string a)
    {
        // Null is treated as an empty receive, so each mode still renders a view.
        if (a == null)
            a = "";

        iocbgz sz = iomcz as iocbgz;
        if (sz != null)
        {
            switch (sz.Mode)
            {
                case SplitMode.Delimited:
                    textPanel.Lines = sz.iocc(a, false);
                    break;
                case SplitMode.Json_paths:
                    JToken t = sz.ioce(a, false);
                    ShowJson(a, t);
                    break;
                default:
                    textPanel.Text = sz.iocb(a, false);
                    break;
            }
        }
        else
            textPanel.Text = a;

        iomaj();
    }

    // parse JSON string into text box
    private void ShowJson(string a, JToken token)
    {
        // The same text arriving again is not parsed or rendered a second time. Mode and encoder
        // changes reset lastParsedText to null to force a rebuild.
        if (lastParsedText == a)
            return;

        if (token == null)
        {
            // clear token, so selects are ignored
            lastParsedText = a;
            jsonRoot = null;
            List<iomfi.Highlight> h = new List<iomfi.Highlight>();

            // An empty or whitespace payload shows a fixed message with a red highlight at
            // position 0.
            if (string.IsNullOrWhiteSpace(a))
            {
                textPanel.Lines = new string[] { "The received JSON content was empty." };
                textPanel.AutoSize = true;
                h.Add(new iomfi.Highlight(Color.FromArgb(128, Color.Red), 0, 0));
            }
            else
            {
                JsonErrorReader reader = new JsonErrorReader(a);

                string[] msg1 = reader.ErrorMessageParts;    // error message
                string[] msg2 = SplitLines(reader.ParsedText);  // text that could be read
                string[] msg3 = SplitLines(reader.TextBeforeError);
                string[] msg4 = reader.SplitRemainder(50);

                LineBuffer s = new LineBuffer()
                {
                    Lines = new string[msg1.Length + msg2.Length + 1 + msg3.Length + 1 + msg4.Length],
                    Count = 0,
                };

                AppendLines(msg1, ref s);
                // The parsed text is the indented echo of the tokens that could be read.
                AppendLines(msg2, ref s);
                // This skips one slot as an empty line between the parsed text and the text before
                // the error.
                s.Count++;
                AppendLines(msg3, ref s);
                s.Count++;
                AppendLines(msg4, ref s);

                textPanel.Lines = s.Lines;

                // t counts display lines. It marks the error-message lines in red first, then
                // skips past the parsed-text lines.
                int t = 0;
                for (int i = 0; i < msg1.Length; i++)
                {
                    h.Add(new iomfi.Highlight(Color.FromArgb(128, Color.Red), t, t));
                    t++;
                }

                t += msg2.Length;
                // This loop runs msg1.Length times, not msg3.Length, so the orange lines are
                // counted from the error message.
                for (int i = 0; i < msg1.Length; i++)
                {
                    h.Add(new iomfi.Highlight(Color.FromArgb(128, Color.Orange), t, t));
                    t++;
                }
            }
            textPanel.SetHighlights(h);

        }
        else
        {
            lastParsedText = a;

            // format JSON text in grid regardless parsing error
            StringBuilder sb = new StringBuilder((int)(a.Length * 1.1));
            JsonTextWriter writer = new JsonTextWriter(new StringWriter(sb));
            writer.Formatting = Formatting.Indented;
            writer.CloseOutput = true;
            token.WriteTo(writer);
            writer.Close();

            string res2 = sb.ToString();
            // The indented text is parsed again, so the line numbers in jsonRoot match the
            // displayed lines. FindJsonPathPosition and FindValueAtLine depend on that.
            token = iocbgz.iocf(res2, null);
            jsonRoot = token;
            // Lines are split on CRLF only, which matches the newlines JsonTextWriter writes on
            // Windows.
            textPanel.Lines = res2.Split(new string[] { "\r\n" }, StringSplitOptions.None);

            UpdateHighlights();
        }
    }

    // search other token with specified line number (from <0 accepted)
    // result can be null, or have wrong position value
    private JValue FindValueAtLine(JToken token, int lineNr)
    {
        foreach (JToken t in token.Children())
        {
            var ljt = t as JValue;
            var ljc = t as IJsonLineInfo;

            if (ljc != null)
            {
                // Children are visited in document order, so once a token lies past the wanted
                // line, the search can stop.
                if (ljc.LineNumber > lineNr)
                    return null;

                if (ljc.LineNumber == lineNr
                    && ljt != null)
                    return ljt;
            }

            JValue fv = this.FindValueAtLine(t, lineNr);
            if (fv != null)
                return fv;
        }

        return null;
    }

    // search index of json path in text document, or (-10,-10) when not in document
    private Point FindJsonPathPosition(string path)
    {
        if (jsonRoot != null &&
            !string.IsNullOrEmpty(path))
        {
            try
            {
                var q = jsonRoot.SelectToken(path) as IJsonLineInfo;
                if (q != null)
                    return new Point(q.LineNumber - 1, q.LinePosition - 1);
            }
            catch (Exception)
            { }
        }

        // (-10,-10) marks a path that was not found. Callers test X >= 0 before using it.
        return new Point(-10, -10);
    }

    // add all Json tokens of leaf type to the grid
    private void OnAddAllJsonValuesClick(object a, EventArgs b)
    {
        if (MessageBox.Show(this, global::iomf.ioma("AddAllJsonValuesConfirmation"), addAllButton.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            return;
        if (jsonRoot == null)
            return;

        iocals linked = iomcz.Links[0];

        // When the linked arrays are null, 32 rows are used as the default count.
        int maxd = linked.iocag?.Length ?? 32;
        int maxb = linked.iocah?.Length ?? 32;

        List<iocbhb> analog = new List<iocbhb>();
        List<iocbhc> digi = new List<iocbhc>();

        // Leading connected digital channels are kept as they are. JSON booleans are then appended
        // after them, and the analog list starts empty.
        foreach (iocbhc d in linked.iocah)
        {
            if (d.iogs == iocqz.Unconnected)
                break;  // keep only the leading connected channels

            digi.Add(d);
        }

        // parse token for output names, considering line info
        AddJsonValues(jsonRoot, analog, digi, linked);

        // optionally add extra empty rows at the end
        for (int i = analog.Count; i < maxd; i++)
        {
            iocbhb an = new iocbhb(linked, i);
            ((iocbao)an).iogt = DataType.Text;
            analog.Add(an);
        }

        for (int i = digi.Count; i < maxb; i++)
        {
            iocbhc a2 = new iocbhc(linked, i);
            digi.Add(a2);
        }

        // The channel arrays are replaced as a whole, then the grids are refreshed with iomr and
        // the highlights are redrawn.
        linked.iocag = analog.ToArray();
        linked.iocah = digi.ToArray();
        iomr();
        UpdateHighlights();
    }

    private void AddJsonValues(JToken t, List<iocbhb> alog, List<iocbhc> dig, iocals linked)
    {
        // loop over all children
        foreach (JToken tok in t.Children())
        {
            // process basic JSON values (having name and value)
            var tokval = tok as JValue;
            if (tokval != null)
            {
                iocbha channel;

                // select remaining analog or digital record, based on type 
                if (tokval.Type == JTokenType.Boolean)
                {
                    // digi
                    var digi = new iocbhc(linked, dig.Count);
                    channel = digi;
                    dig.Add(digi);
                }
                else
                {
                    // analog
                    var ana = new iocbhb(linked, alog.Count);
                    channel = ana;
                    alog.Add(ana);
                }

                // copy name
                channel.JsonPath = tokval.Path;
                channel.NameWithoutPrefix = channel.JsonPath;

                // select type
                switch (tokval.Type)
                {
                    case JTokenType.Integer:
                    case JTokenType.Float:
                        channel.iogt = DataType.Real;
                        break;
                    // Boolean channels keep the data type their constructor gave them.
                    case JTokenType.Boolean:
                        break;
                    default:
                        channel.iogt = DataType.Text;
                        break;
                }

                // select channel at once
                channel.Active = true;
            }
            else
            {
                // process non-leaf tokens
                AddJsonValues(tok, alog, dig, linked);
            }
        }
    }

    // update the highlighted text ranges, based on the split mode
    private void UpdateHighlights()
    {
        var mode = ((iocbgz)iomcz).Mode;

        // get all data of interest
        var dd = iomcz.iocj(iocahb.File, true);
        var db = iomcz.iocl(iocahb.File, true);
        List<iomfi.Highlight> listdata = new List<iomfi.Highlight>(dd.Length + db.Length);
        if (mode == SplitMode.Json_paths)
        {
            //  Collect Json data locations
            if (jsonRoot != null)
            {
                AddJsonPositions(listdata, dd);
                AddJsonPositions(listdata, db);
            }
        }
        else
        {
            //  Collect start and stop positions
            AddIndexPositions(listdata, dd);
            AddIndexPositions(listdata, db);
        }

        textPanel.SetHighlights(listdata);
    }

    // collect text positions for Json paths
    private void AddJsonPositions(List<iomfi.Highlight> list, iocbao[] dataArray)
    {
        foreach (var data in dataArray)
        {
            // check if signal is active in Json mode
            var ana = (iocbha)data;
            if (ana.Active)
            {
                Point p = FindJsonPathPosition(ana.JsonPath);
                if (p.X >= 0)
                    list.Add(new iomfi.Highlight(p.X, p.Y));
            }
        }
    }

    // collect text positions for split text data
    private void AddIndexPositions(List<iomfi.Highlight> list, iocbao[] dataArray)
    {
        foreach (var data in dataArray)
        {
            // check if signal is active in Text split mode
            var ana = (iocbha)data;
            if (ana.Active)
                list.Add(new iomfi.Highlight(ana.StartIndex, ana.StopIndex));
        }
    }

    // set cell editors for this configuration
    private void UpdateCellEditors()
    {
        for (int i = 0; i < gridViews.Length; i++)
        {
            GridColumn startColumn = gridViews[i].Columns["StartIndex"];
            GridColumn pathColumn = gridViews[i].Columns["JsonPath"];

            // refresh edit
            RepositoryItemSpinEdit spin = spinEdits[i];
            // The spin editor is swapped only when the column's editor object changed. The old
            // handler is removed first, so events are not attached twice.
            if (spin != startColumn?.ColumnEdit)
            {
                if (spin != null)
                    spin.EditValueChanging -= new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.OnIndexEditValueChanging);

                spin = startColumn?.ColumnEdit as RepositoryItemSpinEdit;
                if (spin != null)
                {
                    spin.Appearance.BackColor = Color.Yellow;
                    spin.Appearance.Options.UseBackColor = true;
                    spin.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.OnIndexEditValueChanging);
                }

                spinEdits[i] = spin;
            }

            // refresh edit
            RepositoryItemTextEdit text = textEdits[i];
            if (text != pathColumn?.ColumnEdit)
            {
                text = pathColumn?.ColumnEdit as RepositoryItemTextEdit;
                if (text != null)
                {
                    text.Appearance.BackColor = Color.Yellow;
                    text.Appearance.Options.UseBackColor = true;
                }

                textEdits[i] = text;
            }
        }
    }

    // external signed update in grid
    private void OnIndexEditValueChanging(object a, DevExpress.XtraEditors.Controls.ChangingEventArgs b)
    {
        GridView focus = GetActiveGridView();

        // focus on either digital or analog source
        var q = focus.GetFocusedRow() as iocbha;
        if (q == null)
            return;

        try
        {
            // see what column sent the hook
            if (focus.FocusedColumn.FieldName == "StartIndex")
                q.StartIndex = Convert.ToInt32(b.NewValue);
            else if (focus.FocusedColumn.FieldName == "StopIndex")
                q.StopIndex = Convert.ToInt32(b.NewValue);
            else
                return;

            // ensure record is selected
            if (!q.Active)
            {
                q.Active = true;
                focus.SetFocusedRowCellValue("Active", true);
            }

            // show new selection in text
            textPanel.Select(q.StartIndex, q.StopIndex);
            UpdateHighlights();

            UpdateStringDataType(q as iocbhb, focus.FocusedRowHandle);
        }

        catch (Exception)
        {
            // somewhere in the text box an error occurred. In this case we can safely ignore (and not apply) the changes the user made.
        }
    }

    // return true if the cell is full highlighted
    private bool IsHighlightColumn(GridColumn b)
    {
        return b != null
            && (b.FieldName == "StartIndex"
            || b.FieldName == "StopIndex"
            || b.FieldName == "JsonPath");
    }

    private void OnCustomDrawCell(object a, RowCellCustomDrawEventArgs e)
    {
        GridView view = a as GridView;
        if (view == null) 
            return;

        // is focused cell?
        if (e.RowHandle == view.FocusedRowHandle
            && view.FocusedColumn == e.Column
            && IsHighlightColumn(e.Column))
        {
            e.Appearance.BackColor = Color.Yellow;
            e.Appearance.ForeColor = Color.Black;
        }
    }

    // grid move to new row : select new text range
    private void OnFocusedRowChanged(object a, FocusedRowChangedEventArgs e)
    {
        GridView view = a as GridView;
        if (view == null) 
            return;

        iocbha data = view.GetRow(e.FocusedRowHandle) as iocbha;
        if (data != null)
        {
            if (((iocbgz)iomcz).Mode == SplitMode.Json_paths)
            {
                Point p = FindJsonPathPosition(data.JsonPath);
                textPanel.Select(p.X, p.Y);
            }
            else
                textPanel.Select(data.StartIndex, data.StopIndex);
        }

        // remember hover position
        if (IsHighlightColumn(view.FocusedColumn))
            hoverRowHandle = e.FocusedRowHandle;
    }

    private void OnFocusedColumnChanged(object a, FocusedColumnChangedEventArgs e)
    {
        // The text panel selects only while a start, stop or path cell has focus, and the hover
        // row follows that cell.
        if (IsHighlightColumn(e.FocusedColumn))
        {
            hoverRowHandle = e.FocusedColumn.View.FocusedRowHandle;
            textPanel.SelectionEnabled = true;
        }
        else
        {
            hoverRowHandle = -1;
            textPanel.SelectionEnabled = false;
        }
    }

    // external data was set in selection 
    private void OnTextSelectionChanged(int index, int length)
    {
        GridView view = GetActiveGridView();

        // Only a selection made in the text panel while the highlighted cell's row is focused
        // writes back to the grid. This keeps programmatic selections from overwriting rows.
        if (textPanel.Focused
            && view.FocusedRowHandle == hoverRowHandle)
        {
            if (((iocbgz)iomcz).Mode == SplitMode.Json_paths)
            {
                // select source record, either Json mode
                if (jsonRoot == null)
                    return;

                // skip rows that already hold a Json path
                string j0 = view.GetFocusedRowCellValue("JsonPath") as string;
                // Rows whose path already starts with "$" are never overwritten by clicking in the
                // text.
                if (j0 != null && j0.StartsWith("$"))
                    return;

                // The selection index is a zero-based line, and JSON line info is one-based.
                JValue t = FindValueAtLine(jsonRoot, index + 1);
                if (t == null)
                    return;

                // add token path name
                updatingFromText = true;
                var path = t.Path;

                // Booleans belong in the binary grid (index 1), and all other values belong in the
                // analog grid (index 0). gridViews follows the same order as the tabs.
                int gridIndex = t.Type == JTokenType.Boolean ? 1 : 0; // DigiTab or AnaTab

                iocbao fi = null;
                if (view == gridViews[gridIndex])
                    fi = view.GetFocusedRow() as iocbao;
                else
                {
                    // change tab when needed
                    iomcv.SelectedTab = gridIndex == 1 ? iomdc : iomdb;

                    // update focused grid
                    view = gridViews[gridIndex];

                    // When the tab is switched, the first row without a JSON path gets the value.
                    for (int i = 0; i < view.DataRowCount; i++)
                    {
                        var row = view.GetRow(i) as iocbha;
                        if (string.IsNullOrWhiteSpace(row.JsonPath))
                        {
                            fi = row as iocbao;

                            // adjust visible and selected record
                            view.ClearSelection();
                            view.SelectRow(i);
                            break;
                        }
                    }
                }


                if (fi != null)
                {
                    // field no longer has same name as source
                    bool b = string.IsNullOrEmpty(fi.NameWithoutPrefix) || fi.NameWithoutPrefix == j0;
                    
                    // The signal number is used as the row handle, which assumes the rows are in
                    // signal order without sorting.
                    view.SetRowCellValue(fi.SignalNr, "JsonPath", path);
                    if (b)
                        view.SetRowCellValue(fi.SignalNr, "NameWithoutPrefix", path);

                    updatingFromText = false;
                    UpdateHighlights();
                    UpdateStringDataType(fi as iocbhb, view.FocusedRowHandle);
                }
                updatingFromText = false;
            }
            else
            {
                updatingFromText = true;
                view.SetFocusedRowCellValue("StartIndex", index);
                // In fixed mode, length is written to StopIndex as sent, so the selection callback
                // must pass the stop position in that argument.
                if (!textPanel.LineMode)
                    view.SetFocusedRowCellValue("StopIndex", length);
                updatingFromText = false;

                UpdateHighlights();
                UpdateStringDataType(view.GetFocusedRow() as iocbhb, view.FocusedRowHandle);
            }
        }
    }

    // grid has update event : update data from cell
    private void OnGridCellValueChanged(object a, iomcd b)
    {
        if (b.iomb == "Active")
        {
            UpdateHighlights();
            return;
        }

        var grid = a as z;
        if (grid == null) 
            return;

        if (b.iomb == "StartIndex" || b.iomb == "StopIndex")
        {
            iocbha sj = b.ioma as iocbha;
            if (sj != null)
            {
                // Editing either index turns the channel on, the same as editing in the spin
                // editor.
                sj.Active = true;

                // prevent updates if not needed
                if (!updatingFromText)
                {
                    textPanel.Select(sj.StartIndex, sj.StopIndex);
                    UpdateHighlights();
                    UpdateStringDataType(sj as iocbhb, int.MinValue);
                }
            }
        }
        else if (b.iomb == "JsonPath")
        {
            iocbha ij = b.ioma as iocbha;
            if (ij == null)
                return;

            iocrd dz = ij as iocrd;
            // Connected signals keep their JSON path, so the text panel and the name are not
            // updated for them.
            if (dz != null && dz.iogs != iocqz.Unconnected)
                return;

            ij.Active = !string.IsNullOrEmpty(ij.JsonPath);
            // prevent updates if not needed
            if (updatingFromText)
                return;

            Point p = FindJsonPathPosition(ij.JsonPath);
            textPanel.Select(p.X, p.Y);

            UpdateHighlights();

            if (p.X >= 0)
                UpdateStringDataType(ij as iocbhb, int.MinValue);

            // also update name when it has not diverted
            string oldJsonPath = b.iomg as string;
            // The name is renamed only for a real row handle, and only when it has not moved away
            // from the old path.
            if (b.iomf != int.MinValue
                && oldJsonPath != null
                && (b.ioma.NameWithoutPrefix == oldJsonPath
                    || string.IsNullOrEmpty(b.ioma.NameWithoutPrefix)))
            {
                grid.iomb.SetRowCellValue(b.iomf, "NameWithoutPrefix", ij.JsonPath);
            }
        }
        else if (b.iomb == "RawDataTypeString")
        {
            string t = b.iomc as string;
            // The length is adjusted only when a STRING type is chosen; other types are left as
            // they are.
            if (t != null && t.StartsWith("STRING"))
                UpdateStringDataType(b.ioma as iocbhb, b.iomf);
        }
    }

    // adjust the length of a text data type to the selected range
    private void UpdateStringDataType(iocbhb ichan, int prop)
    {
        if (ichan == null)
            return;

        // deal with any DataType change
        if (DataTypeExt.IsText(((iocbao)ichan).iogt))
        {
            // The string length follows the selected range, clamped to 1..65535. Example:
            // StartIndex 5 and StopIndex 9 gives STRING of 5.
            int size = Math.Max(1, Math.Min(65535, Math.Abs(ichan.StopIndex - ichan.StartIndex) + 1));
            // In Delimited and Json modes, textPanel.LineMode is true, and a plain String type without
            // a fixed length is used.
            DataType newDataType = textPanel.LineMode
                ? DataType.Text
                : DataTypeExt.CreateStringType(false, size);

            if (((iocbao)ichan).iogt != newDataType)
            {
                ((iocbao)ichan).iogt = newDataType;
                // int.MinValue means no known row handle, so the grid is only told to redraw.
                if (prop != int.MinValue)
                    gridViews[0].SetRowCellValue(prop, "RawDataTypeString", ((iocbao)ichan).RawDataTypeString);
                else
                    gridViews[0].LayoutChanged();
            }
        }
    }

    // filter only applies to text data types
    private void DisableFilterForNonText(GridView a, iombz b)
    {
        switch (b.iomc.FieldName)
        {
            case "Filter":
                string t = a.GetRowCellValue(b.iomb, "RawDataTypeString") as string;
                // The Filter cell is locked for any type not starting with STRING. Rows with no
                // type string stay editable.
                if (t != null && !t.StartsWith("STRING"))
                    b.ioma = true;
                break;
            default:
                break;
        }
    }

    // prohibit input in some columns
    private void DisableConnectedBinaryEditing(GridView a, iombz b)
    {
        switch (b.iomc.FieldName)
        {
            case "JsonPath":
            case "StartIndex":
            case "StopIndex":
                // no input for connected signals
                var d = a.GetRow(b.iomb) as iocbhc;
                // For connected binary signals, index and path cells are locked.
                if (d != null && d.iogs != iocqz.Unconnected)
                    b.ioma = true;
                break;
            default:
                break;
        }
    }

    // external key passthrough - skip enter 
    private void OnTextKeyPress(object a, System.Windows.Forms.KeyPressEventArgs e)
    {
        GridView view = GetActiveGridView();
        int focus = view.FocusedRowHandle;

        // get displayed text for netto name
        string bb = view.GetRowCellValue(focus, "NameWithoutPrefix") as string;

        // Keys typed in the text panel edit the focused row's name instead of the text. Backspace
        // (8) removes the last character, and tab (9) is ignored.
        if (e.KeyChar == (char)8) // smart backspace
        {
            if (bb != null && bb.Length > 0)
                bb = bb.Remove(bb.Length - 1, 1);
        }
        else
        {
            if (e.KeyChar == (char)9) // skip tab
                return;
            bb += e.KeyChar.ToString();
        }

        view.SetRowCellValue(focus, "NameWithoutPrefix", bb);
        e.Handled = true;
    }

    // get active GridView
    private GridView GetActiveGridView()
    {
        // The binary tab uses the second view, and every other tab uses the analog view.
        if (iomcv.SelectedTab == iomdc)
            return gridViews[1];

        return gridViews[0];
    }

    // handle cursor navigation outside the edit control
    private void OnTextKeyDown(object a, System.Windows.Forms.KeyEventArgs e)
    {
        GridView view = GetActiveGridView();
        // int.MinValue is the grid's invalid row handle, meaning no row is focused.
        if (view.FocusedRowHandle == int.MinValue)
            return;

        if (e.KeyCode == System.Windows.Forms.Keys.Return
            || e.KeyCode == System.Windows.Forms.Keys.Down)
        {
            // Return or Down moves to the next row. The grid handles a handle past the end.
            view.FocusedRowHandle = view.FocusedRowHandle + 1;
            e.Handled = true;
        }
        else if (e.KeyCode == System.Windows.Forms.Keys.Up)
        {
            if (view.FocusedRowHandle > 0)
                view.FocusedRowHandle = view.FocusedRowHandle - 1;
            e.Handled = true;
        }
    }

    // split a string to lines
    internal static string[] SplitLines(string atPath)
    {
        return atPath.Split(new string[] { "\r\n" }, StringSplitOptions.None);
    }

    private static void AppendLines(string[] src, ref LineBuffer dst)
    {
        System.Array.Copy(src, 0, dst.Lines, dst.Count, src.Length);
        dst.Count += src.Length;
    }

    private class JsonErrorReader
    {
        private Newtonsoft.Json.JsonReaderException readerError;

        // text of all tokens that could be read
        private readonly string parsedText;

        // remainder of text that wasn't readable
        private string remainingText;

        // part of source text just before first error
        private string textBeforeError;

        // position not found
        private const int NotFound = -1;

        public JsonErrorReader(string content)
        {
            ReaderState state = default(ReaderState);

            // Use this style so we can access text after error has happened
            using (var sw = new StringReader(content))
            using (var reader = new JsonTextReader(sw)
            {
                DateParseHandling = DateParseHandling.None
            })
            {
                state.Reader = reader;
                state.Line = 0;
                state.Char = 0;

                StringBuilder sb = new StringBuilder();
                // Indentation of one space keeps the echoed partial JSON compact in the text
                // panel.
                var jsonWriter = new JsonTextWriter(new StringWriter(sb)) { Formatting = Formatting.Indented, Indentation = 1, IndentChar = ' ', QuoteName = true, QuoteChar = '"' };


                while (this.ReadNext(ref state))
                {
                    switch (reader.TokenType)
                    {
                        case JsonToken.StartObject:
                            jsonWriter.WriteStartObject();
                            break;
                        case JsonToken.StartArray:
                            jsonWriter.WriteStartArray();
                            break;
                        case JsonToken.EndArray:
                            jsonWriter.WriteEndArray();
                            break;
                        case JsonToken.PropertyName:
                            jsonWriter.WritePropertyName(reader.Value.ToString());
                            break;
                        case JsonToken.EndObject:
                            jsonWriter.WriteEndObject();
                            break;
                        case JsonToken.Boolean:
                        case JsonToken.String:
                        case JsonToken.Integer:
                        case JsonToken.Float:
                            jsonWriter.WriteValue(reader.Value);
                            break;
                        case JsonToken.Null:
                            jsonWriter.WriteNull();
                            break;
                        case JsonToken.Comment:
                            jsonWriter.WriteComment(reader.Value.ToString());
                            break;
                        case JsonToken.Undefined:
                            jsonWriter.WriteUndefined();
                            break;
                        case JsonToken.Raw:
                            jsonWriter.WriteRaw(reader.Value.ToString());
                            break;
                        case JsonToken.Date:
                        case JsonToken.Bytes:
                            jsonWriter.WriteToken(reader);
                            break;

                        default:
                        case JsonToken.None:
                            // Token types with no writer case are written as a description line,
                            // so nothing is silently dropped from the echo.
                            sb.Append($"Token type: {reader.TokenType}, value: #{reader.Value}#, Depth: {reader.Depth}, Path: {reader.Path}");
                            break;
                    }
                }
                this.parsedText = sb.ToString();
                // Whatever the reader has not yet taken from the StringReader is kept as the raw
                // remainder. DetermineErrorText then replaces it using the error position.
                this.RemainingText = sw.ReadToEnd();
                this.DetermineErrorText(content, state.Line, state.Char);
            }
        }

        private Newtonsoft.Json.JsonReaderException ReaderError
        {
            get => readerError;
            set { readerError = value; }
        }

        // may be empty string, if reader error has message without '.'
        internal string[] ErrorMessageParts => this.ReaderError?.Message?.Split('.') ?? System.Array.Empty<string>();

        // formatted text of all tokens read before the error
        internal string ParsedText => parsedText;

        /// <summary>
        /// Text remaining after the JsonReader error.
        /// If there was no error, this string is always empty.
        /// </summary>
        internal string RemainingText
        {
            get => remainingText;
            private set { remainingText = value; }
        }

        /// <summary>
        /// Starts where the reader stood before the failing read.
        /// Ends at character where error occurred.
        /// If there was no error, this string is always empty.
        /// </summary>
        internal string TextBeforeError
        {
            get => textBeforeError;
            private set { textBeforeError = value; }
        }

        private void DetermineErrorText(string content, int atLine, int atChar)
        {
            // in case of null error, all text was checked and nothing was left over
            if (this.ReaderError == null)
            {
                TextBeforeError = "";
                RemainingText = "";
                return;
            }

            // in case file didn't start with bracket (error occurs before reading )
            if (this.ReaderError.LineNumber == 0)
            {
                TextBeforeError = "(Bad beginning of JSON content)";
                RemainingText = content;
                return;
            }

            // as rule, start of remaining text is right where reader error occurred
            int startRemain = atLine == 0 ? 0 : FindCharIndex(content, atLine, atChar);
            // The reader reports one-based line and column numbers, which FindCharIndex expects.
            int endRemain = FindCharIndex(content, this.ReaderError.LineNumber, this.ReaderError.LinePosition);

            if (startRemain == NotFound || endRemain == NotFound)
            {
                TextBeforeError = "";
                // If the end position is NotFound (-1), it is clamped to 0 and the whole content
                // becomes the remainder.
                RemainingText = content.Substring(Math.Max(endRemain, 0));
            }
            else
            {
                TextBeforeError = content.Substring(startRemain, (endRemain - startRemain));
                RemainingText = content.Substring(endRemain);
            }
        }

        /// <summary>
        /// determines char index of a line and position in the source
        /// </summary>
        private int FindCharIndex(string content, int formerLine, int formatPos)
        {
            // Builds a pattern that skips (line - 1) whole lines and then (pos - 1) characters;
            // the match length minus one is the zero-based index of that character. Example: line
            // 2, position 3 in "ab\ncde" matches "ab\ncd", length 5, index 4, which is 'e'.
            string expr = string.Format("^([^\\n]*\\n){{{0}}}[^\\n\\r]{{{1}}}", formerLine - 1, formatPos - 1);
            Match match = Regex.Match(content, expr, RegexOptions.Singleline);

            // A pattern that cannot reach the requested line or column gives no capture, so the
            // position lies outside the content and NotFound is returned.
            if (match.Groups[0].Captures.Count == 0)
            {
                TextBeforeError = string.Format("(Line {0}, character {1} not found in content)", formerLine, formatPos);
                return NotFound;
            }

            // The minus one turns the match length into the index of its last character.
            return match.Groups[0].Captures[0].Length - 1;
        }

        // splits remaining text into chunks of maximum specified size
        internal string[] SplitRemainder(int chunkSize)
        {
            return SplitIntoChunks(chunkSize).ToArray();
        }

        private IEnumerable<string> SplitIntoChunks(int chunkSize)
        {
            int i = 0;
            // Chunks have exactly chunkSize characters, and the last one holds what is left.
            // Example: 120 characters with size 50 gives chunks of 50, 50 and 20.
            for (; i + chunkSize < RemainingText.Length; i += chunkSize)
                yield return RemainingText.Substring(i, chunkSize);

            if (i < RemainingText.Length)
                yield return RemainingText.Substring(i);
        }

        // read the next token, remembering the position before the read
        private bool ReadNext(ref ReaderState state)
        {
            try
            {
                // The position is stored before Read so that, when Read throws, the state still
                // holds where the failing read began. DetermineErrorText uses this as the start of
                // TextBeforeError.
                state.Line = state.Reader.LineNumber;
                state.Char = state.Reader.LinePosition;

                return state.Reader.Read();
            }
            catch (JsonReaderException ex)
            {
                // Only the first error is kept, because returning false ends the read loop in the
                // constructor.
                this.ReaderError = ex;
                return false;
            }
        }

        private struct ReaderState
        {
            public int Line;
            public JsonTextReader Reader;
            public int Char;
        }
    }

    private struct LineBuffer
    {
        public string[] Lines;
        public int Count;
    }
}
