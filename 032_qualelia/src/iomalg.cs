/*
 * A WinForms user control that edits the connection settings of an S7 request-connection object
 * held in pcc and runs connection test, scan and address-book jobs through a diagnose provider on
 * the thread pool. SetValues copies the object into the controls while isUpdating holds back the
 * change handlers, and GetValues writes the controls back unless the object is read-only.
 * UseSecondModule picks module 1 or module 0 of iohd for the connection parameters and the name.
 * Background jobs talk back through Report, ObjectFound and Finished, which marshal onto the UI
 * thread with Invoke, and Finished resets the busy flags and buttons. Several setters shift
 * controls vertically by measured offsets, so each one undoes exactly what the opposite call did.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;

/// <summary>
/// Implements both callback interfaces so that a job, given an iomaej built around this control,
/// can report messages, found values and completion back to it.
/// </summary>
internal class iomalg : UserControl, IQualeliaCallback2, IQualeliaCallback
{
    
    #region Designer Region
    private System.ComponentModel.IContainer components;
    private iomaq rtbStatus;
    private ComboBox cbConnType;
    private Label label5;
    private Label label4;
    private Panel pnlStatus;
    private NumericUpDown spTimeout;
    private Label label8;
    private ComboBox cbConnMode;
    private GroupBox groupBox2;
    private Label label9;
    private NumericUpDown spDbNr;
    private iocazf pcc;
    private Label lbSlave;
    private NumericUpDown spDPSlave;
    private iomadp cbDummyDb;
    private iomadr cbDummyCpu;
    private Label label6;
    private CheckBox ckRestartDetect;
    private Panel pnlConfig;
    private iomaed psd;
    private Label lbConnName;
    private TextBox tbConnName;
    /// <summary>
    /// Vertical distance measured when the connection-name row is hidden; showing the row again
    /// moves everything back by this same amount.
    /// </summary>
    private int connNameOffset = 0;
    private bool isSecondModule;
    private bool showConnName = true;
    private CheckBox ckOperandMode;

    private ComboBox cbDummyDbCombo;
    private ComboBox cbDummyCpuCombo;
    private Button btLoadAdb;

    /// <summary>
    /// True only inside SetValues, so the change handlers do not write half-loaded values back or
    /// resync the DB picker.
    /// </summary>
    bool isUpdating = false;
    /// <summary>
    /// While isTesting or isScanning is set, the matching button acts as an abort button instead of
    /// starting another job.
    /// </summary>
    bool isTesting = false;
    bool isScanning = false;
    /// <summary>
    /// Set by a second click on a running job's button; the next Report call clears it and throws,
    /// which ends the job from inside its callback.
    /// </summary>
    bool abort = false;
    /// <summary>
    /// Set only by StartLoadAddressbook; it tells Finished to apply the address-book name that
    /// ObjectFound collected.
    /// </summary>
    bool abortForScanSymRoot = false;
    string adbFileName;
    /// <summary>
    /// The object that was shown when the address-book job started, so the result goes to that
    /// object even if pcc changes meanwhile.
    /// </summary>
    iocazf currentPcc;
    /// <summary>
    /// Height of psd at the last layout adjustment, used as the baseline for the next height
    /// change.
    /// </summary>
    int psdHeight;
    /// <summary>
    /// Controls that sit below psd and move with it when its height changes.
    /// </summary>
    readonly Control[] _controlsBelowPSdesc;
    bool showSlave = true;
    bool operandModeVisible = true;

    public iomalg()
    {
        InitializeComponent();
        Dock = DockStyle.Fill;

        // Builds the custom DB picker at the designer combo's anchor, position, size and tab
        // index, then removes and disposes the designer combo; it stays hidden until S7-1x00 mode
        // is chosen.
        cbDummyDb = new iomadp();
        cbDummyDb.Anchor = cbDummyDbCombo.Anchor;
        cbDummyDb.Location = cbDummyDbCombo.Location;
        cbDummyDb.Size = cbDummyDbCombo.Size;
        cbDummyDb.TabIndex = cbDummyDbCombo.TabIndex;
        cbDummyDb.Visible = false;
        cbDummyDb.IsSymRootOp = true;
        cbDummyDbCombo.Parent.Controls.Add(cbDummyDb);
        cbDummyDbCombo.Parent.Controls.Remove(cbDummyDbCombo);
        cbDummyDbCombo.Dispose();

        cbDummyCpu = iomadr.FromComboBox(cbDummyCpuCombo);

        psd = new iomaed();
        psd.Anchor = pnlConfig.Anchor;
        psd.Location = pnlConfig.Location;
        psd.Size = pnlConfig.Size;
        psd.TabIndex = pnlConfig.TabIndex;
        // psd's two buttons drive the test and scan jobs, which is why Finished restores their
        // enabled state and texts.
        psd.btDescription.Click += new EventHandler(btTestConnection_Click);
        psd.btConfig.Click += new EventHandler(btScan_Click);
        psd.ControlChanged += new EventHandler(psd_ControlChanged);
        groupBox2.Controls.Remove(pnlConfig);
        groupBox2.Controls.Add(psd);
        pnlConfig.Dispose();

        rtbStatus = new iomaq();
        rtbStatus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        rtbStatus.ReadOnly = true;
        rtbStatus.BackColor = Color.White;
        rtbStatus.Location = pnlStatus.Location;
        rtbStatus.Size = pnlStatus.Size;
        rtbStatus.TabIndex = pnlStatus.TabIndex;
        rtbStatus.LinkClicked += new LinkClickedEventHandler(description_textLinkClicked);
        rtbStatus.SetMessage(-1, iomf.ioma("ClickToConnectToCPU"));
        rtbStatus.SetMessage(5, iomf.ioma("CannotConnectToDevice"));
        Controls.Remove(pnlStatus);
        Controls.Add(rtbStatus);
        pnlStatus.Dispose();

        cbConnType.Items.AddRange(new object[] { iomf.ioma("PGConnection"), iomf.ioma("OPConnection"), iomf.ioma("Other") });

        // Taken after psd gets its size, so the first ControlChanged computes its difference from
        // this height.
        psdHeight = psd.Height;
        _controlsBelowPSdesc = new Control[] { label9, spDbNr, cbDummyDb, lbSlave, spDPSlave, label6, cbDummyCpu, ckRestartDetect, ckOperandMode, btLoadAdb };
        // operandModeVisible and showConnName both start true, so these two calls really hide the
        // controls and shrink the layout once.
        ShowOperandMode(false);
        ShowConnName = false;
        cbDummyCpu.SelectedValueChanged += new EventHandler(cbDummyCpu_CpuChanged);
        cbConnMode.Items.Clear();
        // The item order must match S7ConnMode, because SetValues and GetValues cast the selected
        // index to and from that enum.
        cbConnMode.Items.AddRange(new object[] { "TCP/IP", "PC/CP", "TCP/IP S7-1x00" });
        cbConnMode.SelectedIndexChanged += new EventHandler(psd_ConnModeChanged);
    }

    /// <summary>
    /// Besides layout, this sets the spinner ranges: timeout 1 to 30 seconds, DP slave 1 to 127, DB
    /// number 1 to 65535.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomalg));
        this.cbConnType = new System.Windows.Forms.ComboBox();
        this.label5 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.pnlStatus = new System.Windows.Forms.Panel();
        this.spTimeout = new System.Windows.Forms.NumericUpDown();
        this.label8 = new System.Windows.Forms.Label();
        this.cbConnMode = new System.Windows.Forms.ComboBox();
        this.groupBox2 = new System.Windows.Forms.GroupBox();
        this.btLoadAdb = new System.Windows.Forms.Button();
        this.cbDummyCpuCombo = new System.Windows.Forms.ComboBox();
        this.ckOperandMode = new System.Windows.Forms.CheckBox();
        this.lbConnName = new System.Windows.Forms.Label();
        this.tbConnName = new System.Windows.Forms.TextBox();
        this.pnlConfig = new System.Windows.Forms.Panel();
        this.ckRestartDetect = new System.Windows.Forms.CheckBox();
        this.label6 = new System.Windows.Forms.Label();
        this.lbSlave = new System.Windows.Forms.Label();
        this.spDPSlave = new System.Windows.Forms.NumericUpDown();
        this.label9 = new System.Windows.Forms.Label();
        this.spDbNr = new System.Windows.Forms.NumericUpDown();
        this.cbDummyDbCombo = new System.Windows.Forms.ComboBox();
        ((System.ComponentModel.ISupportInitialize)this.spTimeout).BeginInit();
        this.groupBox2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.spDPSlave).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.spDbNr).BeginInit();
        this.SuspendLayout();
        // 
        // cbConnType
        // 
        this.cbConnType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.cbConnType, "cbConnType");
        this.cbConnType.Name = "cbConnType";
        // 
        // label5
        // 
        resources.ApplyResources(this.label5, "label5");
        this.label5.Name = "label5";
        // 
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // pnlStatus
        // 
        resources.ApplyResources(this.pnlStatus, "pnlStatus");
        this.pnlStatus.Name = "pnlStatus";
        // 
        // spTimeout
        // 
        resources.ApplyResources(this.spTimeout, "spTimeout");
        this.spTimeout.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
        this.spTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.spTimeout.Name = "spTimeout";
        this.spTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        // 
        // label8
        // 
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        // 
        // cbConnMode
        // 
        this.cbConnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.cbConnMode, "cbConnMode");
        this.cbConnMode.Name = "cbConnMode";
        // 
        // groupBox2
        // 
        resources.ApplyResources(this.groupBox2, "groupBox2");
        this.groupBox2.Controls.Add(this.btLoadAdb);
        this.groupBox2.Controls.Add(this.cbDummyCpuCombo);
        this.groupBox2.Controls.Add(this.ckOperandMode);
        this.groupBox2.Controls.Add(this.lbConnName);
        this.groupBox2.Controls.Add(this.tbConnName);
        this.groupBox2.Controls.Add(this.pnlConfig);
        this.groupBox2.Controls.Add(this.ckRestartDetect);
        this.groupBox2.Controls.Add(this.label6);
        this.groupBox2.Controls.Add(this.lbSlave);
        this.groupBox2.Controls.Add(this.spDPSlave);
        this.groupBox2.Controls.Add(this.label9);
        this.groupBox2.Controls.Add(this.spDbNr);
        this.groupBox2.Controls.Add(this.cbConnMode);
        this.groupBox2.Controls.Add(this.label8);
        this.groupBox2.Controls.Add(this.spTimeout);
        this.groupBox2.Controls.Add(this.label4);
        this.groupBox2.Controls.Add(this.label5);
        this.groupBox2.Controls.Add(this.cbConnType);
        this.groupBox2.Controls.Add(this.cbDummyDbCombo);
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.TabStop = false;
        // 
        // btLoadAdb
        // 
        resources.ApplyResources(this.btLoadAdb, "btLoadAdb");
        this.btLoadAdb.Name = "btLoadAdb";
        this.btLoadAdb.UseVisualStyleBackColor = true;
        this.btLoadAdb.Click += new System.EventHandler(this.btLoadAdb_Click);
        // 
        // cbDummyCpu
        // 
        this.cbDummyCpuCombo.FormattingEnabled = true;
        resources.ApplyResources(this.cbDummyCpuCombo, "cbDummyCpu");
        this.cbDummyCpuCombo.Name = "cbDummyCpu";
        // 
        // ckOperandMode
        // 
        resources.ApplyResources(this.ckOperandMode, "ckOperandMode");
        this.ckOperandMode.Name = "ckOperandMode";
        this.ckOperandMode.UseVisualStyleBackColor = true;
        this.ckOperandMode.CheckedChanged += new System.EventHandler(this.ckOperandMode_CheckedChanged);
        // 
        // lbConnName
        // 
        resources.ApplyResources(this.lbConnName, "lbConnName");
        this.lbConnName.Name = "lbConnName";
        // 
        // tbConnName
        // 
        resources.ApplyResources(this.tbConnName, "tbConnName");
        this.tbConnName.Name = "tbConnName";
        this.tbConnName.TextChanged += new System.EventHandler(this.tbConnName_TextChanged);
        // 
        // pnlConfig
        // 
        resources.ApplyResources(this.pnlConfig, "pnlConfig");
        this.pnlConfig.Name = "pnlConfig";
        // 
        // ckRestartDetect
        // 
        resources.ApplyResources(this.ckRestartDetect, "ckRestartDetect");
        this.ckRestartDetect.Name = "ckRestartDetect";
        this.ckRestartDetect.UseVisualStyleBackColor = true;
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // lbSlave
        // 
        resources.ApplyResources(this.lbSlave, "lbSlave");
        this.lbSlave.Name = "lbSlave";
        // 
        // spDPSlave
        // 
        resources.ApplyResources(this.spDPSlave, "spDPSlave");
        this.spDPSlave.Maximum = new decimal(new int[] {
            127,
            0,
            0,
            0});
        this.spDPSlave.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.spDPSlave.Name = "spDPSlave";
        this.spDPSlave.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
        this.spDPSlave.ValueChanged += new System.EventHandler(this.spDPSlave_ValueChanged);
        // 
        // label9
        // 
        resources.ApplyResources(this.label9, "label9");
        this.label9.Name = "label9";
        // 
        // spDbNr
        // 
        resources.ApplyResources(this.spDbNr, "spDbNr");
        this.spDbNr.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
        this.spDbNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.spDbNr.Name = "spDbNr";
        this.spDbNr.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
        // 
        // cbDummyDb
        // 
        this.cbDummyDbCombo.FormattingEnabled = true;
        resources.ApplyResources(this.cbDummyDbCombo, "cbDummyDb");
        this.cbDummyDbCombo.Name = "cbDummyDb";
        // 
        // iomalg
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.groupBox2);
        this.Controls.Add(this.pnlStatus);
        this.Name = "DpmsS7RequestConnControl";
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
        this.groupBox2.ResumeLayout(false);
        this.groupBox2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spDPSlave)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spDbNr)).EndInit();
        this.ResumeLayout(false);

    }   
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Properties
    /// <summary>
    /// When true, connection parameters and the name go to module 1, and the shared per-device
    /// inputs are disabled because GetValues only writes them when this is false. DisableControls
    /// sets Enabled on some of the same controls, so whichever call runs last decides.
    /// </summary>
    public bool UseSecondModule
    {
        get { return isSecondModule; }
        set
        {
            isSecondModule = value;
            spDbNr.Enabled = !isSecondModule;
            spDPSlave.Enabled = !isSecondModule;
            cbDummyDb.Enabled = !isSecondModule;
            cbDummyCpu.Enabled = !isSecondModule;
            ckRestartDetect.Enabled = !isSecondModule;
            ckOperandMode.Enabled = !isSecondModule;
        }
    }

    /// <summary>
    /// The early return on an unchanged value keeps the shift from being applied twice. Example:
    /// with the name box at top 20 and cbConnMode at top 47, hiding moves every other control in
    /// the group up by 27, shrinks the group box by 27, and moves the status box up 27 while
    /// growing it by 27.
    /// </summary>
    public bool ShowConnName
    {
        get { return showConnName; }
        set
        {
            if (showConnName == value)
                return;

            showConnName = value;
            if (!showConnName)
            {
                // Measured before any control moves, while the name row is still in place.
                connNameOffset = cbConnMode.Top - tbConnName.Top;
                lbConnName.Visible = tbConnName.Visible = false;
                foreach (Control c in groupBox2.Controls)
                {                    
                    if (c != lbConnName && c != tbConnName)
                        c.Top -= connNameOffset;
                }
                groupBox2.Height -= connNameOffset;
                rtbStatus.Top -= connNameOffset;
                rtbStatus.Height += connNameOffset;
            }
            else
            {
                rtbStatus.Top += connNameOffset;
                rtbStatus.Height -= connNameOffset;
                groupBox2.Height += connNameOffset;
                foreach (Control c in groupBox2.Controls)
                {
                    if (c != lbConnName && c != tbConnName)
                        c.Top += connNameOffset;
                }
                lbConnName.Visible = tbConnName.Visible = true;
            }
        }
    }
    #endregion

    /// <summary>
    /// Only toggles visibility; no layout shift. While false, SetValues, GetValues and
    /// UpdateControls leave the slave field alone.
    /// </summary>
    public bool ShowSlave
    {
        get { return showSlave; }
        set
        {
            if (showSlave == value)
                return;

            showSlave = value;
            lbSlave.Visible = showSlave;
            spDPSlave.Visible = showSlave;
        }

    }

    #region controlLogic    
    /// <summary>
    /// v is cast to iocaze and iocalv without checks, so it must be both. The status box is cleared
    /// only when a different object is loaded.
    /// </summary>
    public void SetValues(iocazf v)
    {
        isUpdating = true;

        // Set while isUpdating is true, so cbDummyCpu_CpuChanged does not pass the tag on to the
        // DB picker.
        cbDummyCpu.SelectedAddressBookTag = ((iocaze)v).CPUName;
        if (pcc != v)
        {
            rtbStatus.Clear();
        }
        pcc = v;

        iocalv desc = pcc as iocalv;

        // Connection parameters come from the module that UseSecondModule selects, but the DB
        // number and symbolic flag below are always read from module 0.
        CS7PCCPConfig conf = pcc.iohd[UseSecondModule ? 1 : 0].GetPCCPParams();

        cbConnType.SelectedIndex = conf.ConnTyp;
        // The timeout is stored in milliseconds and shown in seconds, with integer division: 5000
        // shows 5 and 2500 shows 2. A result outside 1 to 30 makes NumericUpDown throw
        // ArgumentOutOfRangeException.
        spTimeout.Value = conf.Timeout / 1000;

        psd.SetValues(conf);
        cbConnMode.SelectedIndex = (int)conf.ConnMode;

        // Read-only descriptions lock the mode selector; desc is used without a null check.
        cbConnMode.Enabled = !desc.IsReadOnly;

        spDbNr.Value = pcc.iohd[0].DBNr;
        cbDummyDb.IsSymRootOp = pcc.iohd[0].SymbolicDB;
        cbDummyDb.CPUName = ((iocaze)pcc).CPUName;

        // One spinner serves two models: the Profibus slave number for iocsn objects and the
        // device slot for iocasn objects, with the label switched to match.
        if (ShowSlave)
        {
            iocsn dp_pcc = pcc as iocsn;
            if (dp_pcc != null)
            {
                NumericUpDownHelper.SetIntValue(spDPSlave, dp_pcc.SlaveNr);
                // The checkbox shows the inverse of iohc; GetValues and OperandModeOff invert it
                // back.
                ckOperandMode.Checked = !dp_pcc.iohc;
                // The operand-mode checkbox is shown only when Shift is held at the moment values
                // are loaded.
                ShowOperandMode(ModifierKeys.HasFlag(Keys.Shift));
                lbSlave.Text = iomf.ioma("S7ReqProfibusSlave");
            }
            else
            {
                // Hides only the checkbox; operandModeVisible and the group layout are left as
                // they are.
                ckOperandMode.Visible = false;
                iocasn k_pcc = pcc as iocasn;
                if (k_pcc != null)
                {
                    NumericUpDownHelper.SetIntValue(spDPSlave, k_pcc.DeviceSlot);
                    lbSlave.Text = iomf.ioma("S7ReqDeviceSlot");
                }
            }            
        }

        ckRestartDetect.Checked = desc.iocc.iocaq;       

        if (ShowConnName)
            tbConnName.Text = pcc.iohe[UseSecondModule ? 1 : 0];

        isUpdating = false;
    }
    /// <summary>
    /// Does nothing when pcc is null or read-only. It runs before every job and on each
    /// slave-number edit, so jobs and listeners see the current inputs.
    /// </summary>
    public void GetValues()
    {
        iocalv desc = pcc as iocalv;
        if (pcc == null || desc.IsReadOnly)
            return;

        CS7PCCPConfig conf = pcc.iohd[UseSecondModule ? 1 : 0].GetPCCPParams();
        conf.ConnMode = (S7ConnMode)cbConnMode.SelectedIndex;
        conf.ConnTyp = cbConnType.SelectedIndex;
        // Seconds back to milliseconds: 5 becomes 5000.
        conf.Timeout = Convert.ToInt32(spTimeout.Value) * 1000;

        psd.GetValues(conf);

        if (!UseSecondModule)
        {
            // The DB number and symbolic flag are written to both modules, so module 0 and module
            // 1 stay equal.
            pcc.iohd[0].DBNr = pcc.iohd[1].DBNr = Convert.ToInt32(spDbNr.Value);
            pcc.iohd[0].SymbolicDB = pcc.iohd[1].SymbolicDB = cbDummyDb.IsSymRootOp;

            if (ShowSlave)
            {
                iocsn dp_pcc = pcc as iocsn;
                if (dp_pcc != null)
                {
                    dp_pcc.SlaveNr = Convert.ToInt32(spDPSlave.Value);
                    dp_pcc.iohc = !ckOperandMode.Checked;
                }
                else
                {
                    iocasn k_pcc = pcc as iocasn;
                    if (k_pcc != null)
                    {
                        k_pcc.DeviceSlot = Convert.ToInt32(spDPSlave.Value);
                    }
                }
            }

            ((iocaze)pcc).CPUName = cbDummyCpu.SelectedAddressBookTag;

            desc.iocc.iocaq = ckRestartDetect.Checked;
        }
    }

    /// <summary>
    /// Switches editing on or off for every input and the address-book button; psd's test and scan
    /// buttons are left to psd.SetReadOnly and the job code.
    /// </summary>
    public void DisableControls(bool disable)
    {        
        cbDummyCpu.Enabled = !disable;
        cbConnType.Enabled = !disable;
        iomjm.ioma(spTimeout, disable, 1);
        psd.SetReadOnly(disable);
        cbConnMode.Enabled = !disable;
        iomjm.ioma(spDbNr, disable, 1);
        cbDummyDb.Enabled = !disable;
        iomjm.ioma(spDPSlave, disable, 1);
        ckOperandMode.Enabled = !disable;
        ckRestartDetect.Enabled = !disable;
        tbConnName.ReadOnly = disable;
        btLoadAdb.Enabled = !disable;
    }

    public void SetCurrentCpu(string name)
    {
        cbDummyCpu.SelectedAddressBookTag = name;
    }
    #endregion


    /// <summary>
    /// Refreshes only the device fields from pcc, without setting isUpdating, and does not touch
    /// the connection parameters or the status box.
    /// </summary>
    public void UpdateControls()
    {
        spDbNr.Value = pcc.iohd[0].DBNr;
        if (ShowSlave)
        {
            iocsn dp_pcc = pcc as iocsn;
            if (dp_pcc != null)
            {
                NumericUpDownHelper.SetIntValue(spDPSlave, dp_pcc.SlaveNr);
                ckOperandMode.Checked = !dp_pcc.iohc;
            }
            else
            {
                iocasn k_pcc = pcc as iocasn;
                if (k_pcc != null)
                {
                    NumericUpDownHelper.SetIntValue(spDPSlave, k_pcc.DeviceSlot);
                }
            }            
        }

        cbDummyCpu.SelectedAddressBookTag = ((iocaze)pcc).CPUName;
        ckRestartDetect.Checked = ((iocalv)pcc).iocc.iocaq;        
    }

    /// <summary>
    /// NumericUpDown throws for values outside 1 to 127. A real change raises
    /// spDPSlave_ValueChanged, which writes the form back unless a load is running.
    /// </summary>
    public void UpdateSlaveNr(int slave)
    {   
        spDPSlave.Value = slave;
    }

    #region IQualeliaCallback2 Members

    /// <summary>
    /// May be called from a worker thread. It returns once the control is disposed, otherwise it
    /// reruns itself synchronously on the UI thread.
    /// </summary>
    public void Finished()
    {        
        if (IsDisposed)
            return;

        if (InvokeRequired)
        {
            Invoke(new MethodInvoker(Finished));
            return;
        }
        // All job flags are cleared whichever job ended, since only one job runs at a time.
        isScanning = false;
        isTesting = false;
        abort = false;
        if (abortForScanSymRoot)
        {
            abortForScanSymRoot = false;

            // The address-book result is applied to the object remembered at job start, and to the
            // CPU combo only if that object is still the one shown.
            iomads.ioma.ionw(true);
            if (!string.IsNullOrEmpty(adbFileName))
            {
                ((iocaze)currentPcc).CPUName = adbFileName;
                if (currentPcc == pcc)
                {
                    cbDummyCpu.SelectedAddressBookTag = adbFileName;
                }
            }
        }        
        psd.btDescription.Enabled = true;
        psd.btConfig.Enabled = true;
        psd.btConfig.Text = iomf.ioma("StrScan");
        psd.btDescription.Text = iomf.ioma("StrTest");
        btLoadAdb.Enabled = true;

        iomjp.ape.Cursor = Cursors.Default;
        rtbStatus.Cursor = Cursors.Default;
    }

    /// <summary>
    /// The abort check runs on the caller's thread before marshaling. abort is cleared before the
    /// throw, so the error Report in the job's catch block does not throw a second time.
    /// </summary>
    public void Report(qualeliaMessageType messageType, string msg, bool containsText)
    {
        if (IsDisposed)
            return;

        if (abort)
        {
            abort = false;
            throw new Exception("Aborted by user");
        }

        if (InvokeRequired)
        {
            // Invoke blocks the worker until the UI thread has shown the message.
            Invoke(new Action<qualeliaMessageType, string, bool>(Report), messageType, msg, containsText);
            return;
        }
        
        rtbStatus.Report(messageType, msg, containsText);
    }

    /// <summary>
    /// Handles three keys; any other dataType is ignored. Values arrive boxed, and unboxing a
    /// non-int for the first two keys throws InvalidCastException.
    /// </summary>
    public void ObjectFound(string dataType, object data)
    {
        if (IsDisposed)
            return;

        if (InvokeRequired)
        {
            Invoke(new Action<string, object>(ObjectFound), dataType, data);
            return;
        }

        if (dataType == "DP_SlaveNr")
        {
            int slaveNr = (int)data;
            // Zero is ignored and other values are clamped to the spinner range: 200 becomes 127.
            // Because isUpdating is false, the change writes the form back and raises
            // SlaveNrChanged.
            if (slaveNr != 0)
                spDPSlave.Value = Math.Max(spDPSlave.Minimum, Math.Min(spDPSlave.Maximum, slaveNr));
        }
        else if (dataType == "DP_RequestType")
        {
            int requestType = (int)data;
            // Only request type 2 checks the operand-mode box; every other value clears it.
            ckOperandMode.Checked = requestType == 2;
        }
        else if (dataType == "Addressbook")
        {
            // A non-string value yields null, and Finished then leaves the CPU name unchanged.
            adbFileName = data as string;
        }
    }


    #endregion

    /// <summary>
    /// A second click while testing only requests the abort, which takes effect at the job's next
    /// Report. A null provider returns before any flag or button changes.
    /// </summary>
    private void btTestConnection_Click(object sender, EventArgs e)
    {
        if (isTesting)
        {
            abort = true;
            return;
        }

        GetValues();

        IDiagnoseProvider diagProvider = iomjp.ape.iomhb(true);
        if (diagProvider == null)
            return;

        abort = false;
        // diagnostic task starten
        isTesting = true;
        // The test button stays enabled so it can serve as the abort button; scanning and
        // address-book loading are blocked until Finished.
        psd.btDescription.Enabled = true;
        psd.btDescription.Text = iomf.ioma("StrAbort");
        psd.btConfig.Enabled = false;
        btLoadAdb.Enabled = false;
        rtbStatus.Text = "";

        ThreadPool.QueueUserWorkItem(StartTestConnection, diagProvider);

        iomjp.ape.Cursor = Cursors.WaitCursor;
        rtbStatus.Cursor = Cursors.WaitCursor;
    }

    /// <summary>
    /// Runs on a thread-pool thread. If the provider does not implement IDiagnoseProvider3, the
    /// null dereference is caught and reported like any other error. On success this method does
    /// not call Finished itself.
    /// </summary>
    void StartTestConnection(object o)
    {
        var provider = o as IDiagnoseProvider3;
        iomaej callback = new iomaej(this);
        try
        {
            var conf = pcc.iohd[UseSecondModule ? 1 : 0];
            S7AnaArgs args1 = new S7AnaArgs(conf.DeviceNr, conf, callback);
            args1.IsRedundant = pcc.IsRedundant;
            provider.DoCommand(DiagCommandType.S7Test, args1);
        }
        catch (Exception ex)
        {
            abort = false;
            Report(qualeliaMessageType.Error, ex.Message, false);
            Finished();
        }
    }

    #region ListControl
    /// <summary>
    /// Mirrors the test handler: btConfig becomes the abort button and the test button is disabled
    /// until Finished.
    /// </summary>
    private void btScan_Click(object sender, EventArgs e)
    {
        if (isScanning)
        {
            abort = true;
            return;
        }

        GetValues();

        IDiagnoseProvider diagProvider = iomjp.ape.iomhb(true);
        if (diagProvider == null)
            return;

        abort = false;
        // diagnostic task starten
        isScanning = true;
        psd.btDescription.Enabled = false;
        psd.btConfig.Text = iomf.ioma("StrAbort");
        btLoadAdb.Enabled = false;
        rtbStatus.Text = "";

        ThreadPool.QueueUserWorkItem(StartScan, diagProvider);

        iomjp.ape.Cursor = Cursors.WaitCursor;
        rtbStatus.Cursor = Cursors.WaitCursor;
    }

    void StartScan(object o)
    {
        var provider = o as IDiagnoseProvider3;
        iomaej callback = new iomaej(this);
        try
        {
            var conf = pcc.iohd[UseSecondModule ? 1 : 0];
            S7AnaArgs args1 = new S7AnaArgs(conf.DeviceNr, conf, callback);
            args1.IsRedundant = pcc.IsRedundant;
            provider.DoCommand(DiagCommandType.S7Scan, args1);
        }
        catch (Exception ex)
        {
            abort = false;
            Report(qualeliaMessageType.Error, ex.Message, false);
            Finished();
        }
    }

    /// <summary>
    /// No abort path: all three buttons stay disabled until Finished runs.
    /// </summary>
    private void btLoadAdb_Click(object sender, EventArgs e)
    {
        GetValues();

        IDiagnoseProvider diagProvider = iomjp.ape.iomhb(true);
        if (diagProvider == null)
            return;

        abort = false;
        // diagnostic task starten
        psd.btDescription.Enabled = false;
        psd.btConfig.Enabled = false;
        btLoadAdb.Enabled = false;
        rtbStatus.Text = "";

        ThreadPool.QueueUserWorkItem(StartLoadAddressbook, diagProvider);

        iomjp.ape.Cursor = Cursors.WaitCursor;
        rtbStatus.Cursor = Cursors.WaitCursor;
    }

    void StartLoadAddressbook(object o)
    {
        var provider = o as IDiagnoseProvider3;
        iomaej callback = new iomaej(this);
        try
        {
            // These fields are set on the worker thread before the command runs, so ObjectFound
            // and Finished can attach the result to the object that was current at the start.
            abortForScanSymRoot = true;
            adbFileName = null;
            currentPcc = pcc;
            var conf = pcc.iohd[UseSecondModule ? 1 : 0];
            var conf2 = conf.GetPCCPParams();
            // Unlike test and scan, this passes the PCCP parameters rather than the module and
            // leaves IsRedundant unset.
            S7AnaArgs args1 = new S7AnaArgs(conf.DeviceNr, conf2, callback);
            provider.DoCommand(DiagCommandType.GenerateAddressbook, args1);
        }
        catch (Exception ex)
        {
            abort = false;
            Report(qualeliaMessageType.Error, ex.Message, false);
            Finished();
        }
    }

    /// <summary>
    /// S7-1x00 mode shows the symbolic DB picker and the address-book button and hides the DB
    /// number spinner; other modes do the opposite. On user changes only, the DB choice carries
    /// across: the picker is reset to the current number, and on the way back a positive preferred
    /// DB number is copied into the spinner.
    /// </summary>
    private void psd_ConnModeChanged(object sender, EventArgs e)
    {
        psd.connMode = (S7ConnMode)cbConnMode.SelectedIndex;
        bool isS71x00Mode = psd.connMode == S7ConnMode.TcpIpS71x00;
        if (isS71x00Mode)
        {
            cbDummyCpu.CPUType = S7ProjectType.TiaPortal;

            cbDummyDb.CPUType = cbDummyCpu.CPUType;
            cbDummyDb.Visible = true;
            spDbNr.Visible = false;
            btLoadAdb.Visible = true;
        }
        else
        {
            cbDummyCpu.CPUType = S7ProjectType.Step7;
            cbDummyDb.Visible = false;
            spDbNr.Visible = true;
            btLoadAdb.Visible = false;
        }

        if (!isUpdating)
        {
            if (isS71x00Mode)
            {
                var num = NumericUpDownHelper.GetIntValue(spDbNr);
                cbDummyDb.Reset(num);
            }
            else
            {
                var ib = cbDummyDb.GetPreferredProfileDatablock();
                if (ib > 0)
                    NumericUpDownHelper.SetIntValue(spDbNr, ib);
            }
        }
    }

    /// <summary>
    /// Only in S7-1x00 mode, keeps the DB picker's CPUName equal to the selected address-book tag.
    /// </summary>
    private void cbDummyCpu_CpuChanged(object sender, EventArgs e)
    {
        if (isUpdating)
            return;

        if (psd.connMode == S7ConnMode.TcpIpS71x00)
        {
            cbDummyDb.CPUName = cbDummyCpu.SelectedAddressBookTag;
        }
    }

    /// <summary>
    /// Expects link text of the form name#a;b;c. For "Plc#a;b;c" the three fields a, b and c go to
    /// ConnectToShortName, fields past the third are ignored, and "Plc" appears in the prompt that
    /// offers to run a test when no job is busy.
    /// </summary>
    private void description_textLinkClicked(object sender, LinkClickedEventArgs e)
    {
        string[] parts = e.LinkText.Split('#');
        if (parts.Length < 2)
            return;

        string[] disCpu = parts[1].Split(';');
        if (disCpu.Length < 3)
            return;

        psd.ConnectToShortName(disCpu[0], disCpu[1], disCpu[2]);

        if (psd.btDescription.Enabled && !isTesting && !isScanning)
        {
            if (MessageBox.Show(iomjp.ape, iomf.ioma("StrS7TestConnection", parts[0]), "",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                btTestConnection_Click(this, EventArgs.Empty);
        }
    }

    private void psd_ControlChanged(object sender, EventArgs e)
    {
        // Move it down or up because editbox size changes
        int diff = psd.Height - psdHeight;

        foreach (Control c in _controlsBelowPSdesc)
            c.Top += diff;

        groupBox2.Height += diff;
        rtbStatus.Top += diff;
        rtbStatus.Height -= diff;

        psdHeight = psd.Height;
    }

    /// <summary>
    /// The shift is the gap between the checkbox's bottom and the CPU combo's bottom, for example
    /// 230 minus 205 is 25. Showing grows the group box by 25 and shrinking does the reverse; the
    /// controls in the group do not move.
    /// </summary>
    private void ShowOperandMode(bool v)
    {
        if (operandModeVisible == v)
            return;

        operandModeVisible = v;
        ckOperandMode.Visible = v;

        int diff = ckOperandMode.Bottom - cbDummyCpu.Bottom;
        if (!v)
            diff = -diff;

        groupBox2.Height += diff;
        rtbStatus.Top += diff;
        rtbStatus.Height -= diff;
    }
    #endregion

    public string ConnectionName
    {
        get { return tbConnName.Text; }
    }
    public event EventHandler ConnectionNameChanged;
    private void tbConnName_TextChanged(object sender, EventArgs e)
    {
        // isUpdating is not checked here, so loading an editable object into a visible name box
        // also raises the event.
        if (!ShowConnName || pcc == null || ((iocalv)pcc).IsReadOnly)
            return;

        if (ConnectionNameChanged != null)
        {
            ConnectionNameChanged(this, e);
        }
    }

    public bool OperandModeOff
    {
        get { return !ckOperandMode.Checked; }
    }
    public event EventHandler OperandModeChanged;
    private void ckOperandMode_CheckedChanged(object sender, EventArgs e)
    {
        // Also fires when SetValues or UpdateControls change the checkbox.
        if (OperandModeChanged != null)
        {
            OperandModeChanged(this, e);
        }
    }

    public event EventHandler SlaveNrChanged;
    private void spDPSlave_ValueChanged(object sender, EventArgs e)
    {
        // Ignored during SetValues; otherwise the whole form is written back first, so listeners
        // see the updated model.
        if (isUpdating)
            return;

        GetValues();

        if (SlaveNrChanged != null)
            SlaveNrChanged(this, e);
    }
}
