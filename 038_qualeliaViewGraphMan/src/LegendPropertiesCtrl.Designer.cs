using System.Windows.Forms;
using qualelia.View.GraphMan.Utility;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    partial class LegendPropertiesCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TextBox tbTTCustomString;
        private TextBox tbLegendCustomString;
        private RadioButton rbLegendNameValue;
        private RadioButton rbLegendCustom;
        private RadioButton rbLegendName;
        private GroupBox gbLegend;
        private GroupBox gbToolTip;
        private ComboBox cbLegendStyle;
        private Label lbLegendStyle;
        private ToolTip ttFormatHelp;
        private Label lbLegendContent;
        private Label lbTTContent;
        private RadioButton rbTTCustom;
        private RadioButton rbTTComments;
        private CheckBox ckDigitalColor;
        private ButtonColorEdit btDigitalColor;
        private Label label2;
        private NumericUpDown spOpacity;
        private Label label1;
        private Panel pnlOpacity;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LegendPropertiesCtrl));
            this.tbTTCustomString = new System.Windows.Forms.TextBox();
            this.tbLegendCustomString = new System.Windows.Forms.TextBox();
            this.rbLegendNameValue = new System.Windows.Forms.RadioButton();
            this.rbLegendCustom = new System.Windows.Forms.RadioButton();
            this.rbLegendName = new System.Windows.Forms.RadioButton();
            this.gbLegend = new System.Windows.Forms.GroupBox();
            this.ckDigitalColor = new System.Windows.Forms.CheckBox();
            this.btDigitalColor = new ButtonColorEdit();
            this.lbLegendContent = new System.Windows.Forms.Label();
            this.cbLegendStyle = new System.Windows.Forms.ComboBox();
            this.lbLegendStyle = new System.Windows.Forms.Label();
            this.pnlOpacity = new System.Windows.Forms.Panel();
            this.spOpacity = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gbToolTip = new System.Windows.Forms.GroupBox();
            this.lbTTContent = new System.Windows.Forms.Label();
            this.rbTTCustom = new System.Windows.Forms.RadioButton();
            this.rbTTComments = new System.Windows.Forms.RadioButton();
            this.ttFormatHelp = new System.Windows.Forms.ToolTip(this.components);
            this.gbLegend.SuspendLayout();
            this.pnlOpacity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spOpacity)).BeginInit();
            this.gbToolTip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbTTCustomString
            // 
            this.tbTTCustomString.AcceptsReturn = true;
            resources.ApplyResources(this.tbTTCustomString, "tbTTCustomString");
            this.tbTTCustomString.Name = "tbTTCustomString";
            this.tbTTCustomString.Enter += new System.EventHandler(this.TextfieldEnter);
            this.tbTTCustomString.Leave += new System.EventHandler(this.TextfieldLeave);
            // 
            // tbLegendCustomString
            // 
            resources.ApplyResources(this.tbLegendCustomString, "tbLegendCustomString");
            this.tbLegendCustomString.Name = "tbLegendCustomString";
            this.tbLegendCustomString.Enter += new System.EventHandler(this.TextfieldEnter);
            this.tbLegendCustomString.Leave += new System.EventHandler(this.TextfieldLeave);
            // 
            // rbLegendNameValue
            // 
            resources.ApplyResources(this.rbLegendNameValue, "rbLegendNameValue");
            this.rbLegendNameValue.Name = "rbLegendNameValue";
            this.rbLegendNameValue.TabStop = true;
            this.rbLegendNameValue.UseVisualStyleBackColor = true;
            this.rbLegendNameValue.CheckedChanged += new System.EventHandler(this.RadioCheckedChanged);
            // 
            // rbLegendCustom
            // 
            resources.ApplyResources(this.rbLegendCustom, "rbLegendCustom");
            this.rbLegendCustom.Name = "rbLegendCustom";
            this.rbLegendCustom.TabStop = true;
            this.rbLegendCustom.UseVisualStyleBackColor = true;
            this.rbLegendCustom.CheckedChanged += new System.EventHandler(this.RadioCheckedChanged);
            // 
            // rbLegendName
            // 
            resources.ApplyResources(this.rbLegendName, "rbLegendName");
            this.rbLegendName.Name = "rbLegendName";
            this.rbLegendName.TabStop = true;
            this.rbLegendName.UseVisualStyleBackColor = true;
            this.rbLegendName.CheckedChanged += new System.EventHandler(this.RadioCheckedChanged);
            // 
            // gbLegend
            // 
            resources.ApplyResources(this.gbLegend, "gbLegend");
            this.gbLegend.Controls.Add(this.ckDigitalColor);
            this.gbLegend.Controls.Add(this.btDigitalColor);
            this.gbLegend.Controls.Add(this.lbLegendContent);
            this.gbLegend.Controls.Add(this.cbLegendStyle);
            this.gbLegend.Controls.Add(this.lbLegendStyle);
            this.gbLegend.Controls.Add(this.tbLegendCustomString);
            this.gbLegend.Controls.Add(this.rbLegendCustom);
            this.gbLegend.Controls.Add(this.rbLegendNameValue);
            this.gbLegend.Controls.Add(this.rbLegendName);
            this.gbLegend.Controls.Add(this.pnlOpacity);
            this.gbLegend.Name = "gbLegend";
            this.gbLegend.TabStop = false;
            // 
            // ckDigitalColor
            // 
            resources.ApplyResources(this.ckDigitalColor, "ckDigitalColor");
            this.ckDigitalColor.Name = "ckDigitalColor";
            this.ckDigitalColor.UseVisualStyleBackColor = true;
            // 
            // btDigitalColor
            // 
            this.btDigitalColor.AllowTransparant = false;
            resources.ApplyResources(this.btDigitalColor, "btDigitalColor");
            this.btDigitalColor.Name = "btDigitalColor";
            this.btDigitalColor.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // lbLegendContent
            // 
            resources.ApplyResources(this.lbLegendContent, "lbLegendContent");
            this.lbLegendContent.Name = "lbLegendContent";
            // 
            // cbLegendStyle
            // 
            this.cbLegendStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLegendStyle.FormattingEnabled = true;
            resources.ApplyResources(this.cbLegendStyle, "cbLegendStyle");
            this.cbLegendStyle.Name = "cbLegendStyle";
            this.cbLegendStyle.SelectedIndexChanged += new System.EventHandler(this.cbLegendStyle_SelectedIndexChanged);
            // 
            // lbLegendStyle
            // 
            resources.ApplyResources(this.lbLegendStyle, "lbLegendStyle");
            this.lbLegendStyle.Name = "lbLegendStyle";
            // 
            // pnlOpacity
            // 
            resources.ApplyResources(this.pnlOpacity, "pnlOpacity");
            this.pnlOpacity.Controls.Add(this.spOpacity);
            this.pnlOpacity.Controls.Add(this.label2);
            this.pnlOpacity.Controls.Add(this.label1);
            this.pnlOpacity.Name = "pnlOpacity";
            // 
            // spOpacity
            // 
            resources.ApplyResources(this.spOpacity, "spOpacity");
            this.spOpacity.Name = "spOpacity";
            this.spOpacity.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gbToolTip
            // 
            resources.ApplyResources(this.gbToolTip, "gbToolTip");
            this.gbToolTip.Controls.Add(this.lbTTContent);
            this.gbToolTip.Controls.Add(this.rbTTCustom);
            this.gbToolTip.Controls.Add(this.rbTTComments);
            this.gbToolTip.Controls.Add(this.tbTTCustomString);
            this.gbToolTip.Name = "gbToolTip";
            this.gbToolTip.TabStop = false;
            // 
            // lbTTContent
            // 
            resources.ApplyResources(this.lbTTContent, "lbTTContent");
            this.lbTTContent.Name = "lbTTContent";
            // 
            // rbTTCustom
            // 
            resources.ApplyResources(this.rbTTCustom, "rbTTCustom");
            this.rbTTCustom.Name = "rbTTCustom";
            this.rbTTCustom.TabStop = true;
            this.rbTTCustom.UseVisualStyleBackColor = true;
            this.rbTTCustom.CheckedChanged += new System.EventHandler(this.CustomTooltipCheckedChanged);
            // 
            // rbTTComments
            // 
            resources.ApplyResources(this.rbTTComments, "rbTTComments");
            this.rbTTComments.Name = "rbTTComments";
            this.rbTTComments.TabStop = true;
            this.rbTTComments.UseVisualStyleBackColor = true;
            this.rbTTComments.CheckedChanged += new System.EventHandler(this.CustomTooltipCheckedChanged);
            // 
            // ttFormatHelp
            // 
            this.ttFormatHelp.AutomaticDelay = 0;
            this.ttFormatHelp.AutoPopDelay = 5000;
            this.ttFormatHelp.InitialDelay = 0;
            this.ttFormatHelp.ReshowDelay = 100;
            // 
            // LegendPropertiesCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbToolTip);
            this.Controls.Add(this.gbLegend);
            this.Name = "LegendPropertiesCtrl";
            this.gbLegend.ResumeLayout(false);
            this.gbLegend.PerformLayout();
            this.pnlOpacity.ResumeLayout(false);
            this.pnlOpacity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spOpacity)).EndInit();
            this.gbToolTip.ResumeLayout(false);
            this.gbToolTip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
