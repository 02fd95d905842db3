/*
 * Shows diagnostics for one decoupling device. An XML editor group fills the version panel, and
 * read-only boxes show a license label and the maximum and configured analog and digital input and
 * output counts. AddDiagnoseRequests must run before ProcessDiagnoses: it appends one request to
 * the shared list and records that request's index, and ProcessDiagnoses reads the reply at that
 * same index from the result array, clearing the boxes when the reply is missing. The license
 * button opens a licensing dialog for the IP address captured in AddDiagnoseRequests.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Client.IoManager.Dpms;

namespace qualelia.Manager
{
    internal class PNDiagMainControl : UserControl
    {
        private XMLEditorControl xmlc;
        /// <summary>
        /// Index of this control's request in the shared request list, taken as the list count just
        /// before appending; with three earlier requests it is 3.
        /// </summary>
        private int xmlc_req;
        /// <summary>
        /// Null until AddDiagnoseRequests runs, and also when the diagnose object does not
        /// implement IIPSpecified.
        /// </summary>
        private string serverIP;

        private System.ComponentModel.IContainer components = null;
        private Panel pnlVersion;
        private Label label5;
        private GroupBox groupBox1;
        private Button btAddLicense;
        private TextBox tbLic;
        private GroupBox gbSignals;
        private TextBox tbConfAnalogOut;
        private Label label46;
        private TextBox tbMaxAnalogOut;
        private Label label13;
        private Label label12;
        private TextBox tbConfDigitalIn;
        private TextBox tbConfAnalogIn;
        private Label label45;
        private TextBox tbMaxDigitalIn;
        private Label label44;
        private TextBox tbMaxAnalogIn;
        private TextBox tbConfDigitalOut;
        private Label label1;
        private TextBox tbMaxDigitalOut;

        public PNDiagMainControl()
        {
            InitializeComponent();

            // The editor is created without a diagnose object; AddDiagnoseRequests sets one later.
            xmlc = new XMLEditorControl(null);
            GroupBox xmlGroup = xmlc.EditorGroupBox();
            pnlVersion.Controls.Add(xmlGroup);
            xmlGroup.Dock = DockStyle.Fill;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The editor is created outside the designer's components container, so it is
                // disposed here explicitly.
                xmlc.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PNDiagMainControl));
            this.pnlVersion = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btAddLicense = new System.Windows.Forms.Button();
            this.tbLic = new System.Windows.Forms.TextBox();
            this.gbSignals = new System.Windows.Forms.GroupBox();
            this.tbConfAnalogOut = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.tbMaxAnalogOut = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.tbConfDigitalIn = new System.Windows.Forms.TextBox();
            this.tbConfAnalogIn = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.tbMaxDigitalIn = new System.Windows.Forms.TextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.tbMaxAnalogIn = new System.Windows.Forms.TextBox();
            this.tbConfDigitalOut = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbMaxDigitalOut = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.gbSignals.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlVersion
            // 
            resources.ApplyResources(this.pnlVersion, "pnlVersion");
            this.pnlVersion.Name = "pnlVersion";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.btAddLicense);
            this.groupBox1.Controls.Add(this.tbLic);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btAddLicense
            // 
            resources.ApplyResources(this.btAddLicense, "btAddLicense");
            this.btAddLicense.Name = "btAddLicense";
            this.btAddLicense.UseVisualStyleBackColor = true;
            this.btAddLicense.Click += new System.EventHandler(this.btAddLicense_Click);
            // 
            // tbLic
            // 
            resources.ApplyResources(this.tbLic, "tbLic");
            this.tbLic.Name = "tbLic";
            this.tbLic.ReadOnly = true;
            // 
            // gbSignals
            // 
            resources.ApplyResources(this.gbSignals, "gbSignals");
            this.gbSignals.Controls.Add(this.tbConfDigitalOut);
            this.gbSignals.Controls.Add(this.label1);
            this.gbSignals.Controls.Add(this.tbMaxDigitalOut);
            this.gbSignals.Controls.Add(this.tbConfAnalogOut);
            this.gbSignals.Controls.Add(this.label46);
            this.gbSignals.Controls.Add(this.tbMaxAnalogOut);
            this.gbSignals.Controls.Add(this.label13);
            this.gbSignals.Controls.Add(this.label12);
            this.gbSignals.Controls.Add(this.tbConfDigitalIn);
            this.gbSignals.Controls.Add(this.tbConfAnalogIn);
            this.gbSignals.Controls.Add(this.label45);
            this.gbSignals.Controls.Add(this.tbMaxDigitalIn);
            this.gbSignals.Controls.Add(this.label44);
            this.gbSignals.Controls.Add(this.tbMaxAnalogIn);
            this.gbSignals.Name = "gbSignals";
            this.gbSignals.TabStop = false;
            // 
            // tbConfAnalogOut
            // 
            resources.ApplyResources(this.tbConfAnalogOut, "tbConfAnalogOut");
            this.tbConfAnalogOut.Name = "tbConfAnalogOut";
            this.tbConfAnalogOut.ReadOnly = true;
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Name = "label46";
            // 
            // tbMaxAnalogOut
            // 
            resources.ApplyResources(this.tbMaxAnalogOut, "tbMaxAnalogOut");
            this.tbMaxAnalogOut.Name = "tbMaxAnalogOut";
            this.tbMaxAnalogOut.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbConfDigitalIn
            // 
            resources.ApplyResources(this.tbConfDigitalIn, "tbConfDigitalIn");
            this.tbConfDigitalIn.Name = "tbConfDigitalIn";
            this.tbConfDigitalIn.ReadOnly = true;
            // 
            // tbConfAnalogIn
            // 
            resources.ApplyResources(this.tbConfAnalogIn, "tbConfAnalogIn");
            this.tbConfAnalogIn.Name = "tbConfAnalogIn";
            this.tbConfAnalogIn.ReadOnly = true;
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // tbMaxDigitalIn
            // 
            resources.ApplyResources(this.tbMaxDigitalIn, "tbMaxDigitalIn");
            this.tbMaxDigitalIn.Name = "tbMaxDigitalIn";
            this.tbMaxDigitalIn.ReadOnly = true;
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            // 
            // tbMaxAnalogIn
            // 
            resources.ApplyResources(this.tbMaxAnalogIn, "tbMaxAnalogIn");
            this.tbMaxAnalogIn.Name = "tbMaxAnalogIn";
            this.tbMaxAnalogIn.ReadOnly = true;
            // 
            // tbConfDigitalOut
            // 
            resources.ApplyResources(this.tbConfDigitalOut, "tbConfDigitalOut");
            this.tbConfDigitalOut.Name = "tbConfDigitalOut";
            this.tbConfDigitalOut.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbMaxDigitalOut
            // 
            resources.ApplyResources(this.tbMaxDigitalOut, "tbMaxDigitalOut");
            this.tbMaxDigitalOut.Name = "tbMaxDigitalOut";
            this.tbMaxDigitalOut.ReadOnly = true;
            // 
            // PNDiagMainControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbSignals);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pnlVersion);
            this.Name = "PNDiagMainControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbSignals.ResumeLayout(false);
            this.gbSignals.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public void ResetDiagnoses()
        {
            xmlc.ResetDiagnoses();
        }

        public void AddDiagnoseRequests(List<qualelia.DiagnoseRequest> requests, CSensorDecouplingIp cdi, qualelia.IDiagnoseProvider3 provider)
        {
            // The editor receives the same device object whose IP address identifies the new
            // request.
            xmlc.SetDiagnoseObject(cdi);
            xmlc_req = requests.Count;

            qualelia.DiagnoseRequest r = new qualelia.DiagnoseRequest();
            r.RequestType = qualelia.DiagnoseRequestType.DR_GONIO_DECOUPLING_PN;
            r.Id = DiagUtils.CreateDeviceId(cdi.IpAddress, DpDiagDeviceType.PN, provider);
            requests.Add(r);

            serverIP = (cdi as IIPSpecified)?.IpAddress;
        }

        public void ProcessDiagnoses(object[] data)
        {
            CPNDeviceVersionInfo versInfo = null;
            // A null array, an array too short to reach this control's index, or a reply of
            // another type leaves versInfo null.
            if (data!=null && xmlc_req < data.Length)
                versInfo = data[xmlc_req] as CPNDeviceVersionInfo;

            if (versInfo != null)
            {
                string str = "";
                // Only bit 0 of Licenses is examined: when it is set, the box shows a fixed label,
                // and otherwise it is cleared.
                if ((versInfo.Licenses & 1) != 0)
                {
                    str = "Redundancy S2";
                }
                TBHelper.Update(tbLic, str);
            }
            else
                TBHelper.Update(tbLic, "");

            // A positive AnalogInMax is taken as a valid reply; otherwise all eight count boxes
            // are cleared.
            if (versInfo != null && versInfo.AnalogInMax > 0)
            {
                TBHelper.Update(tbMaxAnalogIn, versInfo.AnalogInMax);
                TBHelper.Update(tbConfAnalogIn, versInfo.AnalogInUsed);
                TBHelper.Update(tbMaxDigitalIn, versInfo.DigitalInMax);
                TBHelper.Update(tbConfDigitalIn, versInfo.DigitalInUsed);
                TBHelper.Update(tbMaxAnalogOut, versInfo.AnalogOutMax);
                TBHelper.Update(tbConfAnalogOut, versInfo.AnalogOutUsed);
                TBHelper.Update(tbMaxDigitalOut, versInfo.DigitalOutMax);
                TBHelper.Update(tbConfDigitalOut, versInfo.DigitalOutUsed);
            }
            else
            {
                TBHelper.Update(tbMaxAnalogIn, "");
                TBHelper.Update(tbConfAnalogIn, "");
                TBHelper.Update(tbMaxDigitalIn, "");
                TBHelper.Update(tbConfDigitalIn, "");
                TBHelper.Update(tbMaxAnalogOut, "");
                TBHelper.Update(tbConfAnalogOut, "");
                TBHelper.Update(tbMaxDigitalOut, "");
                TBHelper.Update(tbConfDigitalOut, "");
            }
        }

        private void btAddLicense_Click(object sender, EventArgs e)
        {
            // serverIP may still be null if no request has been added yet; the dialog is disposed
            // when it closes.
            using (LicensingDialog dlg = new LicensingDialog(serverIP))
                dlg.ShowDialog(this);
        }

    }
}
