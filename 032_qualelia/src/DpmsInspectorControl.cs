using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

using qualelia;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Modules;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.Dpms;

using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Common;

using cytaRio.Shared.Gui.Controls;
using cytaRio.Shared.Gui.Controls.Tree;


/// <summary>
/// Main control for the DP diagnostics panels.
/// </summary>
partial class DpmsInspectorControl : System.Windows.Forms.UserControl, iomie
{
    private iomakz bus;

    //selected slave request id
    private int selectedId = -1;
    private int lastOffset = -1;

    //manual slave selection
    private int manualOffset = -1; //offset
    private int manualSize = -1; //size

    //what is being (re)selected
    private bool reselect = false;

    //cached slave diag data
    private byte[][] slaveDataCache = null;

    //cached rack configuration/diagnostics
    private byte[] rackData = null;

    //other vars
    private ImageList imageList;
    private bool active = false;

    //hash table holding UserControls
    private Hashtable panels;

    //show in/out overlay
    private bool showOverlay = false;

    #region Images
    const int Image0 = 0;
    const int Image1 = 1;
    const int Image2 = 2;
    const int Image3 = 3;
    const int Image4 = 4;
    const int Image5 = 5;
    const int Image6 = 6;
    const int Image7 = 7;
    const int ImageInOut = 9;
    #endregion

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components;
    private SplitContainer splitContainer1;
    private TreeControl tree;
    private Panel pnlRight;
    private Timer timer1;
    #endregion

    #region Construction & destruction

    public DpmsInspectorControl(iomakz bus)
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        //keep a reference to the panel that owns this control
        this.bus = bus;

        //create the image list
        imageList = new ImageList();
        // The strip is split into 16x16 images with magenta as the transparent colour. The Image
        // constants are positions in this strip.
        imageList.ColorDepth = ColorDepth.Depth24Bit;
        imageList.ImageSize = new Size(16, 16);
        imageList.TransparentColor = Color.Magenta;

        imageList.Images.AddStrip(global::iomf.dye("ProfibusTree.bmp"));
        this.tree.ImageList = imageList;

        //make the hash tables
        panels = new Hashtable();
    }

    /// <summary>
    /// Disposes of the resources (other than memory) used by the <see cref="T:System.Windows.Forms.UserControl"/>.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }

            // Detach first. Cached panels that are not shown have no parent, so each panel is
            // disposed here through the hashtable.
            pnlRight.Controls.Clear();
            foreach (Control ctl in panels.Values)
            {
                if (ctl != null)
                    ctl.Dispose();
            }
            panels.Clear();
        }

        base.Dispose(disposing);
    }
    #endregion

    #region Properties

    public iomakz Bus
    {
        get { return bus; }
    }
    #endregion

    #region Communication

    /// <summary>
    /// Update the panels that show diagnostics/live data
    /// </summary>
    public void UpdateRequests(IDiagnoseProvider diagM, List<DiagnoseRequest> requests,
        ref int waitInterval)
    {
        //send out our request to get (fresh) rack configuration/diagnostics
        int id = qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(bus.iomq, DpDiagDeviceType.DP,
            diagM as IDiagnoseProvider3); //the BUS or Card id
        // selectedId starts at -1, so the first call always flags a reselect.
        if (id != selectedId)
        {
            //a different card has been selected, get the proper data
            selectedId = id;
            slaveDataCache = null;
            reselect = true;
        }

        //did we clear the manual selection?
        if (manualOffset != lastOffset)
        {
            //remove current live data panel
            if (pnlRight.Controls.Count > 0)
            {
                iomakv ctl = pnlRight.Controls[0] as iomakv;
                if (ctl != null)
                {
                    // Resets the live panel to a generic "Slave" page with a -1/-1 address.
                    ctl.iotl(global::iomf.ioma("Slave"), 6,
                        new SlaveAddress(-1, -1, global::iomf.ioma("Slave")), null, null);
                }
            }

            //update state
            lastOffset = manualOffset;
            reselect = true;
        }

        DiagnoseRequest req;

        //get the profibus config and slaves data
        req = new DiagnoseRequest();
        req.RequestType =
            DiagnoseRequestType.BS_DIAG_REQUEST_DP_DIAG_DPDT;
        req.Id = id; //id from diag provider 
        // Offset 0 and size 0 ask for the whole configuration rather than one slave.
        req.Offset = 0;
        req.Size = 0;

        requests.Add(req);

        //do we have a selected slave?
        if (tree.SelectedNode != null
            && tree.SelectedNode.Tag is iomls)
        {
            //get manually selected slave data
            SlaveAddress slaveInfo = ((iomls)tree.SelectedNode.Tag).ioma as SlaveAddress;
            // A negative size means the address points to no slave data, so no slave request is
            // sent.
            if (slaveInfo != null
                && slaveInfo.Size >= 0)
            {
                req = new DiagnoseRequest();
                req.RequestType =
                    DiagnoseRequestType.BS_DIAG_REQUEST_DP_COMB_SLAVE;
                req.Id = id; //id from diag provider
                req.Offset = slaveInfo.Offset;
                req.Size = slaveInfo.Size;

                requests.Add(req);

                //get the cached data and update the info panel
                iomakt pnl = ActivePanel as iomakt;
                if (pnl != null)
                {
                    // Served from the cache. The provider is queried only the first time this
                    // offset/size pair is seen.
                    byte[] data = GetSlaveData(diagM as IDiagnoseProvider3, req);
                    pnl.iotm(new object[] { null, data });
                }
            }
        }

        //set the timeout to the default value
        waitInterval = 250;
    }

    /// <summary>
    /// Called to refresh the panels with information from the card.
    /// </summary>
    public void UpdateData(object[] data)
    {
        //check for empty data
        if (data == null || data.Length < 1)
        {
            //let the panels know we have "invalid" data
            ehg(null, null);
            // Passing null tells the panels the data is invalid.
            return;
        }

        //cast the object to its original type
        byte[] buffer = data[0] as byte[];

        //let the panels know we have "valid" data
        ehg(buffer, null);

        //also call the selected panel directly
        iomakt ctl = ActivePanel as iomakt;
        if (ctl != null)
        {
            ctl.iotm(data);
        }
    }

    public byte[] GetSlaveData(IDiagnoseProvider3 provider, DiagnoseRequest request)
    {
        if (request.RequestType != DiagnoseRequestType.BS_DIAG_REQUEST_DP_COMB_SLAVE)
        {
            return null;
        }

        if (slaveDataCache == null)
        {
            slaveDataCache = new byte[256][];
        }

        // Two slots per size value give 256 entries. Offset must be 0 or 1 and Size 0..127, or the
        // index falls outside the array. Example: offset 1, size 5 gives 1*128+5 = 133.
        int idx = request.Offset * 128 + request.Size;
        if (slaveDataCache[idx] == null)
        {
            //cache empty, request it
            byte[] data = provider.DoCommandEx(
                DiagCommandType.DEVICE_COMMAND_PROFIBUS_SLAVE_INFO, request) as byte[];

            // A failed or non-byte result is cached as an empty array, so the provider is asked
            // only once per index.
            if (data == null)
            {
                data = new byte[0];
            }

            slaveDataCache[idx] = data;
        }

        //return the cached item
        return slaveDataCache[idx];
    }

    public void SetSlaveData(byte[] data, SlaveAddress slaveInfo)
    {
        if (data == null)
        {
            data = new byte[0];
        }

        if (slaveDataCache == null)
        {
            slaveDataCache = new byte[256][];
        }

        // Same index rule as GetSlaveData. This overwrites whatever was cached there.
        slaveDataCache[slaveInfo.Offset * 128 + slaveInfo.Size] = data;
    }
    #endregion

    #region iomie

    public System.Windows.Forms.ImageList TreeImages
    {
        get { return imageList; }
    }

    public bool Active
    {
        get { return active; }
        set { active = value; }
    }

    /// <summary>
    /// Sets the manually selected slave, with offset/size parameters.
    /// </summary>
    public void SelectSlave(bool activate, int offset, int size)
    {
        if (!activate)
        {
            // Nothing to clear, so the panels are not refreshed again.
            if (manualOffset == -1 && manualSize == -1)
            {
                return;
            }

            manualOffset = -1;
            manualSize = -1;

            //notify without slave info, to clear the panel
            ehg(rackData, null);
        }
        else
        {
            if (manualOffset == offset && manualSize == size)
            {
                return;
            }

            manualOffset = offset;
            manualSize = size;

            //fake a response
            ehg(rackData, new SlaveAddress(manualOffset, manualSize, null));
        }
    }
    #endregion

    #region Helpers


    /// <summary>
    /// Maps own number for device type to image list index.
    /// </summary>
    private int GetImageIndex(byte type)
    {
        // Only the low nibble selects the icon. Example: 0x21 maps through 0x01 to Image5.
        switch (type & 0x0F)
        {
            case 0x01:
                return Image5;
            case 0x02:
                return Image4;
            case 0x04:
                return Image3;
            case 0x05:
                return Image7;
            default:
                return Image6;
        }
    }
    #endregion

    #region Event handling
    // handler for the OnSelection event of the icon view
    private void OnTreeAfterSelect(TreeControl sender, NodeEventArgs e)
    {
        if (e.Node == null)
        {
            return;
        }

        //get the object pair for the selected node
        iomls panelObj = e.Node.Tag as iomls;
        if (panelObj == null)
        {
            return;
        }

        //fetch or create a panel for the selected node
        Control panel = panelObj.iopc();

        //activate the old panel with the right side of the splitter
        //the next line causes the panel to be resized
        panel.Dock = DockStyle.Fill;
        // A new control is appended after the old one. RemoveAt(0) then drops the old one, leaving
        // exactly one, which ActivePanel reads as Controls[0].
        this.pnlRight.Controls.Add(panel);

        //show the panel, deactivate/hide others: only shows 1 with Dock set
        if (pnlRight.Controls.Count > 1)
        {
            pnlRight.Controls.RemoveAt(0);
        }

        //check if the panel responds to the inteface
        iomakt ctl = panel as iomakt;
        if (ctl != null)
        {
            //give the panel a reference to this obj, to help it out
            ctl.iotk(this);

            //reset the extended panel
            SlaveAddress info = panelObj.ioma as SlaveAddress;

            ctl.iotl(e.Node.Text, e.Node.ImageIndex, info,
                bus.iomq, info != null ? info.Text : null);
        }

        //update the monitor
        bus.iooc();
    }

    /// <summary>
    /// Gets the active info panel on the right side.
    /// </summary>
    private Control ActivePanel
    {
        get
        {
            if (pnlRight.Controls.Count > 0)
            {
                return pnlRight.Controls[0];
            }

            return null;
        }
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Gets the info of the active panel on the right side.
    /// </summary>
    public SelectedSlave GetSelectedSlave()
    {
        iomakv ctl = ActivePanel as iomakv;
        if (ctl != null)
        {
            return ctl.ehj();
        }

        return SelectedSlave.Empty;
    }

    /// <summary>
    /// Forces the monitoring to stop.
    /// </summary>
    public void StopMonitoring()
    {
        iomakv ctl = ActivePanel as iomakv;
        if (ctl != null)
        {
            ctl.iomb();
        }
    }

    /// <summary>
    /// Gets the hashtable with all panels for displaying slave info.
    /// </summary>
    public Hashtable Panels
    {
        get { return panels; }
    }
    #endregion

    #region Slave info panels

    /// <summary>
    /// The user changed a slave property: stores the text and refreshes the panels.
    /// </summary>
    internal void UpdateSlaveText(SlaveAddress slaveInfo, string text)
    {
        iocsd config = bus.ioni as iocsd;
        if (slaveInfo == null || config == null)
        {
            return;
        }

        //update the buffers
        if (slaveInfo.Offset == 0)
        {
            // Offset 0 writes to iocc and offset 1 to iocd, with Size as the index. Other offsets
            // store nothing but still refresh the panels.
            config.iocc[slaveInfo.Size] = text;
        }
        else if (slaveInfo.Offset == 1)
        {
            config.iocd[slaveInfo.Size] = text;
        }

        //update the tab text
        ehg(rackData, slaveInfo);
    }

    /// <summary>
    /// Fresh data has been read, show it in the proper text boxes.
    /// </summary>
    internal bool UpdateSlaveData(SlaveAddress slaveInfo, byte[] data)
    {
        if (data == null)
        {
            // Null data leaves the panels untouched and reports false.
            return false;
        }

        //update the tab text
        return ehg(data, slaveInfo);
    }
    #endregion

    #region Event handlers

    /// <summary>
    /// Flip the visible images in the tree control
    /// </summary>
    private void OnTimerTick(object sender, System.EventArgs e)
    {
        //prevent re-entrancy
        timer1.Enabled = false;

        //next state
        showOverlay = !showOverlay;

        //go trough all tree nodes
        foreach (Node node in tree.EnumerateNodes())
        {
            //update only the in/out nodes
            iompa info = node.Tag as iompa;
            // The timer interval is 500 ms, so an in/out node switches between its own image and
            // ImageInOut every half second.
            if (info != null && info.ioml)
            {
                node.ImageIndex = node.SelectedImageIndex = showOverlay ? info.iomm : ImageInOut;
            }
        }

        // The timer restarts only while visible. Once hidden it stays off until something enables
        // it again.
        timer1.Enabled = this.Visible;
    }

    #endregion

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.splitContainer1 = new System.Windows.Forms.SplitContainer();
        this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
        this.pnlRight = new System.Windows.Forms.Panel();
        this.timer1 = new System.Windows.Forms.Timer(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
        this.splitContainer1.Panel1.SuspendLayout();
        this.splitContainer1.Panel2.SuspendLayout();
        this.splitContainer1.SuspendLayout();
        this.SuspendLayout();
        // 
        // splitContainer1
        // 
        this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.splitContainer1.Location = new System.Drawing.Point(0, 0);
        this.splitContainer1.Name = "splitContainer1";
        // 
        // splitContainer1.Panel1
        // 
        this.splitContainer1.Panel1.Controls.Add(this.tree);
        // 
        // splitContainer1.Panel2
        // 
        this.splitContainer1.Panel2.Controls.Add(this.pnlRight);
        this.splitContainer1.Size = new System.Drawing.Size(704, 515);
        this.splitContainer1.SplitterDistance = 135;
        this.splitContainer1.TabIndex = 0;
        // 
        // tree
        // 
        this.tree.AllowDrop = true;
        this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.Fixed3D;
        this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tree.FocusNode = null;
        this.tree.HotBackColor = System.Drawing.Color.Empty;
        this.tree.HotForeColor = System.Drawing.Color.Empty;
        this.tree.ImageIndex = 0;
        this.tree.LabelEdit = false;
        this.tree.Location = new System.Drawing.Point(0, 0);
        this.tree.Name = "tree";
        this.tree.SelectedImageIndex = 0;
        this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Single;
        this.tree.SelectedNode = null;
        this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.tree.SelectOnGotFocus = true;
        this.tree.Size = new System.Drawing.Size(135, 515);
        this.tree.TabIndex = 5;
        this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.OnTreeAfterSelect);

        // 
        // pnlRight
        // 
        this.pnlRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.pnlRight.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlRight.Location = new System.Drawing.Point(0, 0);
        this.pnlRight.Name = "pnlRight";
        this.pnlRight.Size = new System.Drawing.Size(565, 515);
        this.pnlRight.TabIndex = 0;
        // 
        // timer1
        // 
        this.timer1.Interval = 500;
        this.timer1.Tick += new System.EventHandler(this.OnTimerTick);
        // 
        // DpmsInspectorControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.splitContainer1);
        this.Name = "DpmsInspectorControl";
        this.Size = new System.Drawing.Size(704, 515);
        this.splitContainer1.Panel1.ResumeLayout(false);
        this.splitContainer1.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
        this.splitContainer1.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion
}

#region SlaveAddress

/// <summary>
/// Slave address info.
/// </summary>
class SlaveAddress
{
    public int Offset;
    public int Size;
    public string Text;

    public SlaveAddress(int offset, int size, string text)
    {
        //store the info from the bus->page pair
        Offset = offset;
        Size = size;
        Text = text;
    }
}
#endregion
