/*
 * A Windows Forms user control that edits one device's connection settings: address, port,
 * timeout, a request symbol, and one of two data-path panels (NetIds, with a slot symbol and size,
 * or IpAddress, with UDP addresses, port and size). iorc copies a device into the controls while
 * m_bLoading is set, and iord copies the controls back into the device and its CTwinCATConfig. The
 * test button and the symbol dialog go through iorf, which hands a command to the diagnose
 * provider together with a CommandCallback. That callback sends progress to ReportMessage, found
 * values to OnObjectFound and completion to CommandFinished, each moved onto the UI thread first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Utility;


internal class iomzh : UserControl, iomzp
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private Container                                  components;
    /// <summary>
    /// Built in the constructor to take the place of pnlStatus. It shows messages reported while a
    /// command runs.
    /// </summary>
    private iomaq                                      statusBox;
    private Panel                                      pnlStatus;
    private GroupBox                                   gbControl;
    private Label                                      label2;
    private Label                                      label1;
    private Button                                     btTest;
    private NumericUpDown                              spTimeout;
    private Label                                      label4;
    private ComboBox                                   cbPort;
    private ComboBox                                   cbAddress;
    private Button                                     btRoutes;
    private Panel                                      pnlEcat;
    private Label                                      label7;
    private ComboBox                                   cbDummyEcatSlot;
    private Label                                      label6;
    private Label                                      label5;
    private NumericUpDown                              spEcatSize;
    private Label                                      label3;
    private ComboBox                                   cbDummyCommVar;
    private GroupBox                                   gbData;
    private Panel                                      pnlUdp;
    private Label                                      label8;
    private Label                                      label9;
    private Label                                      label10;
    private NumericUpDown                              spUdpSize;
    private ComboBox                                   cbUdpPdaIp;
    private Label                                      label12;
    private NumericUpDown                              spUdpPdaPort;
    private Label                                      label11;
    private TextBox                                    tbUdpTcIp;
    /// <summary>
    /// The device being edited. It is null until iorc runs, and iord and the change handlers check
    /// for that.
    /// </summary>
    private iocbhq                                     m_device;
    private qualelia.Plugin.CtxEthercatSymbolDropDown                                      m_ecatSlotSelector;
    private qualelia.Plugin.CTxSymbolDropDown                                      m_commVarSelector;
    private CheckBox                                   ckAllowInvalidSymbols;
    private CheckBox                                   ckAutoEnableDisable;
    private Button                                     btOpenLogFile;

    /// <summary>
    /// True while iorc fills the controls. Filling them can raise SelectedIndexChanged
    /// (UpdateRoutes and SetPort set SelectedItem), and the handlers must not write half-loaded
    /// values back into the config.
    /// </summary>
    private bool                                       m_bLoading;
    /// <summary>
    /// Starts at the enum's default value. Because SetDataPath returns early when the value is
    /// unchanged, the first load of a device whose type equals that default leaves the panel layout
    /// as the designer set it.
    /// </summary>
    private TwinCATRequestDataPath                     m_dataPath;
    /// <summary>
    /// When set, the next ReportMessage call clears it and throws, so the report fails on the
    /// thread that is running the command.
    /// </summary>
    private bool                                       m_bAbort;
    
    public iomzh()
    {
        // The status box is sized from pnlStatus, so the designer layout must exist before the
        // swap below.
        InitializeComponent( );
        Dock = DockStyle.Fill;

        this.statusBox = new iomaq( );
        this.statusBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.statusBox.Dock = this.pnlStatus.Dock;
        this.statusBox.ReadOnly = true;
        this.statusBox.BackColor = Color.White;
        this.statusBox.Location = this.pnlStatus.Location;
        this.statusBox.Size = this.pnlStatus.Size;
        this.statusBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.statusBox_LinkClicked);
        
        // The placeholder panel is removed and disposed, and the status box takes its dock,
        // location and size.
        Controls.Remove( this.pnlStatus );
        Controls.Add( this.statusBox );
        
        this.statusBox.BringToFront( );
        this.pnlStatus.Dispose( );

        // Both data panels sit at the same spot, and SetDataPath makes at most one of them
        // visible.
        this.pnlUdp.Location = this.pnlEcat.Location;

        // The plain combo boxes are wrapped by symbol drop-downs. Their dialog-click events drive
        // the two *_Changed handlers at the end of the class.
        this.m_commVarSelector = qualelia.Plugin.CTxSymbolDropDown.FromControl(this.cbDummyCommVar);
        this.m_commVarSelector.OnSymbolDialogClick += this.commVarSelector_Changed;
        
        this.m_ecatSlotSelector = qualelia.Plugin.CtxEthercatSymbolDropDown.FromControl(this.cbDummyEcatSlot);
        this.m_ecatSlotSelector.OnSymbolDialogClick += this.ecatSlotSelector_Changed;
    }
    
    protected override void Dispose( bool disposing )
    {
        if( disposing && (components != null) )
        {
            components.Dispose( );
        }
        
        base.Dispose( disposing );
    }
    
    #region Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent( )
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(iomzh));
        this.pnlStatus = new System.Windows.Forms.Panel();
        this.gbControl = new System.Windows.Forms.GroupBox();
        this.btOpenLogFile = new System.Windows.Forms.Button();
        this.ckAllowInvalidSymbols = new System.Windows.Forms.CheckBox();
        this.ckAutoEnableDisable = new System.Windows.Forms.CheckBox();
        this.label3 = new System.Windows.Forms.Label();
        this.cbDummyCommVar = new System.Windows.Forms.ComboBox();
        this.cbAddress = new System.Windows.Forms.ComboBox();
        this.btRoutes = new System.Windows.Forms.Button();
        this.cbPort = new System.Windows.Forms.ComboBox();
        this.spTimeout = new System.Windows.Forms.NumericUpDown();
        this.label4 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.btTest = new System.Windows.Forms.Button();
        this.gbData = new System.Windows.Forms.GroupBox();
        this.pnlUdp = new System.Windows.Forms.Panel();
        this.cbUdpPdaIp = new System.Windows.Forms.ComboBox();
        this.label12 = new System.Windows.Forms.Label();
        this.spUdpPdaPort = new System.Windows.Forms.NumericUpDown();
        this.label11 = new System.Windows.Forms.Label();
        this.tbUdpTcIp = new System.Windows.Forms.TextBox();
        this.label8 = new System.Windows.Forms.Label();
        this.label9 = new System.Windows.Forms.Label();
        this.label10 = new System.Windows.Forms.Label();
        this.spUdpSize = new System.Windows.Forms.NumericUpDown();
        this.pnlEcat = new System.Windows.Forms.Panel();
        this.label7 = new System.Windows.Forms.Label();
        this.cbDummyEcatSlot = new System.Windows.Forms.ComboBox();
        this.label6 = new System.Windows.Forms.Label();
        this.label5 = new System.Windows.Forms.Label();
        this.spEcatSize = new System.Windows.Forms.NumericUpDown();
        this.gbControl.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).BeginInit();
        this.gbData.SuspendLayout();
        this.pnlUdp.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spUdpPdaPort)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spUdpSize)).BeginInit();
        this.pnlEcat.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spEcatSize)).BeginInit();
        this.SuspendLayout();
        // 
        // pnlStatus
        // 
        resources.ApplyResources(this.pnlStatus, "pnlStatus");
        this.pnlStatus.Name = "pnlStatus";
        // 
        // gbControl
        // 
        resources.ApplyResources(this.gbControl, "gbControl");
        this.gbControl.Controls.Add(this.btOpenLogFile);
        this.gbControl.Controls.Add(this.ckAllowInvalidSymbols);
        this.gbControl.Controls.Add(this.ckAutoEnableDisable);
        this.gbControl.Controls.Add(this.label3);
        this.gbControl.Controls.Add(this.cbDummyCommVar);
        this.gbControl.Controls.Add(this.cbAddress);
        this.gbControl.Controls.Add(this.btRoutes);
        this.gbControl.Controls.Add(this.cbPort);
        this.gbControl.Controls.Add(this.spTimeout);
        this.gbControl.Controls.Add(this.label4);
        this.gbControl.Controls.Add(this.label2);
        this.gbControl.Controls.Add(this.label1);
        this.gbControl.Controls.Add(this.btTest);
        this.gbControl.Name = "gbControl";
        this.gbControl.TabStop = false;
        // 
        // btOpenLogFile
        // 
        resources.ApplyResources(this.btOpenLogFile, "btOpenLogFile");
        this.btOpenLogFile.Name = "btOpenLogFile";
        this.btOpenLogFile.UseVisualStyleBackColor = true;
        this.btOpenLogFile.Click += new System.EventHandler(this.btOpenLogFile_Click);
        // 
        // ckAllowInvalidSymbols
        // 
        resources.ApplyResources(this.ckAllowInvalidSymbols, "ckAllowInvalidSymbols");
        this.ckAllowInvalidSymbols.Name = "ckAllowInvalidSymbols";
        this.ckAllowInvalidSymbols.UseVisualStyleBackColor = true;
        // 
        // ckAutoEnableDisable
        // 
        resources.ApplyResources(this.ckAutoEnableDisable, "ckAutoEnableDisable");
        this.ckAutoEnableDisable.Name = "ckAutoEnableDisable";
        this.ckAutoEnableDisable.UseVisualStyleBackColor = true;
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // cbDummyCommVar
        // 
        resources.ApplyResources(this.cbDummyCommVar, "cbDummyCommVar");
        this.cbDummyCommVar.FormattingEnabled = true;
        this.cbDummyCommVar.Name = "cbDummyCommVar";
        // 
        // cbAddress
        // 
        resources.ApplyResources(this.cbAddress, "cbAddress");
        this.cbAddress.FormattingEnabled = true;
        this.cbAddress.Name = "cbAddress";
        this.cbAddress.DropDown += new System.EventHandler(this.cbAddress_DropDown);
        this.cbAddress.SelectedIndexChanged += new System.EventHandler(this.cbAddress_SelectedIndexChanged);
        // 
        // btRoutes
        // 
        resources.ApplyResources(this.btRoutes, "btRoutes");
        this.btRoutes.Name = "btRoutes";
        this.btRoutes.UseVisualStyleBackColor = true;
        this.btRoutes.Click += new System.EventHandler(this.btRoutes_Click);
        // 
        // cbPort
        // 
        resources.ApplyResources(this.cbPort, "cbPort");
        this.cbPort.FormattingEnabled = true;
        this.cbPort.Items.AddRange(new object[] {
            resources.GetString("cbPort.Items"),
            resources.GetString("cbPort.Items1"),
            resources.GetString("cbPort.Items2"),
            resources.GetString("cbPort.Items3"),
            resources.GetString("cbPort.Items4"),
            resources.GetString("cbPort.Items5"),
            resources.GetString("cbPort.Items6"),
            resources.GetString("cbPort.Items7")});
        this.cbPort.Name = "cbPort";
        this.cbPort.SelectedIndexChanged += new System.EventHandler(this.cbPort_SelectedIndexChanged);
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
        // label4
        // 
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // btTest
        // 
        resources.ApplyResources(this.btTest, "btTest");
        this.btTest.Name = "btTest";
        this.btTest.UseVisualStyleBackColor = true;
        this.btTest.Click += new System.EventHandler(this.btTest_Click);
        // 
        // gbData
        // 
        resources.ApplyResources(this.gbData, "gbData");
        this.gbData.Controls.Add(this.pnlUdp);
        this.gbData.Controls.Add(this.pnlEcat);
        this.gbData.Name = "gbData";
        this.gbData.TabStop = false;
        // 
        // pnlUdp
        // 
        resources.ApplyResources(this.pnlUdp, "pnlUdp");
        this.pnlUdp.Controls.Add(this.cbUdpPdaIp);
        this.pnlUdp.Controls.Add(this.label12);
        this.pnlUdp.Controls.Add(this.spUdpPdaPort);
        this.pnlUdp.Controls.Add(this.label11);
        this.pnlUdp.Controls.Add(this.tbUdpTcIp);
        this.pnlUdp.Controls.Add(this.label8);
        this.pnlUdp.Controls.Add(this.label9);
        this.pnlUdp.Controls.Add(this.label10);
        this.pnlUdp.Controls.Add(this.spUdpSize);
        this.pnlUdp.Name = "pnlUdp";
        // 
        // cbUdpPdaIp
        // 
        this.cbUdpPdaIp.FormattingEnabled = true;
        resources.ApplyResources(this.cbUdpPdaIp, "cbUdpPdaIp");
        this.cbUdpPdaIp.Name = "cbUdpPdaIp";
        // 
        // label12
        // 
        resources.ApplyResources(this.label12, "label12");
        this.label12.Name = "label12";
        // 
        // spUdpPdaPort
        // 
        resources.ApplyResources(this.spUdpPdaPort, "spUdpPdaPort");
        this.spUdpPdaPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
        this.spUdpPdaPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.spUdpPdaPort.Name = "spUdpPdaPort";
        this.spUdpPdaPort.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
        // 
        // label11
        // 
        resources.ApplyResources(this.label11, "label11");
        this.label11.Name = "label11";
        // 
        // tbUdpTcIp
        // 
        resources.ApplyResources(this.tbUdpTcIp, "tbUdpTcIp");
        this.tbUdpTcIp.Name = "tbUdpTcIp";
        this.tbUdpTcIp.ReadOnly = true;
        // 
        // label8
        // 
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        // 
        // label9
        // 
        resources.ApplyResources(this.label9, "label9");
        this.label9.Name = "label9";
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";
        // 
        // spUdpSize
        // 
        this.spUdpSize.Increment = new decimal(new int[] {
            64,
            0,
            0,
            0});
        resources.ApplyResources(this.spUdpSize, "spUdpSize");
        this.spUdpSize.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
        this.spUdpSize.Minimum = new decimal(new int[] {
            64,
            0,
            0,
            0});
        this.spUdpSize.Name = "spUdpSize";
        this.spUdpSize.ReadOnly = true;
        this.spUdpSize.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
        // 
        // pnlEcat
        // 
        resources.ApplyResources(this.pnlEcat, "pnlEcat");
        this.pnlEcat.Controls.Add(this.label7);
        this.pnlEcat.Controls.Add(this.cbDummyEcatSlot);
        this.pnlEcat.Controls.Add(this.label6);
        this.pnlEcat.Controls.Add(this.label5);
        this.pnlEcat.Controls.Add(this.spEcatSize);
        this.pnlEcat.Name = "pnlEcat";
        // 
        // label7
        // 
        resources.ApplyResources(this.label7, "label7");
        this.label7.Name = "label7";
        // 
        // cbDummyEcatSlot
        // 
        resources.ApplyResources(this.cbDummyEcatSlot, "cbDummyEcatSlot");
        this.cbDummyEcatSlot.FormattingEnabled = true;
        this.cbDummyEcatSlot.Name = "cbDummyEcatSlot";
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // label5
        // 
        resources.ApplyResources(this.label5, "label5");
        this.label5.Name = "label5";
        // 
        // spEcatSize
        // 
        this.spEcatSize.Increment = new decimal(new int[] {
            256,
            0,
            0,
            0});
        resources.ApplyResources(this.spEcatSize, "spEcatSize");
        this.spEcatSize.Maximum = new decimal(new int[] {
            2560,
            0,
            0,
            0});
        this.spEcatSize.Minimum = new decimal(new int[] {
            64,
            0,
            0,
            0});
        this.spEcatSize.Name = "spEcatSize";
        this.spEcatSize.ReadOnly = true;
        this.spEcatSize.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
        // 
        // $this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.gbControl);
        this.Controls.Add(this.gbData);
        this.Controls.Add(this.pnlStatus);
        this.Name = "TwinCATRequestConnControl";
        this.gbControl.ResumeLayout(false);
        this.gbControl.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spTimeout)).EndInit();
        this.gbData.ResumeLayout(false);
        this.pnlUdp.ResumeLayout(false);
        this.pnlUdp.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spUdpPdaPort)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spUdpSize)).EndInit();
        this.pnlEcat.ResumeLayout(false);
        this.pnlEcat.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.spEcatSize)).EndInit();
        this.ResumeLayout(false);

    }

    #endregion

    public Control ione
    {
        // The host places the control itself, with no wrapper around it.
        get { return this; }
    }

    public void iorc( iocalv device )
    {
        this.m_bLoading = true;
        // The log is cleared only when a different device object is loaded, so reloading the same
        // device keeps earlier messages.
        if( this.m_device != device )
        {
            this.statusBox.Clear( );
        }

        // The device is expected to be an iocbhq, because its config is read on the next line
        // without a null check.
        this.m_device = device as iocbhq;
        CTwinCATConfig config = this.m_device.ioce;

        cbAddress.Text = config.AdsAddress;
        // Routes are refreshed after the address text is set, so UpdateRoutes can select the route
        // that matches the stored address.
        UpdateRoutes();
        SetPort( config.AdsPort );

        NumericUpDownHelper.SetIntValue( spTimeout, config.ConnectTimeout );
        btRoutes.Enabled = iomjp.ape.iomht( );
        m_commVarSelector.SymbolConfiguration = iomzs.ioma.ioca(config.AddressbookName);
        m_commVarSelector.Symbol = m_device.ioca;
        ckAutoEnableDisable.Checked = m_device.AutoEnableDisable;
        ckAllowInvalidSymbols.Checked = m_device.iocc;

        // Shows the panel for this device's path. The branches below then read the device as
        // iocbhs (NetIds) or iocbhr (IpAddress).
        SetDataPath(m_device.DataPathType);
        if (m_dataPath == TwinCATRequestDataPath.NetIds)
        {
            NumericUpDownHelper.SetIntValue(spEcatSize, m_device.iocb);
            iocbhs tcNetids = m_device as iocbhs;
            m_ecatSlotSelector.SymbolConfiguration = iomhd.ioma.ioca(tcNetids.iocb);
            m_ecatSlotSelector.Symbol = tcNetids.ioca;
            // When no slot symbol is stored, the first mapped variable is offered as a starting
            // value.
            if (string.IsNullOrEmpty(tcNetids.ioca))
            {
                iocuh sym = m_ecatSlotSelector.GetFirstMappedVariable();
                if (sym != null)
                    m_ecatSlotSelector.Symbol = sym.GetFullSymbolName();
            }
        }
        else if (m_dataPath == TwinCATRequestDataPath.IpAddress)
        {
            NumericUpDownHelper.SetIntValue(spUdpSize, m_device.iocb);
            iocbhr tcIp = m_device as iocbhr;
            this.tbUdpTcIp.Text = tcIp.iocc ?? "";
            this.cbUdpPdaIp.Text = tcIp.iocb ?? "";
            NumericUpDownHelper.SetIntValue(spUdpPdaPort, tcIp.ioca);
            // The list of server addresses is fetched only while it is empty. If the fetch fails
            // or the provider is missing, the list stays empty and the fetch is tried again on the
            // next load.
            if (cbUdpPdaIp.Items.Count == 0)
            {
                try
                {
                    var diagProvider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
                    List<string> ips = diagProvider?.DoCommandEx(DiagCommandType.GetUdpServerAddresses, null) as List<string>;
                    cbUdpPdaIp.Items.Clear();
                    if (ips != null)
                        cbUdpPdaIp.Items.AddRange(ips.ToArray());
                }
                catch (Exception)
                {
                }
            }
        }

        m_bLoading = false;
    }

    public void iord( )
    {
        // Nothing is written when no device is loaded or the device is read-only.
        if (m_device == null || m_device.IsReadOnly)
            return;

        CTwinCATConfig config = m_device.ioce;

        config.AdsAddress = cbAddress.Text;
        // Text that doesn't parse as a port is stored as -1.
        config.AdsPort = ParsePort(cbPort.Text);
        config.ConnectTimeout = NumericUpDownHelper.GetIntValue(spTimeout);
        
        m_device.ioca = m_commVarSelector.Symbol;
        m_device.AutoEnableDisable = ckAutoEnableDisable.Checked;
        m_device.iocc = ckAllowInvalidSymbols.Checked;

        // Only the fields of the visible data path are written. The other path's fields on the
        // device are left as they were.
        if (m_dataPath == TwinCATRequestDataPath.NetIds)
        {
            m_device.iocb = NumericUpDownHelper.GetIntValue(spEcatSize);
            (m_device as iocbhs).ioca = m_ecatSlotSelector.Symbol;
        }
        else if (m_dataPath == TwinCATRequestDataPath.IpAddress)
        {
            m_device.iocb = NumericUpDownHelper.GetIntValue(spUdpSize);
            iocbhr tcIp = m_device as iocbhr;
            tcIp.iocc = this.tbUdpTcIp.Text;
            tcIp.iocb = this.cbUdpPdaIp.Text;
            tcIp.ioca = NumericUpDownHelper.GetIntValue(spUdpPdaPort);
        }
    }

    public void iore( bool disable )
    {
        // Disables or enables every input at once. The spinners go through iomjm.ioma, which gets
        // a separate number for each spinner.
        cbAddress.Enabled = !disable;
        cbPort.Enabled = !disable;
        iomjm.ioma( spTimeout, disable, 1 );
        btRoutes.Enabled = !disable;
        btTest.Enabled = !disable;
        ((Control)m_commVarSelector).Enabled = !disable;
        ckAutoEnableDisable.Enabled = !disable;
        ckAllowInvalidSymbols.Enabled = !disable;
        
        iomjm.ioma( spEcatSize, disable, 256 );
        ((Control)m_ecatSlotSelector).Enabled = !disable;
        
        iomjm.ioma( spUdpSize, disable, 64 );

        tbUdpTcIp.ReadOnly = disable;
        cbUdpPdaIp.Enabled = !disable;
        iomjm.ioma( spUdpPdaPort, disable, 1 );
    }

    private void SetDataPath(TwinCATRequestDataPath dataPath)
    {
        // Nothing changes, not even the layout, when the path is already current.
        if (m_dataPath == dataPath)
            return;

        m_dataPath = dataPath;

        Panel pnlVisible = null;
        if (m_dataPath == TwinCATRequestDataPath.NetIds)
        {
            pnlVisible = pnlEcat;
        }
        else if (m_dataPath == TwinCATRequestDataPath.IpAddress)
        {
            pnlVisible = pnlUdp;
        }

        pnlEcat.Visible = pnlVisible == pnlEcat;
        pnlUdp.Visible = pnlVisible == pnlUdp;
        if (pnlVisible != null)
        {
            // The group box ends 4 px below the visible panel, and the status box fills the rest
            // with a 2 px gap and a 4 px bottom margin. For example, with panel Bottom 100,
            // gbData.Height becomes 104; if gbData.Bottom is then 200 and Height is 500, the
            // status box gets Top 202 and Height 294.
            gbData.Height = pnlVisible.Bottom + 4;
            statusBox.Height = Height - 4 - (gbData.Bottom + 2);
            statusBox.Top = gbData.Bottom + 2;
            gbData.Visible = true;
        }
        else
        {
            // For any other path the data group is hidden, and the status box starts right under
            // gbControl.
            gbData.Visible = false;
            statusBox.Height = Height - 4 - (gbControl.Bottom + 2);
            statusBox.Top = gbControl.Bottom + 2;
        }
    }

    /// <summary>
    /// Selects the first item in the port list whose text begins with the port's digits. If no item
    /// matches, the bare number is shown as free text.
    /// </summary>
    private void SetPort( int port )
    {
        string sPort = port.ToString( );
        foreach( string comb in cbPort.Items )
        {
            if( comb.StartsWith( sPort ) )
            {
                cbPort.SelectedItem = comb;
                cbPort.Text = comb;
                return; // found
            }
        }
        
        // not found, show directly
        cbPort.Text = sPort;
    }
    
    /// <summary>
    /// Keeps the text before the first space and parses it. For example, "851 Runtime" gives 851,
    /// while empty or non-numeric text gives -1.
    /// </summary>
    private int ParsePort( string sPort )
    {
        sPort = sPort.Trim( );
        
        int nSpace = sPort.IndexOf( ' ' );
        if( nSpace > 0 )
            sPort = sPort.Substring( 0, nSpace );
        
        int nPort;
        if( Int32.TryParse( sPort, out nPort ) )
            return nPort;
        
        return -1;
    }
    
    public void CommandFinished( DiagCommandType commandType )
    {
        try
        {
            // Runs itself again on the UI thread and waits for it to finish there, because the
            // callback may arrive from another thread.
            if( InvokeRequired )
            {
                Invoke( new Action< DiagCommandType >( CommandFinished ), commandType );
                return;
            }
            
            // Undoes the wait cursors that iorf sets for standalone runs.
            iomjp.ape.Cursor = Cursors.Default;
            statusBox.Cursor = Cursors.Default;
            
            switch( commandType )
            {
                case DiagCommandType.ShowRoutes:
                case DiagCommandType.ReconnectADS:
                    // After a route or reconnect command, iopk(true) runs and the request symbol's
                    // configuration is reloaded for the current address book.
                    iomzs.ioma.iopk( true );
                    m_commVarSelector.SymbolConfiguration = iomzs.ioma.ioca( m_device.ioce.AddressbookName );
                    break;
            }
        }
        catch( Exception )
        {
        }
    }
    
    /// <summary>
    /// Lets ReportMessage pass itself to Invoke with its three arguments.
    /// </summary>
    private delegate void ReportMessageHandler( qualeliaMessageType nMessageType, string sMessage, bool bPlainText );
    
    public void ReportMessage( qualeliaMessageType nMessageType, string sMessage, bool bPlainText )
    {
        // The abort check runs before any marshalling, so the exception is raised on the caller's
        // thread.
        if( m_bAbort )
        {
            m_bAbort = false;
            throw new Exception( "Aborted by user" );
        }
        
        if( InvokeRequired )
        {
            // Invoke is synchronous, so the reporting thread waits until the message is shown.
            Invoke( new ReportMessageHandler( ReportMessage ), nMessageType, sMessage, bPlainText );
            return;
        }
        
        this.statusBox.ioma( nMessageType, sMessage, bPlainText );
    }
    
    #region IQualeliaCallback2 Member
    
    /// <summary>
    /// Forwards provider callbacks to the control for one command. As a MarshalByRefObject it can
    /// be called by reference across AppDomain boundaries.
    /// </summary>
    private class CommandCallback : MarshalByRefObject, IQualeliaCallback2, IQualeliaCallback
    {
        private iomzh m_control;
        private DiagCommandType m_commandType;

        public CommandCallback(iomzh connControl, DiagCommandType commandType)
        {
            this.m_control = connControl;
            this.m_commandType = commandType;
        }
        
        public void Finished( )
        {
            if( m_control != null )
                m_control.CommandFinished(m_commandType);

            // Dropping the control reference makes Finished forward at most once. Any Report or
            // ObjectFound calls after that are ignored.
            m_control = null;
        }
        
        public void Report( qualeliaMessageType eMessageType, string sMessage, bool bPlainText )
        {
            if( m_control != null )
                m_control.ReportMessage(eMessageType, sMessage, bPlainText );
        }
        
        public void ObjectFound(string name, object value)
        {
            m_control?.OnObjectFound(name, value);
        }
    }
    
    #endregion
    
    /// <summary>
    /// Raised when OnObjectFound renames the device from a reported instance name.
    /// </summary>
    public event EventHandler ioma;

    private void OnObjectFound(string name, object value)
    {
        if (this.InvokeRequired)
        {
            // Uses BeginInvoke, unlike the Invoke in ReportMessage, so the provider thread does
            // not wait for the update.
            BeginInvoke(new Action<string, object>(OnObjectFound), name, value);
            return;
        }

        // Four names are handled, and each value's type is checked. Any other name, or a value of
        // the wrong type, is ignored.
        if (name == "RequestBlock" && value is string)
        {
            m_commVarSelector.Symbol = value as string;
        }
        else if (name == "MaxSize" && value is ushort)
        {
            // A MaxSize value goes to the spinner of the active path. Any path other than NetIds
            // updates the UDP size.
            if (m_dataPath == TwinCATRequestDataPath.NetIds)
                NumericUpDownHelper.SetIntValue(spEcatSize, (ushort) value);
            else
                NumericUpDownHelper.SetIntValue(spUdpSize, (ushort) value);
        }
        else if (name == "InstanceName" && value is string)
        {
            // m_device.ioca() is evaluated before ioczj is replaced. The device is renamed, and
            // ioma raised, only when that check held and the new value is non-empty.
            bool nameMatchesInstanceName = m_device.ioca();
            m_device.ioczj = value as string;
            if (nameMatchesInstanceName && !string.IsNullOrEmpty(m_device.ioczj))
            {
                m_device.Name = m_device.ioczj;
                ioma?.Invoke(this, EventArgs.Empty);
            }
        }
        else if (name == "IPAddress" && value is string)
        {
            tbUdpTcIp.Text = value as string;
        }
    }

    public void iorf(DiagCommandType commandType, qualelia.IQualeliaCallback providedCallback = null)
    {
        // With no caller-supplied callback, the run is standalone: it gets its own
        // CommandCallback, a wait cursor and a cleared log.
        bool standalone = providedCallback == null;

        if(providedCallback == null)
            providedCallback = new CommandCallback(this, commandType);

        IDiagnoseProvider2 edp = iomjp.ape.iomhb(false) as IDiagnoseProvider2;
        if( edp == null )
        {
            // Finished is still called when no provider exists, so the callback's completion
            // steps, such as resetting cursors, run anyway.
            providedCallback.Finished();
            return;
        }
        
        if (standalone)
        {
            iomjp.ape.Cursor = Cursors.WaitCursor;
            this.statusBox.Cursor = Cursors.WaitCursor;
            this.statusBox.Clear();
        }

        try
        {
            CTwinCATRequestConnectionArgs args = new CTwinCATRequestConnectionArgs(m_device, providedCallback);

            // A false return means the command was not started, so completion is signalled right
            // away instead of waiting for the provider.
            if (!edp.DoCommand(commandType, args))
            {
                providedCallback.Finished();
            }
        }
        catch (Exception ex)
        {
            // A failure is shown as an error message and then ends the command the same way.
            providedCallback.Report(qualeliaMessageType.Error, ex.Message, false);
            providedCallback.Finished();
        }
    }

    private void btTest_Click( object sender, EventArgs e )
    {
        // The settings are saved first, so the reconnect uses the values currently shown.
        iord( );
        iorf(DiagCommandType.ReconnectADS, null);
    }
    
    private void UpdateRoutes( )
    {
        try
        {
            IDiagnoseProvider3 edp = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
            if( edp == null )
                return;
            
            List< string > routes = edp.DoCommandEx(DiagCommandType.GetAdsAmsRoutes, null) as List<string>;
            // With no routes, the list holds a single placeholder entry, which
            // cbAddress_SelectedIndexChanged turns back into empty text.
            if( routes == null || routes.Count == 0 )
            {
                this.cbAddress.BeginUpdate( );
                this.cbAddress.Items.Clear( );
                this.cbAddress.Items.Add( iomf.ioma("TwinCATNoRoutes") );
                this.cbAddress.EndUpdate( );
            }
            else
            {
                string oldText = this.cbAddress.Text;
                
                this.cbAddress.BeginUpdate( );
                this.cbAddress.Items.Clear( );
                foreach( string sName in routes )
                {
                    this.cbAddress.Items.Add( sName );
                    if( !string.IsNullOrEmpty( oldText ) )
                    {
                        // The loop keeps going after a match, so the last matching route wins. An
                        // exact match ignores case, but a prefix match does not. For example, old
                        // text "PLC" with routes "PLC1" and "PLC2" selects "PLC2".
                        if( string.Compare( sName, oldText, true ) == 0 || sName.StartsWith( oldText ) )
                            this.cbAddress.SelectedItem = sName;
                    }
                }
                
                this.cbAddress.EndUpdate( );
            }
        }
        catch( Exception e )
        {
            // Route failures are only logged, leaving the list as it was.
            qualeliaLogger.DebugFormat( "Failed to retrieve TwinCAT routes: {0}", e );
        }
    }
    
    private void cbAddress_DropDown( object sender, EventArgs e )
    {
        UpdateRoutes( );
    }
    
    private void btRoutes_Click( object sender, EventArgs e )
    {
        try
        {
            iocbio.ioca( );
        }
        catch( Exception ex )
        {
            MessageBox.Show( iomjp.ape, ex.Message, btRoutes.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
        }
    }
    
    private void cbAddress_SelectedIndexChanged( object sender, EventArgs e )
    {
        // The placeholder text is never stored as an address.
        if( cbAddress.Text == iomf.ioma("TwinCATNoRoutes") )
            cbAddress.Text = "";

        // Outside loading, the address is written at once and the request symbol's configuration
        // follows the new address book.
        if( !m_bLoading && m_device != null )
        {
            CTwinCATConfig config = m_device.ioce;
            config.AdsAddress = cbAddress.Text;
            
            m_commVarSelector.SymbolConfiguration = iomzs.ioma.ioca( config.AddressbookName );
        }
    }
    
    private void cbPort_SelectedIndexChanged( object sender, EventArgs e )
    {
        if (!m_bLoading && m_device != null)
        {
            CTwinCATConfig config = m_device.ioce;
            // Same as the address handler: a new port is stored at once (-1 if it doesn't parse),
            // and the symbol configuration is reloaded.
            config.AdsPort = ParsePort(cbPort.Text);

            m_commVarSelector.SymbolConfiguration = iomzs.ioma.ioca(config.AddressbookName);
        }
    }
    
    private void statusBox_LinkClicked( object sender, LinkClickedEventArgs e )
    {
        try
        {
            // Only the text after the first '#' is started as a process. Links without '#' do
            // nothing, and failures are ignored.
            string[] parts = e.LinkText.Split( '#' );
            if( parts.Length > 1 )
                System.Diagnostics.Process.Start( parts[ 1 ] );
        }
        catch ( Exception )
        {
        }
    }
    
    private void btOpenLogFile_Click( object sender, EventArgs e )
    {
        iomjp.ape.iomhy( "%serverpath%Log", "TwinCATLog.txt" );
    }

    private void ecatSlotSelector_Changed(object sender, EventArgs e)
    {
        // Applies only to iocbhs devices. The slot configuration is reloaded only when iomhj.ioma
        // accepts the device's iocb.
        iocbhs tcNetids = m_device as iocbhs;
        if (tcNetids == null)
            return;
        if (iomhj.ioma(tcNetids.iocb))
        {
            m_ecatSlotSelector.SymbolConfiguration = iomhd.ioma.ioca(tcNetids.iocb);
            if (string.IsNullOrEmpty(m_ecatSlotSelector.Symbol))
            {
                iocuh sym = m_ecatSlotSelector.GetFirstMappedVariable();
                if (sym != null)
                    m_ecatSlotSelector.Symbol = sym.GetFullSymbolName();
            }
        }
    }

    private void commVarSelector_Changed(object sender, EventArgs e)
    {
        // The ShowRoutes command runs standalone, and its CommandFinished reloads the request
        // symbol's configuration afterwards.
        iorf(DiagCommandType.ShowRoutes, null);
    }
}
