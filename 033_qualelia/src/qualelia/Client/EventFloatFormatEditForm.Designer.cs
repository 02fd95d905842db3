using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using qualelia.Server.Archiver;

namespace qualelia.Client
{
    partial class EventFloatFormatEditForm
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Label lbExample1;
        private System.Windows.Forms.Label lbExample2;
        private System.Windows.Forms.NumericUpDown udNrDecimalsBefore;
        private System.Windows.Forms.NumericUpDown udNrDecimalsAfter;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbPlus;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        EventFloatFormat m_numberFormat;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventFloatFormatEditForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbExample1 = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.lbExample2 = new System.Windows.Forms.Label();
            this.udNrDecimalsBefore = new System.Windows.Forms.NumericUpDown();
            this.udNrDecimalsAfter = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.cbPlus = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.udNrDecimalsBefore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udNrDecimalsAfter)).BeginInit();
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
            // lbExample1
            // 
            resources.ApplyResources(this.lbExample1, "lbExample1");
            this.lbExample1.Name = "lbExample1";
            // 
            // btOK
            // 
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.Name = "btOK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.Name = "btCancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // lbExample2
            // 
            resources.ApplyResources(this.lbExample2, "lbExample2");
            this.lbExample2.Name = "lbExample2";
            // 
            // spBefore
            // 
            resources.ApplyResources(this.udNrDecimalsBefore, "spBefore");
            this.udNrDecimalsBefore.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.udNrDecimalsBefore.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udNrDecimalsBefore.Name = "spBefore";
            this.udNrDecimalsBefore.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udNrDecimalsBefore.ValueChanged += new System.EventHandler(this.udNrBefore_ValueChanged);
            // 
            // spAfter
            // 
            resources.ApplyResources(this.udNrDecimalsAfter, "spAfter");
            this.udNrDecimalsAfter.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.udNrDecimalsAfter.Name = "spAfter";
            this.udNrDecimalsAfter.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udNrDecimalsAfter.ValueChanged += new System.EventHandler(this.udNrBefore_ValueChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbPlus
            // 
            this.cbPlus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPlus.FormattingEnabled = true;
            this.cbPlus.Items.AddRange(new object[] {
            resources.GetString("cbPlus.Items"),
            resources.GetString("cbPlus.Items1"),
            resources.GetString("cbPlus.Items2")});
            resources.ApplyResources(this.cbPlus, "cbPlus");
            this.cbPlus.Name = "cbPlus";
            this.cbPlus.SelectedIndexChanged += new System.EventHandler(this.udNrBefore_ValueChanged);
            // 
            // EventFloatFormatEditForm
            // 
            this.AcceptButton = this.btOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ControlBox = false;
            this.Controls.Add(this.cbPlus);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.udNrDecimalsAfter);
            this.Controls.Add(this.udNrDecimalsBefore);
            this.Controls.Add(this.lbExample2);
            this.Controls.Add(this.lbExample1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.Name = "EventFloatFormatEditForm";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.udNrDecimalsBefore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udNrDecimalsAfter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
