/*
 * Shows and controls a Windows service (through PdaServiceControl) and its license in a Windows
 * Forms tab: service state, start mode, port, display language, licensed options and signal
 * counts. OnActivated fills every section and then starts a one-second timer whose tick reruns
 * UpdateLicenseInfo, UpdateServiceStatus and UpdateChannels; OnDeactivated and OpenDataManager
 * stop that timer again. Server events are attached by SubscribeServerEvents and detached by
 * UnsubscribeServerEvents, with subscriptionCount guarding the detach. The start, stop and restart
 * buttons, the auto-start check box, the port dialog and the language list send their requests
 * through ExecuteServerAction, which hands them to the parent form and then reloads settings and
 * service state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using qualelia;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Client;
using ChangeCfg;

internal partial class GeneralTab : UserControl
{
    /// <summary>
    /// Ticks every 1000 ms once enabled; each tick handler turns it off while it works, so a slow
    /// refresh cannot overlap the next tick.
    /// </summary>
    private System.Windows.Forms.Timer timerUpdate;
    private System.ComponentModel.IContainer components;
    private GroupBox groupService;
    private Button btStop;
    private Button btStart;
    private Label lblServiceStatus;
    private Label lbServPort;
    private CheckBox ckStartServiceAuto;
    private Label lbActiveSignals;
    /// <summary>
    /// Used only for layout: the constructor copies its bounds, anchor and tab index to lbSignals
    /// and then swaps it out of groupLicense for lbSignals.
    /// </summary>
    private Panel pnlProgress;
    private GroupBox groupLicense;
    private GroupBox groupBox1;
    private Label lbServStatus;
    private Button btRestart;
    private TextBox tbPortNr;
    private Button btChangePortNr;
    private TextBox tbTrialPeriod;
    private Label lbTrialPeriod;
    private TextBox tbEupDate;
    private Label lbEupDate;
    private TextBox tbBuildDate;
    private Label lbBuildDate;
    private ListView lvLicOptions;
    private ColumnHeader columnHeader1;
    private Label label10;
    private TextBox tbLicId;
    private Label label4;
    private TextBox tbTimeLimit;
    private Label label3;
    private TextBox tbCustomer;
    private Label label2;
    private TextBox tbLicenseNr;
    private Label label1;
    private ToolTip toolTip;
    private Label label5;
    private ImageCombo cbLang;
    private ChannelsMgr channelMgr;
    /// <summary>
    /// Last service state shown on screen; UpdateServiceStatus compares against it so the status
    /// label and buttons are only rewritten on a change.
    /// </summary>
    private bool serverRunning;
    /// <summary>
    /// Receives the licensed maximum, the unlimited flag and activeSignals at the end of every
    /// UpdateLicenseInfo call.
    /// </summary>
    private ServerLicensedSignalsMgr lbSignals;

    /// <summary>
    /// Set by OnIoConfigurationChanged and reset to 0 on unsubscribe; it only reaches the display
    /// at the next UpdateLicenseInfo.
    /// </summary>
    private int activeSignals;
    /// <summary>
    /// Option bytes behind the current list view items; null forces LicenseOptionsChanged to report
    /// a change and the list to be rebuilt.
    /// </summary>
    private byte[] lastOptions;

    private byte[] lastDemoOptions;

    /// <summary>
    /// Demo days value cached with the option arrays, since a change from 0 to nonzero changes
    /// which items carry the " (DEMO)" mark.
    /// </summary>
    private int lastDemoDaysRemaining;
    /// <summary>
    /// Raised by each SubscribeServerEvents and lowered by each detach, so UnsubscribeServerEvents
    /// does nothing when no subscription is counted.
    /// </summary>
    private int subscriptionCount;
    /// <summary>
    /// True while SelectLanguage sets the selection, so cbLang_SelectedIndexChanged ignores changes
    /// the code makes itself.
    /// </summary>
    private bool updatingLanguage;

    /// <summary>
    /// Builds the controls, then moves its own additions into place; the tooltip edits must follow
    /// InitializeComponent, which loads the original tooltip texts from resources.
    /// </summary>
    public GeneralTab()
    {
        InitializeComponent();

        //check if running in dongle less mode and hide "start as service" and related menus
        bool dongleLess = LocalServerIsDongleLess();
        btStart.Visible = !dongleLess;
        btStop.Visible = !dongleLess;
        btRestart.Visible = !dongleLess;
        ckStartServiceAuto.Visible = !dongleLess;

        channelMgr = new ChannelsMgr();
        channelMgr.Dock = DockStyle.Fill;
        // Fill docking makes the channel manager take the whole of groupBox1.
        groupBox1.Controls.Add(channelMgr);

        // When staau.IsAdmin is false, the three service buttons carry the shield image.
        if (!staau.IsAdmin)
        {
            btStart.Image = btStop.Image = btRestart.Image = qualelia.Client.ClientResources.LoadClientImageResource("shield.png");
        }
        // Puts the check box at the start button's left edge but keeps its right edge 2 pixels
        // inside the parent; with parent width 300, box width 120 and btStart.Left 200, Left
        // becomes Math.Min(200, 178) = 178.
        ckStartServiceAuto.Left = Math.Min(btStart.Left, ckStartServiceAuto.Parent.Width - ckStartServiceAuto.Width - 2);
        lbSignals = new ServerLicensedSignalsMgr();
        lbSignals.Bounds = pnlProgress.Bounds;
        lbSignals.Anchor = pnlProgress.Anchor;
        lbSignals.TabIndex = pnlProgress.TabIndex;

        groupLicense.Controls.Remove(pnlProgress);
        groupLicense.Controls.Add(lbSignals);
        // The SizeChanged event does not fire for the swap above, so the column is fitted to the
        // list width once by hand.
        lvLicOptions_SizeChanged(this, EventArgs.Empty);

        // add build version to the tooltip of the build date
        string version = GetType().Assembly.GetName().Version.ToString(2) + ".0";
        string tooltip = toolTip.GetToolTip(tbBuildDate);
        if (tooltip != null)
        {
            // The resource tooltip holds a "{0}" placeholder that receives the version string.
            tooltip = tooltip.Replace("{0}", version);
            toolTip.SetToolTip(tbBuildDate, tooltip);
        }

        // Labels get the same tooltips as their text boxes; this runs after the replacement so the
        // build date label also shows the version.
        toolTip.SetToolTip(lbBuildDate, toolTip.GetToolTip(tbBuildDate));
        toolTip.SetToolTip(lbEupDate, toolTip.GetToolTip(tbEupDate));
        toolTip.SetToolTip(lbTrialPeriod, toolTip.GetToolTip(tbTrialPeriod));
        InitLanguages();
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
    /// Creates and lays out all designer controls; most texts, sizes and positions come from the
    /// GeneralTab resources, and the license text boxes use resource keys (tbLicNr, tbLicCustomer,
    /// tbLicTimeLimit) that differ from their field names.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralTab));
        timerUpdate = new System.Windows.Forms.Timer(components);
        groupService = new GroupBox();
        cbLang = new ImageCombo();
        btChangePortNr = new Button();
        btRestart = new Button();
        lblServiceStatus = new Label();
        btStop = new Button();
        btStart = new Button();
        ckStartServiceAuto = new CheckBox();
        label5 = new Label();
        lbServPort = new Label();
        lbServStatus = new Label();
        tbPortNr = new TextBox();
        lbActiveSignals = new Label();
        pnlProgress = new Panel();
        groupLicense = new GroupBox();
        tbTrialPeriod = new TextBox();
        lbTrialPeriod = new Label();
        tbEupDate = new TextBox();
        lbEupDate = new Label();
        tbBuildDate = new TextBox();
        lbBuildDate = new Label();
        lvLicOptions = new ListView();
        columnHeader1 = new ColumnHeader();
        label10 = new Label();
        tbLicId = new TextBox();
        label4 = new Label();
        tbTimeLimit = new TextBox();
        label3 = new Label();
        tbCustomer = new TextBox();
        label2 = new Label();
        tbLicenseNr = new TextBox();
        label1 = new Label();
        groupBox1 = new GroupBox();
        toolTip = new ToolTip(components);
        groupService.SuspendLayout();
        groupLicense.SuspendLayout();
        SuspendLayout();
        // 
        // timerUpdate
        // 
        timerUpdate.Interval = 1000;
        timerUpdate.Tick += new EventHandler(timerUpdate_Tick);
        // 
        // groupService
        // 
        resources.ApplyResources(groupService, "groupService");
        groupService.Controls.Add(cbLang);
        groupService.Controls.Add(btChangePortNr);
        groupService.Controls.Add(btRestart);
        groupService.Controls.Add(lblServiceStatus);
        groupService.Controls.Add(btStop);
        groupService.Controls.Add(btStart);
        groupService.Controls.Add(ckStartServiceAuto);
        groupService.Controls.Add(label5);
        groupService.Controls.Add(lbServPort);
        groupService.Controls.Add(lbServStatus);
        groupService.Controls.Add(tbPortNr);
        groupService.Name = "groupService";
        groupService.TabStop = false;
        // 
        // cbLang
        // 
        cbLang.DrawMode = DrawMode.OwnerDrawFixed;
        cbLang.DropDownStyle = ComboBoxStyle.DropDownList;
        resources.ApplyResources(cbLang, "cbLang");
        cbLang.Name = "cbLang";
        cbLang.SelectedIndexChanged += new EventHandler(cbLang_SelectedIndexChanged);
        // 
        // btChangePortNr
        // 
        resources.ApplyResources(btChangePortNr, "btChangePortNr");
        btChangePortNr.Name = "btChangePortNr";
        btChangePortNr.UseVisualStyleBackColor = true;
        btChangePortNr.Click += new EventHandler(btChangePortNr_Click);
        // 
        // btRestart
        // 
        resources.ApplyResources(btRestart, "btRestart");
        btRestart.Name = "btRestart";
        btRestart.UseVisualStyleBackColor = true;
        btRestart.Click += new EventHandler(btRestart_Click);
        // 
        // lblServiceStatus
        // 
        lblServiceStatus.BackColor = Color.Red;
        lblServiceStatus.BorderStyle = BorderStyle.FixedSingle;
        resources.ApplyResources(lblServiceStatus, "lblServiceStatus");
        lblServiceStatus.Name = "lblServiceStatus";
        // 
        // btStop
        // 
        resources.ApplyResources(btStop, "btStop");
        btStop.Name = "btStop";
        btStop.UseVisualStyleBackColor = true;
        btStop.Click += new EventHandler(btStop_Click);
        // 
        // btStart
        // 
        resources.ApplyResources(btStart, "btStart");
        btStart.Name = "btStart";
        btStart.UseVisualStyleBackColor = true;
        btStart.Click += new EventHandler(btStart_Click);
        // 
        // ckStartServiceAuto
        // 
        resources.ApplyResources(ckStartServiceAuto, "ckStartServiceAuto");
        ckStartServiceAuto.Name = "ckStartServiceAuto";
        ckStartServiceAuto.UseVisualStyleBackColor = true;
        ckStartServiceAuto.CheckedChanged += new EventHandler(ckStartServiceAuto_CheckedChanged);
        // 
        // label5
        // 
        resources.ApplyResources(label5, "label5");
        label5.Name = "label5";
        // 
        // lbServPort
        // 
        resources.ApplyResources(lbServPort, "lbServPort");
        lbServPort.Name = "lbServPort";
        // 
        // lbServStatus
        // 
        resources.ApplyResources(lbServStatus, "lbServStatus");
        lbServStatus.Name = "lbServStatus";
        // 
        // tbPortNr
        // 
        resources.ApplyResources(tbPortNr, "tbPortNr");
        tbPortNr.Name = "tbPortNr";
        tbPortNr.ReadOnly = true;
        // 
        // lbActiveSignals
        // 
        resources.ApplyResources(lbActiveSignals, "lbActiveSignals");
        lbActiveSignals.Name = "lbActiveSignals";
        // 
        // pnlProgress
        // 
        resources.ApplyResources(pnlProgress, "pnlProgress");
        pnlProgress.Name = "pnlProgress";
        // 
        // groupLicense
        // 
        resources.ApplyResources(groupLicense, "groupLicense");
        groupLicense.Controls.Add(tbTrialPeriod);
        groupLicense.Controls.Add(lbTrialPeriod);
        groupLicense.Controls.Add(tbEupDate);
        groupLicense.Controls.Add(lbEupDate);
        groupLicense.Controls.Add(tbBuildDate);
        groupLicense.Controls.Add(lbBuildDate);
        groupLicense.Controls.Add(lvLicOptions);
        groupLicense.Controls.Add(label10);
        groupLicense.Controls.Add(tbLicId);
        groupLicense.Controls.Add(label4);
        groupLicense.Controls.Add(tbTimeLimit);
        groupLicense.Controls.Add(label3);
        groupLicense.Controls.Add(tbCustomer);
        groupLicense.Controls.Add(label2);
        groupLicense.Controls.Add(tbLicenseNr);
        groupLicense.Controls.Add(label1);
        groupLicense.Controls.Add(pnlProgress);
        groupLicense.Controls.Add(lbActiveSignals);
        groupLicense.Name = "groupLicense";
        groupLicense.TabStop = false;
        // 
        // tbTrialPeriod
        // 
        resources.ApplyResources(tbTrialPeriod, "tbTrialPeriod");
        tbTrialPeriod.Name = "tbTrialPeriod";
        tbTrialPeriod.ReadOnly = true;
        tbTrialPeriod.TabStop = false;
        toolTip.SetToolTip(tbTrialPeriod, resources.GetString("tbTrialPeriod.ToolTip"));
        // 
        // lbTrialPeriod
        // 
        resources.ApplyResources(lbTrialPeriod, "lbTrialPeriod");
        lbTrialPeriod.Name = "lbTrialPeriod";
        // 
        // tbEupDate
        // 
        resources.ApplyResources(tbEupDate, "tbEupDate");
        tbEupDate.Name = "tbEupDate";
        tbEupDate.ReadOnly = true;
        tbEupDate.TabStop = false;
        toolTip.SetToolTip(tbEupDate, resources.GetString("tbEupDate.ToolTip"));
        // 
        // lbEupDate
        // 
        resources.ApplyResources(lbEupDate, "lbEupDate");
        lbEupDate.Name = "lbEupDate";
        // 
        // tbBuildDate
        // 
        resources.ApplyResources(tbBuildDate, "tbBuildDate");
        tbBuildDate.Name = "tbBuildDate";
        tbBuildDate.ReadOnly = true;
        tbBuildDate.TabStop = false;
        toolTip.SetToolTip(tbBuildDate, resources.GetString("tbBuildDate.ToolTip"));
        // 
        // lbBuildDate
        // 
        resources.ApplyResources(lbBuildDate, "lbBuildDate");
        lbBuildDate.Name = "lbBuildDate";
        // 
        // lvLicOptions
        // 
        resources.ApplyResources(lvLicOptions, "lvLicOptions");
        lvLicOptions.BackColor = SystemColors.Control;
        lvLicOptions.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
        lvLicOptions.HeaderStyle = ColumnHeaderStyle.None;
        lvLicOptions.HideSelection = false;
        lvLicOptions.Name = "lvLicOptions";
        lvLicOptions.UseCompatibleStateImageBehavior = false;
        lvLicOptions.View = System.Windows.Forms.View.Details;
        lvLicOptions.SizeChanged += new EventHandler(lvLicOptions_SizeChanged);
        // 
        // label10
        // 
        resources.ApplyResources(label10, "label10");
        label10.Name = "label10";
        // 
        // tbLicId
        // 
        resources.ApplyResources(tbLicId, "tbLicId");
        tbLicId.Name = "tbLicId";
        tbLicId.ReadOnly = true;
        tbLicId.TabStop = false;
        // 
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        label4.Name = "label4";
        // 
        // tbTimeLimit
        // 
        resources.ApplyResources(tbTimeLimit, "tbLicTimeLimit");
        tbTimeLimit.Name = "tbLicTimeLimit";
        tbTimeLimit.ReadOnly = true;
        tbTimeLimit.TabStop = false;
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        label3.Name = "label3";
        // 
        // tbCustomer
        // 
        resources.ApplyResources(tbCustomer, "tbLicCustomer");
        tbCustomer.Name = "tbLicCustomer";
        tbCustomer.ReadOnly = true;
        tbCustomer.TabStop = false;
        // 
        // label2
        // 
        resources.ApplyResources(label2, "label2");
        label2.Name = "label2";
        // 
        // tbLicenseNr
        // 
        resources.ApplyResources(tbLicenseNr, "tbLicNr");
        tbLicenseNr.Name = "tbLicNr";
        tbLicenseNr.ReadOnly = true;
        tbLicenseNr.TabStop = false;
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // groupBox1
        // 
        resources.ApplyResources(groupBox1, "groupBox1");
        groupBox1.Name = "groupBox1";
        groupBox1.TabStop = false;
        // 
        // toolTip
        // 
        toolTip.AutomaticDelay = 100;
        toolTip.AutoPopDelay = 10000;
        toolTip.InitialDelay = 100;
        toolTip.ReshowDelay = 20;
        // 
        // GeneralTab
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(groupBox1);
        Controls.Add(groupLicense);
        Controls.Add(groupService);
        Name = "GeneralTab";
        groupService.ResumeLayout(false);
        groupService.PerformLayout();
        groupLicense.ResumeLayout(false);
        groupLicense.PerformLayout();
        ResumeLayout(false);
    }

    /// <summary>
    /// Reads the service status and start mode; firstTime forces the status label and buttons to be
    /// rewritten even when serverRunning already matches.
    /// </summary>
    private void UpdateServiceStatus(bool firstTime)
    {
        bool error = false;
        PdaServiceControl sc = new PdaServiceControl();
        ServiceControllerStatus status;
        try
        {
            // Any failure while reading the status, such as a missing service, is shown as Stopped
            // with auto start unchecked.
            status = sc.Status;
        }
        catch (Exception)
        {
            status = ServiceControllerStatus.Stopped;
            error = true;
        }

        // The handler is detached while Checked is set in code, so refreshing the box does not
        // send a start-mode change back to the service.
        ckStartServiceAuto.CheckedChanged -= ckStartServiceAuto_CheckedChanged;
        if (error)
        {
            ckStartServiceAuto.Checked = false;
        }
        else
        {
            ckStartServiceAuto.Checked = sc.StartMode == ServiceStartType.Automatic;
        }
        ckStartServiceAuto.CheckedChanged += ckStartServiceAuto_CheckedChanged;

        sc.Close();
        if (status == ServiceControllerStatus.Running)
        {
            // Running with firstTime false and serverRunning already true leaves the controls
            // untouched.
            if (firstTime || !serverRunning)
            {
                serverRunning = true;
                lblServiceStatus.Text = StatusResources.GetString("strRunning");
                lblServiceStatus.BackColor = Color.LimeGreen;
                btStart.Enabled = false;
                btStop.Enabled = true;
                btRestart.Enabled = true;
            }
        }
        else
        {
            if (firstTime || serverRunning) // status != running
            {
                serverRunning = false;
                lblServiceStatus.Text = StatusResources.GetString("strStopped");
                lblServiceStatus.BackColor = Color.Red;
                btStart.Enabled = true;
                btStop.Enabled = false;
                btRestart.Enabled = false;
            }
        }
    }

    /// <summary>
    /// Fills the license group from staau.Client.GetLicenseInfo() in three cases: no info, info
    /// without a dongle, and info with a dongle; the signal counter is updated in every case.
    /// </summary>
    private void UpdateLicenseInfo()
    {
        // license
        var licInfo = staau.Client.GetLicenseInfo();
        int dongle;
        if (licInfo != null)
        {
            // build
            TBHelper.Update(tbBuildDate, licInfo.EupBuildDate.ToString("d"));

            // Without a dongle only a QDR replace time is shown, in red, and every other license
            // field is blanked.
            if (!licInfo.DongleFound)
            {
                tbLicenseNr.Text = "";
                tbCustomer.Text = "";
                if (licInfo.QdrDongleReplaceTime != DateTime.MinValue)
                {
                    tbTimeLimit.Text = StatusResources.Format("strQDRTimeLimited", licInfo.QdrDongleReplaceTime.ToLocalTime().ToString("g"));
                    TBHelper.UpdateBackColor(tbTimeLimit, Color.Red);
                }
                else
                {
                    tbTimeLimit.Text = "";
                    TBHelper.UpdateBackColor(tbTimeLimit, tbLicenseNr.BackColor);
                }
                tbLicId.Text = "";
                TBHelper.Update(tbEupDate, "");
                TBHelper.Update(tbTrialPeriod, "");

                lvLicOptions.Items.Clear();
            }
            else
            {
                // serial nr
                tbLicenseNr.Text = " " + licInfo.SerialNr;

                // customer
                tbCustomer.Text = " " + licInfo.Customer;

                // licence time limit
                int remainingDays = licInfo.DaysRemaining;
                DateTime qdrTime = licInfo.QdrDongleReplaceTime;
                if (qdrTime != DateTime.MinValue)
                {
                    tbTimeLimit.Text = StatusResources.Format("strQDRTimeLimited", qdrTime.ToLocalTime().ToString("g"));
                    TBHelper.UpdateBackColor(tbTimeLimit, Color.Red);
                }
                else if (remainingDays == 0)     // unlimited
                {
                    bool hasDemo = false;
                    // Counts as demo only if some demo byte is positive and GetOptionNames returns
                    // names for it.
                    for (int i = 0; i < licInfo.DemoOptions.Length; i++)
                    {
                        if (licInfo.DemoOptions[i] > 0 && ProductMataExtension.GetOptionNames(i, licInfo.DemoOptions[i]) != null)
                        {
                            hasDemo = true;
                            break;
                        }
                    }
                    int demoDays = licInfo.DemoDaysRemaining;
                    if (!hasDemo || demoDays == 0)
                    {
                        tbTimeLimit.Text = " " + StatusResources.GetString("StrLicenseUnlimited");
                        TBHelper.UpdateBackColor(tbTimeLimit, tbLicenseNr.BackColor);
                    }
                    else if (demoDays < 0)
                    {
                        tbTimeLimit.Text = " " + StatusResources.GetString("StrDemoLicenseExpired");
                        TBHelper.UpdateBackColor(tbTimeLimit, Color.Red);
                    }
                    else
                    {
                        tbTimeLimit.Text = " " + StatusResources.Format("StrDemoLicenseLimited", demoDays.ToString());
                        TBHelper.UpdateBackColor(tbTimeLimit, Color.Yellow);
                    }
                }
                else if (remainingDays < 0)
                {
                    tbTimeLimit.Text = " " + StatusResources.GetString("StrLicenseExpired");
                    TBHelper.UpdateBackColor(tbTimeLimit, Color.Red);
                }
                else
                {
                    tbTimeLimit.Text = " " + StatusResources.Format("StrLicenseLimited", remainingDays.ToString());
                    TBHelper.UpdateBackColor(tbTimeLimit, Color.Yellow);
                }

                // license id
                tbLicId.Text = " " + licInfo.HWid;

                // EUP
                if (licInfo.InEupRegion)
                {
                    // An EupDays of 0 or less shows the no-EUP-date text instead of a date.
                    if (licInfo.EupDays <= 0)
                    {
                        TBHelper.Update(tbEupDate, StatusResources.GetString("StrLicenseNoEupDate"));
                    }
                    else
                    {
                        TBHelper.Update(tbEupDate, licInfo.EupDate.ToString("d"));
                    }
                    // Red when the EUP days fall short of the build days; for EupDays 100 and
                    // EupBuildDays 120 the date turns red and the trial branch below applies.
                    TBHelper.UpdateBackColor(tbEupDate, licInfo.EupDays < licInfo.EupBuildDays ? Color.Red : SystemColors.Control);

                    if (licInfo.EupDays < licInfo.EupBuildDays)
                    {
                        // Active trial shows the remaining days in yellow, an inactive trial with
                        // 0 or more days in orange, and a negative count as expired in red.
                        if (licInfo.IsEupTrialActive)
                        {
                            TBHelper.Update(tbTrialPeriod, StatusResources.Format("StrLicenseLimited", licInfo.EupTrialDays));
                            TBHelper.UpdateBackColor(tbTrialPeriod, Color.Yellow);
                        }
                        else if (licInfo.EupTrialDays >= 0)
                        {
                            TBHelper.Update(tbTrialPeriod, StatusResources.Format("StrLicenseLimitedInactive", licInfo.EupTrialDays));
                            TBHelper.UpdateBackColor(tbTrialPeriod, Color.Orange);
                        }
                        else
                        {
                            TBHelper.Update(tbTrialPeriod, StatusResources.GetString("StrLicenseExpired"));
                            TBHelper.UpdateBackColor(tbTrialPeriod, Color.Red);
                        }
                    }
                    else
                    {
                        // eupdays >= eupbuilddays
                        if (licInfo.EupTrialDays >= 0)
                        {
                            TBHelper.Update(tbTrialPeriod, StatusResources.Format("StrLicenseLimitedInactive", licInfo.EupTrialDays));
                            TBHelper.UpdateBackColor(tbTrialPeriod, SystemColors.Control);
                        }
                        else
                        {
                            TBHelper.Update(tbTrialPeriod, StatusResources.GetString("StrLicenseNone"));
                            TBHelper.UpdateBackColor(tbTrialPeriod, SystemColors.Control);
                        }
                    }

                    // The build, EUP and trial rows are shown only inside the EUP region.
                    lbBuildDate.Visible = tbBuildDate.Visible = true;
                    lbEupDate.Visible = tbEupDate.Visible = true;
                    lbTrialPeriod.Visible = tbTrialPeriod.Visible = true;
                }
                else
                {
                    lbBuildDate.Visible = tbBuildDate.Visible = false;
                    lbEupDate.Visible = tbEupDate.Visible = false;
                    lbTrialPeriod.Visible = tbTrialPeriod.Visible = false;
                }

                // Rebuilds the list only when options, demo options or demo days differ from the
                // cached copies, so the one-second refresh does not flicker the list.
                if (LicenseOptionsChanged(licInfo))
                {
                    lastOptions = licInfo.Options;
                    lastDemoOptions = licInfo.DemoOptions;
                    lastDemoDaysRemaining = licInfo.DemoDaysRemaining;

                    lvLicOptions.BeginUpdate();
                    lvLicOptions.Items.Clear();
                    // Any nonzero demo days, including a negative count, mark demo options in red
                    // with " (DEMO)".
                    bool demo = licInfo.DemoDaysRemaining != 0;
                    for (int i = 0; i < licInfo.Options.Length; i++)
                    {
                        // One option byte can give several names; null, empty arrays and empty
                        // names add no item.
                        string[] names = ProductMataExtension.GetOptionNames(i, licInfo.Options[i]);
                        if (names != null && names.Length > 0)
                        {
                            for (int j = 0; j < names.Length; j++)
                            {
                                string name = names[j];
                                if (!string.IsNullOrEmpty(name))
                                {
                                    Color c = SystemColors.WindowText;
                                    if (demo && licInfo.DemoOptions[i] > 0)
                                    {
                                        name += " (DEMO)";
                                        c = Color.Red;
                                    }
                                    lvLicOptions.Items.Add(new ListViewItem(new string[] { name }, 0, c, SystemColors.Control, lvLicOptions.Font));
                                }
                            }
                        }
                    }
                    // Items are sorted by name after all have been added, inside BeginUpdate and
                    // EndUpdate so the list draws once.
                    lvLicOptions.Sorting = SortOrder.Ascending;
                    lvLicOptions.Sort();
                    lvLicOptions.EndUpdate();
                }
            }
        }
        else
        {
            tbLicenseNr.Text = "";
            tbCustomer.Text = "";
            tbTimeLimit.Text = "";
            TBHelper.UpdateBackColor(tbTimeLimit, tbLicenseNr.BackColor);
            tbLicId.Text = "";
            TBHelper.Update(tbEupDate, "");
            TBHelper.Update(tbTrialPeriod, "");
            if (lvLicOptions.Items.Count > 0)
            {
                lvLicOptions.Items.Clear();
            }
            // Clearing the caches makes the next dongle license rebuild the option list.
            lastOptions = null;
            lastDemoOptions = null;
        }

        dongle = staau.Client.LicensedSignals;
        // A value of 0 or -1 is treated as unlimited with 2048 as the maximum; a value of 512 sets
        // the maximum to 512 and unlimited to false.
        bool unlimited = (dongle == 0 || dongle == -1);
        lbSignals.MaxSignals = unlimited ? 2048 : dongle;
        lbSignals.Unlimited = unlimited;
        lbSignals.ActiveSignals = activeSignals;
    }

    /// <summary>
    /// Reports true when nothing is cached yet or when demo days, option bytes or demo option bytes
    /// differ in length or content.
    /// </summary>
    private bool LicenseOptionsChanged(LicenseInfo licInfo)
    {
        if (lastOptions == null || lastDemoOptions == null)
        {
            return true;
        }

        if (lastDemoDaysRemaining != licInfo.DemoDaysRemaining)
        {
            return true;
        }

        if (lastOptions.Length != licInfo.Options.Length)
        {
            return true;
        }
        if (!lastOptions.SequenceEqual(licInfo.Options))
        {
            return true;
        }

        if (lastDemoOptions.Length != licInfo.DemoOptions.Length)
        {
            return true;
        }
        if (!lastDemoOptions.SequenceEqual(licInfo.DemoOptions))
        {
            return true;
        }

        return false;
    }

    private void lvLicOptions_SizeChanged(object sender, EventArgs e)
    {
        // Keeps the single header-less column as wide as the client area, so long option names
        // fill the list.
        columnHeader1.Width = lvLicOptions.ClientSize.Width;
    }

    private void UpdateChannels()
    {
        channelMgr.UpdateChannels(staau.Client);
    }

    private void OnIoConfigurationChanged(string eventName, string connectionName, qualelia.IoConfiguration.CIoConfig ioConfig)
    {
        // A null configuration counts as 0 active signals.
        activeSignals = ioConfig == null ? 0 : ioConfig.ActiveSignals;
    }

    /// <summary>
    /// An alert from the server triggers an immediate license refresh rather than waiting for the
    /// next tick.
    /// </summary>
    private void OnClientsAlertChanged(string eventName, string connectionName)
    {
        UpdateLicenseInfo();
    }

    /// <summary>
    /// Order matters: port and language first, then events only when the client is connected, a
    /// full refresh with firstTime true, and the timer last.
    /// </summary>
    public void OnActivated()
    {
        tbPortNr.Text = staau.Settings.Port.ToString();

        SelectLanguage(staau.Settings.Language);
        if (staau.Client.Connected)
        {
            SubscribeServerEvents();
        }
        UpdateServiceStatus(true);
        UpdateLicenseInfo();
        UpdateChannels();
        timerUpdate.Enabled = true;
    }

    public void OnDeactivated()
    {
        UnsubscribeServerEvents();
        timerUpdate.Enabled = false;
    }

    /// <summary>
    /// Each handler is called once right after it is attached, so the signal count and license
    /// fields hold current values before the first event arrives.
    /// </summary>
    private void SubscribeServerEvents()
    {
        staau.Client.IoConfigChanged_client += new IoConfigChangedHandler(OnIoConfigurationChanged);
        OnIoConfigurationChanged("", "", staau.Client.IoManager.IoConfiguration);

        staau.Client.ClientsAlertChanged += new ServerInitiatedEventHandler(OnClientsAlertChanged);
        OnClientsAlertChanged("", "");

        ++subscriptionCount;
    }

    private void UnsubscribeServerEvents()
    {
        // Runs before the count check, so the signal count drops to 0 even when nothing was
        // subscribed.
        activeSignals = 0;
        if (subscriptionCount == 0)
        {
            return;
        }

        // Removing a new delegate detaches the earlier one, since delegates compare equal on
        // target and method.
        staau.Client.IoConfigChanged_client -= new IoConfigChangedHandler(OnIoConfigurationChanged);
        staau.Client.ClientsAlertChanged -= new ServerInitiatedEventHandler(OnClientsAlertChanged);

        --subscriptionCount;
    }

    /// <summary>
    /// A false argument does nothing; true detaches events, refreshes the tab once and stops the
    /// timer.
    /// </summary>
    public void OpenDataManager(bool opened)
    {
        if (!opened)
        {
            return;
        }

        UnsubscribeServerEvents();
        UpdateLicenseInfo();
        UpdateChannels();
        UpdateServiceStatus(false);
        timerUpdate.Enabled = false;
    }

    /// <summary>
    /// A false argument does nothing; true attaches events, refreshes the tab and starts the timer
    /// again.
    /// </summary>
    public void OpenProDataConfig(bool opened)
    {
        if (!opened)
        {
            return;
        }

        SubscribeServerEvents();

        UpdateLicenseInfo();
        UpdateChannels();
        UpdateServiceStatus(false);
        timerUpdate.Enabled = true;
    }

    private void ckStartServiceAuto_CheckedChanged(object sender, EventArgs e)
    {
        // Checked sends staar.staf and unchecked sends staar.stag, both with showExceptions false.
        if (ckStartServiceAuto.Checked)
        {
            ExecuteServerAction(staar.staf, false, null);
        }
        else
        {
            ExecuteServerAction(staar.stag, false, null);
        }
    }

    private void btStart_Click(object sender, EventArgs e)
    {
        ExecuteServerAction(staar.staa, true, null);
    }

    private void btStop_Click(object sender, EventArgs e)
    {
        ExecuteServerAction(staar.stad, true, null);
    }

    private void btRestart_Click(object sender, EventArgs e)
    {
        ExecuteServerAction(staar.stae, true, null);
    }

    /// <summary>
    /// Pauses the timer, hands the action to the parent form, then replaces staau.Settings with the
    /// result of staaq.fx() and copies its port to the client; ParentForm must be a staau, since
    /// the cast is dereferenced at once.
    /// </summary>
    private bool ExecuteServerAction(staar action, bool showExceptions, string param = null)
    {
        bool timerActive = timerUpdate.Enabled;
        timerUpdate.Enabled = false;

        if (!(ParentForm as staau).miStartService_Click(action, showExceptions, param))
        {
            // A false result from the parent form ends the method at once without reading the
            // settings again.
            return false; // the action was not performed
        }

        try
        {
            staau.Settings = staaq.fx();
            staau.Client.PortNr = staau.Settings.Port;
        }
        catch (Exception)
        {
        }

        // The timer returns to the state it had on entry, so an action started while the tab was
        // paused does not start it.
        timerUpdate.Enabled = timerActive;

        // firstTime true redraws the status label and buttons even if the stored state already
        // matches.
        UpdateServiceStatus(true);
        return true;
    }

    private void timerUpdate_Tick(object sender, EventArgs e)
    {
        // Disabled during the refresh so that a refresh outlasting one second does not receive a
        // second tick.
        timerUpdate.Enabled = false;
        try
        {
            UpdateLicenseInfo();
            UpdateServiceStatus(false);
            UpdateChannels();
        }
        catch (Exception)
        {
            // server might be missing, but that will be detected with the next timerUpdate_Tick
        }
        timerUpdate.Enabled = true;
    }

    /// <summary>
    /// Opens the port dialog with the current port; OK with a different port sends a change
    /// request, and any other result or an unchanged port does nothing.
    /// </summary>
    private void btChangePortNr_Click(object sender, EventArgs e)
    {
        using (PortNumberForm form = new PortNumberForm())
        {
            form.Port = staau.Settings.Port;
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                int newPort = form.Port;
                // A port of 0 from the dialog keeps the current one; with current 8080 and dialog
                // 0, newPort is 8080 and no change is made.
                if (newPort == 0)
                    newPort = staau.Settings.Port;

                if (newPort != staau.Settings.Port)
                {
                    // The question is only asked while the service runs. No uses the plain change
                    // action. Yes uses the variant that stops the service internally. Cancel keeps
                    // the port.
                    DialogResult internalResult = DialogResult.No;
                    if (serverRunning)
                    {
                        string message = StatusResources.GetString("strChangedServerPortNr");

                        internalResult = MessageBox.Show(this, message, ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        if (internalResult == DialogResult.Cancel)
                            return;
                    }
                    try
                    {
                        // Yes sends staar.stah and No sends staar.stab, each with the new port as
                        // text.
                        if (!ExecuteServerAction((internalResult == DialogResult.Yes ? staar.stah : staar.stab), true, newPort.ToString()))
                        {
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The outer and inner exception messages are joined on separate lines in
                        // one error box.
                        string strMessage = ex.Message;
                        if (ex.InnerException != null)
                        {
                            strMessage += "\r\n" + ex.InnerException.Message;
                        }
                        MessageBox.Show(this, strMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Reached after a successful action or after an exception was shown; a false
                    // return from ExecuteServerAction skips it.
                    tbPortNr.Text = newPort.ToString();
                }
            }
        }
    }

    public void UpdatePortNumber()
    {
        tbPortNr.Text = staau.Settings.Port.ToString();
    }

    /// <summary>
    /// Item 0 is the system language with its own image and no Tag; each further item carries its
    /// CultureInfo in Tag.
    /// </summary>
    private void InitLanguages()
    {
        List<System.Globalization.CultureInfo> cultures = LanguageHelper.GetAvailableCultures(GetLanguageDirectory());
        ImageList imgList = new ImageList();
        imgList.ImageSize = new Size(16, 16);
        imgList.ColorDepth = ColorDepth.Depth32Bit;

        List<ImageComboItem> items = new List<ImageComboItem>(1 + cultures.Count);
        imgList.Images.Add(qualelia.Client.ClientResources.SystemLanguageImage);
        items.Add(new ImageComboItem(qualelia.Client.ClientResources.GetString("LangSystem"), imgList.Images.Count - 1));

        foreach (var ci in cultures)
        {
            // The flag resource name comes from the two-letter code, so German gives "flag_de"; a
            // missing image leaves the item with image index -1.
            string name = "flag_" + ci.TwoLetterISOLanguageName;
            var image = qualelia.Client.ClientResources.ResourceManager.GetObject(name) as Image;
            if (image != null)
            {
                imgList.Images.Add(image);
            }
            // The image index is the last one added, which matches this culture only when its
            // image was found.
            var item = new ImageComboItem(ci.NativeName, image != null ? imgList.Images.Count - 1 : -1);
            item.Tag = ci;
            items.Add(item);
        }

        cbLang.ImageList = imgList;
        cbLang.Items.AddRange(items.ToArray());
    }

    /// <summary>
    /// An empty culture selects the system item; otherwise the item whose CultureInfo.Name equals
    /// culture exactly (such as "de-DE") is selected, and no match clears the selection.
    /// </summary>
    private void SelectLanguage(string culture)
    {
        updatingLanguage = true;
        try
        {
            if (string.IsNullOrEmpty(culture))
            {
                cbLang.SelectedIndex = 0;
                return;
            }

            foreach (ImageComboItem item in cbLang.Items)
            {
                var ci = item.Tag as System.Globalization.CultureInfo;
                if (ci?.Name == culture)
                {
                    cbLang.SelectedItem = item;
                    return;
                }
            }
            cbLang.SelectedIndex = -1;
        }
        finally
        {
            // Runs on every return path, so the guard never stays set after an early return.
            updatingLanguage = false;
        }
    }

    private void cbLang_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (updatingLanguage)
        {
            return;
        }
        var item = cbLang.SelectedItem as ImageComboItem;
        if (item == null)
        {
            return;
        }

        // The system item has no Tag, so choosing it yields an empty culture string.
        var culture = (item?.Tag as System.Globalization.CultureInfo)?.Name ?? "";
        // Reselecting the language already in the settings sends nothing to the service.
        if (culture == staau.Settings.Language)
        {
            return;
        }

        // Ask user, if he wants to restart the service
        DialogResult internalResult = DialogResult.No;
        if (serverRunning)
        {
            string message = StatusResources.GetString("strChangedLanguage");

            internalResult = MessageBox.Show(this, message, ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            if (internalResult == DialogResult.Cancel)
            {
                // Cancel keeps the language in use, and the list shows it again.
                SelectLanguage(staau.Settings.Language);
                return;
            }
        }
        try
        {
            // Yes sends staar.stai and No sends staar.stac, each with the culture name as the
            // parameter.
            if (!ExecuteServerAction((internalResult == DialogResult.Yes ? staar.stai : staar.stac), true, culture))
            {
                return;
            }
        }
        catch (Exception ex)
        {
            string strMessage = ex.Message;
            if (ex.InnerException != null)
            {
                strMessage += "\r\n" + ex.InnerException.Message;
            }
            MessageBox.Show(this, strMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Sets the selection again with the guard on, so the list matches the chosen culture after
        // the action or after an error message.
        SelectLanguage(culture);
    }
}
