/*
 * Settings panel for a TCP/IP port number that adds a port spinner, a reset button and a firewall
 * button to the inherited iomam group box. iomax fills the spinner from an iocbfo's ioca after the
 * base load, and iomay writes the spinner back into ioca after the base store. Both stop after the
 * base call if iomap is not an iocbfo. The firewall button asks a diagnose provider to open the
 * spinner's port and reports the outcome in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace qualeliaLogic
{
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Drawing;
    using DevExpress.XtraGrid.Registrator;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Layout;

    internal class iomjo : iomlo
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        /// <summary>
        /// InitializeComponent limits it to 1..65535, and it shows 4170 until iomax loads the
        /// stored port.
        /// </summary>
        private System.Windows.Forms.NumericUpDown spPortNr;
        private System.Windows.Forms.Button btReset;
        private System.Windows.Forms.Button btAddToFirewall;

        public iomjo()
        {
            InitializeComponent();
            // Places iomv 4 pixels below iomam and stretches it to leave a 4 pixel bottom margin;
            // with iomam.Bottom 100 and Height 400, iomv gets top 104 and height 292.
            iomv.SetBounds(iomv.Left, iomam.Bottom + 4, iomv.Width, Height - iomam.Bottom - 4 - 4);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code erzeugt durch den Windows Form-Designer

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Erforderliche Designermethode - Der Inhalt der Methode darf nicht 
        /// mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomjo));
            this.btAddToFirewall = new System.Windows.Forms.Button();
            this.spPortNr = new System.Windows.Forms.NumericUpDown();
            this.btReset = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.iomy)).BeginInit();
            this.iomam.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // riSelectMode
            // 
            this.auy.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { this.iomy});
            // 
            // gbProps
            // 
            this.iomam.Controls.Add(this.btAddToFirewall);
            this.iomam.Controls.Add(this.spPortNr);
            this.iomam.Controls.Add(this.btReset);
            this.iomam.Controls.Add(this.label1);
            resources.ApplyResources(this.iomam, "gbProps");
            this.iomam.Controls.SetChildIndex(this.label1, 0);
            this.iomam.Controls.SetChildIndex(this.btReset, 0);
            this.iomam.Controls.SetChildIndex(this.ioman, 0);
            this.iomam.Controls.SetChildIndex(this.spPortNr, 0);
            this.iomam.Controls.SetChildIndex(this.btAddToFirewall, 0);
            // 
            // btResetStats
            // 
            resources.ApplyResources(this.ioman, "btResetStats");
            // 
            // btAddToFirewall
            // 
            resources.ApplyResources(this.btAddToFirewall, "btAddToFirewall");
            this.btAddToFirewall.Name = "btAddToFirewall";
            this.iomal.SetSuperTip(this.btAddToFirewall, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btAddToFirewall.SuperTip"))));
            this.btAddToFirewall.UseVisualStyleBackColor = true;
            this.btAddToFirewall.Click += new System.EventHandler(this.btAddToFirewall_Click);
            // 
            // spPortNr
            // 
            resources.ApplyResources(this.spPortNr, "spPortNr");
            this.spPortNr.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.spPortNr.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spPortNr.Name = "spPortNr";
            this.iomal.SetSuperTip(this.spPortNr, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("spPortNr.SuperTip"))));
            this.spPortNr.Value = new decimal(new int[] {
            4170,
            0,
            0,
            0});
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.iomal.SetSuperTip(this.btReset, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("btReset.SuperTip"))));
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.iomal.SetSuperTip(this.label1, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("label1.SuperTip"))));
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "QualeliaLogicInterfaceControl";
            this.iomal.SetSuperTip(this, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("$this.SuperTip"))));
            ((System.ComponentModel.ISupportInitialize)(this.iomy)).EndInit();
            this.iomam.ResumeLayout(false);
            this.iomam.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spPortNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public override void iomax(object a, object @as)
        {
            base.iomax(a,@as);
            iocbfo settings = iomap as iocbfo;
            if (settings == null)
            {
                return;
            }
            qualelia.Utility.NumericUpDownHelper.SetIntValue(spPortNr, settings.ioca);
        }

        public override void iomay()
        {
            base.iomay();
            iocbfo settings = iomap as iocbfo;
            if (settings == null)
            {
                return;
            }
            settings.ioca=qualelia.Utility.NumericUpDownHelper.GetIntValue(spPortNr);
        }

        private void btReset_Click(object sender, EventArgs e)
        {
            // Sets the fixed port 40002; the setting itself only changes when iomay later copies
            // the spinner into ioca.
            spPortNr.Value = 40002;
        }

        private void btAddToFirewall_Click(object sender,EventArgs e)
        {
            try
            {
                // If iomjp.ape.iomhb(false) yields no IDiagnoseProvider2, the click ends without a
                // message, before the wait cursor is shown.
                var provider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider2;
                if (provider == null)
                {
                    return;
                }
                using (new qualelia.Utility.WaitCursor())
                {
                    // The port is taken as text from the spinner's current value, not from the
                    // stored setting.
                    var port = qualelia.Utility.NumericUpDownHelper.GetIntValue(spPortNr).ToString();
                    var exception = new qualelia.FirewallPortException("cytaRio: qualeliaLogic TCP/IP protocol",port,false);
                    // DoCommand's result picks the message: success text with an Asterisk icon,
                    // failure text with a Hand icon, both titled with the button's caption and
                    // owned by iomjp.ape.
                    if (provider.DoCommand(qualelia.DiagCommandType.AddFirewallPortException, exception))
                    {
                        System.Windows.Forms.MessageBox.Show(iomjp.ape, global::iomf.ioma("AddFirewallExceptionOk"), btAddToFirewall.Text,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(iomjp.ape, global::iomf.ioma("AddFirewallExceptionFail"), btAddToFirewall.Text,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
