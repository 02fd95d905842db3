#if COPY // the project-wide alias in src/lorderel/ioman.cs names the same class
using ioman = lorderel.iomaa;
#endif
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
namespace lorderel
{
    internal partial class DpmsBusDiagControl : System.Windows.Forms.UserControl
    {
        protected int address;
        protected iocsd device;
        protected byte[] data;
        protected ioman slaveView;
        private Dictionary<int, float> values;
        private iomajz voltageControl;
        private bool showVoltage;
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.TextBox tbOnline;
        protected System.Windows.Forms.Label label8;
        protected System.Windows.Forms.TextBox tbActive;
        protected System.Windows.Forms.Label label7;
        protected System.Windows.Forms.Label label6;
        protected System.Windows.Forms.TextBox tbOffline;
        protected System.Windows.Forms.TextBox tbStatus;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.TextBox tbMaster;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.TextBox tbCycleTime;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.TextBox tbBaudrate;
        private System.Windows.Forms.Panel pnlSlaves;
        protected System.Windows.Forms.TextBox tbPhantom;
        protected System.Windows.Forms.Label label17;
        protected System.Windows.Forms.TextBox tbCollision;
        private System.Windows.Forms.Panel pnlVoltage;
        protected System.Windows.Forms.Label label9;
        protected System.Windows.Forms.TextBox tbHighAddr;
        protected System.Windows.Forms.Label label10;
        protected System.Windows.Forms.TextBox tbCorrupt;
        private System.Windows.Forms.Button btResetMinMax;
        public DpmsBusDiagControl(int addr)
        {
            showVoltage = true;
            InitializeComponent();
            values = new Dictionary<int, float>();
            Address = addr;
            // Base cell size of the slave grid, in pixels at the design font of 6x13 (set as SizeF
            // below).
            int width = 24;
            int height = 20;
            SizeF sizeTranslate = new SizeF(6f, 13f);
            // When the font scale differs from the design size, the cell grows in proportion and
            // rounds up. Example: with AutoScaleDimensions of 7x15, the width is ceil(24*7/6)=28
            // and the height is ceil(20*15/13)=24.
            if (AutoScaleDimensions != sizeTranslate)
            {
                width = (int)Math.Ceiling((double)(width * (AutoScaleDimensions.Width / sizeTranslate.Width)));
                height = (int)Math.Ceiling((double)(height * (AutoScaleDimensions.Height / sizeTranslate.Height)));
            }
            slaveView = new ioman(width, height, 0);
            slaveView.Dock = DockStyle.Fill;
            slaveView.ioma += new iomal(OnSlaveActivated);
            pnlSlaves.Controls.Add(slaveView);
            // Called with null right after the grid is added, so the panel starts out in its empty
            // state.
            ioma((byte[])null);
            voltageControl = new iomajz();
            voltageControl.Dock = DockStyle.Fill;
            pnlVoltage.Controls.Add(voltageControl);
        }

        public int Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }

        public iocsd Device
        {
            get
            {
                return device;
            }
            set
            {
                device = value;
            }
        }

        /// <summary>
        /// Maps the baud code 0..9 to display text. Any other code gets a localized "unknown" text
        /// that includes the raw byte.
        /// </summary>
        public static string GetBaudrateText(byte baud)
        {
            switch (baud)
            {
                case 0:
                    return "9.6 kBit/s";
                case 1:
                    return "19.2 kBit/s";
                case 2:
                    return "45.45 kBit/s";
                case 3:
                    return "93.75 kBit/s";
                case 4:
                    return "187.5 kBit/s";
                case 5:
                    return "500 kBit/s";
                case 6:
                    return "1.5 MBit/s";
                case 7:
                    return "3 MBit/s";
                case 8:
                    return "6 MBit/s";
                case 9:
                    return "12 MBit/s";
                default:
                    return global::iomf.ioma("UnknownBaudrate", (object)baud);
            }
        }

        public void ResetSlaves()
        {
            slaveView.iomf();
        }

        /// <summary>
        /// Only items whose key parses as an integer open a slave view. That integer becomes the
        /// slave index passed on to the content.
        /// </summary>
        private void OnSlaveActivated(ioman e, lorderel.iomaa.q q)
        {
            int result;
            if (!int.TryParse(q.ioma, out result))
                return;
            // Moves the tree selection to the parent of the current node before the content is
            // fetched. If nothing is selected, selectedNode is null and the Parent access throws.
            Crownwood.DotNetMagic.Controls.Node selectedNode = iomjp.ape.Tree.SelectedNode;
            iomjp.ape.Tree.SelectedNode = selectedNode.Parent;
            qualelia.ServerConfig.DpmsDeviceControl content = iomjp.ape.iomgn() as qualelia.ServerConfig.DpmsDeviceControl;
            if (content == null)
                return;
            // Passes along the same data buffer that this panel holds, which may still be null.
            content.ShowInProfibusBrowser(new iomakr(address, result, (object)null), data);
        }

        public bool ShowVoltage
        {
            get
            {
                return showVoltage;
            }
            // Keeps the field and the panel's visibility in step. Setting the field directly would
            // leave the panel as it was.
            set
            {
                showVoltage = value;
                pnlVoltage.Visible = showVoltage;
            }
        }

        public void RefreshVoltage()
        {
            voltageControl.ioma();
        }

        private void btResetMinMax_Click(object sender, EventArgs e)
        {
            voltageControl.iomb();
        }

        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here. The grid and voltage control are
            // children of panels and go away with them.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DpmsBusDiagControl));
            label4 = new System.Windows.Forms.Label();
            tbOnline = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            tbActive = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            tbPhantom = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            tbOffline = new System.Windows.Forms.TextBox();
            tbStatus = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            tbMaster = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            tbCycleTime = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            tbBaudrate = new System.Windows.Forms.TextBox();
            pnlSlaves = new System.Windows.Forms.Panel();
            label17 = new System.Windows.Forms.Label();
            tbCollision = new System.Windows.Forms.TextBox();
            pnlVoltage = new System.Windows.Forms.Panel();
            label9 = new System.Windows.Forms.Label();
            tbHighAddr = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            tbCorrupt = new System.Windows.Forms.TextBox();
            btResetMinMax = new System.Windows.Forms.Button();
            SuspendLayout();
            componentResourceManager.ApplyResources(label4, "label4");
            label4.Name = "label4";
            componentResourceManager.ApplyResources(tbOnline, "tbOnline");
            tbOnline.Name = "tbOnline";
            tbOnline.ReadOnly = true;
            componentResourceManager.ApplyResources(label8, "label8");
            label8.Name = "label8";
            componentResourceManager.ApplyResources(tbActive, "tbActive");
            tbActive.Name = "tbActive";
            tbActive.ReadOnly = true;
            componentResourceManager.ApplyResources(label7, "label7");
            label7.Name = "label7";
            componentResourceManager.ApplyResources(tbPhantom, "tbPhantom");
            tbPhantom.Name = "tbPhantom";
            tbPhantom.ReadOnly = true;
            componentResourceManager.ApplyResources(label6, "label6");
            label6.Name = "label6";
            componentResourceManager.ApplyResources(tbOffline, "tbOffline");
            tbOffline.Name = "tbOffline";
            tbOffline.ReadOnly = true;
            componentResourceManager.ApplyResources(tbStatus, "tbStatus");
            tbStatus.Name = "tbStatus";
            tbStatus.ReadOnly = true;
            componentResourceManager.ApplyResources(label5, "label5");
            label5.Name = "label5";
            componentResourceManager.ApplyResources(label3, "label3");
            label3.Name = "label3";
            componentResourceManager.ApplyResources(tbMaster, "tbMaster");
            tbMaster.Name = "tbMaster";
            tbMaster.ReadOnly = true;
            componentResourceManager.ApplyResources(label2, "label2");
            label2.Name = "label2";
            componentResourceManager.ApplyResources(tbCycleTime, "tbCycleTime");
            tbCycleTime.Name = "tbCycleTime";
            tbCycleTime.ReadOnly = true;
            componentResourceManager.ApplyResources(label1, "label1");
            label1.Name = "label1";
            componentResourceManager.ApplyResources(tbBaudrate, "tbBaudrate");
            tbBaudrate.Name = "tbBaudrate";
            tbBaudrate.ReadOnly = true;
            componentResourceManager.ApplyResources(pnlSlaves, "pnlSlaves");
            pnlSlaves.Name = "pnlSlaves";
            componentResourceManager.ApplyResources(label17, "label17");
            label17.Name = "label17";
            componentResourceManager.ApplyResources(tbCollision, "tbCollision");
            tbCollision.Name = "tbCollision";
            tbCollision.ReadOnly = true;
            componentResourceManager.ApplyResources(pnlVoltage, "pnlVoltage");
            pnlVoltage.Name = "pnlVoltage";
            componentResourceManager.ApplyResources(label9, "label9");
            label9.Name = "label9";
            componentResourceManager.ApplyResources(tbHighAddr, "tbHighAddr");
            tbHighAddr.Name = "tbHighAddr";
            tbHighAddr.ReadOnly = true;
            componentResourceManager.ApplyResources(label10, "label10");
            label10.Name = "label10";
            componentResourceManager.ApplyResources(tbCorrupt, "tbCorrupt");
            tbCorrupt.Name = "tbCorrupt";
            tbCorrupt.ReadOnly = true;
            componentResourceManager.ApplyResources(btResetMinMax, "btResetMinMax");
            btResetMinMax.Name = "btResetMinMax";
            btResetMinMax.UseVisualStyleBackColor = true;
            btResetMinMax.Click += new System.EventHandler(this.btResetMinMax_Click);
            componentResourceManager.ApplyResources((object)this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add((Control)btResetMinMax);
            Controls.Add((Control)label10);
            Controls.Add((Control)tbCorrupt);
            Controls.Add((Control)label9);
            Controls.Add((Control)tbHighAddr);
            Controls.Add((Control)pnlVoltage);
            Controls.Add((Control)label17);
            Controls.Add((Control)tbCollision);
            Controls.Add((Control)pnlSlaves);
            Controls.Add((Control)label4);
            Controls.Add((Control)tbOnline);
            Controls.Add((Control)label8);
            Controls.Add((Control)tbActive);
            Controls.Add((Control)label7);
            Controls.Add((Control)tbPhantom);
            Controls.Add((Control)label6);
            Controls.Add((Control)tbOffline);
            Controls.Add((Control)tbStatus);
            Controls.Add((Control)label5);
            Controls.Add((Control)label3);
            Controls.Add((Control)tbMaster);
            Controls.Add((Control)label2);
            Controls.Add((Control)tbCycleTime);
            Controls.Add((Control)label1);
            Controls.Add((Control)tbBaudrate);
            Name = "DpmsBusDiagControl";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
