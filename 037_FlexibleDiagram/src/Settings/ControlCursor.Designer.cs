namespace FlexibleDiagram.Settings
{
    partial class ControlCursor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCursor));
            this.gbOverview = new System.Windows.Forms.GroupBox();
            this.gbBottomCap = new System.Windows.Forms.GroupBox();
            this.panelBotCap = new System.Windows.Forms.Panel();
            this.numUpDownSizeBot = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbSizeBot = new System.Windows.Forms.Label();
            this.tbPositionBot = new System.Windows.Forms.TextBox();
            this.lbPositionBot = new System.Windows.Forms.Label();
            this.btnImageBot = new System.Windows.Forms.Button();
            this.tbImageBot = new System.Windows.Forms.TextBox();
            this.lbBitmapBot = new System.Windows.Forms.Label();
            this.numUpDownOffsetBot = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbOffsetBot = new System.Windows.Forms.Label();
            this.lbStyleBot = new System.Windows.Forms.Label();
            this.cbStyleBot = new FlexibleDiagram.Settings.CursorComboBox();
            this.checkEnableBot = new System.Windows.Forms.CheckBox();
            this.gbConnection = new System.Windows.Forms.GroupBox();
            this.panelConnection = new System.Windows.Forms.Panel();
            this.cbConnectionStyle = new FlexibleDiagram.Settings.CursorComboBox();
            this.numUpDownPenWidth = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbLineStyle = new System.Windows.Forms.Label();
            this.lbPenWidth = new System.Windows.Forms.Label();
            this.checkConnectionLine = new System.Windows.Forms.CheckBox();
            this.gbTopCap = new System.Windows.Forms.GroupBox();
            this.panelTopCap = new System.Windows.Forms.Panel();
            this.numUpDownSizeTop = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbSizeTop = new System.Windows.Forms.Label();
            this.tbPositionTop = new System.Windows.Forms.TextBox();
            this.lbPositionTop = new System.Windows.Forms.Label();
            this.btnImageTop = new System.Windows.Forms.Button();
            this.tbImageTop = new System.Windows.Forms.TextBox();
            this.lbBitmapTop = new System.Windows.Forms.Label();
            this.numUpDownOffsetTop = new qualelia.View.Utility.FormattedNumericUpDown();
            this.lbOffsetTop = new System.Windows.Forms.Label();
            this.lbStyleTop = new System.Windows.Forms.Label();
            this.cbStyleTop = new FlexibleDiagram.Settings.CursorComboBox();
            this.checkEnableTop = new System.Windows.Forms.CheckBox();
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnColor = new qualelia.View.Utility.ButtonColorEdit();
            this.numDrawPosition = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.lbDrawPos = new System.Windows.Forms.Label();
            this.lbRange = new System.Windows.Forms.Label();
            this.cbxAxis = new System.Windows.Forms.ComboBox();
            this.lbBaseAxis = new System.Windows.Forms.Label();
            this.lbColor = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.gbInteractiveMarker = new System.Windows.Forms.GroupBox();
            this.cbEnable = new System.Windows.Forms.CheckBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.gbOverview.SuspendLayout();
            this.gbBottomCap.SuspendLayout();
            this.panelBotCap.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownSizeBot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownOffsetBot)).BeginInit();
            this.gbConnection.SuspendLayout();
            this.panelConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownPenWidth)).BeginInit();
            this.gbTopCap.SuspendLayout();
            this.panelTopCap.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownSizeTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownOffsetTop)).BeginInit();
            this.gbGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDrawPosition)).BeginInit();
            this.gbInteractiveMarker.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbOverview
            // 
            resources.ApplyResources(this.gbOverview, "gbOverview");
            this.gbOverview.Controls.Add(this.gbBottomCap);
            this.gbOverview.Controls.Add(this.gbConnection);
            this.gbOverview.Controls.Add(this.gbTopCap);
            this.gbOverview.Controls.Add(this.gbGeneral);
            this.gbOverview.Controls.Add(this.gbInteractiveMarker);
            this.gbOverview.Name = "gbOverview";
            this.gbOverview.TabStop = false;
            // 
            // gbBottomCap
            // 
            resources.ApplyResources(this.gbBottomCap, "gbBottomCap");
            this.gbBottomCap.Controls.Add(this.panelBotCap);
            this.gbBottomCap.Controls.Add(this.checkEnableBot);
            this.gbBottomCap.Name = "gbBottomCap";
            this.gbBottomCap.TabStop = false;
            // 
            // panelBotCap
            // 
            resources.ApplyResources(this.panelBotCap, "panelBotCap");
            this.panelBotCap.Controls.Add(this.numUpDownSizeBot);
            this.panelBotCap.Controls.Add(this.lbSizeBot);
            this.panelBotCap.Controls.Add(this.tbPositionBot);
            this.panelBotCap.Controls.Add(this.lbPositionBot);
            this.panelBotCap.Controls.Add(this.btnImageBot);
            this.panelBotCap.Controls.Add(this.tbImageBot);
            this.panelBotCap.Controls.Add(this.lbBitmapBot);
            this.panelBotCap.Controls.Add(this.numUpDownOffsetBot);
            this.panelBotCap.Controls.Add(this.lbOffsetBot);
            this.panelBotCap.Controls.Add(this.lbStyleBot);
            this.panelBotCap.Controls.Add(this.cbStyleBot);
            this.panelBotCap.Name = "panelBotCap";
            // 
            // numUpDownSizeBot
            // 
            resources.ApplyResources(this.numUpDownSizeBot, "numUpDownSizeBot");
            this.numUpDownSizeBot.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numUpDownSizeBot.Name = "numUpDownSizeBot";
            this.numUpDownSizeBot.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Normal;
            this.numUpDownSizeBot.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // lbSizeBot
            // 
            resources.ApplyResources(this.lbSizeBot, "lbSizeBot");
            this.lbSizeBot.Name = "lbSizeBot";
            // 
            // tbPositionBot
            // 
            resources.ApplyResources(this.tbPositionBot, "tbPositionBot");
            this.tbPositionBot.Name = "tbPositionBot";
            // 
            // lbPositionBot
            // 
            resources.ApplyResources(this.lbPositionBot, "lbPositionBot");
            this.lbPositionBot.Name = "lbPositionBot";
            // 
            // btnImageBot
            // 
            resources.ApplyResources(this.btnImageBot, "btnImageBot");
            this.btnImageBot.Name = "btnImageBot";
            this.btnImageBot.UseVisualStyleBackColor = true;
            this.btnImageBot.Click += new System.EventHandler(this.btnImageBot_Click);
            // 
            // tbImageBot
            // 
            resources.ApplyResources(this.tbImageBot, "tbImageBot");
            this.tbImageBot.Name = "tbImageBot";
            // 
            // lbBitmapBot
            // 
            resources.ApplyResources(this.lbBitmapBot, "lbBitmapBot");
            this.lbBitmapBot.Name = "lbBitmapBot";
            // 
            // numUpDownOffsetBot
            // 
            resources.ApplyResources(this.numUpDownOffsetBot, "numUpDownOffsetBot");
            this.numUpDownOffsetBot.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.numUpDownOffsetBot.Name = "numUpDownOffsetBot";
            this.numUpDownOffsetBot.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Normal;
            // 
            // lbOffsetBot
            // 
            resources.ApplyResources(this.lbOffsetBot, "lbOffsetBot");
            this.lbOffsetBot.Name = "lbOffsetBot";
            // 
            // lbStyleBot
            // 
            resources.ApplyResources(this.lbStyleBot, "lbStyleBot");
            this.lbStyleBot.Name = "lbStyleBot";
            // 
            // cbStyleBot
            // 
            this.cbStyleBot.CursorColor = System.Drawing.Color.Empty;
            this.cbStyleBot.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbStyleBot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStyleBot.FormattingEnabled = true;
            resources.ApplyResources(this.cbStyleBot, "cbStyleBot");
            this.cbStyleBot.Name = "cbStyleBot";
            this.cbStyleBot.SelectedIndexChanged += new System.EventHandler(this.cbStyleBot_SelectedIndexChanged);
            // 
            // checkEnableBot
            // 
            resources.ApplyResources(this.checkEnableBot, "checkEnableBot");
            this.checkEnableBot.Name = "checkEnableBot";
            this.checkEnableBot.UseVisualStyleBackColor = true;
            this.checkEnableBot.CheckedChanged += new System.EventHandler(this.checkEnableBot_CheckedChanged);
            // 
            // gbConnection
            // 
            resources.ApplyResources(this.gbConnection, "gbConnection");
            this.gbConnection.Controls.Add(this.panelConnection);
            this.gbConnection.Controls.Add(this.checkConnectionLine);
            this.gbConnection.Name = "gbConnection";
            this.gbConnection.TabStop = false;
            // 
            // panelConnection
            // 
            resources.ApplyResources(this.panelConnection, "panelConnection");
            this.panelConnection.Controls.Add(this.cbConnectionStyle);
            this.panelConnection.Controls.Add(this.numUpDownPenWidth);
            this.panelConnection.Controls.Add(this.lbLineStyle);
            this.panelConnection.Controls.Add(this.lbPenWidth);
            this.panelConnection.Name = "panelConnection";
            // 
            // cbConnectionStyle
            // 
            this.cbConnectionStyle.CursorColor = System.Drawing.Color.Empty;
            this.cbConnectionStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbConnectionStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbConnectionStyle.FormattingEnabled = true;
            resources.ApplyResources(this.cbConnectionStyle, "cbConnectionStyle");
            this.cbConnectionStyle.Name = "cbConnectionStyle";
            // 
            // numUpDownPenWidth
            // 
            resources.ApplyResources(this.numUpDownPenWidth, "numUpDownPenWidth");
            this.numUpDownPenWidth.Name = "numUpDownPenWidth";
            this.numUpDownPenWidth.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Normal;
            // 
            // lbLineStyle
            // 
            resources.ApplyResources(this.lbLineStyle, "lbLineStyle");
            this.lbLineStyle.Name = "lbLineStyle";
            // 
            // lbPenWidth
            // 
            resources.ApplyResources(this.lbPenWidth, "lbPenWidth");
            this.lbPenWidth.Name = "lbPenWidth";
            // 
            // checkConnectionLine
            // 
            resources.ApplyResources(this.checkConnectionLine, "checkConnectionLine");
            this.checkConnectionLine.Name = "checkConnectionLine";
            this.checkConnectionLine.UseVisualStyleBackColor = true;
            this.checkConnectionLine.CheckedChanged += new System.EventHandler(this.checkConnectionLine_CheckedChanged);
            // 
            // gbTopCap
            // 
            resources.ApplyResources(this.gbTopCap, "gbTopCap");
            this.gbTopCap.Controls.Add(this.panelTopCap);
            this.gbTopCap.Controls.Add(this.checkEnableTop);
            this.gbTopCap.Name = "gbTopCap";
            this.gbTopCap.TabStop = false;
            // 
            // panelTopCap
            // 
            resources.ApplyResources(this.panelTopCap, "panelTopCap");
            this.panelTopCap.Controls.Add(this.numUpDownSizeTop);
            this.panelTopCap.Controls.Add(this.lbSizeTop);
            this.panelTopCap.Controls.Add(this.tbPositionTop);
            this.panelTopCap.Controls.Add(this.lbPositionTop);
            this.panelTopCap.Controls.Add(this.btnImageTop);
            this.panelTopCap.Controls.Add(this.tbImageTop);
            this.panelTopCap.Controls.Add(this.lbBitmapTop);
            this.panelTopCap.Controls.Add(this.numUpDownOffsetTop);
            this.panelTopCap.Controls.Add(this.lbOffsetTop);
            this.panelTopCap.Controls.Add(this.lbStyleTop);
            this.panelTopCap.Controls.Add(this.cbStyleTop);
            this.panelTopCap.Name = "panelTopCap";
            // 
            // numUpDownSizeTop
            // 
            resources.ApplyResources(this.numUpDownSizeTop, "numUpDownSizeTop");
            this.numUpDownSizeTop.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numUpDownSizeTop.Name = "numUpDownSizeTop";
            this.numUpDownSizeTop.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Normal;
            this.numUpDownSizeTop.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // lbSizeTop
            // 
            resources.ApplyResources(this.lbSizeTop, "lbSizeTop");
            this.lbSizeTop.Name = "lbSizeTop";
            // 
            // tbPositionTop
            // 
            resources.ApplyResources(this.tbPositionTop, "tbPositionTop");
            this.tbPositionTop.Name = "tbPositionTop";
            // 
            // lbPositionTop
            // 
            resources.ApplyResources(this.lbPositionTop, "lbPositionTop");
            this.lbPositionTop.Name = "lbPositionTop";
            // 
            // btnImageTop
            // 
            resources.ApplyResources(this.btnImageTop, "btnImageTop");
            this.btnImageTop.Name = "btnImageTop";
            this.btnImageTop.UseVisualStyleBackColor = true;
            this.btnImageTop.Click += new System.EventHandler(this.btnImageTop_Click);
            // 
            // tbImageTop
            // 
            resources.ApplyResources(this.tbImageTop, "tbImageTop");
            this.tbImageTop.Name = "tbImageTop";
            // 
            // lbBitmapTop
            // 
            resources.ApplyResources(this.lbBitmapTop, "lbBitmapTop");
            this.lbBitmapTop.Name = "lbBitmapTop";
            // 
            // numUpDownOffsetTop
            // 
            resources.ApplyResources(this.numUpDownOffsetTop, "numUpDownOffsetTop");
            this.numUpDownOffsetTop.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.numUpDownOffsetTop.Name = "numUpDownOffsetTop";
            this.numUpDownOffsetTop.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Normal;
            // 
            // lbOffsetTop
            // 
            resources.ApplyResources(this.lbOffsetTop, "lbOffsetTop");
            this.lbOffsetTop.Name = "lbOffsetTop";
            // 
            // lbStyleTop
            // 
            resources.ApplyResources(this.lbStyleTop, "lbStyleTop");
            this.lbStyleTop.Name = "lbStyleTop";
            // 
            // cbStyleTop
            // 
            this.cbStyleTop.CursorColor = System.Drawing.Color.Empty;
            this.cbStyleTop.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbStyleTop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStyleTop.FormattingEnabled = true;
            resources.ApplyResources(this.cbStyleTop, "cbStyleTop");
            this.cbStyleTop.Name = "cbStyleTop";
            this.cbStyleTop.SelectedIndexChanged += new System.EventHandler(this.cbStyleTop_SelectedIndexChanged);
            // 
            // checkEnableTop
            // 
            resources.ApplyResources(this.checkEnableTop, "checkEnableTop");
            this.checkEnableTop.Name = "checkEnableTop";
            this.checkEnableTop.UseVisualStyleBackColor = true;
            this.checkEnableTop.CheckedChanged += new System.EventHandler(this.checkEnableTop_CheckedChanged);
            // 
            // gbGeneral
            // 
            resources.ApplyResources(this.gbGeneral, "gbGeneral");
            this.gbGeneral.Controls.Add(this.label1);
            this.gbGeneral.Controls.Add(this.btnColor);
            this.gbGeneral.Controls.Add(this.numDrawPosition);
            this.gbGeneral.Controls.Add(this.lbDrawPos);
            this.gbGeneral.Controls.Add(this.lbRange);
            this.gbGeneral.Controls.Add(this.cbxAxis);
            this.gbGeneral.Controls.Add(this.lbBaseAxis);
            this.gbGeneral.Controls.Add(this.lbColor);
            this.gbGeneral.Controls.Add(this.tbName);
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnColor
            // 
            this.btnColor.AllowTransparant = false;
            resources.ApplyResources(this.btnColor, "btnColor");
            this.btnColor.Name = "btnColor";
            this.btnColor.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnColor.UseVisualStyleBackColor = true;
            // 
            // numDrawPosition
            // 
            resources.ApplyResources(this.numDrawPosition, "numDrawPosition");
            this.numDrawPosition.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numDrawPosition.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.numDrawPosition.Name = "numDrawPosition";
            this.numDrawPosition.ValueChanged += new System.EventHandler(this.numDrawPosition_ValueChanged);
            // 
            // lbDrawPos
            // 
            resources.ApplyResources(this.lbDrawPos, "lbDrawPos");
            this.lbDrawPos.Name = "lbDrawPos";
            // 
            // lbRange
            // 
            resources.ApplyResources(this.lbRange, "lbRange");
            this.lbRange.Name = "lbRange";
            // 
            // cbxAxis
            // 
            resources.ApplyResources(this.cbxAxis, "cbxAxis");
            this.cbxAxis.FormattingEnabled = true;
            this.cbxAxis.Name = "cbxAxis";
            this.cbxAxis.SelectedIndexChanged += new System.EventHandler(this.cbxAxis_SelectedIndexChanged);
            // 
            // lbBaseAxis
            // 
            resources.ApplyResources(this.lbBaseAxis, "lbBaseAxis");
            this.lbBaseAxis.Name = "lbBaseAxis";
            // 
            // lbColor
            // 
            resources.ApplyResources(this.lbColor, "lbColor");
            this.lbColor.Name = "lbColor";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // gbInteractiveMarker
            // 
            resources.ApplyResources(this.gbInteractiveMarker, "gbInteractiveMarker");
            this.gbInteractiveMarker.Controls.Add(this.cbEnable);
            this.gbInteractiveMarker.Name = "gbInteractiveMarker";
            this.gbInteractiveMarker.TabStop = false;
            // 
            // cbEnable
            // 
            resources.ApplyResources(this.cbEnable, "cbEnable");
            this.cbEnable.Name = "cbEnable";
            this.cbEnable.UseVisualStyleBackColor = true;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // ControlCursor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbOverview);
            this.Name = "ControlCursor";
            this.gbOverview.ResumeLayout(false);
            this.gbBottomCap.ResumeLayout(false);
            this.gbBottomCap.PerformLayout();
            this.panelBotCap.ResumeLayout(false);
            this.panelBotCap.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownSizeBot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownOffsetBot)).EndInit();
            this.gbConnection.ResumeLayout(false);
            this.gbConnection.PerformLayout();
            this.panelConnection.ResumeLayout(false);
            this.panelConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownPenWidth)).EndInit();
            this.gbTopCap.ResumeLayout(false);
            this.gbTopCap.PerformLayout();
            this.panelTopCap.ResumeLayout(false);
            this.panelTopCap.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownSizeTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDownOffsetTop)).EndInit();
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDrawPosition)).EndInit();
            this.gbInteractiveMarker.ResumeLayout(false);
            this.gbInteractiveMarker.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbOverview;
        private System.Windows.Forms.GroupBox gbGeneral;
        private CursorComboBox cbStyleTop;
        private System.Windows.Forms.Label lbStyleTop;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.GroupBox gbTopCap;
        private System.Windows.Forms.ComboBox cbxAxis;
        private System.Windows.Forms.Label lbBaseAxis;
        private System.Windows.Forms.GroupBox gbBottomCap;
        private System.Windows.Forms.GroupBox gbConnection;
        private CursorComboBox cbConnectionStyle;
        private System.Windows.Forms.Label lbLineStyle;
        private System.Windows.Forms.CheckBox checkConnectionLine;
        private System.Windows.Forms.Panel panelTopCap;
        private System.Windows.Forms.CheckBox checkEnableTop;
        private System.Windows.Forms.Label lbBitmapTop;
        private qualelia.View.Utility.FormattedNumericUpDown numUpDownOffsetTop;
        private System.Windows.Forms.Label lbOffsetTop;
        private System.Windows.Forms.Label lbPositionTop;
        private System.Windows.Forms.Button btnImageTop;
        private System.Windows.Forms.TextBox tbImageTop;
        private System.Windows.Forms.TextBox tbPositionTop;
        private System.Windows.Forms.Panel panelBotCap;
        private System.Windows.Forms.TextBox tbPositionBot;
        private System.Windows.Forms.Label lbPositionBot;
        private System.Windows.Forms.Button btnImageBot;
        private System.Windows.Forms.TextBox tbImageBot;
        private System.Windows.Forms.Label lbBitmapBot;
        private qualelia.View.Utility.FormattedNumericUpDown numUpDownOffsetBot;
        private System.Windows.Forms.Label lbOffsetBot;
        private System.Windows.Forms.Label lbStyleBot;
        private CursorComboBox cbStyleBot;
        private System.Windows.Forms.CheckBox checkEnableBot;
        private qualelia.View.Utility.FormattedNumericUpDown numUpDownPenWidth;
        private System.Windows.Forms.Label lbColor;
        private System.Windows.Forms.Label lbPenWidth;
        private qualelia.View.Utility.FormattedNumericUpDown numUpDownSizeBot;
        private System.Windows.Forms.Label lbSizeBot;
        private qualelia.View.Utility.FormattedNumericUpDown numUpDownSizeTop;
        private System.Windows.Forms.Label lbSizeTop;
        private System.Windows.Forms.Panel panelConnection;
        private System.Windows.Forms.Label lbRange;
        private System.Windows.Forms.ImageList imageList;
        private qualelia.View.Utility.ImmediateNumericUpDown numDrawPosition;
        private System.Windows.Forms.Label lbDrawPos;
        private qualelia.View.Utility.ButtonColorEdit btnColor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbInteractiveMarker;
        private System.Windows.Forms.CheckBox cbEnable;
    }
}
