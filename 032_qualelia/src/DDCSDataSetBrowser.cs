/// <summary>
/// Dialog that lets the user pick a DDCS data-set address, either a value or a single bit of it,
/// and hand it to the host. While the form is visible, a one-second timer queues a background scan
/// that sends an XML data-set request to the module and stores the parsed reply. The next tick
/// after the scan finishes merges that reply into the tree in place and keeps the current
/// selection. Selecting a tree node writes its address into the text box, and typing an address
/// selects the matching node; the updating flag keeps these two paths from triggering each other.
/// The analog/digital choice decides whether value nodes carry sixteen bit children and which
/// addresses can be added.
/// </summary>
internal class DDCSDataSetBrowser : System.Windows.Forms.Form
{
    private iomhb host;
    /// <summary>
    /// Set while code changes the tree or text box itself, so the selection, text and radio
    /// handlers return early instead of echoing the change back.
    /// </summary>
    private bool updating;
    private System.Drawing.Image okImage;
    private System.Drawing.Image errorImage;
    /// <summary>
    /// 0 when no scan is running, 1 while ScanDataSets is queued or running; the timer sets it on
    /// the UI thread and ScanDataSets resets it on the pool thread in its finally block.
    /// </summary>
    private int scanState;
    /// <summary>
    /// Last reply shown in the tree, kept so that switching analog/digital can rebuild the tree
    /// without a new scan.
    /// </summary>
    private qualelia.IoConfiguration.Xml.ScanForDataSetsData displayedDataSets;
    /// <summary>
    /// Written by the background scan and picked up by the timer once scanState is back to 0.
    /// </summary>
    private qualelia.IoConfiguration.Xml.ScanForDataSetsData scannedDataSets;
    /// <summary>
    /// When true, the next request asks for a 500 ms measurement; cleared after a non-empty reply
    /// and set again on every visibility change.
    /// </summary>
    private bool measureOnNextScan;
    /// <summary>
    /// Copy of ckShowNames taken on the UI thread when a scan is queued, so the pool thread does
    /// not read the control.
    /// </summary>
    private bool includeText;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox tbAddress;
    private System.Windows.Forms.Label label2;
    private Crownwood.DotNetMagic.Controls.TreeControl treeSym;
    private System.Windows.Forms.Button btCancel;
    private System.Windows.Forms.Button btAdd;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.Timer timerRefresh;
    private System.Windows.Forms.CheckBox ckShowNames;
    private System.Windows.Forms.RadioButton rbAnalog;
    private System.Windows.Forms.RadioButton rbDigital;
    private System.Windows.Forms.Label label1;

    public DDCSDataSetBrowser(iomhb host)
    {
        okImage = qualelia.Client.IOManagerResources.iomaip;
        errorImage = qualelia.Client.IOManagerResources.iomaiq;
        measureOnNextScan = true;
        InitializeComponent();
        // host must be set before the radio buttons below, because setting Checked can raise
        // rbAnalog_CheckedChanged, which calls host.
        this.host = host;
        System.Drawing.Bitmap symbols = global::iomf.dye("DDCSSymbols.bmp");
        imageList1.Images.AddStrip(symbols);
        // These choices are saved back to the same profile keys in btAdd_Click.
        ckShowNames.Checked = qualelia.Utility.Profiler.ReadProfileBool("DDCSDataSet", "ShowNames", false);
        rbAnalog.Checked = qualelia.Utility.Profiler.ReadProfileBool("DDCSDataSet", "Analog", true);
        rbDigital.Checked = !rbAnalog.Checked;
    }

    /// <summary>
    /// Setting the text raises tbAddress_TextChanged, which selects the matching node and sets
    /// btAdd.
    /// </summary>
    public string Address
    {
        get
        {
            return tbAddress.Text;
        }
        set
        {
            tbAddress.Text = value;
        }
    }

    public bool IsAnalog
    {
        get
        {
            return rbAnalog.Checked;
        }
    }

    /// <summary>
    /// Merges the scan entries into the existing tree instead of rebuilding it, so expansion and
    /// selection survive. It expects entries sorted ascending by data set, then entry number,
    /// written as "D.E". Group nodes carry the data set as Tag and entry nodes the entry number.
    /// groupIndex and entryIndex walk the existing nodes like a sorted merge: equal tags are
    /// reused, the new node is inserted before a larger tag, and smaller tags the list skipped are
    /// removed.
    /// </summary>
    private void UpdateTree(System.Collections.Generic.List<qualelia.IoConfiguration.Xml.DataSetEntryData> entries)
    {
        updating = true;
        // The selection is kept as its key string and looked up again at the end, because the
        // merge may remove or replace the selected node.
        string selectedKey = null;
        if (treeSym.SelectedNode != null)
        {
            selectedKey = treeSym.SelectedNode.Key.ToString();
        }
        Crownwood.DotNetMagic.Controls.NodeCollection groupNodes = treeSym.Nodes;
        int groupIndex = 0;
        int entryIndex = 0;
        // Data set of the previous entry, or -1 after a stale group was removed; tells the group
        // loop whether a smaller group is the one just filled (step past it) or a leftover (delete
        // it).
        int lastDataSet = -1;
        bool invalid = false;
        try
        {
            foreach (qualelia.IoConfiguration.Xml.DataSetEntryData entry in entries)
            {
                string[] parts = entry.Number.Split('.');
                // Numbers without a dot or with non-numeric parts are skipped and only flagged for
                // the log; the other entries are still merged.
                if (parts.Length < 2)
                {
                    invalid = true;
                    continue;
                }
                int dataSet;
                int entryNumber;
                if (!int.TryParse(parts[0], out dataSet) || !int.TryParse(parts[1], out entryNumber))
                {
                    invalid = true;
                    continue;
                }
                Crownwood.DotNetMagic.Controls.Node groupNode = null;
                // Example: groups [1,3,5] and entries 1.1, 1.2, 4.1. At 4.1, group 1 equals
                // lastDataSet, so the index moves past it and its children after the second are
                // trimmed. Group 3 was not in the list, so it is removed. Group 5 is larger, so
                // the loop stops and group 4 is inserted before it.
                while (groupIndex < groupNodes.Count)
                {
                    Crownwood.DotNetMagic.Controls.Node node = groupNodes[groupIndex];
                    int tag = (int)node.Tag;
                    if (dataSet == tag)
                    {
                        groupNode = node;
                        break;
                    }
                    else if (dataSet <= tag)
                    {
                        break;
                    }
                    else if (lastDataSet != tag)
                    {
                        node.Remove();
                        lastDataSet = -1;
                    }
                    else
                    {
                        ++groupIndex;
                        while (entryIndex < node.Nodes.Count)
                        {
                            node.Nodes[entryIndex].Remove();
                        }
                    }

                    // Any move to another group starts the entry walk again at that group's first
                    // child.
                    entryIndex = 0;
                }

                iomhc address = new iomhc(0);
                address.ioma = dataSet;
                lastDataSet = dataSet;
                if (groupNode == null)
                {
                    entryIndex = 0;
                    groupNode = new Crownwood.DotNetMagic.Controls.Node(dataSet.ToString("d2"), 0);
                    groupNode.Tag = dataSet;
                    groupNode.Key = address;
                    groupNodes.Insert(groupIndex, groupNode);
                }

                // Every entry of a group sets the group icon, so the last entry of the group
                // decides it; only "1" counts as ok.
                groupNode.Image = groupNode.SelectedImage = entry.StatusOk == "1" ? okImage : errorImage;
                Crownwood.DotNetMagic.Controls.Node entryNode = null;
                // Same merge one level down: a matching child is reused, a larger tag means insert
                // here, and a smaller one is a stale entry that is removed.
                while (entryIndex < groupNode.Nodes.Count)
                {
                    Crownwood.DotNetMagic.Controls.Node child = groupNode.Nodes[entryIndex];
                    int childTag = (int)child.Tag;
                    if (entryNumber == childTag)
                    {
                        entryNode = child;
                        ++entryIndex;
                        break;
                    }
                    else if (entryNumber <= childTag)
                    {
                        break;
                    }

                    child.Remove();
                }

                address.iomb = entryNumber;
                string text = entryNumber.ToString("d2");
                if (!string.IsNullOrEmpty(entry.Name))
                {
                    text = text + ": " + entry.Name;
                }

                // Value needs at least three ';'-separated parts. Fewer throw in the loops below;
                // the catch then flags the reply as invalid, and the remaining entries and the
                // stale-node cleanup are skipped for this pass.
                string[] values = entry.Value.Split(';');
                if (entryNode == null)
                {
                    entryNode = new Crownwood.DotNetMagic.Controls.Node(text, 0);
                    entryNode.Tag = entryNumber;
                    entryNode.Key = address;
                    groupNode.Nodes.Insert(entryIndex, entryNode);
                    ++entryIndex;
                    for (int i = 0; i < 3; i++)
                    {
                        Crownwood.DotNetMagic.Controls.Node valueNode = new Crownwood.DotNetMagic.Controls.Node(global::iomf.ioma("DataSetValue", i + 1, values[i]), 1);
                        valueNode.Tag = i + 1;
                        address.iomc = i + 1;
                        valueNode.Key = address;
                        entryNode.Nodes.Add(valueNode);
                        UpdateBitNodes(valueNode, values[i]);
                    }
                }
                else
                {
                    entryNode.Text = text;
                    for (int i = 0; i < 3; i++)
                    {
                        entryNode.Nodes[i].Text = global::iomf.ioma("DataSetValue", i + 1, values[i]);
                        UpdateBitNodes(entryNode.Nodes[i], values[i]);
                    }
                }
            }

            // After the last entry, leftover children of the group just filled are trimmed, and
            // every group after it is dropped.
            if (entryIndex > 0 && groupIndex < groupNodes.Count)
            {
                Crownwood.DotNetMagic.Controls.Node lastGroup = groupNodes[groupIndex];
                while (entryIndex < lastGroup.Nodes.Count)
                {
                    lastGroup.Nodes[entryIndex].Remove();
                }

                ++groupIndex;
            }

            // With no valid entries groupIndex is still 0, so this loop clears the whole tree.
            while (groupIndex < groupNodes.Count)
            {
                groupNodes[groupIndex].Remove();
            }
        }
        catch (System.Exception)
        {
            invalid = true;
        }

        if (invalid)
        {
            // The entry list is wrapped in an otherwise empty DDCS document so that the log shows
            // it in the same XML form as a reply.
            qualelia.IoConfiguration.Xml.DiagnosticDdcsData data = new qualelia.IoConfiguration.Xml.DiagnosticDdcsData();
            data.ScanForParameters = null;
            data.ScanForParameterSets = null;
            data.ScanForSlaves = null;
            data.ScanForDataSets.Entry = entries;
            qualelia.Logging.qualeliaLogger.LogFormat(qualelia.Logging.Level.Exception, "Invalid response from DDCS (only entries are valide):\r\n{0}", data.ioqa());
        }

        if (selectedKey != null)
        {
            treeSym.SelectedNode = treeSym.GetNodeFromKey(new iomhc(selectedKey));
        }
        else
        {
            // With nothing selected there is no address to add.
            btAdd.Enabled = false;
        }

        updating = false;
    }

    /// <summary>
    /// In digital mode a value node gets sixteen bit children, and existing ones are reused so only
    /// their texts change; in analog mode the children are removed. The value is parsed as a signed
    /// 16-bit number, and a failed parse shows every bit as 0. For example, "5" shows bits 00 and
    /// 02 as 1, "-1" shows all sixteen as 1, and "40000" shows all as 0.
    /// </summary>
    private void UpdateBitNodes(Crownwood.DotNetMagic.Controls.Node node, string value)
    {
        iomhc address = (iomhc)node.Key;
        if (rbDigital.Checked)
        {
            short bits = 0;
            short.TryParse(value, out bits);
            for (int bit = 0; bit < 16; bit++)
            {
                Crownwood.DotNetMagic.Controls.Node bitNode = null;
                if (bit >= node.Nodes.Count)
                {
                    bitNode = new Crownwood.DotNetMagic.Controls.Node("", 1);
                    // Each bit node's key is the value's address with the bit number in iomd.
                    address.iomd = bit;
                    bitNode.Key = address;
                    node.Nodes.Add(bitNode);
                }
                else
                {
                    bitNode = node.Nodes[bit];
                }

                bitNode.Text = global::iomf.ioma("DDCSBit", bit.ToString("d2")) + ((bits & (1 << bit)) != 0 ? ": 1" : ": 0");
            }
        }
        else
        {
            node.Nodes.Clear();
        }
    }

    /// <summary>
    /// Saves the dialog options and passes the typed address to host. When host returns true, the
    /// selection moves to the next signal node, so repeated adds walk through the values or bits.
    /// </summary>
    private void btAdd_Click(object sender, System.EventArgs e)
    {
        qualelia.Utility.Profiler.WriteProfileBool("DDCSDataSet", "ShowNames", ckShowNames.Checked);
        qualelia.Utility.Profiler.WriteProfileBool("DDCSDataSet", "Analog", rbAnalog.Checked);
        Crownwood.DotNetMagic.Controls.Node selected = treeSym.SelectedNode;
        if (selected == null || selected.Key == null)
        {
            return;
        }

        if (host.ioma(tbAddress.Text, tbAddress.Text, rbAnalog.Checked))
        {
            Crownwood.DotNetMagic.Controls.Node next = FindNextSignalNode(selected);
            if (next != null)
            {
                // In digital mode a value node has bit children, so its first bit is selected
                // instead of the value itself.
                if (rbDigital.Checked)
                {
                    if (next.Nodes.Count > 0)
                    {
                        next = next.Nodes[0];
                    }
                }

                treeSym.ClearSelection();
                treeSym.SelectedNode = next;
            }
        }
    }

    /// <summary>
    /// Follows NextNode from the given node, expanding each node it passes, and returns the first
    /// one that has a grandparent (a value or bit node rather than a group or entry); returns null
    /// when none follows.
    /// </summary>
    private Crownwood.DotNetMagic.Controls.Node FindNextSignalNode(Crownwood.DotNetMagic.Controls.Node node)
    {
        for (Crownwood.DotNetMagic.Controls.Node next = node.NextNode; next != null; next = next.NextNode)
        {
            next.Expand();
            if (next.Parent != null)
            {
                if (next.Parent.Parent != null)
                {
                    return next;
                }
            }
        }

        return null;
    }

    private void btCancel_Click(object sender, System.EventArgs e)
    {
        Hide();
    }

    /// <summary>
    /// Every show or hide asks for a fresh measurement and runs the tick at once: on show the first
    /// scan starts without waiting a second, and on hide the tick leaves the timer stopped.
    /// </summary>
    protected override void OnVisibleChanged(System.EventArgs e)
    {
        measureOnNextScan = true;
        timerRefresh_Tick(this, System.EventArgs.Empty);
        base.OnVisibleChanged(e);
    }

    /// <summary>
    /// btAdd is enabled only when address.iomc holds, in digital mode also address.iomd, and a node
    /// with that key exists in the tree.
    /// </summary>
    private void tbAddress_TextChanged(object sender, System.EventArgs e)
    {
        if (updating)
        {
            return;
        }

        updating = true;
        string text = tbAddress.Text;
        iomhc address = new iomhc(text);
        btAdd.Enabled = address.iomc;
        if (rbDigital.Checked)
        {
            if (!address.iomd)
            {
                btAdd.Enabled = false;
            }
        }

        treeSym.DeselectAll();
        Crownwood.DotNetMagic.Controls.Node node = treeSym.GetNodeFromKey(address);
        treeSym.SelectedNode = node;
        if (node == null)
        {
            btAdd.Enabled = false;
        }

        updating = false;
    }

    private void treeSym_DoubleClick(object sender, System.EventArgs e)
    {
        Crownwood.DotNetMagic.Controls.TreeControl tree = sender as Crownwood.DotNetMagic.Controls.TreeControl;
        if (btAdd.Enabled && tree != null && tree.SelectedNode != null)
        {
            // Only a double-click on the selected node itself adds, not one on another node or on
            // empty space.
            if (tree.GetNodeAt(tree.PointToClient(System.Windows.Forms.Cursor.Position)) != tree.SelectedNode)
            {
                return;
            }

            btAdd_Click(sender, e);
        }
    }

    private void treeSym_AfterSelect(Crownwood.DotNetMagic.Controls.TreeControl tree, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
    {
        if (updating)
        {
            return;
        }

        // A selection without a key shows the address built from 0.
        if (e.Node == null || e.Node.Key == null)
        {
            ShowAddress(new iomhc(0));
            return;
        }

        ShowAddress((iomhc)e.Node.Key);
    }

    /// <summary>
    /// Only rbAnalog has this handler, and it runs in both directions because checking one radio
    /// button unchecks the other. Switching to analog drops a bit part through address.ioma();
    /// switching to digital gives a value address without iomd the bit 0. The tree is then rebuilt
    /// for the new mode, and the text is set or checked again so that the selection and btAdd
    /// follow the new or removed nodes.
    /// </summary>
    private void rbAnalog_CheckedChanged(object sender, System.EventArgs e)
    {
        if (updating)
        {
            return;
        }

        string text = tbAddress.Text;
        iomhc address = new iomhc(text);
        if (rbAnalog.Checked)
        {
            if (address.iomd)
            {
                address.ioma();
                text = address.ToString();
            }
        }
        else
        {
            if (address.iomc)
            {
                if (!address.iomd)
                {
                    address.iomd = 0;
                    text = address.ToString();
                }
            }
        }

        if (displayedDataSets != null)
        {
            UpdateTree(displayedDataSets.Entry);
        }

        if (tbAddress.Text != text)
        {
            tbAddress.Text = text;
        }
        else
        {
            tbAddress_TextChanged(tbAddress, System.EventArgs.Empty);
        }

        // host is told the new mode on every switch.
        host.ioma(rbAnalog.Checked);
    }

    /// <summary>
    /// Writes the address of a selected node. updating is saved and restored, so the text change
    /// does not reselect, and a caller that is already inside an update keeps its flag.
    /// </summary>
    private void ShowAddress(iomhc address)
    {
        bool wasUpdating = updating;
        updating = true;
        tbAddress.Text = address.ToString();
        btAdd.Enabled = address.iomc;
        if (rbDigital.Checked)
        {
            if (!address.iomd)
            {
                btAdd.Enabled = false;
            }
        }

        updating = wasUpdating;
    }

    /// <summary>
    /// The timer is stopped during the tick and restarted only while the form is visible. A
    /// finished scan (scanState 0) is shown first, and a new scan is queued whenever none is
    /// running, so the tree refreshes about once a second plus the scan time.
    /// </summary>
    private void timerRefresh_Tick(object sender, System.EventArgs e)
    {
        timerRefresh.Enabled = false;
        if (!Visible)
        {
            return;
        }

        if (scanState == 0)
        {
            if (scannedDataSets != null)
            {
                // If the last scan ended early or failed, this is the empty instance created at
                // that scan's start.
                displayedDataSets = scannedDataSets;
                UpdateTree(displayedDataSets.Entry);
            }
        }

        if (scanState != 1)
        {
            includeText = ckShowNames.Checked;
            scanState = 1;
            System.Threading.ThreadPool.QueueUserWorkItem(ScanDataSets);
        }

        if (Visible)
        {
            timerRefresh.Enabled = true;
        }
    }

    /// <summary>
    /// Runs on a pool thread. Builds a DDCS request that holds only the data-set scan part, sends
    /// it to the module's IP on port 62100 plus ioee, and parses the reply into scannedDataSets.
    /// scanState returns to 0 in every case, so the timer can show the result and queue the next
    /// scan.
    /// </summary>
    private void ScanDataSets(object state)
    {
        iocqu module = host.ioma;
        try
        {
            scannedDataSets = new qualelia.IoConfiguration.Xml.ScanForDataSetsData();
            qualelia.IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider3;
            if (provider == null)
            {
                return;
            }

            qualelia.IoConfiguration.Xml.DiagnosticDdcsData request = new qualelia.IoConfiguration.Xml.DiagnosticDdcsData();
            request.Name = "qualeliaMS-DDCS";
            request.Version = "1.0";
            request.ScanForDataSets = new qualelia.IoConfiguration.Xml.ScanForDataSetsData();
            request.ScanForParameters = null;
            request.ScanForParameterSets = null;
            request.ScanForSlaves = null;
            qualelia.IoConfiguration.Xml.ScanForDataSetsData scan = request.ScanForDataSets;
            // A measuring scan waits 500 ms with a 1000 ms timeout (twice the measurement time); a
            // plain read uses a 2000 ms timeout.
            int measurementTime = measureOnNextScan ? 500 : 0;
            scan.Speed = ((int)module.DataSetSpeed).ToString();
            scan.MeasurementTime = measurementTime.ToString();
            scan.IncludeText = includeText ? "true" : "false";
            qualelia.SendXmlFileArgs args = new qualelia.SendXmlFileArgs(((iocapb)module).ioed.IpAddress, 62100 + ((iocapb)module).ioee, request.ioqa(), System.TimeSpan.FromMilliseconds(measurementTime == 0 ? 2000 : measurementTime * 2), false);
            string response = provider.DoCommandEx(qualelia.DiagCommandType.SendXmlMeasurement, args) as string;
            if (string.IsNullOrEmpty(response))
            {
                return;
            }

            // Cleared only once a non-empty reply has arrived, so a failed measuring scan is
            // measured again.
            measureOnNextScan = false;
            qualelia.IoConfiguration.Xml.DiagnosticDdcsData result = qualelia.IoConfiguration.Xml.DiagnosticDdcsData.ioca(response);
            scannedDataSets = result.ScanForDataSets;
        }
        catch (System.Exception ex)
        {
            // Errors are only logged at debug level; the next tick tries again.
            qualelia.Logging.qualeliaLogger.DebugFormat("Error doing ScanDataSets request to {0}: {1}", ((iocapb)module).ioed.IpAddress, ex.Message);
        }
        finally
        {
            scanState = 0;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-style setup: timerRefresh ticks every 1000 ms, only rbAnalog gets a CheckedChanged
    /// handler, and Enter and Escape map to btAdd and btCancel through AcceptButton and
    /// CancelButton.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DDCSDataSetBrowser));
        tbAddress = new System.Windows.Forms.TextBox();
        label2 = new System.Windows.Forms.Label();
        treeSym = new Crownwood.DotNetMagic.Controls.TreeControl();
        imageList1 = new System.Windows.Forms.ImageList(components);
        btCancel = new System.Windows.Forms.Button();
        btAdd = new System.Windows.Forms.Button();
        timerRefresh = new System.Windows.Forms.Timer(components);
        ckShowNames = new System.Windows.Forms.CheckBox();
        rbAnalog = new System.Windows.Forms.RadioButton();
        rbDigital = new System.Windows.Forms.RadioButton();
        label1 = new System.Windows.Forms.Label();
        SuspendLayout();
        resources.ApplyResources(tbAddress, "tbAddress");
        tbAddress.Name = "tbAddress";
        tbAddress.TextChanged += new System.EventHandler(tbAddress_TextChanged);
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        resources.ApplyResources(treeSym, "treeSym");
        treeSym.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.EntireItem;
        treeSym.FocusNode = null;
        treeSym.HotBackColor = System.Drawing.Color.Empty;
        treeSym.HotForeColor = System.Drawing.Color.Empty;
        treeSym.ImageList = imageList1;
        treeSym.LabelEdit = false;
        treeSym.Name = "treeSym";
        treeSym.SelectedNode = null;
        treeSym.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
        treeSym.SelectSameLevel = true;
        treeSym.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(treeSym_AfterSelect);
        treeSym.DoubleClick += new System.EventHandler(treeSym_DoubleClick);
        imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
        resources.ApplyResources(imageList1, "imageList1");
        imageList1.TransparentColor = System.Drawing.Color.Magenta;
        resources.ApplyResources(btCancel, "btCancel");
        btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        btCancel.Name = "btCancel";
        btCancel.Click += new System.EventHandler(btCancel_Click);
        resources.ApplyResources(btAdd, "btAdd");
        btAdd.Name = "btAdd";
        btAdd.Click += new System.EventHandler(btAdd_Click);
        timerRefresh.Interval = 1000;
        timerRefresh.Tick += new System.EventHandler(timerRefresh_Tick);
        resources.ApplyResources(ckShowNames, "ckShowNames");
        ckShowNames.Name = "ckShowNames";
        ckShowNames.UseVisualStyleBackColor = true;
        resources.ApplyResources(rbAnalog, "rbAnalog");
        rbAnalog.Name = "rbAnalog";
        rbAnalog.TabStop = true;
        rbAnalog.UseVisualStyleBackColor = true;
        rbAnalog.CheckedChanged += new System.EventHandler(rbAnalog_CheckedChanged);
        resources.ApplyResources(rbDigital, "rbDigital");
        rbDigital.Name = "rbDigital";
        rbDigital.TabStop = true;
        rbDigital.UseVisualStyleBackColor = true;
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        AcceptButton = btAdd;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = btCancel;
        Controls.Add(label1);
        Controls.Add(rbDigital);
        Controls.Add(rbAnalog);
        Controls.Add(ckShowNames);
        Controls.Add(treeSym);
        Controls.Add(tbAddress);
        Controls.Add(label2);
        Controls.Add(btCancel);
        Controls.Add(btAdd);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "DDCSDataSetBrowser";
        ShowInTaskbar = false;
        SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        ResumeLayout(false);
        PerformLayout();
    }
}
