/*
 * A module view for a clock device that adds a Diagnostics tab hosting a qualeliaClockDiagControl,
 * builds the polled diagnose request list, and spreads each response into the first link's
 * signals. On selection, it binds the device to the diagnostics control and sets the global debug
 * flag from the Shift key or the device. ModifyDiagnoseRequestsSocket adds a ProcessInfo request
 * first, so the diagnostics control reuses that request instead of adding a second one.
 * OnDiagnoseEvent writes the response into the signals, refreshes the grid and passes the raw
 * arguments on to the diagnostics control.
 */
using System.Collections.Generic;
using qualelia;
using System.Windows.Forms;

namespace qualelia.Modules
{
    class qualeliaClockModuleControl : ModuleControl
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in the constructor, so it exists before the Diagnostics tab or any request list
        /// needs it.
        /// </summary>
        protected qualeliaClockDiagControl qualeliaClockDiagUserControl;
        /// <summary>
        /// Stays null until the first AddDiagnosticTab call; it keeps repeated calls from adding
        /// the tab twice.
        /// </summary>
        protected Crownwood.DotNetMagic.Controls.TabPage m_DiagUserControlTabPage;

        public qualeliaClockModuleControl()
        {
            InitializeComponent();
            qualeliaClockDiagUserControl = new qualeliaClockDiagControl();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabs_main.SuspendLayout();
            this.panelProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSignals)).BeginInit();
            this.tabPageSignals.SuspendLayout();
            this.tabPageProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // qualeliaClockModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "qualeliaClockModuleControl";
            this.tabs_main.ResumeLayout(false);
            this.panelProperties.ResumeLayout(false);
            this.panelProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSignals)).EndInit();
            this.tabPageSignals.ResumeLayout(false);
            this.tabPageProperties.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The selected device is expected to be a ClockDevice. The global debug flag ends up true
        /// if Shift is held during selection or if the device itself is in debug mode; otherwise it
        /// is false.
        /// </summary>
        public override void OnSelectionChanged(object sender, object item)
        {
            ClockDevice.GlobalDebugMode = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            base.OnSelectionChanged(sender, item);
            qualeliaClockDiagUserControl.qualeliaClockDevice = this.Device as ClockDevice;
            if (qualeliaClockDiagUserControl.qualeliaClockDevice.DebugMode)
                ClockDevice.GlobalDebugMode = true;

            // check connection
            TcpConnection an = this.Device.Links[0].Connection as TcpConnection;
            // Only a TCP connection on the first link is reported to the manager; other connection
            // types are ignored.
            if (an != null)
                Manager.Instance.ConnectionChanged(an);
        }
        protected override void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Changing DebugMode rebuilds the PDA, module, description and diagnostic tabs before
            // the base class handles the change.
            if (e.ChangedItem.PropertyDescriptor.Name == "DebugMode")
            {
                this.UpdatePDATab();
                UpdateModuleTab();
                this.AddOpcueDescTab();
                this.AddDiagnosticTab();
            }
            base.OnPropertyValueChanged(s, e);
        }
        protected override void GetPropertyName(PropertyNode node, IDataRow data, bool update)
        {
            base.GetPropertyName(node, data, update);
            if (((ClockDevice)this.Device).DebugMode)
                node.PropertyLabel += ".DebugMode";
        }
        protected override void AddDiagnosticTab(bool setDefaultPage)
        {
            base.AddDiagnosticTab(setDefaultPage);

            // The tab page is created once with image index 56 and reused on later calls.
            if (m_DiagUserControlTabPage == null)
            {
                m_DiagUserControlTabPage = new Crownwood.DotNetMagic.Controls.TabPage(MainForm.LangResString("Diagnostics"), qualeliaClockDiagUserControl, tabs_main.ImageList, 56);
                tabs_main.TabPages.Add(m_DiagUserControlTabPage);
            }
        }

        /// <summary>
        /// With an empty list, this adds ProcessInfo at index 0. AddRequests then sees it as the
        /// last request, reuses it and appends three more, for four requests in total. The interval
        /// is always overwritten with 250.
        /// </summary>
        protected override void ModifyDiagnoseRequestsSocket(qualelia.IDiagnoseProvider qualeliaNetSocket, List<qualelia.DiagnoseRequest> requests, ref int interval)
        {
            ClockDevice qualeliaMpbClient = this.Device as ClockDevice;
            // For a device that is not a ClockDevice, both the list and the interval are left
            // unchanged.
            if (qualeliaMpbClient == null)
                return;

            // 1. general all (test 1 register, normally 4 registers)
            qualelia.DiagnoseRequest req = new qualelia.DiagnoseRequest();
            req.RequestType = DiagnoseRequestType.ProcessInfo;
            req.Id = (int)qualeliaMpbClient.GetSerial();			    // serial
            req.Offset = 0;
            req.Size = 1;				// len of registers
            requests.Add(req);

            // add own requests
            qualeliaClockDiagUserControl.AddRequests(requests);

            // set update interval
            interval = 250;
        }
        public override void OnDiagnoseEvent(string target, int deviceId, object[] args)
        {
            // only for this device?
            if (m_diagnoseDeviceId != deviceId)
                return;

            // handle response
            byte[] response = null;
            if (args != null && args.Length > 0)
                response = args[0] as byte[];

            // null response?
            if (response == null)
            {
                // A missing or non-byte[] response resets every parameter and capability signal to
                // 0. This relies on each one being an analog signal.
                foreach (IInputSignal qualeliaAnalogIn in this.Device.Links[0].Params)
                    ((AnalogInputSignal)qualeliaAnalogIn).CurrentValue = 0;
                foreach (Signal qualeliaAnalogOut in this.Device.Links[0].Caps)
                    ((AnalogOutputSignal)qualeliaAnalogOut).CurrentValue = 0;
            }
            else
            {
                // analog inputs
                IInputSignal[] qualeliaAnalogInputs = this.Device.Links[0].Params;
                if (qualeliaAnalogInputs.Length > 0)
                    foreach (IInputSignal qualeliaAnalogIn in qualeliaAnalogInputs)
                    {
                        AnalogInputSignal br = (AnalogInputSignal)qualeliaAnalogIn;
                        // Each input takes its value from the same response buffer, starting at
                        // its own Address.
                        br.SetValue(response, br.Address);
                    }

                //analog outputs
                Signal[] qualeliaAnalogOutputs = this.Device.Links[0].Caps;
                if (qualeliaAnalogOutputs.Length > 0)
                    foreach (AnalogOutputSignal bq in qualeliaAnalogOutputs)
                        bq.SetValue(response, bq.Address);
            }

            // The grid is not refreshed while the control is disposing, but the diagnostics
            // control still receives the arguments, even when the response is null.
            if (!this.Disposing)
                RefreshGrid();
            // refresh diagnose on tabpage
            qualeliaClockDiagUserControl.AddContents(args);
        }
    }
}
