/*
 * Shows live status for one link entry under a Fox32 module. OnInit stores the link tree node, and
 * OnApply does nothing. RequestDiagnostics builds two 8-byte reads whose kind and address depend
 * on the interface type of the parent module's PhysId. It registers them with the provider and
 * keeps the returned id. OnAnswerDiagnostics ignores other ids. It decodes this link's status byte
 * from the first block and a device id byte from the second. OnInit must run before
 * RequestDiagnostics, because linkNode is dereferenced there.
 */
using System;
using System.Windows.Forms;

using qualelia.Plugins;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Client
{
	public partial class Fox32LinkControl : System.Windows.Forms.UserControl, IModuleSettingsPanel, ISupportModuleDiagnostics
	{
        Fox32LinkTreeNode linkNode;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tbProtocol;
        private System.Windows.Forms.TextBox tbFormat;
        private System.Windows.Forms.TextBox tbDeviceID;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Id returned by the last SetRequests call; it stays -1 until RequestDiagnostics has run,
        /// so answers arriving earlier are ignored.
        /// </summary>
        protected int m_diagModule = -1;

		#region Construction

		public Fox32LinkControl()
		{
			InitializeComponent();
		}

		#endregion

        #region interface implementation

        public void OnApply()
        {
        }

        public void OnInit(Object data, object dummy)
        {
            linkNode = data as Fox32LinkTreeNode;
        }

        public void RequestDiagnostics(IDiagnoseProvider provider)
        {
            // The parent module node must be a CEthercatModuleTreeNode; any other type makes this
            // cast throw.
            PhysId pid = ((CEthercatModuleTreeNode)linkNode.ModuleNode).phys;
            DiagnoseRequest[] newList;
            if (pid.InterfaceType == PcInterfaceType.DR16)
            {
                newList = new DiagnoseRequest[2];

                newList[0] = new DiagnoseRequest();
                newList[0].RequestType = DiagnoseRequestType.DVAREA;
                newList[0].Id = (int)pid;
                // This 8-byte block is indexed by ModuleIndex in OnAnswerDiagnostics. It is the
                // same memory as bytes 4 to 11 of Fox32ModuleControl's 12-byte read at 0x100930.
                newList[0].Offset = 0x100934;
                newList[0].Size = 8;

                newList[1] = new DiagnoseRequest();
                newList[1].RequestType = DiagnoseRequestType.DVAREA;
                newList[1].Id = (int)pid;
                // Each link has its own 8-byte slot, so ModuleIndex 2 reads at 0x100890.
                newList[1].Offset = 0x100880 + linkNode.ModuleIndex * 8;
                newList[1].Size = 8;
            }
            else if (pid.InterfaceType == PcInterfaceType.Fox32Net)
            {
                newList = new DiagnoseRequest[2];
                bool bNG = ((CFox32Device)((CEthercatModuleTreeNode)linkNode.ModuleNode).ParentInterface).IsNextGeneration;
                newList[0] = new DiagnoseRequest();
                newList[0].RequestType = DiagnoseRequestType.DIAGSHM;
                newList[0].Id = (int)pid;
                // For next-generation devices the offset grows by 8 for every whole 144 in it. For
                // example, 0x8F4 (2292) contains 144 fifteen times, giving 2292 + 120 = 0x96C.
                int offset = 0x8F4;
                if (bNG)
                    offset += offset / 144 * 8;
                // Each LinkNr adds 0x8000. With LinkNr 1 and the next-generation offset 0x96C,
                // this gives 0x20000 + 0x8000 + 0x4000 + 36 + 0x96C = 0x2C990.
                newList[0].Offset = 0x20000 + pid.LinkNr * 0x8000 + 0x4000 + 32 + 4 + offset;
                newList[0].Size = 8;

                newList[1] = new DiagnoseRequest();
                newList[1].RequestType = DiagnoseRequestType.DIAGSHM;
                newList[1].Id = (int)pid;
                // Per-link slot, then the same adjustment: ModuleIndex 3 gives 0x858 (2136), plus
                // 14 × 8, which is 0x8C8.
                offset = 0x840 + linkNode.ModuleIndex * 8;
                if (bNG)
                    offset += offset / 144 * 8;
                newList[1].Offset = 0x20000 + pid.LinkNr * 0x8000 + 0x4000 + 32 + 4 + offset;
                newList[1].Size = 8;
            }
            else
                newList = new DiagnoseRequest[0];

            m_diagModule = provider.SetRequests(newList, 250);
        }

        public void OnAnswerDiagnostics(string sErr, int request, object[] data)
        {
            if (request != m_diagModule)
                return;
            // Both blocks are needed, so answers with fewer than two entries are dropped without
            // changing the display.
            if (data == null || data.Length < 2)
                return;
            byte[] info = data[0] as byte[];
            if (info == null)
                return;
            int p = linkNode.ModuleIndex;
            // The status byte is picked by ModuleIndex; indexes past the block length are skipped.
            if (p >= info.Length)
                return;
            byte bStatus = info[p];
            // A link counts as connected when bit 7 is set and the byte is not 0xFF. For example,
            // 0xB1 has bits 7, 5, 4 and 0 set, so it shows "3.3 Mbit/s" and "S5 real". Bit 5 alone
            // would show "real", and neither bit gives "integer".
            if ((bStatus & 0x80) != 0 && bStatus != 255)
            {
                TBHelper.Update(tbProtocol, (bStatus & 0x03) != 0 ? "3.3 Mbit/s" : "2 Mbit/s");
                string format = "integer";
                if ((bStatus & 0x20) != 0)
                    format = (bStatus & 0x10) != 0 ? "S5 real" : "real";
                TBHelper.Update(tbFormat, format);
                info = data[1] as byte[];
                // If the second block is missing, protocol and format are already updated but the
                // device id keeps its old text.
                if (info == null)
                    return;
                // The device id comes from byte 5 of the second block.
                TBHelper.Update(tbDeviceID, CFox32Device.DecodeDeviceId(info[5]));
            }
            else
            {
                TBHelper.Update(tbProtocol, IOManagerResources.Disconnected);
                TBHelper.Update(tbFormat, "");
                TBHelper.Update(tbDeviceID, "");
            }
        }

        #endregion

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

        #region Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Fox32LinkControl));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbProtocol = new System.Windows.Forms.TextBox();
            this.tbFormat = new System.Windows.Forms.TextBox();
            this.tbDeviceID = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbProtocol
            // 
            resources.ApplyResources(this.tbProtocol, "tbProtocol");
            this.tbProtocol.Name = "tbProtocol";
            this.tbProtocol.ReadOnly = true;
            // 
            // tbFormat
            // 
            resources.ApplyResources(this.tbFormat, "tbFormat");
            this.tbFormat.Name = "tbFormat";
            this.tbFormat.ReadOnly = true;
            // 
            // tbDeviceID
            // 
            resources.ApplyResources(this.tbDeviceID, "tbDeviceID");
            this.tbDeviceID.Name = "tbDeviceID";
            this.tbDeviceID.ReadOnly = true;
            // 
            // Fox32LinkControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbDeviceID);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbFormat);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbProtocol);
            this.Name = "Fox32LinkControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

}
