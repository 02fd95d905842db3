/*
 * A Windows Forms control that shows one station's link diagnostics in read-only text boxes.
 * RegisterDiagnoseRequests must run first: it stores the driver and the current length of the
 * shared request list, then appends four Init reads and one RequestUpdate. UpdateInfo later
 * receives a result array in the same order and fills the boxes from the four byte blocks and a
 * FobFastLinkDiag object. The reset button sends a counter-reset command for the stored driver's
 * station. UserlayerOffset only shifts the fourth read address when it is set before registration.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.Utility.Win32;

// ReSharper disable once CheckNamespace
public class FobFastLinkInfoControl : UserControl, IDriverInfoViewer
{
    private GroupBox groupBox1;
    private Label label1;
    private Label label2;
    private Label label3;
    private Label label4;
    private Label label5;
    private Label label6;
    private Label label7;
    private Label label8;
    private Label label9;
    private Label label10;
    private Label label11;
    private Label label12;
    private Label label13;
    private Label label15;
    private Label label16;
    private Label label17;
    private Label label18;
    private Label label19;
    private Label label20;
    private Label label21;
    private Label label22;
    private Label label23;
    private Label label24;
    private Label label25;
    private Label label26;
    /// <summary>
    /// Display-only boxes written by UpdateInfo. tbCommStatus starts LimeGreen in the designer and
    /// is recolored from the status byte on each update.
    /// </summary>
    private TextBox tbCommStatus;
    private TextBox tbErrorCounter;
    private TextBox tbTelSize;
    private TextBox tbTelCounter;
    private TextBox tbDevId;
    private TextBox tbVersion;
    private TextBox tbSerialNr;
    private TextBox tbAnalog;
    private TextBox tbDigital;
    private TextBox tbMode;
    private TextBox tbErrorCode;
    private TextBox tbDiagnoseMsg;
    private TextBox tbCmdEx;
    private GroupBox groupBox2;
    private Button btReset;
    private TextBox tbDupSample;
    private TextBox tbCopiedSample;
    private TextBox tbDelSample;
    private TextBox tbTimeAct;
    private TextBox tbTimeMax;
    private TextBox tbTimeMin;
    private TextBox tbLinkBuf;
    private TextBox tbMissingLinkBuf;
    private TextBox tbTelAvAct;
    private TextBox tbTelAvMax;
    private TextBox tbTelAvMin;
    /// <summary>
    /// Its title is a localized "ResamplingAt" string with two arguments: "?" placeholders until
    /// diagnostic data arrives, then the computed rate and period.
    /// </summary>
    private GroupBoxLine groupBoxResampling;
    private TextBox tbDelLinkBuf;
    private TextBox tbEmptyLinkBuf;
    private Label lbDelLinkBuf;
    private Label lbEmptyLinkBuf;
    private Label lbMissingLinkBuf;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Index of this control's first request in the shared list, and so of its first result in
    /// UpdateInfo's array. It is the list count before appending, so slots telSize through
    /// telSize+4 belong to this control.
    /// </summary>
    private int telSize = 0;
    /// <summary>
    /// Set by RegisterDiagnoseRequests. btReset_Click reads the station number from it.
    /// </summary>
    private DriverGUI driver = null;

    /// <summary>
    /// Added to 0x100000 for the fourth read. It is read only while requests are built, so a later
    /// change takes effect after the next registration.
    /// </summary>
    private int userlayerOffset = 0;

    public FobFastLinkInfoControl()
    {
        InitializeComponent();

        // Shows "?" for both title arguments until UpdateInfo receives a FobFastLinkDiag.
        string strResampling = StrResManager.GetString("ResamplingAt", "?", "?");
        groupBoxResampling.Text = strResampling;

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Designer generated Code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FobFastLinkInfoControl));
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.tbTelCounter = new System.Windows.Forms.TextBox();
        this.tbErrorCode = new System.Windows.Forms.TextBox();
        this.label13 = new System.Windows.Forms.Label();
        this.tbCmdEx = new System.Windows.Forms.TextBox();
        this.label12 = new System.Windows.Forms.Label();
        this.tbDiagnoseMsg = new System.Windows.Forms.TextBox();
        this.label11 = new System.Windows.Forms.Label();
        this.tbVersion = new System.Windows.Forms.TextBox();
        this.label10 = new System.Windows.Forms.Label();
        this.tbSerialNr = new System.Windows.Forms.TextBox();
        this.label9 = new System.Windows.Forms.Label();
        this.tbTelSize = new System.Windows.Forms.TextBox();
        this.label8 = new System.Windows.Forms.Label();
        this.tbDevId = new System.Windows.Forms.TextBox();
        this.label7 = new System.Windows.Forms.Label();
        this.tbAnalog = new System.Windows.Forms.TextBox();
        this.label6 = new System.Windows.Forms.Label();
        this.tbErrorCounter = new System.Windows.Forms.TextBox();
        this.label5 = new System.Windows.Forms.Label();
        this.label4 = new System.Windows.Forms.Label();
        this.tbMode = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.tbCommStatus = new System.Windows.Forms.TextBox();
        this.label2 = new System.Windows.Forms.Label();
        this.tbDigital = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        this.groupBox2 = new System.Windows.Forms.GroupBox();
        this.btReset = new System.Windows.Forms.Button();
        this.groupBoxResampling = new qualelia.View.Utility.GroupBoxLine();
        this.tbTimeMin = new System.Windows.Forms.TextBox();
        this.label15 = new System.Windows.Forms.Label();
        this.tbTimeMax = new System.Windows.Forms.TextBox();
        this.label16 = new System.Windows.Forms.Label();
        this.label17 = new System.Windows.Forms.Label();
        this.tbTimeAct = new System.Windows.Forms.TextBox();
        this.label20 = new System.Windows.Forms.Label();
        this.tbDupSample = new System.Windows.Forms.TextBox();
        this.label18 = new System.Windows.Forms.Label();
        this.label26 = new System.Windows.Forms.Label();
        this.tbCopiedSample = new System.Windows.Forms.TextBox();
        this.label19 = new System.Windows.Forms.Label();
        this.tbDelSample = new System.Windows.Forms.TextBox();
        this.tbDelLinkBuf = new System.Windows.Forms.TextBox();
        this.lbDelLinkBuf = new System.Windows.Forms.Label();
        this.tbTelAvMin = new System.Windows.Forms.TextBox();
        this.label21 = new System.Windows.Forms.Label();
        this.tbTelAvMax = new System.Windows.Forms.TextBox();
        this.label22 = new System.Windows.Forms.Label();
        this.label23 = new System.Windows.Forms.Label();
        this.tbTelAvAct = new System.Windows.Forms.TextBox();
        this.label24 = new System.Windows.Forms.Label();
        this.tbLinkBuf = new System.Windows.Forms.TextBox();
        this.label25 = new System.Windows.Forms.Label();
        this.tbEmptyLinkBuf = new System.Windows.Forms.TextBox();
        this.tbMissingLinkBuf = new System.Windows.Forms.TextBox();
        this.lbEmptyLinkBuf = new System.Windows.Forms.Label();
        this.lbMissingLinkBuf = new System.Windows.Forms.Label();
        this.groupBox1.SuspendLayout();
        this.groupBox2.SuspendLayout();
        this.groupBoxResampling.SuspendLayout();
        this.SuspendLayout();
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.tbTelCounter);
        this.groupBox1.Controls.Add(this.tbErrorCode);
        this.groupBox1.Controls.Add(this.label13);
        this.groupBox1.Controls.Add(this.tbCmdEx);
        this.groupBox1.Controls.Add(this.label12);
        this.groupBox1.Controls.Add(this.tbDiagnoseMsg);
        this.groupBox1.Controls.Add(this.label11);
        this.groupBox1.Controls.Add(this.tbVersion);
        this.groupBox1.Controls.Add(this.label10);
        this.groupBox1.Controls.Add(this.tbSerialNr);
        this.groupBox1.Controls.Add(this.label9);
        this.groupBox1.Controls.Add(this.tbTelSize);
        this.groupBox1.Controls.Add(this.label8);
        this.groupBox1.Controls.Add(this.tbDevId);
        this.groupBox1.Controls.Add(this.label7);
        this.groupBox1.Controls.Add(this.tbAnalog);
        this.groupBox1.Controls.Add(this.label6);
        this.groupBox1.Controls.Add(this.tbErrorCounter);
        this.groupBox1.Controls.Add(this.label5);
        this.groupBox1.Controls.Add(this.label4);
        this.groupBox1.Controls.Add(this.tbMode);
        this.groupBox1.Controls.Add(this.label3);
        this.groupBox1.Controls.Add(this.tbCommStatus);
        this.groupBox1.Controls.Add(this.label2);
        this.groupBox1.Controls.Add(this.tbDigital);
        this.groupBox1.Controls.Add(this.label1);
        resources.ApplyResources(this.groupBox1, "groupBox1");
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.TabStop = false;
        // 
        // tbTelCounter
        // 
        resources.ApplyResources(this.tbTelCounter, "tbTelCounter");
        this.tbTelCounter.Name = "tbTelCounter";
        this.tbTelCounter.ReadOnly = true;
        // 
        // tbErrorCode
        // 
        resources.ApplyResources(this.tbErrorCode, "tbErrorCode");
        this.tbErrorCode.Name = "tbErrorCode";
        this.tbErrorCode.ReadOnly = true;
        // 
        // label13
        // 
        resources.ApplyResources(this.label13, "label13");
        this.label13.Name = "label13";
        // 
        // tbCmdEx
        // 
        resources.ApplyResources(this.tbCmdEx, "tbCmdEx");
        this.tbCmdEx.Name = "tbCmdEx";
        this.tbCmdEx.ReadOnly = true;
        // 
        // label12
        // 
        resources.ApplyResources(this.label12, "label12");
        this.label12.Name = "label12";
        // 
        // tbDiagnoseMsg
        // 
        resources.ApplyResources(this.tbDiagnoseMsg, "tbDiagnoseMsg");
        this.tbDiagnoseMsg.Name = "tbDiagnoseMsg";
        this.tbDiagnoseMsg.ReadOnly = true;
        // 
        // label11
        // 
        resources.ApplyResources(this.label11, "label11");
        this.label11.Name = "label11";
        // 
        // tbVersion
        // 
        resources.ApplyResources(this.tbVersion, "tbVersion");
        this.tbVersion.Name = "tbVersion";
        this.tbVersion.ReadOnly = true;
        // 
        // label10
        // 
        resources.ApplyResources(this.label10, "label10");
        this.label10.Name = "label10";
        // 
        // tbSerialNr
        // 
        resources.ApplyResources(this.tbSerialNr, "tbSerialNr");
        this.tbSerialNr.Name = "tbSerialNr";
        this.tbSerialNr.ReadOnly = true;
        // 
        // label9
        // 
        resources.ApplyResources(this.label9, "label9");
        this.label9.Name = "label9";
        // 
        // tbTelSize
        // 
        resources.ApplyResources(this.tbTelSize, "tbTelSize");
        this.tbTelSize.Name = "tbTelSize";
        this.tbTelSize.ReadOnly = true;
        // 
        // label8
        // 
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        // 
        // tbDevId
        // 
        resources.ApplyResources(this.tbDevId, "tbDevId");
        this.tbDevId.Name = "tbDevId";
        this.tbDevId.ReadOnly = true;
        // 
        // label7
        // 
        resources.ApplyResources(this.label7, "label7");
        this.label7.Name = "label7";
        // 
        // tbAnalog
        // 
        resources.ApplyResources(this.tbAnalog, "tbAnalog");
        this.tbAnalog.Name = "tbAnalog";
        this.tbAnalog.ReadOnly = true;
        // 
        // label6
        // 
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        // 
        // tbErrorCounter
        // 
        resources.ApplyResources(this.tbErrorCounter, "tbErrorCounter");
        this.tbErrorCounter.Name = "tbErrorCounter";
        this.tbErrorCounter.ReadOnly = true;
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
        // tbMode
        // 
        resources.ApplyResources(this.tbMode, "tbMode");
        this.tbMode.Name = "tbMode";
        this.tbMode.ReadOnly = true;
        // 
        // label3
        // 
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        // 
        // tbCommStatus
        // 
        this.tbCommStatus.BackColor = System.Drawing.Color.LimeGreen;
        resources.ApplyResources(this.tbCommStatus, "tbCommStatus");
        this.tbCommStatus.Name = "tbCommStatus";
        this.tbCommStatus.ReadOnly = true;
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // tbDigital
        // 
        resources.ApplyResources(this.tbDigital, "tbDigital");
        this.tbDigital.Name = "tbDigital";
        this.tbDigital.ReadOnly = true;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // groupBox2
        // 
        this.groupBox2.Controls.Add(this.btReset);
        this.groupBox2.Controls.Add(this.groupBoxResampling);
        this.groupBox2.Controls.Add(this.tbDelLinkBuf);
        this.groupBox2.Controls.Add(this.lbDelLinkBuf);
        this.groupBox2.Controls.Add(this.tbTelAvMin);
        this.groupBox2.Controls.Add(this.label21);
        this.groupBox2.Controls.Add(this.tbTelAvMax);
        this.groupBox2.Controls.Add(this.label22);
        this.groupBox2.Controls.Add(this.label23);
        this.groupBox2.Controls.Add(this.tbTelAvAct);
        this.groupBox2.Controls.Add(this.label24);
        this.groupBox2.Controls.Add(this.tbLinkBuf);
        this.groupBox2.Controls.Add(this.label25);
        this.groupBox2.Controls.Add(this.tbEmptyLinkBuf);
        this.groupBox2.Controls.Add(this.tbMissingLinkBuf);
        this.groupBox2.Controls.Add(this.lbEmptyLinkBuf);
        this.groupBox2.Controls.Add(this.lbMissingLinkBuf);
        resources.ApplyResources(this.groupBox2, "groupBox2");
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.TabStop = false;
        // 
        // btReset
        // 
        resources.ApplyResources(this.btReset, "btReset");
        this.btReset.Name = "btReset";
        this.btReset.Click += new System.EventHandler(this.btReset_Click);
        // 
        // groupBoxResampling
        // 
        this.groupBoxResampling.Controls.Add(this.tbTimeMin);
        this.groupBoxResampling.Controls.Add(this.label15);
        this.groupBoxResampling.Controls.Add(this.tbTimeMax);
        this.groupBoxResampling.Controls.Add(this.label16);
        this.groupBoxResampling.Controls.Add(this.label17);
        this.groupBoxResampling.Controls.Add(this.tbTimeAct);
        this.groupBoxResampling.Controls.Add(this.label20);
        this.groupBoxResampling.Controls.Add(this.tbDupSample);
        this.groupBoxResampling.Controls.Add(this.label18);
        this.groupBoxResampling.Controls.Add(this.label26);
        this.groupBoxResampling.Controls.Add(this.tbCopiedSample);
        this.groupBoxResampling.Controls.Add(this.label19);
        this.groupBoxResampling.Controls.Add(this.tbDelSample);
        this.groupBoxResampling.LineColor = System.Drawing.Color.FromArgb(208, 208, 191);
        this.groupBoxResampling.LineWidth = 1f;
        resources.ApplyResources(this.groupBoxResampling, "groupBoxResampling");
        this.groupBoxResampling.Name = "groupBoxResampling";
        this.groupBoxResampling.TabStop = false;
        this.groupBoxResampling.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
        // 
        // tbTimeMin
        // 
        resources.ApplyResources(this.tbTimeMin, "tbTimeMin");
        this.tbTimeMin.Name = "tbTimeMin";
        this.tbTimeMin.ReadOnly = true;
        // 
        // label15
        // 
        resources.ApplyResources(this.label15, "label15");
        this.label15.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label15.Name = "label15";
        // 
        // tbTimeMax
        // 
        resources.ApplyResources(this.tbTimeMax, "tbTimeMax");
        this.tbTimeMax.Name = "tbTimeMax";
        this.tbTimeMax.ReadOnly = true;
        // 
        // label16
        // 
        resources.ApplyResources(this.label16, "label16");
        this.label16.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label16.Name = "label16";
        // 
        // label17
        // 
        resources.ApplyResources(this.label17, "label17");
        this.label17.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label17.Name = "label17";
        // 
        // tbTimeAct
        // 
        resources.ApplyResources(this.tbTimeAct, "tbTimeAct");
        this.tbTimeAct.Name = "tbTimeAct";
        this.tbTimeAct.ReadOnly = true;
        // 
        // label20
        // 
        resources.ApplyResources(this.label20, "label20");
        this.label20.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label20.Name = "label20";
        // 
        // tbDupSample
        // 
        resources.ApplyResources(this.tbDupSample, "tbDupSample");
        this.tbDupSample.Name = "tbDupSample";
        this.tbDupSample.ReadOnly = true;
        // 
        // label18
        // 
        resources.ApplyResources(this.label18, "label18");
        this.label18.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label18.Name = "label18";
        // 
        // label26
        // 
        resources.ApplyResources(this.label26, "label26");
        this.label26.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label26.Name = "label26";
        // 
        // tbCopiedSample
        // 
        resources.ApplyResources(this.tbCopiedSample, "tbCopiedSample");
        this.tbCopiedSample.Name = "tbCopiedSample";
        this.tbCopiedSample.ReadOnly = true;
        // 
        // label19
        // 
        resources.ApplyResources(this.label19, "label19");
        this.label19.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label19.Name = "label19";
        // 
        // tbDelSample
        // 
        resources.ApplyResources(this.tbDelSample, "tbDelSample");
        this.tbDelSample.Name = "tbDelSample";
        this.tbDelSample.ReadOnly = true;
        // 
        // tbDelLinkBuf
        // 
        this.tbDelLinkBuf.BackColor = System.Drawing.SystemColors.Control;
        resources.ApplyResources(this.tbDelLinkBuf, "tbDelLinkBuf");
        this.tbDelLinkBuf.Name = "tbDelLinkBuf";
        this.tbDelLinkBuf.ReadOnly = true;
        // 
        // lbDelLinkBuf
        // 
        resources.ApplyResources(this.lbDelLinkBuf, "lbDelLinkBuf");
        this.lbDelLinkBuf.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.lbDelLinkBuf.Name = "lbDelLinkBuf";
        // 
        // tbTelAvMin
        // 
        resources.ApplyResources(this.tbTelAvMin, "tbTelAvMin");
        this.tbTelAvMin.Name = "tbTelAvMin";
        this.tbTelAvMin.ReadOnly = true;
        // 
        // label21
        // 
        resources.ApplyResources(this.label21, "label21");
        this.label21.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label21.Name = "label21";
        // 
        // tbTelAvMax
        // 
        resources.ApplyResources(this.tbTelAvMax, "tbTelAvMax");
        this.tbTelAvMax.Name = "tbTelAvMax";
        this.tbTelAvMax.ReadOnly = true;
        // 
        // label22
        // 
        resources.ApplyResources(this.label22, "label22");
        this.label22.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label22.Name = "label22";
        // 
        // label23
        // 
        resources.ApplyResources(this.label23, "label23");
        this.label23.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label23.Name = "label23";
        // 
        // tbTelAvAct
        // 
        resources.ApplyResources(this.tbTelAvAct, "tbTelAvAct");
        this.tbTelAvAct.Name = "tbTelAvAct";
        this.tbTelAvAct.ReadOnly = true;
        // 
        // label24
        // 
        resources.ApplyResources(this.label24, "label24");
        this.label24.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label24.Name = "label24";
        // 
        // tbLinkBuf
        // 
        this.tbLinkBuf.BackColor = System.Drawing.SystemColors.Control;
        resources.ApplyResources(this.tbLinkBuf, "tbLinkBuf");
        this.tbLinkBuf.Name = "tbLinkBuf";
        this.tbLinkBuf.ReadOnly = true;
        // 
        // label25
        // 
        resources.ApplyResources(this.label25, "label25");
        this.label25.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.label25.Name = "label25";
        // 
        // tbEmptyLinkBuf
        // 
        resources.ApplyResources(this.tbEmptyLinkBuf, "tbEmptyLinkBuf");
        this.tbEmptyLinkBuf.Name = "tbEmptyLinkBuf";
        this.tbEmptyLinkBuf.ReadOnly = true;
        // 
        // tbMissingLinkBuf
        // 
        resources.ApplyResources(this.tbMissingLinkBuf, "tbMissingLinkBuf");
        this.tbMissingLinkBuf.Name = "tbMissingLinkBuf";
        this.tbMissingLinkBuf.ReadOnly = true;
        // 
        // lbEmptyLinkBuf
        // 
        resources.ApplyResources(this.lbEmptyLinkBuf, "lbEmptyLinkBuf");
        this.lbEmptyLinkBuf.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.lbEmptyLinkBuf.Name = "lbEmptyLinkBuf";
        // 
        // lbMissingLinkBuf
        // 
        resources.ApplyResources(this.lbMissingLinkBuf, "lbMissingLinkBuf");
        this.lbMissingLinkBuf.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.lbMissingLinkBuf.Name = "lbMissingLinkBuf";
        // 
        // FobFastLinkInfoControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.groupBox2);
        this.Controls.Add(this.groupBox1);
        this.Name = "FobFastLinkInfoControl";
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.groupBox2.ResumeLayout(false);
        this.groupBox2.PerformLayout();
        this.groupBoxResampling.ResumeLayout(false);
        this.groupBoxResampling.PerformLayout();
        this.ResumeLayout(false);

    }
    #endregion

    #region IDriverInfoViewer Members

    /// <summary>
    /// Part of IDriverInfoViewer. It has no effect on requests that are already registered.
    /// </summary>
    public int UserlayerOffset
    {
        get { return userlayerOffset; }
        set { userlayerOffset = value; }
    }

    /// <summary>
    /// Appends exactly five requests in a fixed order that UpdateInfo relies on. For example, if
    /// the list already holds 3 entries, telSize becomes 3 and the results are expected at obj[3]
    /// to obj[7]. Each Init request reads Size bytes at Offset from the station given by Id.
    /// </summary>
    public virtual void RegisterDiagnoseRequests(DriverGUI drv, System.Collections.ArrayList requests)
    {
        this.driver = drv;
        this.telSize = requests.Count;

        // The station number becomes the Id of all five requests.
        int id = (int)drv.stationNr;

        qualelia.DiagnoseRequest req = new qualelia.DiagnoseRequest();
        req.RequestType = qualelia.DiagnoseRequestType.Init;
        req.Id = id;
        req.Offset = 0x0240;
        req.Size = 0x0010;
        requests.Add(req);

        req = new qualelia.DiagnoseRequest();
        req.RequestType = qualelia.DiagnoseRequestType.Init;
        req.Id = id;
        req.Offset = 0x1870;
        req.Size = 0x001C;
        requests.Add(req);

        req = new qualelia.DiagnoseRequest();
        req.RequestType = qualelia.DiagnoseRequestType.Init;
        req.Id = id;
        req.Offset = 0x189C;
        req.Size = 0x0002;
        requests.Add(req);

        req = new qualelia.DiagnoseRequest();
        req.RequestType = qualelia.DiagnoseRequestType.Init;
        req.Id = id;
        // The read address moves with the user-layer offset. For example, an offset of 0x20 reads
        // 8 bytes at 0x100020.
        req.Offset = 0x100000 + userlayerOffset;
        req.Size = 0x0008;
        requests.Add(req);

        // This request has no offset or size. UpdateInfo reads its result slot, telSize+4, as a
        // FobFastLinkDiag object.
        req = new qualelia.DiagnoseRequest();
        req.RequestType = qualelia.DiagnoseRequestType.RequestUpdate;
        req.Id = id;
        requests.Add(req);
    }

    /// <summary>
    /// Each slot is checked on its own. A null or non-byte-array slot leaves that block's boxes
    /// unchanged, while a missing diagnostic object resets the link and resampling boxes to "?".
    /// </summary>
    public virtual void UpdateInfo(object[] obj)
    {
        // not enough data to give correct update
        if (obj.Length < telSize + 5)
            return;

        // first update 0x0240 - 576 - 16
        byte[] tel = obj[telSize] as byte[];
        if (tel != null)
        {
            // Byte 7 of the first block equal to 0x92 shows "OK" on green. Any other value shows
            // the localized error text on red.
            if (tel[7] == (byte) 0x92)
            {
                qualelia.Utility.TBHelper.Update(tbCommStatus, "OK");
                System.Drawing.Color backColor = System.Drawing.Color.LimeGreen;
                // The color and frame are changed only when the color differs. SetWindowPos with
                // SWP_FRAMECHANGED, and no move, size, z-order or activation change, makes Windows
                // recalculate the frame so the new color shows.
                if (backColor != tbCommStatus.BackColor)
                {
                    tbCommStatus.BackColor = backColor;
                    WindowsAPI.SetWindowPos(tbCommStatus.Handle, IntPtr.Zero, 0, 0, 0, 0,
                                            (int) WindowsAPI.SetWindowPosFlags.SWP_NOMOVE |
                                            (int) WindowsAPI.SetWindowPosFlags.SWP_NOSIZE |
                                            (int) WindowsAPI.SetWindowPosFlags.SWP_NOZORDER |
                                            (int) WindowsAPI.SetWindowPosFlags.SWP_NOACTIVATE |
                                            (int) WindowsAPI.SetWindowPosFlags.SWP_FRAMECHANGED);
                }
            }
            else
            {
                qualelia.Utility.TBHelper.Update(tbCommStatus, StrResManager.GetString("error"));
                System.Drawing.Color backColor = System.Drawing.Color.Red;
                if (backColor != tbCommStatus.BackColor)
                {
                    tbCommStatus.BackColor = backColor;
                    WindowsAPI.SetWindowPos(tbCommStatus.Handle, IntPtr.Zero, 0, 0, 0, 0,
                                            (int) WindowsAPI.SetWindowPosFlags.SWP_NOMOVE |
                                            (int) WindowsAPI.SetWindowPosFlags.SWP_NOSIZE |
                                            (int) WindowsAPI.SetWindowPosFlags.SWP_NOZORDER |
                                            (int) WindowsAPI.SetWindowPosFlags.SWP_NOACTIVATE |
                                            (int) WindowsAPI.SetWindowPosFlags.SWP_FRAMECHANGED);
                }
            }

            // Bytes 2 and 3 are read as one 16-bit value in machine byte order and shown as 4 hex
            // digits. Byte 6 is shown as 2 hex digits.
            qualelia.Utility.TBHelper.UpdateHex(tbCmdEx, BitConverter.ToUInt16(tel, 2), 4);
            qualelia.Utility.TBHelper.UpdateHex(tbErrorCode, tel[6], 2);            
        }

        // update 0x1870 - 6256 - 28
        tel = obj[telSize + 1] as byte[];
        if (tel != null)
        {
            int sz = BitConverter.ToUInt16(tel, 8);
            // The divisor comes from bytes 16 and 17 and is raised to at least 1, so the analog
            // division never divides by zero. Values above 2 mean "real", 2 means "integer", and 0
            // or 1 mean "byte". For example, a divisor of 4 with 32 in bytes 14 and 15 shows mode
            // "real" and analog 8.
            int multi = Math.Max((int)BitConverter.ToUInt16(tel, 16), 1);

            qualelia.Utility.TBHelper.Update(tbTelCounter, BitConverter.ToUInt16(tel, 0));
            qualelia.Utility.TBHelper.Update(tbMode, (multi > 2) ? "real" : ((multi > 1) ? "integer" : "byte"));
            qualelia.Utility.TBHelper.Update(tbAnalog, BitConverter.ToUInt16(tel, 14) / multi);
            // The digital field is multiplied by 8. For example, 3 displays as 24.
            qualelia.Utility.TBHelper.Update(tbDigital, BitConverter.ToUInt16(tel, 20) * 8);
            qualelia.Utility.TBHelper.Update(tbTelSize, sz);
        }

        // update 0x189C - 6300 - 2
        tel = obj[telSize + 2] as byte[];
        if (tel != null)
        {
            qualelia.Utility.TBHelper.Update(tbErrorCounter, BitConverter.ToUInt16(tel, 0));
        }

        // update 0x100000 + userlayerOffset - 8
        tel = obj[telSize + 3] as byte[];
        if (tel != null)
        {
            // The 8-byte block holds four 16-bit words at offsets 0, 2, 4 and 6. Each is shown as
            // 4 hex digits.
            qualelia.Utility.TBHelper.UpdateHex(tbDevId, BitConverter.ToUInt16(tel, 0), 4);
            qualelia.Utility.TBHelper.UpdateHex(tbVersion, BitConverter.ToUInt16(tel, 2), 4);
            qualelia.Utility.TBHelper.UpdateHex(tbSerialNr, BitConverter.ToUInt16(tel, 4), 4);
            qualelia.Utility.TBHelper.UpdateHex(tbDiagnoseMsg, BitConverter.ToUInt16(tel, 6), 4);
        }

        // update misc
        qualelia.Driver.FobFastLinkDiag fastlinkDiag = obj[telSize + 4] as qualelia.Driver.FobFastLinkDiag;
        if (fastlinkDiag != null)
        {
            // Link counters 0, 1 and 2 fill the Act, Min and Max boxes in that order.
            qualelia.Utility.TBHelper.Update(tbTelAvAct, fastlinkDiag.blocksProcessedFromLink0);
            qualelia.Utility.TBHelper.Update(tbTelAvMin, fastlinkDiag.blocksProcessedFromLink1);
            qualelia.Utility.TBHelper.Update(tbTelAvMax, fastlinkDiag.blocksProcessedFromLink2);

            qualelia.Utility.TBHelper.Update(tbLinkBuf, fastlinkDiag.blocksInLinkBuffer);
            qualelia.Utility.TBHelper.Update(tbDelLinkBuf, fastlinkDiag.blocksDeletedFormLinkBuffer);
            qualelia.Utility.TBHelper.Update(tbEmptyLinkBuf, fastlinkDiag.counterZeroNoDataInLinkBuffer);
            qualelia.Utility.TBHelper.Update(tbMissingLinkBuf, fastlinkDiag.counterDupNoDataInLinkBuffer);

            // Times are divided by 1000 and shown with three decimals. For example, 12345 becomes
            // "12.345 µs".
            qualelia.Utility.TBHelper.Update(tbTimeAct, (fastlinkDiag.messageTime0 / 1000.0).ToString("f3") + " µs");
            qualelia.Utility.TBHelper.Update(tbTimeMin, (fastlinkDiag.messageTime1 / 1000.0).ToString("f3") + " µs");
            qualelia.Utility.TBHelper.Update(tbTimeMax, (fastlinkDiag.messageTime2 / 1000.0).ToString("f3") + " µs");
            qualelia.Utility.TBHelper.Update(tbCopiedSample, fastlinkDiag.counterCopy);
            qualelia.Utility.TBHelper.Update(tbDupSample, fastlinkDiag.counterDup);
            qualelia.Utility.TBHelper.Update(tbDelSample, fastlinkDiag.counterDel);

            // The first argument is 1,000,000 divided by samplingTime, with three decimals, and
            // the second is samplingTime divided by 1000. For example, 500 gives "2000.000" and
            // 0.5. The division is in double, so a zero samplingTime does not throw.
            string strResampling = StrResManager.GetString("ResamplingAt", (1000000.0 / fastlinkDiag.samplingTime).ToString("f3"), (fastlinkDiag.samplingTime / 1000.0));
            // The title is assigned only when the text changes, which avoids repainting the group
            // box on every update.
            if (groupBoxResampling.Text != strResampling)
                groupBoxResampling.Text = strResampling;
        }
        else
        {
            // Without diagnostic data the previous values are replaced by "?", so stale numbers
            // are never left on screen.
            qualelia.Utility.TBHelper.Update(tbTelAvAct, "?");
            qualelia.Utility.TBHelper.Update(tbTelAvMin, "?");
            qualelia.Utility.TBHelper.Update(tbTelAvMax, "?");

            qualelia.Utility.TBHelper.Update(tbLinkBuf, "?");
            qualelia.Utility.TBHelper.Update(tbDelLinkBuf, "?");
            qualelia.Utility.TBHelper.Update(tbEmptyLinkBuf, "?");
            qualelia.Utility.TBHelper.Update(tbMissingLinkBuf, "?");

            qualelia.Utility.TBHelper.Update(tbTimeAct, "? µs");
            qualelia.Utility.TBHelper.Update(tbTimeMin, "? µs");
            qualelia.Utility.TBHelper.Update(tbTimeMax, "? µs");
            qualelia.Utility.TBHelper.Update(tbCopiedSample, "?");
            qualelia.Utility.TBHelper.Update(tbDupSample, "?");
            qualelia.Utility.TBHelper.Update(tbDelSample, "?");

            string strResampling = StrResManager.GetString("ResamplingAt", "?", "?");
            if (groupBoxResampling.Text != strResampling)
                groupBoxResampling.Text = strResampling;
        }
    }

    #endregion

    private void btReset_Click(object sender, EventArgs e)
    {
        // Only a manager implementing IDiagnoseProvider2 can reset counters. Otherwise the click
        // does nothing.
        qualelia.IDiagnoseProvider2 prov = DriverForm.Instance.GetActiveManager(false) as qualelia.IDiagnoseProvider2;
        if (prov == null)
            return;

        // Any exception from DoCommand is swallowed, so a failed reset shows no message and the
        // counters keep their values.
        try
        {
            prov.DoCommand(qualelia.DiagCommandType.ResetCounters, (int)driver.stationNr);
        }
        catch (Exception)
        {
        }
    }
}
