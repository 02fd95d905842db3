/*
 * Shows an OPC server's connection statistics and edits its enabled flag, warning flag and
 * connection limit. ionl asks a diagnose provider for open-connection statistics and keeps the
 * returned request id; iomac accepts only results with that id and fills the read-only text boxes.
 * iomax copies an OPCConfigProperties object into the controls and iomay writes the controls back
 * into it, so iomax must run first for iomay to have any effect.
 */
namespace qualelia
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using qualelia.Client;

	using qualelia.Logging;
	using qualelia.Utility;

    /// <summary>
    /// Control for the properties and statistics of the OPC server
    /// </summary>
    public class OPCServerControl : UserControl, iomih, iomid
    {
        private Label label6;
        private TextBox tbChanges;
        private Label label3;
        private TextBox tbReads;
        private Label label4;
        private TextBox tbItems;
        private Label label2;
        private TextBox tbGroups;
        private Label label1;
        private TextBox tbClients;

        private CheckBox ckDisableWarnings;
        private Label label5;
        private TextBox tbUpdateTime;
        /// <summary>
        /// Limited to 4 through 256 and starting at 4.
        /// </summary>
        private System.Windows.Forms.NumericUpDown spMaxConnections;
        private Label label7;
        private CheckBox ckEnableServer;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set by iomax; null makes iomay do nothing.
        /// </summary>
        private OPCConfigProperties m_properties = null;
        /// <summary>
        /// Id of the pending statistics request; -1 until ionl gets one from the provider.
        /// </summary>
        private int requestID = -1;

        /// <summary>
        /// Create a new control
        /// </summary>
        public OPCServerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OPCServerControl));
            this.label6 = new System.Windows.Forms.Label();
            this.tbChanges = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbReads = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbItems = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbGroups = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbClients = new System.Windows.Forms.TextBox();

            this.ckDisableWarnings = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbUpdateTime = new System.Windows.Forms.TextBox();
            this.spMaxConnections = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.ckEnableServer = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxConnections)).BeginInit();
            this.SuspendLayout();
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbChanges
            // 
            resources.ApplyResources(this.tbChanges, "tbChanges");
            this.tbChanges.Name = "tbChanges";
            this.tbChanges.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbReads
            // 
            resources.ApplyResources(this.tbReads, "tbReads");
            this.tbReads.Name = "tbReads";
            this.tbReads.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbItems
            // 
            resources.ApplyResources(this.tbItems, "tbItems");
            this.tbItems.Name = "tbItems";
            this.tbItems.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbGroups
            // 
            resources.ApplyResources(this.tbGroups, "tbGroups");
            this.tbGroups.Name = "tbGroups";
            this.tbGroups.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbClients
            // 
            resources.ApplyResources(this.tbClients, "tbClients");
            this.tbClients.Name = "tbClients";
            this.tbClients.ReadOnly = true;
            // 
            // ckDisableWarnings
            // 
            resources.ApplyResources(this.ckDisableWarnings, "ckDisableWarnings");
            this.ckDisableWarnings.Name = "ckDisableWarnings";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbUpdateTime
            // 
            resources.ApplyResources(this.tbUpdateTime, "tbUpdateTime");
            this.tbUpdateTime.Name = "tbUpdateTime";
            this.tbUpdateTime.ReadOnly = true;

            //
            // spMaxConnections
            //
            resources.ApplyResources(this.spMaxConnections, "spMaxConnections");
            this.spMaxConnections.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.spMaxConnections.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.spMaxConnections.Name = "spMaxConnections";
            this.spMaxConnections.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});

            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";

            //
            // ckEnableServer
            //
            resources.ApplyResources(this.ckEnableServer, "ckEnabled");
            this.ckEnableServer.Name = "ckEnabled";
            this.ckEnableServer.CheckedChanged += new System.EventHandler(this.ckEnableServer_CheckedChanged);

            // 
            // OPCServerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckEnableServer);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.spMaxConnections);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbUpdateTime);
            this.Controls.Add(this.ckDisableWarnings);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbChanges);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbReads);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbItems);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbGroups);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbClients);
            this.Name = "OPCServerControl";
            ((System.ComponentModel.ISupportInitialize)(this.spMaxConnections)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        
        #region iomih Members
        public void ionl(IDiagnoseProvider provider)
        {
            if (provider == null)
                return;
            try
            {
                DiagnoseRequest[] statRequest = new DiagnoseRequest[1];
                statRequest[0] = new DiagnoseRequest();
                statRequest[0].RequestType = DiagnoseRequestType.DRT_OpenConnectionStatistics;
                // The request id returned here is what iomac compares against; any exception from
                // the provider is swallowed.
                this.requestID = provider.SetRequests(statRequest, 1000);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region iomid Members
        public void iomac(string source, int id, object[] results)
        {
            if (id != requestID)
                return;
            // Exactly one result is expected, matching the single request sent in ionl.
            if (results.Length != 1)
                return;

            OPCStatistics stats = results[0] as OPCStatistics;
            // A result that is not OPCStatistics blanks all six statistic boxes.
            if (stats == null)
            {
                TBHelper.Update(this.tbClients, "");
                TBHelper.Update(this.tbGroups, "");
                TBHelper.Update(this.tbItems, "");
                TBHelper.Update(this.tbReads, "");
                TBHelper.Update(this.tbChanges, "");
                TBHelper.Update(this.tbUpdateTime, "");
                return;
            }

            TBHelper.Update(this.tbClients, stats.NrClients.ToString());
            TBHelper.Update(this.tbGroups, stats.NrGroups.ToString());
            TBHelper.Update(this.tbItems, stats.NrItems.ToString());
            TBHelper.Update(this.tbReads, stats.NrReads.ToString());
            TBHelper.Update(this.tbChanges, stats.NrChanges.ToString());
            // An update time of zero shows "- " instead of a value in milliseconds.
            if (stats.UpdateTime == 0)
                TBHelper.Update(this.tbUpdateTime, "- ");
            else
                TBHelper.Update(this.tbUpdateTime, stats.UpdateTime.ToString() + " ms");
        }
        #endregion

		public void iomay()
		{
			if (m_properties == null)
				return;
			// Checkbox states are copied as they are into the properties, without inverting.
			m_properties.Enabled = this.ckEnableServer.Checked;
			m_properties.ShowWarnings = this.ckDisableWarnings.Checked;
            m_properties.MaxConnections = NumericUpDownHelper.GetIntValue(this.spMaxConnections);
		}

        public void iomax(object properties, object context)
        {
            this.m_properties = properties as OPCConfigProperties;
            if (m_properties == null)
                return;
			// Changing Checked here raises CheckedChanged, so loading properties can also call
			// SetOPCServerEnabled.
			this.ckEnableServer.Checked = m_properties.Enabled;
			this.ckDisableWarnings.Checked = m_properties.ShowWarnings;
            NumericUpDownHelper.SetIntValue(this.spMaxConnections, m_properties.MaxConnections);
        }

		private void ckEnableServer_CheckedChanged(object sender, EventArgs e)
		{
			// Applies the enabled state immediately, without waiting for iomay.
			OPCPanel.Instance.SetOPCServerEnabled(this.ckEnableServer.Checked);
		}
    }
}
