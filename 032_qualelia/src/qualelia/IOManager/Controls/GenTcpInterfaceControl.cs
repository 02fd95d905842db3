/*
 * Edits the TCP port list and send buffer size of a generic TCP interface module, and shows that
 * module's connection diagnostics. When the active module changes, onActiveModuleChange loads both
 * fields from it, and saveState writes them back; both skip any module that is not an
 * IOCGenericTCPInterfaceModule. onDriverDiagnoseInfoArrived refreshes the out-of-connections
 * counter and the connection list for this module only. The firewall button cleans the port list,
 * asks the server interface to add a firewall exception for those ports, and reports the outcome
 * in a message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Driver;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.IOManager.Controls
{
	/// <summary>
	/// Summary description for GenTcpInterfaceControl.
	/// </summary>
	internal class GenTcpInterfaceControl : ioCfgBaseDerived
	{
		private System.Windows.Forms.TextBox tbPortList;
		private System.Windows.Forms.Label lbPortNr;
		private System.Windows.Forms.TextBox tbNoMoreFree;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btAddToFirewall;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numBufSize;
		private System.Windows.Forms.Label label2;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public GenTcpInterfaceControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Removes the name and type columns from the grid that the base control provides.
            gvParams.Columns.Remove(colParamName);
            gvParams.Columns.Remove(colParamType);

			// Puts gridParams 4 pixels below gbProps and lets it fill the remaining height,
			// keeping a 4-pixel bottom margin. For example, with gbProps.Bottom 120 and Height
			// 400, the top is 124 and the height is 272.
			this.gridParams.SetBounds(this.gridParams.Left, gbProps.Bottom + 4, this.gridParams.Width, this.Height - gbProps.Bottom - 4 - 4);
		}

		protected override bool htmlHelp
		{
			get { return true;  }
		}

		public override void onActiveModuleChange(object sender, object e)
		{
			base.onActiveModuleChange(sender, e);
			ioConfigHandler.IOCGenericTCPInterfaceModule t2 = m_activeModule as ioConfigHandler.IOCGenericTCPInterfaceModule;
			if (t2 == null) return;
			this.tbPortList.Text = t2.TCPPorts;
			// Clamps the stored size into the spin box range (1024 to 16384 as set in
			// InitializeComponent), because NumericUpDown.Value throws when given a value outside
			// Minimum..Maximum. A stored 32768 shows as 16384, and 0 shows as 1024.
			numBufSize.Value = Math.Max(Math.Min(numBufSize.Maximum, t2.SendBufferSizeInKByte), numBufSize.Minimum);
		}
		
		public override void saveState()
		{
			base.saveState ();
			ioConfigHandler.IOCGenericTCPInterfaceModule t2 = m_activeModule as ioConfigHandler.IOCGenericTCPInterfaceModule;
			if (t2 == null) return;
			t2.TCPPorts = this.tbPortList.Text;
			t2.SendBufferSizeInKByte = (int)numBufSize.Value;
		}

        public override void onDriverDiagnoseInfoArrived(string moduleType, int moduleNr, params object[] infoObjs)
        {
            // Ignores reports for other module numbers and reports that do not carry exactly one
            // object.
            if (moduleNr != modNr) return;
            if (infoObjs.Length != 1) return;
            CTcpIpDiag diag = infoObjs[0] as CTcpIpDiag;
            // Shows 0 when the object is not a CTcpIpDiag, and passes a null connection list to
            // Update in that case.
            TBHelper.Update(this.tbNoMoreFree, diag == null ? 0u : diag.OutOfConnections);
            Update(diag != null ? diag.Connections : null);

        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void btAddToFirewall_Click(object sender, System.EventArgs e)
		{
			try
			{
				string ports = this.tbPortList.Text;
                      //filter all invalid ports out and display it to UI
				ports = IoConfiguration.FirewallsHandler.ParsePorts(IoConfiguration.FirewallsHandler.ParsePorts(ports, false));
                      this.tbPortList.Text = ports;

                IDiagnoseProvider2 provider = SettingsViewer.Instance.GetServerInterface(false) as IDiagnoseProvider2;
                // If the server interface is not an IDiagnoseProvider2, nothing is sent, but the
                // textbox already holds the filtered ports.
                if (provider == null) return;

                // The wait cursor stays up for the whole server round trip, including the message
                // box.
                using (new WaitCursor())
                {
                    FirewallPortException portException = new FirewallPortException("cytaRio: Generic TCP", ports, false);
                    // communicates with server
                    if (provider.DoCommand(DiagCommandType.AddFirewallPortException, portException))
                    {

                        MessageBox.Show(SettingsViewer.Instance,
                            Utility.Localizer.GetString("AddFirewallExceptionOk"), this.btAddToFirewall.Text,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(SettingsViewer.Instance,
                            Utility.Localizer.GetString("AddFirewallExceptionFail"), this.btAddToFirewall.Text,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
			}

			catch ( Exception )
			{}

		}

		#region component designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenTcpInterfaceControl));
			this.tbPortList = new System.Windows.Forms.TextBox();
			this.lbPortNr = new System.Windows.Forms.Label();
			this.tbNoMoreFree = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btAddToFirewall = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.numBufSize = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.repItem)).BeginInit();
			this.gbProps.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numBufSize)).BeginInit();
			this.SuspendLayout();
			// 
			// repItem
			// 
			this.persistentRepository.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItem});
			// 
			// gbProps (Controls added in reverse order!)
			// 
			this.gbProps.Controls.Add(this.label2);
			this.gbProps.Controls.Add(this.numBufSize);
			this.gbProps.Controls.Add(this.label1);
			this.gbProps.Controls.Add(this.btAddToFirewall);
			this.gbProps.Controls.Add(this.tbPortList);
			this.gbProps.Controls.Add(this.lbPortNr);
			this.gbProps.Controls.Add(this.tbNoMoreFree);
			this.gbProps.Controls.Add(this.label3);
			resources.ApplyResources(this.gbProps, "gbProps");
			this.gbProps.Controls.SetChildIndex(this.label3, 0);
			this.gbProps.Controls.SetChildIndex(this.tbNoMoreFree, 0);
			this.gbProps.Controls.SetChildIndex(this.lbPortNr, 0);
			this.gbProps.Controls.SetChildIndex(this.tbPortList, 0);
			this.gbProps.Controls.SetChildIndex(this.btAddToFirewall, 0);
			this.gbProps.Controls.SetChildIndex(this.btResetStats, 0);
			this.gbProps.Controls.SetChildIndex(this.label1, 0);
			this.gbProps.Controls.SetChildIndex(this.numBufSize, 0);
			this.gbProps.Controls.SetChildIndex(this.label2, 0);
			// 
			// btResetStats
			// 
			resources.ApplyResources(this.btResetStats, "btResetStats");
			// 
			// tbPortList
			// 
			resources.ApplyResources(this.tbPortList, "tbPortList");
			this.tbPortList.Name = "tbPortList";
			// 
			// lbPortNr
			// 
			resources.ApplyResources(this.lbPortNr, "lbPortNr");
			this.lbPortNr.Name = "lbPortNr";
			// 
			// tbNoMoreFree
			// 
			resources.ApplyResources(this.tbNoMoreFree, "tbNoMoreFree");
			this.tbNoMoreFree.Name = "tbNoMoreFree";
			this.tbNoMoreFree.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// btAddToFirewall
			// 
			resources.ApplyResources(this.btAddToFirewall, "btAddToFirewall");
			this.btAddToFirewall.Name = "btAddToFirewall";
			this.btAddToFirewall.UseVisualStyleBackColor = true;
			this.btAddToFirewall.Click += new System.EventHandler(this.btAddToFirewall_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// numBufSize
			// 
			this.numBufSize.Increment = new decimal(new int[] {
            1024,
            0,
            0,
            0});
			resources.ApplyResources(this.numBufSize, "numBufSize");
			this.numBufSize.Maximum = new decimal(new int[] {
            16384,
            0,
            0,
            0});
			this.numBufSize.Minimum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
			this.numBufSize.Name = "numBufSize";
			this.numBufSize.Value = new decimal(new int[] {
            1024,
            0,
            0,
            0});
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// GenTcpInterfaceControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "GenTcpInterfaceControl";
			((System.ComponentModel.ISupportInitialize)(this.repItem)).EndInit();
			this.gbProps.ResumeLayout(false);
			this.gbProps.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numBufSize)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
