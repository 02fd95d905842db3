/*
 * Lets the user pick a DDCS parameter address from a tree that is filled in level by level over
 * the network. Slaves sit at the root, parameter sets below each slave, parameters below each set,
 * and in digital mode 32 bit nodes below each parameter. Expanding a node that still holds its
 * placeholder child starts a DiagnoseRequest, which scans on a thread-pool thread under one shared
 * lock and posts the parsed reply back through BeginInvoke to FillTreeView. While replies are
 * pending, a timer cycles the image of their loading nodes. The address box, tree selection and
 * analog/digital buttons keep each other in step, with m_bIsUpdating blocking the event loops this
 * causes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration.Xml;
using qualelia.Logging;
using qualelia.Utility;

internal class DDCSParameterBrowser : Form
{
    /// <summary>
    /// Supplies PdaData for the scans, takes the chosen parameter in btOk_Click and is told of
    /// every analog/digital switch.
    /// </summary>
    private IOManagerFmDataHolder m_idfm;
    /// <summary>
    /// Re-entrancy guard: writing the text box fires TextChanged and selecting a node fires
    /// AfterSelect, and each handler would otherwise rewrite what the other just set.
    /// </summary>
    private bool m_bIsUpdating = false;

    private IContainer components;
    private TextBox m_tbAddress;
    private Label label2;
    private TreeControl m_treeSym;
    private Button m_btCancel;
    private Button m_btOk;
    private ImageList imageList1;
    private Image m_imgSlave = IOManagerResources.ddcsslave;
    private Image m_imgParamset = IOManagerResources.ddcsparamset;
    private System.Windows.Forms.Timer m_updateTimer;
    /// <summary>
    /// Image index shown by loading nodes; TimerUpdateDevices cycles it through the frames
    /// FIRST_ANIMATION_IMAGE..LAST_ANIMATION_IMAGE of imageList1.
    /// </summary>
    private int _animationCounter = 2;
    private const int FIRST_ANIMATION_IMAGE = 2;
    private const int LAST_ANIMATION_IMAGE = 9;

    public string Address
    {
        get { return m_tbAddress.Text; }
        set { m_tbAddress.Text = value; }
    }

    /// <summary>
    /// Tag of the placeholder child that marks a node whose children are not fetched yet;
    /// BeforeExpand compares by reference against this one object.
    /// </summary>
    private object m_downloadingMarker = new object();

    private RadioButton rb_Analog;
    private RadioButton rb_Digital;
    private Label label1;
    private Button btn_Reload;

    public bool Analog
    {
        get { return rb_Analog.Checked; }
    }

    public DDCSParameterBrowser(IOManagerFmDataHolder idfm)
    {
        // The image strip must be loaded after InitializeComponent creates imageList1, and the
        // saved choice is read before the first tree load so FillTreeView already knows whether to
        // add bits.
        InitializeComponent();
        m_idfm = idfm;

        Bitmap bm = IOManagerRes.GetBitmap("DDCSSymbols.bmp");
        imageList1.Images.AddStrip(bm);

        // Defaults to analog when no setting is stored; setting one button and then the other
        // fires rb_CheckedChanged, which the guard does not block here.
        this.rb_Analog.Checked = Profiler.ReadProfileBool("DDCSParameter", "Analog", true);
        this.rb_Digital.Checked = !rb_Analog.Checked;
        // The download result is marshalled with BeginInvoke, which needs the window handle.
        if (!IsHandleCreated)
            CreateHandle();
        UpdateTreeView();
    }

    internal PdaData PdaData
    {
        get
        {
            return m_idfm.PdaData;
        }
    }

    private void btOk_Click(object sender, EventArgs e)
    {
        Profiler.WriteProfileBool("DDCSParameter", "Analog", rb_Analog.Checked);

        // determine selected tag
        Node cn = m_treeSym.SelectedNode;
        if (cn == null || cn.Key == null)
            return;
        // In digital mode the node is a bit node, so its parent parameter's text is prepended to
        // the bit label.
        string text = (rb_Analog.Checked ? cn.Text : cn.Parent.Text + " " + cn.Text);
        // The cursor only moves on when the holder accepts the parameter, so a rejected add leaves
        // the selection in place.
        if (m_idfm.AddParameter(m_tbAddress.Text, text, rb_Analog.Checked))
        {
            // go the 'first' node of 'next' parameter set beneath 'Analog' or 'Digital'
            // to speed up force homing
            Node nn = GetNextParamerSetNode(cn);
            if (nn != null)
            {
                // if 'Digital', advance to the node beneath because digital paraset has no SetNode Child
                if (rb_Digital.Checked && nn.Nodes.Count > 0)
                {
                    nn = nn.Nodes[0];
                }

                m_treeSym.ClearSelection();
                m_treeSym.SelectedNode = nn;
            }
        }
    }

    /// <summary>
    /// Walks forward through NextNode, expanding each candidate, which may start its download
    /// through BeforeExpand, and returns the first node that has both a parent and a grandparent,
    /// meaning at least three levels deep; returns null when the walk ends first.
    /// </summary>
    private Node GetNextParamerSetNode(Node node)
    {
        for (Node n = node.NextNode; n != null; n = n.NextNode)
        {
            n.Expand();
            if ((n.Parent != null) && (n.Parent.Parent != null))
                return n;
        }

        return null;
    }

    private void btCancel_Click(object sender, EventArgs e)
    {
        // The form is only hidden, so the tree and its loaded branches survive until it is shown
        // again.
        Hide();
    }

    private void m_btReload_Click(object sender, EventArgs e)
    {
        UpdateTreeView();
    }

    //override onvisiblechanged to start updating the icons if the browser becomes visible (if we are busy guessing)
    protected override void OnVisibleChanged(EventArgs e)
    {
        // Restarts the loading animation when the form is shown; when hidden, TimerUpdateDevices
        // leaves the timer off.
        this.TimerUpdateDevices(this, EventArgs.Empty);
        base.OnVisibleChanged(e);
    }

    private void m_tbAddress_TextChanged(object sender, EventArgs e)
    {
        if (m_bIsUpdating)
            return;
        m_bIsUpdating = true;

        // check if lineEdit points to valid address
        string address = m_tbAddress.Text;
        // OK needs a valid cell and, in digital mode, a bit too; it is also turned off below when
        // no tree node carries this address, so typed text must match a loaded node.
        DDCSSymAddress symAddress = new DDCSSymAddress(address);

        // set states
        m_btOk.Enabled = symAddress.ValidCell;
        
        // disable ok button if digital parameter selected while 'Digital' selected
        if (rb_Digital.Checked && !symAddress.ValidBit)
            m_btOk.Enabled = false;

        // find Tree node that refers
        m_treeSym.DeselectAll();
        // Selecting here fires AfterSelect, which returns early because the guard is set, so the
        // typed text is not replaced by the node's formatted address.
        Node nn = m_treeSym.GetNodeFromKey(symAddress);
        m_treeSym.SelectedNode = nn;

        // set ok button state
        if (nn == null)
            m_btOk.Enabled = false;

        m_bIsUpdating = false;
    }
    
    private void m_treeSym_DoubleClick(object sender, EventArgs e)
    {
        TreeControl tree = sender as TreeControl;
        // Requiring the node under the cursor to be the selected one keeps double-clicks on empty
        // space or other rows from adding a parameter.
        if (m_btOk.Enabled && tree != null && tree.SelectedNode != null)
        {
            Point pos = tree.PointToClient(Cursor.Position);
            if (tree.GetNodeAt(pos) == tree.SelectedNode)
            {
                // only trigger this when digging in the treenodes
                btOk_Click(sender, e);
            }
        }
    }

    private void m_treeSym_AfterSelect(TreeControl sender, NodeEventArgs e)
    {
        // update tag address with selected item address
        if (m_bIsUpdating)
            return;
        
        // Placeholder and loading nodes carry no Key; selecting one writes the address built from
        // 0 into the box.
        if (e.Node == null || e.Node.Key == null)
        {
            SetAddress(new DDCSSymAddress(0));
            return;
        }
        
        SetAddress((DDCSSymAddress)e.Node.Key);
    }

    private void rb_CheckedChanged(object sender, EventArgs e)
    {
        if (m_bIsUpdating)
            return;

        string address = m_tbAddress.Text;
        DDCSSymAddress symAddress = new DDCSSymAddress(address);
        // Analog drops any bit from the address; digital adds bit 0 only when the cell is valid
        // but has no bit, so a partial address stays as typed.
        if (rb_Analog.Checked)
        {
            // remove bit if present
            if (symAddress.ValidBit)
            {
                symAddress.ClearBit();
                address = symAddress.ToString();
            }
        }
        else
        {
            // ensure bit is present if valid statusword
            if (symAddress.ValidCell && !symAddress.ValidBit)
            {
                symAddress.Bit = 0;
                address = symAddress.ToString();
            }
        }

        // Rebuilds the bit children under loaded parameters before the text is re-evaluated, so
        // GetNodeFromKey can find a bit node in digital mode.
        SetDigital(rb_Digital.Checked);

        // Assigning identical text raises no TextChanged, so the handler is called directly to
        // refresh the OK state and selection for the new mode.
        if (m_tbAddress.Text != address)
            m_tbAddress.Text = address; // which triggers re-eval and update
        else
            m_tbAddress_TextChanged(m_tbAddress, EventArgs.Empty);

        m_idfm.SetDDCSParametersAnalog(rb_Analog.Checked);
    }

    private void SetAddress(DDCSSymAddress address)
    {
        // The previous guard value is restored rather than cleared, so a call made while already
        // updating does not release the guard early.
        bool wasUpdating = m_bIsUpdating;
        m_bIsUpdating = true;

        m_tbAddress.Text = address.ToString();

        // set states
        m_btOk.Enabled = address.ValidCell;

        // disable ok button if digital parameter selected while 'Digital' selected
        if (rb_Digital.Checked && !address.ValidBit)
            m_btOk.Enabled = false;

        m_bIsUpdating = wasUpdating;
    }

    private void TimerUpdateDevices(object sender, EventArgs e)
    {
        // The timer is re-armed only at the end and only while visible, so a hidden form stops
        // animating and ticks never overlap.
        m_updateTimer.Enabled = false;
        if (this.Visible == false) return;

        // Starting from 2 the frames run 3, 4, ... 9; the step after 9 gives 10, which exceeds
        // LAST_ANIMATION_IMAGE and wraps to 2.
        _animationCounter++;
        if (_animationCounter > LAST_ANIMATION_IMAGE) _animationCounter = FIRST_ANIMATION_IMAGE;

        SetImageIndexRecursive(m_treeSym.Nodes);

        if (this.Visible)
            m_updateTimer.Enabled = true;
    }

    private void SetImageIndexRecursive(NodeCollection col)
    {
        // Only nodes tagged with a pending DiagnoseRequest are animated; recursion goes into other
        // nodes only, since a loading node has no children.
        foreach (Node node in col)
        {
            if (node.Tag is DiagnoseRequest)
            {
                // this node is still loading
                node.ImageIndex = node.SelectedImageIndex = _animationCounter;
            }
            else
            {
                // this node is a child node
                if (node.Nodes.Count > 0)
                    SetImageIndexRecursive(node.Nodes);
            }
        }
    }

    private Node IfChildInvisible(DiagnoseRequest tag)
    {
        // The request is stored as the Tag so SetImageIndexRecursive can find and animate this
        // node until FillTreeView clears it.
        Node nodeLoading = new Node(IOManagerRes.GetString("Loading"), _animationCounter);
        nodeLoading.Tag = tag;
        return nodeLoading;
    }

    private Node IfChildInvisibleSimple()
    {
        // Gives a not-yet-loaded node one child so the tree shows an expand glyph; its text is
        // never meant to be seen, because BeforeExpand replaces it first.
        Node nodeLoading = new Node("dummy", 0);
        nodeLoading.Tag = m_downloadingMarker;
        return nodeLoading;
    }

    private void FillTreeView(DDCSSymAddress orgAddress, DiagnosticDdcsData diagDDCS)
    {
        NodeCollection nodeCol;
        // The reply's address picks the target: no valid address means the root collection,
        // otherwise the children of the node keyed by that address, and the reply is dropped if
        // that node is gone.
        if (!orgAddress.ValidAddress)
        {
            nodeCol = m_treeSym.Nodes;
        }
        else
        {
            Node node = m_treeSym.GetNodeFromKey(orgAddress);
            if (node == null)
                return;
            nodeCol = node.Nodes;
        }
        // Check if we need to restore the selection afterwards
        bool restoreSelection = nodeCol.Count > 0 && m_treeSym.FocusNode == nodeCol[0];

        // clear old entries;
        nodeCol.Clear();

        // A failed or empty download still arrives here with null, so the loading node is removed
        // and the branch is left empty.
        if (diagDDCS == null)
            return;

        bool wrongFormat = false;

        if (!orgAddress.ValidAddress)
        {
            // The same tests as in DiagnoseRequest.Download decide which scan section is read, so
            // each reply fills the level it was requested for.
            if (diagDDCS.ScanForSlaves == null)
            {
                return;
            }

            foreach (EntryData ed in diagDDCS.ScanForSlaves.Entry)
            {
                int id;
                // Entries whose Number is not an integer are skipped; the whole reply is logged
                // once after the loop instead of once per bad entry.
                if (!int.TryParse(ed.Number, out id))
                {
                    wrongFormat = true;
                    continue;
                }

                orgAddress.Device = id;
                Node nn = new Node(orgAddress + ": " + ed.Name, 0);
                nn.Image = nn.SelectedImage = m_imgSlave;
                nn.Key = orgAddress;

                // Slaves and parameter sets get a placeholder child so their contents are fetched
                // only when expanded; parameters get none.
                nn.Nodes.Add(IfChildInvisibleSimple());

                nodeCol.Add(nn);
            }
        }
        else if (!orgAddress.ValidParameterSet)
        {
            if (diagDDCS.ScanForParameterSets == null)
            {
                return;
            }

            foreach (EntryData ed in diagDDCS.ScanForParameterSets.Entry)
            {
                int id;
                if (!int.TryParse(ed.Number, out id))
                {
                    wrongFormat = true;
                    continue;
                }

                orgAddress.ParameterSet = id;
                Node nn = new Node(orgAddress + ": " + ed.Name, 0);
                nn.Key = orgAddress;

                nn.Nodes.Add(IfChildInvisibleSimple());

                nodeCol.Add(nn);
            }
        }
        else
        {
            if (diagDDCS.ScanForParameters == null)
            {
                return;
            }

            foreach (EntryData ed in diagDDCS.ScanForParameters.Entry)
            {
                int id;
                if (!int.TryParse(ed.Number, out id))
                {
                    wrongFormat = true;
                    continue;
                }

                orgAddress.Cell = id;
                Node nn = new Node(orgAddress + ": " + ed.Name, 1);
                nn.Key = orgAddress;

                nodeCol.Add(nn);

                // Bit nodes are built locally, not downloaded, so they are added right away in
                // digital mode.
                if (rb_Digital.Checked) AddBitsToParameter(nn);
            }
        }

        if (wrongFormat)
            qualeliaLogger.LogFormat(Level.Exception, "Invalid response from DDCS:\r\n{0}", diagDDCS.ToXml());

        // restore previously selected node if still there
        if (restoreSelection && nodeCol.Count > 0)
            m_treeSym.SelectedNode = nodeCol[0];
    }

    /// <summary>
    /// Adds 32 children for bits 0 to 31, each keyed with the parameter address plus its bit; the
    /// label passes the bit as two digits, for example bit 5 as "05".
    /// </summary>
    private void AddBitsToParameter(Node nn)
    {
        DDCSSymAddress orgAdd = (DDCSSymAddress)nn.Key;
        for (int i = 0; i < 32; i++)
        {
            orgAdd.Bit = i;
            Node nnn = new Node(IOManagerRes.GetString("DDCSBit", i.ToString("d2")), 1);
            nnn.Key = orgAdd;
            nn.Nodes.Add(nnn);
        }
    }

    /// <summary>
    /// Walks slave, parameter set and parameter levels; a set whose first child carries a Tag still
    /// holds a placeholder or loading node, and the break skips that set.
    /// </summary>
    private void SetDigital(bool digital)
    {
        foreach (Node snode in m_treeSym.Nodes)
        {
            foreach (Node pset in snode.Nodes)
            {
                foreach (Node node in pset.Nodes)
                {
                    if (node.Tag != null)
                        break;
                    if (digital)
                    {
                        AddBitsToParameter(node);
                    }
                    else
                    {
                        node.Nodes.Clear();
                    }
                }
            }
        }
    }

    private void m_treeSym_BeforeExpand(TreeControl sender, CancelNodeEventArgs e)
    {
        Node nd = e.Node;
        // Only a node whose sole child is the placeholder starts a download; the loading node's
        // Tag is a request, not the marker, so expanding again while it waits starts no second
        // request.
        if (nd.Nodes.Count == 1 && nd.Nodes[0].Tag == m_downloadingMarker)
        {
            DDCSSymAddress address = (DDCSSymAddress)nd.Key;
            nd.Nodes.Clear();
            DiagnoseRequest req = new DiagnoseRequest(address, this);
            nd.Nodes.Add(IfChildInvisible(req));
            req.Initiate();
        }
    }

    private void UpdateTreeView()
    {
        // Drops every loaded branch; the root loading node's request is passed back to
        // FillTreeView, which fills the root only when the address is not ValidAddress.
        m_treeSym.Nodes.Clear();
        DiagnoseRequest req2 = new DiagnoseRequest(new DDCSSymAddress(0), this);
        m_treeSym.Nodes.Add(IfChildInvisible(req2));
        req2.Initiate();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region WinForms Designer generated code
    /// <summary>
    /// Note that only rb_Analog is wired to rb_CheckedChanged; toggling either radio button changes
    /// both, so one handler catches every switch.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DDCSParameterBrowser));
        this.m_tbAddress = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.m_treeSym = new Crownwood.DotNetMagic.Controls.TreeControl();
        this.imageList1 = new System.Windows.Forms.ImageList(this.components);
        this.m_btCancel = new System.Windows.Forms.Button();
        this.m_btOk = new System.Windows.Forms.Button();
        this.m_updateTimer = new System.Windows.Forms.Timer(this.components);
        this.rb_Analog = new System.Windows.Forms.RadioButton();
        this.rb_Digital = new System.Windows.Forms.RadioButton();
        this.label1 = new System.Windows.Forms.Label();
        this.btn_Reload = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // tbAddress
        // 
        resources.ApplyResources(this.m_tbAddress, "tbAddress");
        this.m_tbAddress.Name = "tbAddress";
        this.m_tbAddress.TextChanged += new System.EventHandler(this.m_tbAddress_TextChanged);
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // treeSym
        // 
        resources.ApplyResources(this.m_treeSym, "treeSym");
        this.m_treeSym.ClickExpand = Crownwood.DotNetMagic.Controls.ClickExpandAction.NodeSelected;
        this.m_treeSym.FocusNode = null;
        this.m_treeSym.HotBackColor = System.Drawing.Color.Empty;
        this.m_treeSym.HotForeColor = System.Drawing.Color.Empty;
        this.m_treeSym.ImageList = this.imageList1;
        this.m_treeSym.LabelEdit = false;
        this.m_treeSym.Name = "treeSym";
        this.m_treeSym.SelectedNode = null;
        this.m_treeSym.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.m_treeSym.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.RequireSelection;
        this.m_treeSym.SelectSameLevel = true;
        this.m_treeSym.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.m_treeSym_AfterSelect);
        this.m_treeSym.BeforeExpand += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.m_treeSym_BeforeExpand);
        this.m_treeSym.DoubleClick += new System.EventHandler(this.m_treeSym_DoubleClick);
        // 
        // imageList1
        // 
        this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
        resources.ApplyResources(this.imageList1, "imageList1");
        this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
        // 
        // btCancel
        // 
        resources.ApplyResources(this.m_btCancel, "btCancel");
        this.m_btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.m_btCancel.Name = "btCancel";
        this.m_btCancel.Click += new System.EventHandler(this.btCancel_Click);
        // 
        // btAdd
        // 
        resources.ApplyResources(this.m_btOk, "btAdd");
        this.m_btOk.Name = "btAdd";
        this.m_btOk.Click += new System.EventHandler(this.btOk_Click);
        // 
        // m_updateTimer
        // 
        this.m_updateTimer.Interval = 200;
        this.m_updateTimer.Tick += new System.EventHandler(this.TimerUpdateDevices);
        // 
        // rb_Analog
        // 
        resources.ApplyResources(this.rb_Analog, "rbAnalog");
        this.rb_Analog.Name = "rbAnalog";
        this.rb_Analog.TabStop = true;
        this.rb_Analog.UseVisualStyleBackColor = true;
        this.rb_Analog.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
        // 
        // rb_Digital
        // 
        resources.ApplyResources(this.rb_Digital, "rbDigital");
        this.rb_Digital.Name = "rbDigital";
        this.rb_Digital.TabStop = true;
        this.rb_Digital.UseVisualStyleBackColor = true;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // btn_Reload
        // 
        resources.ApplyResources(this.btn_Reload, "btReload");
        this.btn_Reload.Name = "btReload";
        this.btn_Reload.UseVisualStyleBackColor = true;
        this.btn_Reload.Click += new System.EventHandler(this.m_btReload_Click);
        // 
        // DDCSParameterBrowser
        // 
        this.AcceptButton = this.m_btOk;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.m_btCancel;
        this.Controls.Add(this.btn_Reload);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.rb_Digital);
        this.Controls.Add(this.rb_Analog);
        this.Controls.Add(this.m_treeSym);
        this.Controls.Add(this.m_tbAddress);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.m_btCancel);
        this.Controls.Add(this.m_btOk);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "DDCSParameterBrowser";
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// One asynchronous scan for one tree node: Initiate queues Download on the thread pool, and
    /// the reply, or null on any failure, always returns to FillTreeView on the UI thread with the
    /// address it was requested for.
    /// </summary>
    private class DiagnoseRequest
    {
        public DiagnoseRequest(DDCSSymAddress address, DDCSParameterBrowser dffm)
        {
            m_address = address;
            m_dffm = dffm;
        }

        private void Download()
        {
            DiagnosticDdcsData diag = null;
            try
            {
                // The static lock is shared by every request of every browser, so only one scan
                // command is in flight at a time.
                lock (s_lock)
                {
                    PdaData data = m_dffm.PdaData;
                    IDiagnoseProvider3 ddcsdp = DiagnoseProviders.Instance.GetEthernetDiagnoseProvider(false) as IDiagnoseProvider3;
                    // Returning inside try still runs the finally block, so the loading node is
                    // cleared with a null result.
                    if (ddcsdp == null)
                        return;

                    DiagnosticDdcsData diagCmd = new DiagnosticDdcsData();

                    diagCmd.Name = "qualeliaMS-DDCS";
                    diagCmd.Version = "1.0";
                    diagCmd.ScanForDataSets = null;
                    diagCmd.ScanForParameters = null;
                    diagCmd.ScanForParameterSets = null;
                    diagCmd.ScanForSlaves = null;
                    // Exactly one scan section is filled: slaves for an address without a valid
                    // address, parameter sets for a slave without a valid parameter set, otherwise
                    // the parameters of one set.
                    if (!m_address.ValidAddress)
                    {
                        ScanForSlavesData sd = new ScanForSlavesData();
                        sd.Speed = ((int)data.ParameterSpeed).ToString();
                        diagCmd.ScanForSlaves = sd;
                    }
                    else if (!m_address.ValidParameterSet)
                    {
                        ScanForParameterSetsData sd = new ScanForParameterSetsData();
                        sd.Speed = ((int)data.ParameterSpeed).ToString();
                        sd.Slave = m_address.Device.ToString();
                        diagCmd.ScanForParameterSets = sd;
                    }
                    else
                    {
                        ScanForParametersData sd = new ScanForParametersData();
                        sd.Speed = ((int)data.ParameterSpeed).ToString();
                        sd.Slave = m_address.Device.ToString();
                        sd.ParameterSet = m_address.ParameterSet.ToString();
                        diagCmd.ScanForParameters = sd;
                    }

                    // send it with 10 s Timeout
                    SendXmlFileArgs sfa = new SendXmlFileArgs(data.ServerConn.IpAddress,
                        62100 + data.PortOffset, diagCmd.ToXml(), TimeSpan.FromSeconds(10),
                        false);

                    var result = ddcsdp.DoCommandEx(DiagCommandType.Ethernetdiagnose, sfa);

                    string response = result as string;
                    // A reply that is not a string or is empty leaves diag null, which empties the
                    // branch in FillTreeView.
                    if (string.IsNullOrEmpty(response)) return;
                    // read result
                    diag = DiagnosticDdcsData.FromXml(response);
                }
            }
            catch (Exception)
            {
                // Any failure in building, sending or parsing is turned into a null result instead
                // of escaping the thread-pool thread.
                diag = null;
            }
            finally
            {
                // This needs to be done via an invoke, because FillTreeView creates new nodes, and they
                // need to be created via the UI thread. Otherwise the watermark message might not go away
                // until the particular treenode is selected by the user.
                try
                {
                    if (!m_dffm.IsDisposed)
                        m_dffm.BeginInvoke(new UpdateTreeViewDelegate(m_dffm.FillTreeView),
                                           m_address, diag);
                }
                catch (Exception)
                {
                    // We might be unlucky and the control has been disposed in the meantime.
                    // We cannot really prevent it, because using Dispose in this method would lead to
                    // a race condition and a possible DeadLock.
                }
            }
        }

        public void Initiate()
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.DownloadCallback), null);
        }

        /// <summary>
        /// Adapts Download to the WaitCallback signature; the state argument is unused.
        /// </summary>
        private void DownloadCallback(object whatever)
        {
            Download();
        }

        private static object s_lock = new object();

        private DDCSSymAddress m_address;
        private DDCSParameterBrowser m_dffm;
    }

    /// <summary>
    /// Matches FillTreeView's signature so it can be passed to BeginInvoke with the address and
    /// parsed reply.
    /// </summary>
    private delegate void UpdateTreeViewDelegate(DDCSSymAddress x, DiagnosticDdcsData diagDDCS);
}
