/*
 * Edits the request-interface settings of a configuration block and shows live diagnostic status
 * for a group of CPUs on two tabs. iomax loads a block into the fields, and iomay writes the
 * fields back; the restart, upload, import and export handlers act on the same configBlock.
 * Diagnostics run as request/reply rounds: ionl builds requests for the selected tab and stores
 * the id from SetRequests, and iomac accepts only a reply with that id, passing it to the group or
 * CPU handler. Group info fills the cpu_status entries and, through CpuStatusChanged, rebuilds the
 * CPU tree; selecting a tree node attaches a shared XPAdvCPUControl that adds its own requests to
 * later rounds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Net;
using qualelia.Utility;
using Crownwood.DotNetMagic.Controls;

internal partial class iomto : UserControl, iomid, iomih, iomii
{
    public iomto()
    {
        diagRequestId = -1;

        InitializeComponent();
        cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
        tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
        tabProp.ImageIndex = 96;
        tabDiag.ImageIndex = 56;

        tabControl1.SelectedTab = tabProp;

        // Cell size for cpu_status is 76x24 at the 6x13 base scale and grows in proportion to the
        // scale loaded from resources; at 7x15 it becomes ceil(76*7/6)=89 by ceil(24*15/13)=28.
        int ui_width = 76;
        int ui_height = 24;
        if (AutoScaleDimensions != new System.Drawing.SizeF(6F, 13F))
        {
            ui_width = (int)(Math.Ceiling(ui_width * (AutoScaleDimensions.Width / 6)));
            ui_height = (int)(Math.Ceiling(ui_height * (AutoScaleDimensions.Height / 13)));
        }
        cpu_status = new ioman(ui_width, ui_height, 0);
        cpu_status.Dock = DockStyle.Fill;
        pnlCpuStatus.Controls.Add(cpu_status);
        cpu_status.ioma += new iomal(this.cpu_status_DoubleClick);
        errorimage = iomf.dye("warning.png");
        tree.ImageList = iomvl.ioma;

        // These anchors are set after ApplyResources, so they replace the resource values; the
        // path box stretches with the control while the buttons and status box stay on the right
        // edge.
        tbPath.Anchor |= System.Windows.Forms.AnchorStyles.Right;
        btCreateAdb.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btLog.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btRestart.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        lbMulticastStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        tbMultiStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btExport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    }



    /// <summary>
    /// Copies the dialog fields into configBlock.iocbv and stops the status timer; configBlock must
    /// already be set by iomax.
    /// </summary>
    public void iomay()
    {
        timer1.Enabled = false;
		// first read values from dialog and put in XPactAdvRequestInterface
        configBlock.iocbv.Enable = ckActive.Checked;
        // The spinner is limited to 1..200 in the designer, so the decimal always fits an int.
        configBlock.iocbv.Timeout = Convert.ToInt32(spTimeout.Value);
        configBlock.iocbv.IgnoreSignalsOnDeadCpus = ckIgnore.Checked;
        configBlock.iocbv.EnableCpuReconnectDetection = ckReconnect.Checked;
        configBlock.iocbv.AsyncMode = ckAsyncMode.Checked;
        // If the text does not parse as an IP address, the exception is swallowed and the previous
        // MulticastAddress is kept.
        try
        {
            configBlock.iocbv.MulticastAddress = IPAddress.Parse(tbMulticast.Text);
        }
        catch (Exception)
        { }
        configBlock.iocbv.MulticastPortNr = Convert.ToInt32(spMulticast.Value);
    }

	// initialize dialog with new plugin
	public void iomax(Object plugin, Object con)
	{
        // Runs on every call, even when the same block is passed again.
        timer1.Enabled = true;

        iomtt.ioma.iopz(false);
        // The path is refreshed before the same-block check, so it updates even when the fields
        // are not reloaded.
        tbPath.Text = iomtt.ioma.ioca.Locations[0].Path;
        
        iocblo newConfigBlock = plugin as iocblo;

        // Passing the current block again returns here, so edits not yet written by iomay stay in
        // the fields.
        if (configBlock == newConfigBlock)
            return;
        configBlock = newConfigBlock;

        //read values from XPactAdvRequestInterface and put in dialog
        ckActive.Checked = configBlock.iocbv.Enable;
        // Assigning NumericUpDown.Value outside Minimum..Maximum throws, so Timeout must be 1..200
        // and MulticastPortNr 1..65535.
        spTimeout.Value = configBlock.iocbv.Timeout;
        ckIgnore.Checked = configBlock.iocbv.IgnoreSignalsOnDeadCpus;
        ckReconnect.Checked = configBlock.iocbv.EnableCpuReconnectDetection;
        ckAsyncMode.Checked = configBlock.iocbv.AsyncMode;
        tbMulticast.Text = configBlock.iocbv.MulticastAddress.ToString();
        spMulticast.Value = configBlock.iocbv.MulticastPortNr;
    }

	// call from outside to send a request for diagnostic data to plugin
	public void ionl(qualelia.IDiagnoseProvider requestCreator)
	{
		// Nothing is sent before iomax has set a block or when no provider is given.
		if (configBlock == null || requestCreator == null)
			return;

        cpu_status.Invalidate();
		
        // Any exception while building or sending is swallowed, leaving diagRequestId at its
        // previous value.
        try
        {
			ArrayList requests = new ArrayList();
            // The properties tab asks only for group info; the diagnostics tab also lets the
            // linked CPU control add requests.
            if (tabProp.Selected)
                GroupDiagRequest(requests);
            else
                CpuDiagRequest(requests);

			qualelia.DiagnoseRequest[] dreq = new qualelia.DiagnoseRequest[requests.Count];
			requests.CopyTo(dreq);
			// Storing the new id makes iomac drop replies to every earlier round.
			diagRequestId = requestCreator.SetRequests(dreq, 500);
		}
		catch(Exception)
		{
		}
	}

	/// <summary>
	/// Chooses the handler by the tab selected when the reply arrives; a tab switch sends a new
	/// round through OnTab, so replies to the old round fail the id check.
	/// </summary>
	public void iomac(string socket, int requestId, object[] returnedRequests)
	{
		// ignore wrong id
		if (requestId != diagRequestId)
			return;

		if (tabControl1.SelectedTab == tabProp)
			GroupDiagData(returnedRequests);
		else
			CpuDiagData(returnedRequests);
	}

    /// <summary>
    /// Fetches the diagnose provider and starts a new request round with it.
    /// </summary>
    public void iomb()
    {
        qualelia.IDiagnoseProvider diagprov = iomjp.ape.iomhb(false);
        ionl(diagprov);
    }

    private void OnTab(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldTab, Crownwood.DotNetMagic.Controls.TabPage newTab)
    {
        iomb();
    }

	/*****************************************
	 * Group diag */

	protected void GroupDiagRequest(ArrayList requests)
	{
		qualelia.DiagnoseRequest request = new qualelia.DiagnoseRequest();
		request.RequestType = qualelia.DiagnoseRequestType.GroupDevice;
		requests.Add(request);
	}

	protected void GroupDiagData(object[] returnedData)
	{
		if (returnedData.Length < 1)
			return;
	
        // Element 0 is the reply to the GroupDevice request that both request builders put first;
        // anything not a CHPCiInfo is treated as no result.
        qualelia.CHPCiInfo info = returnedData[0] as qualelia.CHPCiInfo;
		// Without a result the status box is cleared and turned red, and every CPU entry is marked
		// absent.
		if (info == null) // no result from device
		{
            TBHelper.Update(tbMultiStatus, "");
            TBHelper.UpdateBackColor(tbMultiStatus, System.Drawing.Color.Red);
			for (int k = 0; k < cpu_status.info.Length; k++)
				cpu_status.info[k].present = false;
		}
		else
		{
            TBHelper.Update(tbMultiStatus, info.MulticastAddress + ":" + info.MulticastPortNr);
            // Lime when the device reports multicast as working, red otherwise.
            TBHelper.UpdateBackColor(tbMultiStatus, info.MulticastOK ? Color.Lime : Color.Red);
            for (int k = 0; k < info.CpuInfos.Length; k++)
			{
				cpu_status.info[k].name = info.CpuInfos[k].FullName;
				// Status maps to the entry as follows: the WithFaults variants set status true,
				// mode is 0 for master, 1 for slave and 2 for dead or disabled, and only the dead
				// variants get the warning image.
				switch (info.CpuInfos[k].Status)
				{
					case qualelia.HPCiCPUStatusEnum.Master:
                        cpu_status.info[k].status = false;
                        cpu_status.info[k].mode = 0;
                        cpu_status.info[k].extra = null;
						break;
					case qualelia.HPCiCPUStatusEnum.Master_WithFaults:
                        cpu_status.info[k].status = true;
                        cpu_status.info[k].mode = 0;
                        cpu_status.info[k].extra = null;
                        break;
					case qualelia.HPCiCPUStatusEnum.Slave:
                        cpu_status.info[k].status = false;
                        cpu_status.info[k].mode = 1;
                        cpu_status.info[k].extra = null;
						break;
					case qualelia.HPCiCPUStatusEnum.Slave_WithFaults:
                        cpu_status.info[k].status = true;
                        cpu_status.info[k].mode = 1;
                        cpu_status.info[k].extra = null;
						break;
					case qualelia.HPCiCPUStatusEnum.DEAD:
                        cpu_status.info[k].status = false;
                        cpu_status.info[k].mode = 2;
                        cpu_status.info[k].extra = errorimage;
						break;
					case qualelia.HPCiCPUStatusEnum.DEAD_WithFaults:
                        cpu_status.info[k].status = true;
                        cpu_status.info[k].mode = 2;
                        cpu_status.info[k].extra = errorimage;
						break;
					case qualelia.HPCiCPUStatusEnum.DISABLED:
						cpu_status.info[k].status = false;
                        cpu_status.info[k].mode = 2;
                        cpu_status.info[k].extra = null;
						break;
					case qualelia.HPCiCPUStatusEnum.DISABLED_WithFaults:
						cpu_status.info[k].status = true;
                        cpu_status.info[k].mode = 2;
                        cpu_status.info[k].extra = null;
						break;
				}
                cpu_status.info[k].present = true;
			}
			// Entries past the reported CPUs are marked absent; with 2 CPUs reported and 4
			// entries, entries 2 and 3 are hidden.
			for (int k = info.CpuInfos.Length; k < cpu_status.info.Length; k++)
                cpu_status.info[k].present = false;
		}
		// Also called with null, which empties the tree unless it was already built from null.
		CpuStatusChanged(info);
	}

    /// <summary>
    /// Stopping and restarting the timer around iomf makes the 500 ms interval count from the end
    /// of each call.
    /// </summary>
    void OnTimerPropTick(object sender, EventArgs e)
    {
        timer1.Enabled = false;
        cpu_status.iomf();
        timer1.Enabled = true;
    }

	/*************************************
	 * Cpu diagnose tab */

	protected void CpuDiagRequest(ArrayList requests)
	{
		// The group request goes first so CpuDiagData finds the group info at element 0.
		qualelia.DiagnoseRequest request = new qualelia.DiagnoseRequest();
		request.RequestType = qualelia.DiagnoseRequestType.GroupDevice;
		requests.Add(request);

		// A linked iomtn control appends its own requests after the group request.
		iomtn maincontrol = currentLinkedControl as iomtn;
		if (maincontrol != null)
			maincontrol.iopn(requests);
	}
	protected void CpuDiagData(object[] returnedData)
	{
		if (returnedData.Length < 1)
			return;

        qualelia.CHPCiInfo info = returnedData[0] as qualelia.CHPCiInfo;

		// Keeps the CPU tree current while the diagnostics tab is shown.
		CpuStatusChanged(info);

		iomtn maincontrol = currentLinkedControl as iomtn;
		if (maincontrol != null)
			maincontrol.iopo(returnedData);
	}

    /// <summary>
    /// Rebuilds the tree only when the CPU count or names change, so status-only updates keep the
    /// user's selection.
    /// </summary>
    protected void CpuStatusChanged(qualelia.CHPCiInfo info)
    {
        // don't rebuild list if same
        if (CheckGroupInfoSame(info))
            return;

        cpuConfig = info;
        tree.Nodes.Clear();
		Node firstNode = null;
        for (int k = 0; info != null && k < info.CpuInfos.Length; k++)
        {
            Node sub = new Node(info.CpuInfos[k].FullName, iomvl.iomc);
            // The node's tag holds the CPU index that tree_AfterSelect passes to SetRack.
            sub.Tag = k;
            tree.Nodes.Add(sub);
			if (firstNode == null)
				firstNode = sub;
        }
        tree.SelectedNode = firstNode;
    }

    /// <summary>
    /// Two infos with the same CPU names in the same order count as the same even if their statuses
    /// differ; both null also counts as the same.
    /// </summary>
    protected bool CheckGroupInfoSame(qualelia.CHPCiInfo info)
    {
        // both the same
        if (cpuConfig == info)
            return true;

        // one is null?
        if (cpuConfig == null && info != null || cpuConfig != null && info == null)
            return false;

        // different size of cpu array
        if (info.CpuInfos.Length != cpuConfig.CpuInfos.Length)
            return false;

        // different cpu names
        for (int k = 0; k < info.CpuInfos.Length; k++)
        {
            if (info.CpuInfos[k].FullName != cpuConfig.CpuInfos[k].FullName)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Created once and reused for every CPU selected in the tree.
    /// </summary>
    XPAdvCPUControl ControlPanel
    {
        get
        {
            if (controlpanel == null)
            {
                controlpanel = new XPAdvCPUControl();
                controlpanel.Dock = DockStyle.Fill;
            }

            return controlpanel;
        }
    }

    private void tree_AfterSelect(TreeControl sender, NodeEventArgs e)
	{
        // Cleared first, so a null node or a tag that is not an int leaves no linked control.
        currentLinkedControl = null;
        qualelia.IDiagnoseProvider diagprov = iomjp.ape.iomhb(false);

        // With no node selected the panel is emptied, and a new round is sent only if something
        // was removed.
        if (e.Node == null)
        {
            if (pnlControls.Controls.Count > 0)
            {
                pnlControls.Controls.Clear();
                ionl(diagprov);
            }

            return;
        }

		if (e.Node.Tag is int)
		{
            int cpu = (int)e.Node.Tag;
			XPAdvCPUControl control = ControlPanel;
			// The panel is only added when it has no parent, so reselecting another CPU reuses it
			// in place.
			if (control.Parent == null)
			{
				pnlControls.Controls.Clear();
				pnlControls.Controls.Add(control);
			}
			control.SetRack(cpu, diagprov);
			currentLinkedControl = control;
			// Sends a new round at once so the next reply already contains the requests for this
			// CPU.
			ionl(diagprov);
		}
	}

	/// <summary>
	/// Selects the first top-level node whose text equals pagename; nothing changes if none
	/// matches.
	/// </summary>
	protected void PageChanged(string pagename)
	{
		foreach(Node node in tree.Nodes)
		{
			if (node.Text == pagename)
			{
				tree.SelectedNode = node;
				return;
			}
		}
	}


	/*****************************************
	 * Events */

	private void OnRestart(object sender, System.EventArgs e)
	{
		// iomay stops the timer, so it is restarted before the restart call gets the updated
		// settings.
		iomay();
		timer1.Enabled = true;
        iomjp.ape.iomhh(configBlock.iocbv);
	}

	private void OnLog(object sender, System.EventArgs e)
	{
        iomjp.ape.iomhy("%serverpath%Log", "X-Pact_Request.txt");
	}

	private void OnUploadAdb(object sender, System.EventArgs e)
	{
        bool adb_changed;
        iomtt.ioma.ioma(configBlock, out adb_changed);
        tbPath.Text = iomtt.ioma.ioca.Locations[0].Path;
		// The restart prompt appears only when the upload reports a change, and answering Yes runs
		// the same path as the restart button.
		if (adb_changed && System.Windows.Forms.MessageBox.Show(this, iomf.ioma("XPAdvConfigChangedRestart"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			this.OnRestart(sender, e);
	}

    private void OnImportAdb(object sender, System.EventArgs e)
    {
        iomtt.ioma.ebi();
        tbPath.Text = iomtt.ioma.ioca.Locations[0].Path;
    }

    private void OnExportAdb(object sender, System.EventArgs e)
    {
        iomtt.ioma.iomb();
    }

	void cpu_status_DoubleClick(ioman sender, ioman.q arg)
	{
		// Switching tabs raises OnTab, which starts a new request round before the node is
		// selected.
		tabControl1.SelectedTab = tabDiag;
		PageChanged(arg.ioma);
	}


    /// <summary>
    /// Only flips the checkbox; the value reaches configBlock the next time iomay runs.
    /// </summary>
    public void iombb()
    {
        ckActive.Checked = !ckActive.Checked;
    }
}
