/*
 * Module panel that adds diagnosis polling to the tabs and grids inherited from iomjl. Changing
 * SourceAddressAsString or PortNr in the property grid starts a new request. RequestDiagnostics
 * picks the request kind from the module's type and remembers the returned id in
 * diagnoseRequestId. DiagnoseResult accepts only the reply carrying that id, writes it into every
 * analog and digital point of link 0 and then refreshes the view.
 */
namespace qualelia.Client.IoManager.GenUdp
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	internal class GenUdpModuleControl : iomjl
	{
		#region Fields

		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructor

		public GenUdpModuleControl()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//

			InitializeComponent();
		}

		#endregion

		#region Public methods

        /// <summary>
        /// Children are released only on an explicit dispose, and the base class is disposed last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unterkomponenten abbauen
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#endregion

		#region Private methods

		#region Designer generated code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GenUdpModuleControl));
            this.TabControl.SuspendLayout();
            this.ModControlTab.SuspendLayout();
            this.AnalogTab.SuspendLayout();
            this.DigitalTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabControl
            // 
            this.TabControl.Name = "tabControl1";
            this.TabControl.Controls.SetChildIndex(this.ModControlTab, 0);
            // 
            // ModControlTab
            // 
            this.ModControlTab.Name = "modTab";
            ((Crownwood.DotNetMagic.Controls.TabPage)(this.ModControlTab)).Title = resources.GetString("modTab.Title");
            // 
            // PropGrid
            // 
            this.PropGrid.Name = "propGrid";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Name = "pictureBox1";
            // 
            // AnalogTab
            // 
            this.AnalogTab.AccessibleDescription = resources.GetString("analogTab.AccessibleDescription");
            this.AnalogTab.AccessibleName = resources.GetString("analogTab.AccessibleName");
            this.AnalogTab.Name = "analogTab";
            this.AnalogTab.Title = resources.GetString("analogTab.Title");
            // 
            // DigitalTab
            // 
            this.DigitalTab.AccessibleDescription = resources.GetString("digitalTab.AccessibleDescription");
            this.DigitalTab.AccessibleName = resources.GetString("digitalTab.AccessibleName");
            this.DigitalTab.Name = "digitalTab";
            this.DigitalTab.Title = resources.GetString("digitalTab.Title");
            // 
            // AnalogGrid
            // 
            this.AnalogGrid.Name = "analogGrid";
            // 
            // DigitalGrid
            // 
            this.DigitalGrid.Name = "digitalGrid";
            // 
            // this
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TcpIpModuleControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.TabControl.ResumeLayout(false);
            this.ModControlTab.ResumeLayout(false);
            this.AnalogTab.ResumeLayout(false);
            this.DigitalTab.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        protected override void modControl_ModControlChangedEvent(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            base.modControl_ModControlChangedEvent(sender, e);

            // Only SourceAddressAsString and PortNr start a new diagnose request; every other
            // property stops after the base handling.
            switch (e.ChangedItem.PropertyDescriptor.Name)
            {
                case "SourceAddressAsString":
                case "PortNr":
                    RequestDiagnostics();
                    break;
                default:
                    break;
            }
        }

        public override void RequestDiagnostics(IDiagnoseProvider diagnoseProvider)
        {
            // Nothing is sent without a module or while it is offline, so diagnoseRequestId keeps
            // the id of the last request.
            if (m_moduleInterface == null || m_moduleInterface.IsOffline()) return;
            try
            {
                // An iocaam asks for the board count with its PortNr as Offset. An iocaaf asks for
                // the adapter state and also passes its ConnectionMode in Size. Any other type
                // sends nothing.
                iocaam pcimodule = m_moduleInterface as iocaam;
                if (pcimodule != null)
                {
                    // The id is kept so DiagnoseResult can drop replies to other requests.
                    diagnoseRequestId = diagnoseProvider.SetRequests(new DiagnoseRequest[] {new DiagnoseRequest()  //Request to retrieve the number of connected boards
                                        { RequestType = DiagnoseRequestType.GenEthRetrieveBoardCount,
                                            Id = pcimodule.DeviceId,
                                            Offset = pcimodule.PortNr
                                        } }, 200);
                }
                else
                {
                    var eip = m_moduleInterface as iocaaf;
                    if (eip != null)
                    {
                        diagnoseRequestId = diagnoseProvider.SetRequests(new DiagnoseRequest[] {new DiagnoseRequest()
                                        { RequestType = DiagnoseRequestType.EnipRetrieveAdapterState,
                                            Id = eip.DeviceId,
                                            Offset = eip.PortNr,
                                            Size = eip.ConnectionMode
                                        } }, 200);
                    }
                }
            }
            catch (Exception)
            {}
        }

        public override void DiagnoseResult(string diagnoseIdentifier, int requestId, object[] responses)
        {
            // Stale replies, and replies without exactly one response, are ignored.
            if (requestId != diagnoseRequestId) return;

            if (responses.Length != 1) return;

            var result = responses[0] as byte[];

            // A reply that is not a byte array resets every analog and digital point of link 0 to
            // 0.
            if (result == null)
            {
                foreach (iocbap ai in m_moduleInterface.Links[0].Analog)
                {
                    ((iocbao)ai).CurrentValue = 0;
                }
                foreach (iocbao di in m_moduleInterface.Links[0].Digital)
                {
                    ((iocbao)di).CurrentValue = 0;
                }
            }
            else
            { 
                iocbap[] analogs = m_moduleInterface.Links[0].Analog;
                if (analogs.Length > 0)
                {
                    // Each point gets the whole reply together with its own Address and sets its
                    // current value from them.
                    foreach (iocbap ai in analogs)
                    {
                        var aii = (iocbay)ai;
                        ((iocbao)aii).SetCurrentValue(result, ((iocbau)aii).Address);
                    }
                }

                iocbao[] digitals = m_moduleInterface.Links[0].Digital;
                if (digitals.Length > 0)
                {
                    foreach (iocbba di in digitals)
                    {
                        ((iocbao)di).SetCurrentValue(result, ((iocbav)di).Address);
                    }
                }
            }

            // The view is refreshed only while the control is not being disposed.
            if (!this.Disposing) UpdateView();
        }


		protected override void io_ConfigFileRetrieversEvent(iomcm config, ConfigFileLocation configLocation, bool nochache)
		{
			base.io_ConfigFileRetrieversEvent(config, configLocation, nochache);
            // Assigned after the base handler runs, so protocol version 2 replaces whatever the
            // base left in the configuration.
            config.m_protocolVersion = 2;
		}

        #endregion
	}
}
