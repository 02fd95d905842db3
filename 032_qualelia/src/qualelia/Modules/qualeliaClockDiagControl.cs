/*
 * A Windows Forms panel that shows diagnostic data for a clock device (serial, hardware, FPGA and
 * firmware versions, clock status and times) and adds the diagnose requests needed to fill it. The
 * owner must set the public qualeliaClockDevice field before calling AddRequests; until it is set,
 * AddRequests leaves the list untouched. AddRequests is called each time a request list is built,
 * and it also decides whether the set-time button is shown, based on the device's debug mode. The
 * buttons open explorer forms for the device or send a set-time command through the manager's
 * diagnose provider.
 */
using qualelia;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace qualelia.Modules
{
    public partial class qualeliaClockDiagControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Builds timeFormat from the current culture's short date pattern, a space and its long
        /// time pattern, so for en-US it becomes "M/d/yyyy h:mm:ss tt". The set-time button starts
        /// hidden until AddRequests finds the device in debug mode.
        /// </summary>
        public qualeliaClockDiagControl()
        {
            InitializeComponent();
            timeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            btSetPcTime.Visible = false;
        }
        /// <summary>
        /// Appends one block of requests in a fixed order: ProcessInfo (new or reused), Memory,
        /// DiagFlags, FilesOnDevice. For example, with one request already in the list that is a
        /// ProcessInfo, the start position becomes 0 and three requests are appended, for four in
        /// total. With an empty list, the start position is also 0 and four requests are appended.
        /// </summary>
        public void AddRequests(List<qualelia.DiagnoseRequest> requests)
        {
            // With no device bound, the list, the start position and the button's visibility all
            // keep their previous state.
            if (this.qualeliaClockDevice == null)
            {
                return;
            }

            // check debug mode
            btSetPcTime.Visible = qualeliaClockDevice.DebugMode;

            // check if last request is already in requests array, if not add it
            // 1. general all (test 1 register, normally 4 registers)
            qualeliaClockHardwareStartPos = requests.Count;
            // If the list already ends with a ProcessInfo request, that one is reused so it is not
            // sent twice. Either way, qualeliaClockHardwareStartPos ends up as the index of the
            // ProcessInfo request that starts this control's block.
            if (qualeliaClockHardwareStartPos > 0
                && requests[qualeliaClockHardwareStartPos - 1].RequestType == DiagnoseRequestType.ProcessInfo)
            {
                //the request is already there
                qualeliaClockHardwareStartPos--;
            }
            else
            {
                qualelia.DiagnoseRequest req = new qualelia.DiagnoseRequest(DiagnoseRequestType.ProcessInfo);
                req.Id = (int)qualeliaClockDevice.GetSerial();			// serial
                req.Offset = 0;
                req.Size = 1;				// len of registers
                requests.Add(req);
            }

            qualelia.DiagnoseRequest req2;
            // get (only) firmware type and version
            req2 = new qualelia.DiagnoseRequest(DiagnoseRequestType.Memory);
            // Uses the first link of the device, so the device needs at least one link.
            req2.Id = (int)qualeliaClockDevice.Links[0].FpgaComId;			// id of fpga com
            req2.Offset = 0x60;											// pos of firmwaretype and -version
            req2.Size = 0x10;											// len of needed registers
            requests.Add(req2);

            // get flags and bits
            req2 = new qualelia.DiagnoseRequest(DiagnoseRequestType.DiagFlags);
            req2.Id = (int)qualeliaClockDevice.GetSerial();
            requests.Add(req2);

            // test if directory can be read
            req2 = new qualelia.DiagnoseRequest(DiagnoseRequestType.FilesOnDevice);
            // Only the request type is set here, so Id, Offset and Size keep whatever defaults the
            // DiagnoseRequest constructor gives them.
            requests.Add(req2);
        }
        void btFirmware_Click(object sender, EventArgs e)
        {
            // Each click creates a new DeviceExplorer for the device that is currently bound.
            DeviceExplorer ibadl = new DeviceExplorer(qualeliaClockDevice);
            ibadl.OpenQualeliaExplorerFirmwareForm();
        }
        void btFactory_Click(object sender, EventArgs e)
        {
            DeviceExplorer ibadl = new DeviceExplorer(qualeliaClockDevice);
            ibadl.OpenQualeliaExplorerFactoryForm();
        }
        /// <summary>
        /// Sends the set-time command for the bound device and reports the boolean result in a
        /// message box titled with the button's text. Any exception is caught and its message is
        /// shown instead.
        /// </summary>
        void btSetPcTime_Click(object sender, EventArgs e)
        {
            try
            {
                using (qualelia.Utility.WaitCursor wc = new qualelia.Utility.WaitCursor())
                {
                    IDiagnoseProvider2 c21provider = Manager.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider2;
                    // If the provider does not implement IDiagnoseProvider2, the method returns
                    // without any message, and the using block still restores the cursor.
                    if (c21provider == null)
                    {
                        return;
                    }
                    // The target device is identified by its IP address, not by its serial.
                    bool bRet = c21provider.DoCommand(qualelia.DiagCommandType.SetQualeliaClockTime, qualeliaClockDevice.IpAddress);
                    if (bRet)
                    {
                        System.Windows.Forms.MessageBox.Show(this, "Successfully set qualeliaClock time", btSetPcTime.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(this, "Failed to set qualeliaClock time", btSetPcTime.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {

                System.Windows.Forms.MessageBox.Show(this, "Failed to set qualeliaClock time to PC time: " + ex.Message, btSetPcTime.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(qualeliaClockDiagControl));
            this.gbMain = new System.Windows.Forms.GroupBox();
            this.btFactory = new System.Windows.Forms.Button();
            this.btFirmware = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.tbSerial = new qualeliaTextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbFPGAVer = new qualeliaTextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.tbFwVer = new qualeliaTextBox();
            this.tbHwVer = new qualeliaTextBox();
            this.gbClock = new System.Windows.Forms.GroupBox();
            this.btSetPcTime = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.tbClockStatus = new qualeliaTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbCurTimeLocal = new qualeliaTextBox();
            this.tbClockSrc = new qualeliaTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbClockSrcStatus = new qualeliaTextBox();
            this.tbCurTimeUtc = new qualeliaTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbTimeAdj = new System.Windows.Forms.TextBox();
            this.tbTimeOffset = new System.Windows.Forms.TextBox();
            this.gbMain.SuspendLayout();
            this.gbClock.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMain
            // 
            resources.ApplyResources(this.gbMain, "gbMain");
            this.gbMain.Controls.Add(this.btFactory);
            this.gbMain.Controls.Add(this.btFirmware);
            this.gbMain.Controls.Add(this.label11);
            this.gbMain.Controls.Add(this.tbSerial);
            this.gbMain.Controls.Add(this.label12);
            this.gbMain.Controls.Add(this.tbFPGAVer);
            this.gbMain.Controls.Add(this.label13);
            this.gbMain.Controls.Add(this.label14);
            this.gbMain.Controls.Add(this.tbFwVer);
            this.gbMain.Controls.Add(this.tbHwVer);
            this.gbMain.Name = "gbMain";
            this.gbMain.TabStop = false;
            // 
            // btFactory
            // 
            resources.ApplyResources(this.btFactory, "btFactory");
            this.btFactory.Name = "btFactory";
            this.btFactory.UseVisualStyleBackColor = true;
            this.btFactory.Click += new System.EventHandler(this.btFactory_Click);
            // 
            // btFirmware
            // 
            resources.ApplyResources(this.btFirmware, "btFirmware");
            this.btFirmware.Name = "btFirmware";
            this.btFirmware.UseVisualStyleBackColor = true;
            this.btFirmware.Click += new System.EventHandler(this.btFirmware_Click);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbSerial
            // 
            resources.ApplyResources(this.tbSerial, "tbSerial");
            this.tbSerial.Name = "tbSerial";
            this.tbSerial.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbFPGAVer
            // 
            resources.ApplyResources(this.tbFPGAVer, "tbFPGAVer");
            this.tbFPGAVer.Name = "tbFPGAVer";
            this.tbFPGAVer.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbFwVer
            // 
            resources.ApplyResources(this.tbFwVer, "tbFwVer");
            this.tbFwVer.Name = "tbFwVer";
            this.tbFwVer.ReadOnly = true;
            // 
            // tbHwVer
            // 
            resources.ApplyResources(this.tbHwVer, "tbHwVer");
            this.tbHwVer.Name = "tbHwVer";
            this.tbHwVer.ReadOnly = true;
            // 
            // gbClock
            // 
            resources.ApplyResources(this.gbClock, "gbClock");
            this.gbClock.Controls.Add(this.btSetPcTime);
            this.gbClock.Controls.Add(this.label5);
            this.gbClock.Controls.Add(this.tbClockStatus);
            this.gbClock.Controls.Add(this.label1);
            this.gbClock.Controls.Add(this.label4);
            this.gbClock.Controls.Add(this.tbCurTimeLocal);
            this.gbClock.Controls.Add(this.tbClockSrc);
            this.gbClock.Controls.Add(this.label2);
            this.gbClock.Controls.Add(this.tbClockSrcStatus);
            this.gbClock.Controls.Add(this.tbCurTimeUtc);
            this.gbClock.Controls.Add(this.label3);
            this.gbClock.Name = "gbClock";
            this.gbClock.TabStop = false;
            // 
            // btSetPcTime
            // 
            resources.ApplyResources(this.btSetPcTime, "btSetPcTime");
            this.btSetPcTime.Name = "btSetPcTime";
            this.btSetPcTime.UseVisualStyleBackColor = true;
            this.btSetPcTime.Click += new System.EventHandler(this.btSetPcTime_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbClockStatus
            // 
            resources.ApplyResources(this.tbClockStatus, "tbClockStatus");
            this.tbClockStatus.Name = "tbClockStatus";
            this.tbClockStatus.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbCurTimeLocal
            // 
            resources.ApplyResources(this.tbCurTimeLocal, "tbCurTimeLocal");
            this.tbCurTimeLocal.Name = "tbCurTimeLocal";
            this.tbCurTimeLocal.ReadOnly = true;
            // 
            // tbClockSrc
            // 
            resources.ApplyResources(this.tbClockSrc, "tbClockSrc");
            this.tbClockSrc.Name = "tbClockSrc";
            this.tbClockSrc.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbClockSrcStatus
            // 
            resources.ApplyResources(this.tbClockSrcStatus, "tbClockSrcStatus");
            this.tbClockSrcStatus.Name = "tbClockSrcStatus";
            this.tbClockSrcStatus.ReadOnly = true;
            // 
            // tbCurTimeUtc
            // 
            resources.ApplyResources(this.tbCurTimeUtc, "tbCurTimeUtc");
            this.tbCurTimeUtc.Name = "tbCurTimeUtc";
            this.tbCurTimeUtc.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.tbTimeAdj);
            this.groupBox1.Controls.Add(this.tbTimeOffset);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbTimeAdj
            // 
            resources.ApplyResources(this.tbTimeAdj, "tbTimeAdj");
            this.tbTimeAdj.Name = "tbTimeAdj";
            this.tbTimeAdj.ReadOnly = true;
            // 
            // tbTimeOffset
            // 
            resources.ApplyResources(this.tbTimeOffset, "tbTimeOffset");
            this.tbTimeOffset.Name = "tbTimeOffset";
            this.tbTimeOffset.ReadOnly = true;
            // 
            // qualeliaClockDiagControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.gbClock);
            this.Controls.Add(this.gbMain);
            this.Name = "qualeliaClockDiagControl";
            this.gbMain.ResumeLayout(false);
            this.gbMain.PerformLayout();
            this.gbClock.ResumeLayout(false);
            this.gbClock.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox gbMain;
        private System.Windows.Forms.Button btFactory;
        private System.Windows.Forms.Button btFirmware;
        private System.Windows.Forms.Label label11;
        private qualeliaTextBox tbSerial;
        private System.Windows.Forms.Label label12;
        private qualeliaTextBox tbFPGAVer;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private qualeliaTextBox tbFwVer;
        private qualeliaTextBox tbHwVer;
        private System.Windows.Forms.GroupBox gbClock;
        private System.Windows.Forms.Button btSetPcTime;
        private System.Windows.Forms.Label label5;
        private qualeliaTextBox tbClockStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private qualeliaTextBox tbCurTimeLocal;
        private qualeliaTextBox tbClockSrc;
        private System.Windows.Forms.Label label2;
        private qualeliaTextBox tbClockSrcStatus;
        private qualeliaTextBox tbCurTimeUtc;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Set from outside, by the module control on each selection change, and read by
        /// AddRequests and the button handlers.
        /// </summary>
        public ClockDevice qualeliaClockDevice;
        /// <summary>
        /// Written by AddRequests as the index of the ProcessInfo request that starts this
        /// control's block in the shared list.
        /// </summary>
        private int qualeliaClockHardwareStartPos;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbTimeAdj;
        private System.Windows.Forms.TextBox tbTimeOffset;
        /// <summary>
        /// Date-time pattern taken from the culture when the control is constructed; later culture
        /// changes do not update it.
        /// </summary>
        string timeFormat;
    }
}
