/*
 * Panel for a Fox32 module: edits the name and enabled flag of the module held by the tree node,
 * and shows its sync source and the state of its eight links. OnInit loads the values while
 * internal_modification is set. User edits then write straight into the module and are reported
 * through ClientControl.ChangeMadeExternally. RequestDiagnostics registers one 12-byte read
 * located through the first link's PhysId. OnAnswerDiagnostics decodes byte 3 as the sync source
 * and bytes 4 to 11 as per-link status, colouring each link box.
 */
using System;
using System.Windows.Forms;

using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.DataTreeCtrl.ProjectEditing;
using qualelia.Plugins;
using qualelia.Client.Helpers;

namespace qualelia.Client
{
    internal partial class Fox32ModuleControl : UserControl, IModuleSettingsPanel, ISupportModuleDiagnostics
    {
        /// <summary>
        /// Maps link number 0 to 7 to its text box; the designer adds the boxes in a different
        /// order, so this array is the only index-to-box mapping.
        /// </summary>
        TextBox[] gLinks;

        /// <summary>
        /// Id of the registered request; -1 until RequestDiagnostics runs, so earlier answers are
        /// ignored.
        /// </summary>
        protected int diagModule = -1;
        CEthercatModuleCloneable ethercat;
        /// <summary>
        /// True while OnInit fills the controls, so the change handlers it triggers return early
        /// instead of writing back and reporting a change.
        /// </summary>
        bool internal_modification = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tbModName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbSyncSource;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbLink0;
        private System.Windows.Forms.TextBox tbLink1;
        private System.Windows.Forms.TextBox tbLink2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbLink3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbLink7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbLink6;
        private System.Windows.Forms.TextBox tbLink5;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbLink4;
        private System.Windows.Forms.CheckBox ckEnable;

        #region constructor/destructor
        public Fox32ModuleControl()
        {
            InitializeComponent();
            gLinks = new TextBox[] { tbLink0, tbLink1, tbLink2, tbLink3, tbLink4, tbLink5, tbLink6, tbLink7 };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region interface implementation
        /// <summary>
        /// Copies the name again; OnNameChanged has already stored it on each edit.
        /// </summary>
        public void OnApply()
        {
            ethercat.Name = tbModName.Text;
        }

        public void OnInit(Object data, object dummy)
        {
            CEthercatModuleTreeNode node = data as CEthercatModuleTreeNode;
            // Requires a CEthercatModuleTreeNode whose ioModule is a CEthercatModuleCloneable;
            // otherwise ethercat is null and the next lines fail.
            ethercat = node.ioModule as CEthercatModuleCloneable;
            internal_modification = true;
            tbModName.Text = ethercat.Name;
            ckEnable.Checked = ethercat.Enabled;
            internal_modification = false;
        }

        public void RequestDiagnostics(IDiagnoseProvider provider)
        {
            // All addressing uses the first link's PhysId, so the module needs at least one link.
            PhysId pid = ethercat.Links[0].phys;
            DiagnoseRequest[] newList;
            if (pid.InterfaceType == PcInterfaceType.DR16)
            {
                newList = new DiagnoseRequest[1];

                newList[0] = new DiagnoseRequest();
                newList[0].RequestType = DiagnoseRequestType.DVAREA;
                newList[0].Id = (int)pid;
                // Starts 4 bytes before the per-link block Fox32LinkControl reads, so bytes 4 to
                // 11 here are the eight link status bytes.
                newList[0].Offset = 0x100930;
                newList[0].Size = 12;
            }
            else if (pid.InterfaceType == PcInterfaceType.Fox32Net)
            {
                bool bNG = ((CFox32Device)ethercat.Links[0].ParentInterface).IsNextGeneration;
                newList = new DiagnoseRequest[1];
                newList[0] = new DiagnoseRequest();
                newList[0].RequestType = DiagnoseRequestType.DIAGSHM;
                newList[0].Id = (int)pid;
                // With the next-generation adjustment, 0x8F0 (2288) becomes 2288 + 15 × 8 = 0x968,
                // still 4 bytes before the link control's 0x96C.
                int offset = 0x8F0;
                if (bNG)
                    offset += offset / 144 * 8;
                newList[0].Offset = 0x20000 + pid.LinkNr * 0x8000 + 0x4000 + 32 + 4 + offset;
                newList[0].Size = 12;
            }
            else
                newList = new DiagnoseRequest[0];

            diagModule = provider.SetRequests(newList, 250);
        }

        public void OnAnswerDiagnostics(string sErr, int request, object[] data)
        {
            if (request != diagModule)
                return;
            if (data == null || data.Length == 0)
                return;
            byte[] sm = data[0] as byte[];
            if (sm == null)
                return;
            // Byte 3 values 0 to 7 name a link, 8 means internal sync and 0x80 external sync; any
            // other value leaves the box unchanged.
            byte bLink = sm[3];
            if (bLink < 8)
                TBHelper.Update(tbSyncSource, IOManagerResources.Link + " " + bLink.ToString());
            else if (bLink == 8)
                TBHelper.Update(tbSyncSource, IOManagerResources.InternalSync);
            else if (bLink == 0x80)
                TBHelper.Update(tbSyncSource, IOManagerResources.ExternalSync);
            // Reads bytes 4 to 11, so it relies on the block being the 12 bytes requested.
            for (int i = 0; i < 8; i++)
            {
                byte bStatus = sm[i + 4];
                // Same connected test as the link panel, but only bit 0 selects the rate. For
                // example, 0xA0 shows "2 Mbit/s - real" on gold, while 0xFF or any byte without
                // bit 7 shows Disconnected on dark grey.
                if ((bStatus & 0x80) != 0 && bStatus != 255)
                {
                    string sVersion = (bStatus & 0x01) != 0 ? "3.3 Mbit/s - " : "2 Mbit/s - ";
                    string sFormat = "integer";
                    if ((bStatus & 0x20) != 0)
                        sFormat = (bStatus & 0x10) != 0 ? "S5 real" : "real";
                    
                    TBHelper.Update(gLinks[i],sVersion+sFormat);
                    TBHelper.UpdateBackColor(gLinks[i], System.Drawing.Color.Gold);
                }
                else
                {
                    TBHelper.Update(gLinks[i], IOManagerResources.Disconnected);
                    TBHelper.UpdateBackColor(gLinks[i], System.Drawing.Color.DarkGray);
                }
            }
        }

        #endregion

        #region event handlers
        /// <summary>
        /// Runs on every keystroke, so each change is written to the module and reported at once.
        /// </summary>
        void OnNameChanged(object sender, EventArgs e)
        {
            if (internal_modification)
                return;
            
            ethercat.Name = tbModName.Text;
            IOManager.ClientControl.ChangeMadeExternally(ethercat);
        }

        void OnEnabledChanged(object sender, EventArgs e)
        {
            if (internal_modification)
                return;

            ethercat.Enabled = ckEnable.Checked;
            IOManager.ClientControl.ChangeMadeExternally(ethercat);
        }
        #endregion

        #region Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Fox32ModuleControl));
            this.tbModName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSyncSource = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbLink0 = new System.Windows.Forms.TextBox();
            this.tbLink1 = new System.Windows.Forms.TextBox();
            this.tbLink2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbLink3 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbLink7 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.tbLink6 = new System.Windows.Forms.TextBox();
            this.tbLink5 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbLink4 = new System.Windows.Forms.TextBox();
            this.ckEnable = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // tbModName
            // 
            resources.ApplyResources(this.tbModName, "tbModName");
            this.tbModName.Name = "tbModName";
            this.tbModName.TextChanged += new System.EventHandler(this.OnNameChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbSyncSource
            // 
            resources.ApplyResources(this.tbSyncSource, "tbSyncSource");
            this.tbSyncSource.Name = "tbSyncSource";
            this.tbSyncSource.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbLink0
            // 
            this.tbLink0.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.tbLink0, "tbLink0");
            this.tbLink0.Name = "tbLink0";
            this.tbLink0.ReadOnly = true;
            // 
            // tbLink1
            // 
            this.tbLink1.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.tbLink1, "tbLink1");
            this.tbLink1.Name = "tbLink1";
            this.tbLink1.ReadOnly = true;
            // 
            // tbLink2
            // 
            this.tbLink2.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.tbLink2, "tbLink2");
            this.tbLink2.Name = "tbLink2";
            this.tbLink2.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbLink3
            // 
            this.tbLink3.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.tbLink3, "tbLink3");
            this.tbLink3.Name = "tbLink3";
            this.tbLink3.ReadOnly = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbLink7
            // 
            this.tbLink7.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.tbLink7, "tbLink7");
            this.tbLink7.Name = "tbLink7";
            this.tbLink7.ReadOnly = true;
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
            // tbLink6
            // 
            this.tbLink6.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.tbLink6, "tbLink6");
            this.tbLink6.Name = "tbLink6";
            this.tbLink6.ReadOnly = true;
            // 
            // tbLink5
            // 
            this.tbLink5.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.tbLink5, "tbLink5");
            this.tbLink5.Name = "tbLink5";
            this.tbLink5.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbLink4
            // 
            this.tbLink4.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.tbLink4, "tbLink4");
            this.tbLink4.Name = "tbLink4";
            this.tbLink4.ReadOnly = true;
            // 
            // ckEnable
            // 
            resources.ApplyResources(this.ckEnable, "ckEnable");
            this.ckEnable.Name = "ckEnable";
            this.ckEnable.UseVisualStyleBackColor = true;
            this.ckEnable.CheckedChanged += new System.EventHandler(this.OnEnabledChanged);
            // 
            // Fox32ModuleControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ckEnable);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbLink7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.tbLink6);
            this.Controls.Add(this.tbLink5);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tbLink4);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbLink3);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbLink2);
            this.Controls.Add(this.tbLink1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbLink0);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbSyncSource);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbModName);
            this.Name = "Fox32ModuleControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
