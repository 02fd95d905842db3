/*
 * Edits a trigger line of type 3 through a signal picker and three numeric fields, with a help
 * picture taken from the DERIV entry of the function table. SetTriggerLine loads the line into the
 * controls with m_boRefreshing raised, so the ValueChanged events fired while loading do not write
 * back. After that, each edit goes through DataChanged to UpdateRTELine and then notifies the
 * owning TriggerPanel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Expressions.Functions;

namespace qualelia.Client
{
    class TriggerChangeRateControl : UserControl, ITriggerView
    {
        private SignalCustomCombo sourceCombo;
        private TriggerPanel m_panel;
        private bool m_boRefreshing;
        private TriggerLines m_triggerLine;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private qualelia.View.Utility.FormattedNumericUpDown spDead;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lbUnit;
        private System.Windows.Forms.Label label5;
        private qualelia.View.Utility.FormattedNumericUpDown spDeltaY;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox cbSourceDummy;
        private qualelia.View.Utility.FormattedNumericUpDown spDeltaT;
        private System.Windows.Forms.Label lbUnit2;

        /// <summary>
        /// The signal combo is created from the designer combo cbSourceDummy and starts on the
        /// panel's current IO configuration.
        /// </summary>
        public TriggerChangeRateControl(TriggerPanel panel)
        {
            InitializeComponent();
            m_panel = panel;
            sourceCombo = SignalCustomCombo.Create(cbSourceDummy);
            sourceCombo.IoConfig = panel.CurrentIO;
            sourceCombo.ValueChanged += Source_ValueChanged;
            FunctionInfo fi = FunctionTable.GetFunction(FunctionType.DERIV);
            pictureBox1.Image = fi.HelpImage;
        }

        /// <summary>
        /// Slots 1 and 2 of m_lpvTriggerData are shown multiplied by 1000, e.g. a stored 0.02
        /// appears as 20. Slot 1 is loaded only when the line is already type 3; otherwise spDeltaT
        /// keeps whatever value it showed before.
        /// </summary>
        public void SetTriggerLine(TriggerLines m_line)
        {
            m_boRefreshing = true;
            m_triggerLine = m_line;
            sourceCombo.Value = SignalId.Parse(m_triggerLine.m_szTriggerVariable);
            spDeltaY.SetValue(m_line.m_lpvTriggerData[0]);
            spDead.SetValue(m_line.m_lpvTriggerData[2]*1000);
            if (m_line.m_triggerType == 3)
                spDeltaT.SetValue(m_line.m_lpvTriggerData[1]*1000);
            m_boRefreshing = false;
        }

        /// <summary>
        /// Writing sets the type to 3 unconditionally and divides the two scaled fields by 1000,
        /// the inverse of SetTriggerLine, so m_lpvTriggerData needs at least three slots.
        /// </summary>
        public void UpdateRTELine()
        {
            if (m_triggerLine == null)
                return;
            m_triggerLine.m_triggerType = 3;
            m_triggerLine.m_szTriggerVariable = sourceCombo.Value.ToString();
            m_triggerLine.m_lpvTriggerData[0] = Convert.ToDouble(spDeltaY.Value);
            m_triggerLine.m_lpvTriggerData[1] = Convert.ToDouble(spDeltaT.Value)/1000;
            m_triggerLine.m_lpvTriggerData[2] = Convert.ToDouble(spDead.Value)/1000;
            m_triggerLine.UpdateListView();
        }

        public void UpdateIoConfig(CIoConfig icfg)
        {
            sourceCombo.IoConfig = icfg;
        }

        /// <summary>
        /// Pushes the new signal into the line first, then shows the unit of the signal found in
        /// the IO configuration, or an empty unit when it is not found.
        /// </summary>
        private void Source_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
        {
            DataChanged(sender, e);
            CSignal s = sourceCombo.IoConfig.Search(sourceCombo.Value);
            if (s == null)
                lbUnit.Text = "";
            else
                lbUnit.Text = s.Unit;     
        }

        /// <summary>
        /// Shared ValueChanged handler of all three numeric fields; it does nothing while
        /// SetTriggerLine is loading.
        /// </summary>
        private void DataChanged(object sender, EventArgs e)
        {
            if (m_boRefreshing)
                return;
            UpdateRTELine();
            m_panel.ValuesChanged();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerChangeRateControl));
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lbUnit = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbSourceDummy = new System.Windows.Forms.ComboBox();
            this.spDead = new qualelia.View.Utility.FormattedNumericUpDown();
            this.spDeltaY = new qualelia.View.Utility.FormattedNumericUpDown();
            this.spDeltaT = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbUnit2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spDead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spDeltaY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spDeltaT)).BeginInit();
            this.SuspendLayout();
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lbUnit
            // 
            resources.ApplyResources(this.lbUnit, "lbUnit");
            this.lbUnit.Name = "lbUnit";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Name = "label3";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // cbSourceDummy
            // 
            resources.ApplyResources(this.cbSourceDummy, "cbSourceDummy");
            this.cbSourceDummy.FormattingEnabled = true;
            this.cbSourceDummy.Name = "cbSourceDummy";
            // 
            // spDead
            // 
            resources.ApplyResources(this.spDead, "spDead");
            this.spDead.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.spDead.Name = "spDead";
            this.spDead.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.spDead.ValueChanged += new System.EventHandler(this.DataChanged);
            // 
            // spDeltaY
            // 
            resources.ApplyResources(this.spDeltaY, "spDeltaY");
            this.spDeltaY.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.spDeltaY.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648 });
            this.spDeltaY.Name = "spDeltaY";
            this.spDeltaY.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.spDeltaY.ValueChanged += new System.EventHandler(this.DataChanged);
            // 
            // spDeltaT
            // 
            resources.ApplyResources(this.spDeltaT, "spDeltaT");
            this.spDeltaT.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.spDeltaT.Minimum = new decimal(new int[] { 1000000000, 0, 0, -2147483648 });
            this.spDeltaT.Name = "spDeltaT";
            this.spDeltaT.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Auto;
            this.spDeltaT.ValueChanged += new System.EventHandler(this.DataChanged);
            // 
            // lbUnit2
            // 
            resources.ApplyResources(this.lbUnit2, "lbUnit2");
            this.lbUnit2.Name = "lbUnit2";
            // 
            // TriggerChangeRateControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbUnit2);
            this.Controls.Add(this.spDeltaT);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.spDead);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lbUnit);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.spDeltaY);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cbSourceDummy);
            this.Name = "TriggerChangeRateControl";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spDead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spDeltaY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spDeltaT)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
