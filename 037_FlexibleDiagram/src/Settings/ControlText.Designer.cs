namespace FlexibleDiagram.Settings
{
    partial class ControlText
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlText));
            this.gbTextItem = new System.Windows.Forms.GroupBox();
            this.gbAppearance = new System.Windows.Forms.GroupBox();
            this.tbPosition = new System.Windows.Forms.TextBox();
            this.tbFont = new System.Windows.Forms.TextBox();
            this.numY = new qualelia.View.Utility.FormattedNumericUpDown();
            this.numX = new qualelia.View.Utility.FormattedNumericUpDown();
            this.rbPosCustom = new System.Windows.Forms.RadioButton();
            this.rbPosCorner = new System.Windows.Forms.RadioButton();
            this.lbFont = new System.Windows.Forms.Label();
            this.lbY = new System.Windows.Forms.Label();
            this.lbX = new System.Windows.Forms.Label();
            this.gbData = new System.Windows.Forms.GroupBox();
            this.ckDisplayUnit = new System.Windows.Forms.CheckBox();
            this.numFormat = new qualelia.View.Utility.NumberFormatterControl();
            this.tbDynamic = new System.Windows.Forms.TextBox();
            this.tbStatic = new System.Windows.Forms.TextBox();
            this.rbDynamic = new System.Windows.Forms.RadioButton();
            this.rbStatic = new System.Windows.Forms.RadioButton();
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.btForeground = new qualelia.View.Utility.ButtonColorEdit();
            this.numPosition = new qualelia.View.Utility.FormattedNumericUpDown();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lbName = new System.Windows.Forms.Label();
            this.lbDrawPosition = new System.Windows.Forms.Label();
            this.lbForeColor = new System.Windows.Forms.Label();
            this.gbTextItem.SuspendLayout();
            this.gbAppearance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numX)).BeginInit();
            this.gbData.SuspendLayout();
            this.gbGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPosition)).BeginInit();
            this.SuspendLayout();
            // 
            // gbTextItem
            // 
            resources.ApplyResources(this.gbTextItem, "gbTextItem");
            this.gbTextItem.Controls.Add(this.gbAppearance);
            this.gbTextItem.Controls.Add(this.gbData);
            this.gbTextItem.Controls.Add(this.gbGeneral);
            this.gbTextItem.Name = "gbTextItem";
            this.gbTextItem.TabStop = false;
            // 
            // gbAppearance
            // 
            this.gbAppearance.Controls.Add(this.tbPosition);
            this.gbAppearance.Controls.Add(this.tbFont);
            this.gbAppearance.Controls.Add(this.numY);
            this.gbAppearance.Controls.Add(this.numX);
            this.gbAppearance.Controls.Add(this.rbPosCustom);
            this.gbAppearance.Controls.Add(this.rbPosCorner);
            this.gbAppearance.Controls.Add(this.lbFont);
            this.gbAppearance.Controls.Add(this.lbY);
            this.gbAppearance.Controls.Add(this.lbX);
            resources.ApplyResources(this.gbAppearance, "gbAppearance");
            this.gbAppearance.Name = "gbAppearance";
            this.gbAppearance.TabStop = false;
            // 
            // tbPosition
            // 
            resources.ApplyResources(this.tbPosition, "tbPosition");
            this.tbPosition.Name = "tbPosition";
            // 
            // tbFont
            // 
            resources.ApplyResources(this.tbFont, "tbFont");
            this.tbFont.Name = "tbFont";
            // 
            // numY
            // 
            resources.ApplyResources(this.numY, "numY");
            this.numY.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.numY.Name = "numY";
            this.numY.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Decimal;
            // 
            // numX
            // 
            resources.ApplyResources(this.numX, "numX");
            this.numX.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.numX.Name = "numX";
            this.numX.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Decimal;
            // 
            // rbPosCustom
            // 
            resources.ApplyResources(this.rbPosCustom, "rbPosCustom");
            this.rbPosCustom.Name = "rbPosCustom";
            this.rbPosCustom.TabStop = true;
            this.rbPosCustom.UseVisualStyleBackColor = true;
            this.rbPosCustom.CheckedChanged += new System.EventHandler(this.Position_CheckedChanged);
            // 
            // rbPosCorner
            // 
            resources.ApplyResources(this.rbPosCorner, "rbPosCorner");
            this.rbPosCorner.Name = "rbPosCorner";
            this.rbPosCorner.TabStop = true;
            this.rbPosCorner.UseVisualStyleBackColor = true;
            this.rbPosCorner.CheckedChanged += new System.EventHandler(this.Position_CheckedChanged);
            // 
            // lbFont
            // 
            resources.ApplyResources(this.lbFont, "lbFont");
            this.lbFont.Name = "lbFont";
            // 
            // lbY
            // 
            resources.ApplyResources(this.lbY, "lbY");
            this.lbY.Name = "lbY";
            // 
            // lbX
            // 
            resources.ApplyResources(this.lbX, "lbX");
            this.lbX.Name = "lbX";
            // 
            // gbData
            // 
            this.gbData.Controls.Add(this.ckDisplayUnit);
            this.gbData.Controls.Add(this.numFormat);
            this.gbData.Controls.Add(this.tbDynamic);
            this.gbData.Controls.Add(this.tbStatic);
            this.gbData.Controls.Add(this.rbDynamic);
            this.gbData.Controls.Add(this.rbStatic);
            resources.ApplyResources(this.gbData, "gbData");
            this.gbData.Name = "gbData";
            this.gbData.TabStop = false;
            // 
            // ckDisplayUnit
            // 
            resources.ApplyResources(this.ckDisplayUnit, "ckDisplayUnit");
            this.ckDisplayUnit.Name = "ckDisplayUnit";
            this.ckDisplayUnit.UseVisualStyleBackColor = true;
            // 
            // numFormat
            // 
            resources.ApplyResources(this.numFormat, "numFormat");
            this.numFormat.Formatter = null;
            this.numFormat.Name = "numFormat";
            // 
            // tbDynamic
            // 
            resources.ApplyResources(this.tbDynamic, "tbDynamic");
            this.tbDynamic.Name = "tbDynamic";
            // 
            // tbStatic
            // 
            resources.ApplyResources(this.tbStatic, "tbStatic");
            this.tbStatic.Name = "tbStatic";
            // 
            // rbDynamic
            // 
            resources.ApplyResources(this.rbDynamic, "rbDynamic");
            this.rbDynamic.Name = "rbDynamic";
            this.rbDynamic.TabStop = true;
            this.rbDynamic.UseVisualStyleBackColor = true;
            this.rbDynamic.CheckedChanged += new System.EventHandler(this.SignalType_CheckedChanged);
            // 
            // rbStatic
            // 
            resources.ApplyResources(this.rbStatic, "rbStatic");
            this.rbStatic.Name = "rbStatic";
            this.rbStatic.TabStop = true;
            this.rbStatic.UseVisualStyleBackColor = true;
            this.rbStatic.CheckedChanged += new System.EventHandler(this.SignalType_CheckedChanged);
            // 
            // gbGeneral
            // 
            this.gbGeneral.Controls.Add(this.btForeground);
            this.gbGeneral.Controls.Add(this.numPosition);
            this.gbGeneral.Controls.Add(this.tbName);
            this.gbGeneral.Controls.Add(this.lbName);
            this.gbGeneral.Controls.Add(this.lbDrawPosition);
            this.gbGeneral.Controls.Add(this.lbForeColor);
            resources.ApplyResources(this.gbGeneral, "gbGeneral");
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.TabStop = false;
            // 
            // btForeground
            // 
            this.btForeground.AllowTransparant = false;
            resources.ApplyResources(this.btForeground, "btForeground");
            this.btForeground.Name = "btForeground";
            this.btForeground.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btForeground.UseVisualStyleBackColor = true;
            // 
            // numPosition
            // 
            resources.ApplyResources(this.numPosition, "numPosition");
            this.numPosition.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numPosition.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.numPosition.Name = "numPosition";
            this.numPosition.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Decimal;
            this.numPosition.ValueChanged += new System.EventHandler(this.numPosition_ValueChanged);
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // lbName
            // 
            resources.ApplyResources(this.lbName, "lbName");
            this.lbName.Name = "lbName";
            // 
            // lbDrawPosition
            // 
            resources.ApplyResources(this.lbDrawPosition, "lbDrawPosition");
            this.lbDrawPosition.Name = "lbDrawPosition";
            // 
            // lbForeColor
            // 
            resources.ApplyResources(this.lbForeColor, "lbForeColor");
            this.lbForeColor.Name = "lbForeColor";
            // 
            // ControlText
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbTextItem);
            this.Name = "ControlText";
            this.Leave += new System.EventHandler(this.ControlText_Leave);
            this.gbTextItem.ResumeLayout(false);
            this.gbAppearance.ResumeLayout(false);
            this.gbAppearance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numX)).EndInit();
            this.gbData.ResumeLayout(false);
            this.gbData.PerformLayout();
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPosition)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox gbTextItem;
        private System.Windows.Forms.GroupBox gbAppearance;
        private System.Windows.Forms.GroupBox gbGeneral;
        private System.Windows.Forms.GroupBox gbData;
        private System.Windows.Forms.Label lbFont;
        private System.Windows.Forms.Label lbForeColor;
        private System.Windows.Forms.Label lbDrawPosition;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.Label lbY;
        private System.Windows.Forms.Label lbX;
        private System.Windows.Forms.RadioButton rbDynamic;
        private System.Windows.Forms.RadioButton rbStatic;
        private qualelia.View.Utility.FormattedNumericUpDown numPosition;
        private System.Windows.Forms.TextBox tbName;
        private qualelia.View.Utility.FormattedNumericUpDown numY;
        private qualelia.View.Utility.FormattedNumericUpDown numX;
        private System.Windows.Forms.RadioButton rbPosCustom;
        private System.Windows.Forms.RadioButton rbPosCorner;
        private System.Windows.Forms.TextBox tbDynamic;
        private System.Windows.Forms.TextBox tbStatic;
        private System.Windows.Forms.TextBox tbPosition;
        private qualelia.View.Utility.ButtonColorEdit btForeground;
        private System.Windows.Forms.TextBox tbFont;
        private qualelia.View.Utility.NumberFormatterControl numFormat;
        private System.Windows.Forms.CheckBox ckDisplayUnit;
    }
}
