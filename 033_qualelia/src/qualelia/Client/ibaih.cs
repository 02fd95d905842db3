/*
 * Settings control for one Kafka time level. iomax loads a KafkaTimeLevelConfiguration into the
 * lock, active, name, identifier and cluster-type fields, then hands the config to a Kafka or
 * Event Hub sub-control hosted in pnlSettings. ibaa writes identifier, cluster type and
 * sub-control settings back unless the level is locked. Lock, active and name edits go into the
 * config at once and refresh the tree. The test button saves first and then asks a diagnose
 * provider for the connection status.
 */
using System;
using System.Windows.Forms;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Server.Archiver;

namespace qualelia.Client
{
    internal class ibaih : System.Windows.Forms.UserControl, ibagl, iomeg, iomii, ibagm
    {
        /// <summary>
        /// Combo box entry pairing display text with a cluster type; ToString returns Name, which
        /// the combo box shows as item text.
        /// </summary>
        class ClusterTypeItem
        {
            public string Name;
            public KafkaClusterType Type;

            public ClusterTypeItem(string name, KafkaClusterType type)
            {
                Name = name;
                Type = type;
            }
            
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Order defines the combo box indices; iomax maps the configured type to an index with
        /// Array.FindIndex over this array.
        /// </summary>
        readonly ClusterTypeItem[] clusterTypes = new ClusterTypeItem[] {
            new ClusterTypeItem("Kafka", KafkaClusterType.Kafka),
            new ClusterTypeItem("Event Hub", KafkaClusterType.EventHub)
        };

        private ibaid kafkaCtrl;
        private ibaic eventHubCtrl;

        /// <summary>
        /// Set by iomax and read by every handler and save method, so iomax must run before any of
        /// them.
        /// </summary>
        private KafkaTimeLevelConfiguration tlc;

        private System.ComponentModel.IContainer components;

        private GroupBoxLine groupBoxLine1;
        private System.Windows.Forms.TextBox tbIndex;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbDataStoreName;
        private System.Windows.Forms.CheckBox ckLocked;
        private System.Windows.Forms.CheckBox ckActive;
        private System.Windows.Forms.Label label1;
        private GroupBoxLine groupBoxLine2;
        private System.Windows.Forms.Button btTestConnection;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbIdentifier;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbClusterType;
        private System.Windows.Forms.Panel pnlSettings;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbLibVer;
        private DevExpress.Utils.ToolTipController toolTipController;
        
        /// <summary>
        /// Both sub-controls are built once and share the tooltip controller. Only the active one
        /// sits inside pnlSettings, which is why Dispose releases both explicitly.
        /// </summary>
        public ibaih()
        {
            InitializeComponent();
            kafkaCtrl = new ibaid(toolTipController);
            eventHubCtrl = new ibaic(toolTipController);
            cbClusterType.Items.AddRange(clusterTypes);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if(kafkaCtrl != null)
                {
                    kafkaCtrl.Dispose();
                    kafkaCtrl = null;
                }
                if(eventHubCtrl != null)
                {
                    eventHubCtrl.Dispose();
                    eventHubCtrl = null;
                }
            }
            base.Dispose(disposing);
        }

        public void iomax(object a)
        {
            ibagr tmpTopic = a as ibagr;
            tlc = tmpTopic.ibaj as KafkaTimeLevelConfiguration;

            // Each control is set to the config's own value, so the change handlers fired by these
            // assignments see no difference and do nothing.
            ckLocked.Checked = tlc.Locked;
            ckActive.Checked = tlc.Active;
            tbDataStoreName.Text = tlc.Name;
            ckLocked.Enabled = ibagn.Instance.RightsProvider.ibaa.HasRight(qualelia.PdaServerRightsFlag.ChangeLockedDataStores);
            // Shows the level's position in the topic's KafkaLevels list, or "-1" if it is not
            // there.
            tbIndex.Text = tmpTopic.ibab.KafkaLevels.IndexOf(tlc).ToString();
            tbIdentifier.Text = tlc.ConnectionConfig.Identifier;
            // Setting SelectedIndex raises cbClusterType_SelectedIndexChanged only when the index
            // actually changes. The explicit sub-control load below also covers the unchanged
            // case.
            var index = Array.FindIndex(clusterTypes, MatchesClusterType);
            if (index != -1)
                cbClusterType.SelectedIndex = index;

            if(tlc.ConnectionConfig.ClusterType == KafkaClusterType.Kafka)
                kafkaCtrl.iomax(tlc);
            else if(tlc.ConnectionConfig.ClusterType == KafkaClusterType.EventHub)
                eventHubCtrl.SetConfig(tlc);
        }

        public void iomay()
        {
            ibaa(false);
        }
        
        /// <summary>
        /// Does nothing on a locked level. Otherwise it writes the identifier and cluster type,
        /// then lets the sub-control for the chosen type save its fields, passing showPasswordError
        /// through.
        /// </summary>
        public void ibaa(bool showPasswordError)
        {
            if (tlc.Locked) // dont touch on a locked object
                return;

            tlc.ConnectionConfig.Identifier = tbIdentifier.Text;
            // With no selection the stored cluster type is left as it is.
            if (cbClusterType.SelectedItem != null)
            {
                tlc.ConnectionConfig.ClusterType = (cbClusterType.SelectedItem as ClusterTypeItem).Type;
            }

            if (tlc.ConnectionConfig.ClusterType == KafkaClusterType.Kafka)
                kafkaCtrl.ibaa(showPasswordError);
            else if (tlc.ConnectionConfig.ClusterType == KafkaClusterType.EventHub)
                eventHubCtrl.StoreConfig(showPasswordError);
        }

        public void ibat(qualelia.IArchiverDiagnoseProvider a)
        {
            // Asks the diagnose provider for the Kafka library version and shows it in the
            // read-only version box.
            var version = a.DoCommandEx(ArchiverDiagCommandType.GetKafkaLibVer, null) as string;
            TBHelper.Update(tbLibVer, version);
        }

        public void ibau(string a, int m, object[] x)
        {
        }

        /// <summary>
        /// Disables the editable fields while locked. ckLocked itself is not touched here; iomax
        /// enables it from the user's ChangeLockedDataStores right.
        /// </summary>
        public void ibaby()
        {
            bool locked = tlc.Locked;

            label1.Enabled = !locked;
            label3.Enabled = !locked;
            label5.Enabled = !locked;
            ckActive.Enabled = !locked;
            tbDataStoreName.Enabled = !locked;
            tbIdentifier.Enabled = !locked;
            groupBoxLine2.Enabled = !locked;
        }

        /// <summary>
        /// Toggling the checkbox raises ckActive_CheckedChanged, which writes Active into the
        /// config and refreshes the tree; a locked level is left unchanged.
        /// </summary>
        public void iombb()
        {
            //call from parent
            if (!ckLocked.Checked)
                ckActive.Checked = !ckActive.Checked;
        }

        private bool MatchesClusterType(ClusterTypeItem item)
        {
            return item.Type == tlc.ConnectionConfig.ClusterType;
        }

        #region class event handling

        //Active has been changed
        private void ckActive_CheckedChanged(object sender, EventArgs e)
        {
            if (tlc.Active != ckActive.Checked)
            {
                // Reverting the checkbox re-raises this handler, which then finds equal values and
                // stops.
                if (tlc.Locked)
                {
                    ckActive.Checked = tlc.Active;//ugly, beware
                    return;
                }
                tlc.Active = ckActive.Checked;
                ibagn.Instance.RefreshTree();
            }

        }

        private void ckLocked_CheckedChanged(object sender, EventArgs e)
        {
            if (tlc.Locked != ckLocked.Checked)
            {
                // Saving must happen before Locked is set, because ibaa returns early on a locked
                // level. Unlocking saves nothing.
                if (ckLocked.Checked) // lock
                    ibaa(true);  // save modifications
                tlc.Locked = ckLocked.Checked;
                // Updates enabled states for the new lock state before refreshing the tree.
                ibaby();
                ibagn.Instance.RefreshTree();
            }
        }

        private void tbDataStoreName_TextChanged(object sender, EventArgs e)
        {
            if (tbDataStoreName.Text != tlc.Name)
            {
                // Same revert pattern as the active checkbox: the reassigned text re-fires this
                // handler with matching values.
                if (tlc.Locked)
                {
                    tbDataStoreName.Text = tlc.Name; //ugly, beware
                    return;
                }
                tlc.Name = tbDataStoreName.Text;
                ibagn.Instance.RefreshTree();
            }
        }

        private void btTestConnection_Click(object sender, EventArgs e)
        {
            // Saves the current fields, with password errors shown, so the status check uses what
            // is on screen.
            ibaa(true);
            
            try
            {
                IArchiverDiagnoseProvider diag = ibagn.Instance.CreateDiagnoseProvider();
                // Without a diagnose provider the test silently does nothing.
                if (diag == null)
                    return;

                using (new WaitCursor())
                {
                    string result = diag.DoCommandEx(ArchiverDiagCommandType.GetKafkaStatus, tlc.ConnectionConfig) as string;
                    // A null or empty status counts as success and shows an information box. Any
                    // other text is shown as the error.
                    if (string.IsNullOrEmpty(result))
                    {
                        MessageBox.Show(this, ClientResources.ibadw, this.btTestConnection.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, result, this.btTestConnection.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Failed to test connection: {0}", ex);
                MessageBox.Show(this, ex.Message, this.btTestConnection.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cbClusterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            

            // Needs a selection, since the cast result is dereferenced directly.
            KafkaClusterType clusterType = (cbClusterType.SelectedItem as ClusterTypeItem).Type;
            
            //clean the panel and save current settings
            ibagl ctr = null;

            // The outgoing sub-control saves its fields through iomay before the panel is cleared.
            if (pnlSettings.Controls.Count > 0)
            {
                ctr = pnlSettings.Controls[0] as ibagl;
                if (ctr != null)
                {
                    ctr.iomay();
                }
            }

            Control usercontrol = null;
            pnlSettings.Controls.Clear();

            if (clusterType == KafkaClusterType.Kafka)
                usercontrol = this.kafkaCtrl as Control;
            else if (clusterType == KafkaClusterType.EventHub)
            {
                usercontrol = eventHubCtrl as Control;
                // For Event Hub, an empty CA certificate thumbprint is filled with a fixed value
                // before the sub-control loads the config.
                if(string.IsNullOrEmpty(tlc.ConnectionConfig.ClusterSecurity.SSLConfig.CACert.Thumbprint))
                {
                    tlc.ConnectionConfig.ClusterSecurity.SSLConfig.CACert.Thumbprint = "DF3C24F9BFD666761B268073FE06D1CC8D4F82A4";
                }
            }
            if (usercontrol != null)
            {
                pnlSettings.Controls.Add(usercontrol);
                usercontrol.Dock = DockStyle.Fill;


                // The newly hosted sub-control is loaded from the current config.
                ctr = pnlSettings.Controls[0] as ibagl;
                if (ctr != null)
                {
                    ctr.iomax(tlc);
                }
            }


            // Runs after the load so the placeholder address is adjusted. Switching to Event Hub
            // with address localhost:9092 blanks the connection string, and switching to Kafka
            // with an empty address fills in localhost:9092.
            if(clusterType == KafkaClusterType.EventHub)
            {
                if(tlc.ConnectionConfig.ClusterAddress == @"localhost:9092")
                    eventHubCtrl.ConnectionString = @"";
            }
            else
            {
                if (tlc.ConnectionConfig.ClusterAddress == "")
                    kafkaCtrl.ClusterAddress = @"localhost:9092";
            }
        }

        #endregion class event handling

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibaih));
            this.groupBoxLine1 = new qualelia.View.Utility.GroupBoxLine();
            this.tbIdentifier = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbIndex = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbDataStoreName = new System.Windows.Forms.TextBox();
            this.ckLocked = new System.Windows.Forms.CheckBox();
            this.ckActive = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxLine2 = new qualelia.View.Utility.GroupBoxLine();
            this.pnlSettings = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.tbLibVer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btTestConnection = new System.Windows.Forms.Button();
            this.cbClusterType = new System.Windows.Forms.ComboBox();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.groupBoxLine1.SuspendLayout();
            this.groupBoxLine2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLine1
            // 
            this.groupBoxLine1.Controls.Add(this.tbIdentifier);
            this.groupBoxLine1.Controls.Add(this.label3);
            this.groupBoxLine1.Controls.Add(this.tbIndex);
            this.groupBoxLine1.Controls.Add(this.label5);
            this.groupBoxLine1.Controls.Add(this.tbDataStoreName);
            this.groupBoxLine1.Controls.Add(this.ckLocked);
            this.groupBoxLine1.Controls.Add(this.ckActive);
            this.groupBoxLine1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBoxLine1, "groupBoxLine1");
            this.groupBoxLine1.LineColor = System.Drawing.Color.FromArgb(208, 208, 191);
            this.groupBoxLine1.LineWidth = 1F;
            this.groupBoxLine1.Name = "groupBoxLine1";
            this.groupBoxLine1.TabStop = false;
            this.groupBoxLine1.TextColor = System.Drawing.Color.FromArgb(0, 70, 213);
            // 
            // tbIdentifier
            // 
            resources.ApplyResources(this.tbIdentifier, "tbIdentifier");
            this.tbIdentifier.Name = "tbIdentifier";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbIndex
            // 
            resources.ApplyResources(this.tbIndex, "tbIndex");
            this.tbIndex.Name = "tbIndex";
            this.tbIndex.ReadOnly = true;
            this.tbIndex.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tbDataStoreName
            // 
            resources.ApplyResources(this.tbDataStoreName, "tbDataStoreName");
            this.tbDataStoreName.Name = "tbDataStoreName";
            this.tbDataStoreName.TextChanged += new System.EventHandler(this.tbDataStoreName_TextChanged);
            // 
            // ckLocked
            // 
            resources.ApplyResources(this.ckLocked, "ckLocked");
            this.ckLocked.Name = "ckLocked";
            this.ckLocked.CheckedChanged += new System.EventHandler(this.ckLocked_CheckedChanged);
            // 
            // ckActive
            // 
            resources.ApplyResources(this.ckActive, "ckActive");
            this.ckActive.Name = "ckActive";
            this.ckActive.CheckedChanged += new System.EventHandler(this.ckActive_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBoxLine2
            // 
            this.groupBoxLine2.Controls.Add(this.pnlSettings);
            this.groupBoxLine2.Controls.Add(this.panel1);
            resources.ApplyResources(this.groupBoxLine2, "groupBoxLine2");
            this.groupBoxLine2.LineColor = System.Drawing.Color.FromArgb(208, 208, 191);
            this.groupBoxLine2.LineWidth = 1F;
            this.groupBoxLine2.Name = "groupBoxLine2";
            this.groupBoxLine2.TabStop = false;
            this.groupBoxLine2.TextColor = System.Drawing.Color.FromArgb(0, 70, 213);
            // 
            // pnlSettings
            // 
            resources.ApplyResources(this.pnlSettings, "pnlSettings");
            this.pnlSettings.Name = "pnlSettings";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.tbLibVer);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.btTestConnection);
            this.panel1.Controls.Add(this.cbClusterType);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbLibVer
            // 
            resources.ApplyResources(this.tbLibVer, "tbLibVer");
            this.tbLibVer.Name = "tbLibVer";
            this.tbLibVer.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btTestConnection
            // 
            resources.ApplyResources(this.btTestConnection, "btTestConnection");
            this.btTestConnection.Name = "btTestConnection";
            this.btTestConnection.UseVisualStyleBackColor = true;
            this.btTestConnection.Click += new System.EventHandler(this.btTestConnection_Click);
            // 
            // cbClusterType
            // 
            this.cbClusterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClusterType.FormattingEnabled = true;
            resources.ApplyResources(this.cbClusterType, "cbClusterType");
            this.cbClusterType.Name = "cbClusterType";
            this.cbClusterType.SelectedIndexChanged += new System.EventHandler(this.cbClusterType_SelectedIndexChanged);
            // 
            // KafkaTimeLevelCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxLine2);
            this.Controls.Add(this.groupBoxLine1);
            this.Name = "KafkaTimeLevelCtrl";
            this.groupBoxLine1.ResumeLayout(false);
            this.groupBoxLine1.PerformLayout();
            this.groupBoxLine2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
