using System.Windows.Forms;

namespace View.jallaNex
{
    partial class qualeliaNetEDebugDriftSettingsForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btCancel = new System.Windows.Forms.Button();
            this.btOK = new System.Windows.Forms.Button();
            this.nudOffsetFilterCoeff = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.nudPPBFilterCoeff = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.nudNumOfFramesInitFilter = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudTimeToFirstCalc = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.nudTimeToFirstSwitch = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.nudTimeToOngoingSwitch = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudPPBCapMax = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nudExpectedReadJitter_ns = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.nudFramesIgnoreCntMax = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.ckUseRecTimeFilter = new System.Windows.Forms.CheckBox();
            this.ckUseFeedBackFilter = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffsetFilterCoeff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPPBFilterCoeff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumOfFramesInitFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeToFirstCalc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeToFirstSwitch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeToOngoingSwitch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPPBCapMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudExpectedReadJitter_ns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFramesIgnoreCntMax)).BeginInit();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btCancel.Location = new System.Drawing.Point(237, 318);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 12;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btOK.Location = new System.Drawing.Point(156, 318);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(75, 23);
            this.btOK.TabIndex = 11;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // nudOffsetFilterCoeff
            // 
            this.nudOffsetFilterCoeff.Location = new System.Drawing.Point(150, 12);
            this.nudOffsetFilterCoeff.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudOffsetFilterCoeff.Name = "nudOffsetFilterCoeff";
            this.nudOffsetFilterCoeff.Size = new System.Drawing.Size(125, 20);
            this.nudOffsetFilterCoeff.TabIndex = 0;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label10.Location = new System.Drawing.Point(12, 14);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(90, 13);
            this.label10.TabIndex = 13;
            this.label10.Text = "OffsetFilter_coeff:";
            // 
            // nudPPBFilterCoeff
            // 
            this.nudPPBFilterCoeff.Location = new System.Drawing.Point(150, 38);
            this.nudPPBFilterCoeff.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudPPBFilterCoeff.Name = "nudPPBFilterCoeff";
            this.nudPPBFilterCoeff.Size = new System.Drawing.Size(125, 20);
            this.nudPPBFilterCoeff.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(12, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "PPBFilter_coeff:";
            // 
            // nudNumOfFramesInitFilter
            // 
            this.nudNumOfFramesInitFilter.Location = new System.Drawing.Point(150, 64);
            this.nudNumOfFramesInitFilter.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudNumOfFramesInitFilter.Name = "nudNumOfFramesInitFilter";
            this.nudNumOfFramesInitFilter.Size = new System.Drawing.Size(125, 20);
            this.nudNumOfFramesInitFilter.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(12, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 13);
            this.label2.TabIndex = 15;
            this.label2.Text = "NumOfFramesInitFilter_0:";
            // 
            // nudTimeToFirstCalc
            // 
            this.nudTimeToFirstCalc.Location = new System.Drawing.Point(150, 90);
            this.nudTimeToFirstCalc.Maximum = new decimal(new int[] {
            1316134912,
            2328,
            0,
            0});
            this.nudTimeToFirstCalc.Name = "nudTimeToFirstCalc";
            this.nudTimeToFirstCalc.Size = new System.Drawing.Size(125, 20);
            this.nudTimeToFirstCalc.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(12, 92);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "TimeToFirstCalc:";
            // 
            // nudTimeToFirstSwitch
            // 
            this.nudTimeToFirstSwitch.Location = new System.Drawing.Point(150, 116);
            this.nudTimeToFirstSwitch.Maximum = new decimal(new int[] {
            1316134912,
            2328,
            0,
            0});
            this.nudTimeToFirstSwitch.Name = "nudTimeToFirstSwitch";
            this.nudTimeToFirstSwitch.Size = new System.Drawing.Size(125, 20);
            this.nudTimeToFirstSwitch.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(12, 118);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(97, 13);
            this.label4.TabIndex = 17;
            this.label4.Text = "TimeToFirstSwitch:";
            // 
            // nudTimeToOngoingSwitch
            // 
            this.nudTimeToOngoingSwitch.Location = new System.Drawing.Point(150, 142);
            this.nudTimeToOngoingSwitch.Maximum = new decimal(new int[] {
            1316134912,
            2328,
            0,
            0});
            this.nudTimeToOngoingSwitch.Name = "nudTimeToOngoingSwitch";
            this.nudTimeToOngoingSwitch.Size = new System.Drawing.Size(125, 20);
            this.nudTimeToOngoingSwitch.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(12, 144);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(115, 13);
            this.label5.TabIndex = 18;
            this.label5.Text = "TimeToOngoingSwitch";
            // 
            // nudPPBCapMax
            // 
            this.nudPPBCapMax.Location = new System.Drawing.Point(150, 168);
            this.nudPPBCapMax.Maximum = new decimal(new int[] {
            1316134912,
            2328,
            0,
            0});
            this.nudPPBCapMax.Name = "nudPPBCapMax";
            this.nudPPBCapMax.Size = new System.Drawing.Size(125, 20);
            this.nudPPBCapMax.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(12, 170);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 13);
            this.label6.TabIndex = 19;
            this.label6.Text = "PPBCapMax:";
            // 
            // nudExpectedReadJitter_ns
            // 
            this.nudExpectedReadJitter_ns.Location = new System.Drawing.Point(150, 220);
            this.nudExpectedReadJitter_ns.Maximum = new decimal(new int[] {
            1316134912,
            2328,
            0,
            0});
            this.nudExpectedReadJitter_ns.Name = "nudExpectedReadJitter_ns";
            this.nudExpectedReadJitter_ns.Size = new System.Drawing.Size(125, 20);
            this.nudExpectedReadJitter_ns.TabIndex = 8;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(12, 222);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(120, 13);
            this.label7.TabIndex = 21;
            this.label7.Text = "ExpectedReadJitter_ns:";
            // 
            // nudFramesIgnoreCntMax
            // 
            this.nudFramesIgnoreCntMax.Location = new System.Drawing.Point(150, 194);
            this.nudFramesIgnoreCntMax.Maximum = new decimal(new int[] {
            1316134912,
            2328,
            0,
            0});
            this.nudFramesIgnoreCntMax.Name = "nudFramesIgnoreCntMax";
            this.nudFramesIgnoreCntMax.Size = new System.Drawing.Size(125, 20);
            this.nudFramesIgnoreCntMax.TabIndex = 7;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(12, 196);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(110, 13);
            this.label8.TabIndex = 20;
            this.label8.Text = "FramesIgnoreCntMax:";
            // 
            // ckUseRecTimeFilter
            // 
            this.ckUseRecTimeFilter.AutoSize = true;
            this.ckUseRecTimeFilter.Location = new System.Drawing.Point(15, 253);
            this.ckUseRecTimeFilter.Name = "ckUseRecTimeFilter";
            this.ckUseRecTimeFilter.Size = new System.Drawing.Size(110, 17);
            this.ckUseRecTimeFilter.TabIndex = 9;
            this.ckUseRecTimeFilter.Text = "UseRecTimeFilter";
            this.ckUseRecTimeFilter.UseVisualStyleBackColor = true;
            // 
            // ckUseFeedBackFilter
            // 
            this.ckUseFeedBackFilter.AutoSize = true;
            this.ckUseFeedBackFilter.Location = new System.Drawing.Point(15, 276);
            this.ckUseFeedBackFilter.Name = "ckUseFeedBackFilter";
            this.ckUseFeedBackFilter.Size = new System.Drawing.Size(116, 17);
            this.ckUseFeedBackFilter.TabIndex = 10;
            this.ckUseFeedBackFilter.Text = "UseFeedBackFilter";
            this.ckUseFeedBackFilter.UseVisualStyleBackColor = true;
            // 
            // qualeliaNetEDebugDriftSettingsForm
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(324, 353);
            this.Controls.Add(this.ckUseFeedBackFilter);
            this.Controls.Add(this.ckUseRecTimeFilter);
            this.Controls.Add(this.nudExpectedReadJitter_ns);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.nudFramesIgnoreCntMax);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.nudPPBCapMax);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.nudTimeToOngoingSwitch);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.nudTimeToFirstSwitch);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.nudTimeToFirstCalc);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.nudNumOfFramesInitFilter);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nudPPBFilterCoeff);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudOffsetFilterCoeff);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "qualeliaNetEDebugDriftSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "qualeliaNet-E Drift settings";
            ((System.ComponentModel.ISupportInitialize)(this.nudOffsetFilterCoeff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPPBFilterCoeff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumOfFramesInitFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeToFirstCalc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeToFirstSwitch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeToOngoingSwitch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPPBCapMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudExpectedReadJitter_ns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFramesIgnoreCntMax)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button btCancel;
        private Button btOK;
        private NumericUpDown nudOffsetFilterCoeff;
        private Label label10;
        private NumericUpDown nudPPBFilterCoeff;
        private Label label1;
        private NumericUpDown nudNumOfFramesInitFilter;
        private Label label2;
        private NumericUpDown nudTimeToFirstCalc;
        private Label label3;
        private NumericUpDown nudTimeToFirstSwitch;
        private Label label4;
        private NumericUpDown nudTimeToOngoingSwitch;
        private Label label5;
        private NumericUpDown nudPPBCapMax;
        private Label label6;
        private NumericUpDown nudExpectedReadJitter_ns;
        private Label label7;
        private NumericUpDown nudFramesIgnoreCntMax;
        private Label label8;
        private CheckBox ckUseRecTimeFilter;
        private CheckBox ckUseFeedBackFilter;
    }
}
