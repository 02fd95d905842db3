namespace FlexibleDiagram.Settings
{
    partial class ControlVisuals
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlVisuals));
            this.gbLayout = new System.Windows.Forms.GroupBox();
            this.tbPosition = new System.Windows.Forms.TextBox();
            this.lbTextAlignment = new System.Windows.Forms.Label();
            this.comboAlign = new System.Windows.Forms.ComboBox();
            this.lbAlign = new System.Windows.Forms.Label();
            this.checkLegend = new System.Windows.Forms.CheckBox();
            this.checkGridlines = new System.Windows.Forms.CheckBox();
            this.checkToolbar = new System.Windows.Forms.CheckBox();
            this.gbAppearance = new System.Windows.Forms.GroupBox();
            this.pnlCurveColors = new System.Windows.Forms.Panel();
            this.tbFontLegend = new System.Windows.Forms.TextBox();
            this.lbLegendFont = new System.Windows.Forms.Label();
            this.tbFontAxes = new System.Windows.Forms.TextBox();
            this.lbAxisFont = new System.Windows.Forms.Label();
            this.lbCurveColors = new System.Windows.Forms.Label();
            this.btnColorFore = new qualelia.View.Utility.ButtonColorEdit();
            this.lbForeground = new System.Windows.Forms.Label();
            this.btnColorGrid = new qualelia.View.Utility.ButtonColorEdit();
            this.lbGrid = new System.Windows.Forms.Label();
            this.btnColorChart = new qualelia.View.Utility.ButtonColorEdit();
            this.lbChart = new System.Windows.Forms.Label();
            this.btnColorBack = new qualelia.View.Utility.ButtonColorEdit();
            this.lbBackground = new System.Windows.Forms.Label();
            this.gbMisc = new System.Windows.Forms.GroupBox();
            this.gbLayout.SuspendLayout();
            this.gbAppearance.SuspendLayout();
            this.gbMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbLayout
            // 
            this.gbLayout.Controls.Add(this.tbPosition);
            this.gbLayout.Controls.Add(this.lbTextAlignment);
            this.gbLayout.Controls.Add(this.comboAlign);
            this.gbLayout.Controls.Add(this.lbAlign);
            resources.ApplyResources(this.gbLayout, "gbLayout");
            this.gbLayout.Name = "gbLayout";
            this.gbLayout.TabStop = false;
            // 
            // tbPosition
            // 
            resources.ApplyResources(this.tbPosition, "tbPosition");
            this.tbPosition.Name = "tbPosition";
            // 
            // lbTextAlignment
            // 
            resources.ApplyResources(this.lbTextAlignment, "lbTextAlignment");
            this.lbTextAlignment.Name = "lbTextAlignment";
            // 
            // comboAlign
            // 
            this.comboAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAlign.FormattingEnabled = true;
            this.comboAlign.Items.AddRange(new object[] {
            resources.GetString("comboAlign.Items"),
            resources.GetString("comboAlign.Items1")});
            resources.ApplyResources(this.comboAlign, "comboAlign");
            this.comboAlign.Name = "comboAlign";
            this.comboAlign.SelectedIndexChanged += new System.EventHandler(this.comboAlign_SelectedIndexChanged);
            // 
            // lbAlign
            // 
            resources.ApplyResources(this.lbAlign, "lbAlign");
            this.lbAlign.Name = "lbAlign";
            // 
            // checkLegend
            // 
            resources.ApplyResources(this.checkLegend, "checkLegend");
            this.checkLegend.Name = "checkLegend";
            this.checkLegend.UseVisualStyleBackColor = true;
            // 
            // checkGridlines
            // 
            resources.ApplyResources(this.checkGridlines, "checkGridlines");
            this.checkGridlines.Name = "checkGridlines";
            this.checkGridlines.UseVisualStyleBackColor = true;
            // 
            // checkToolbar
            // 
            resources.ApplyResources(this.checkToolbar, "checkToolbar");
            this.checkToolbar.Name = "checkToolbar";
            this.checkToolbar.UseVisualStyleBackColor = true;
            // 
            // gbAppearance
            // 
            this.gbAppearance.Controls.Add(this.pnlCurveColors);
            this.gbAppearance.Controls.Add(this.tbFontLegend);
            this.gbAppearance.Controls.Add(this.lbLegendFont);
            this.gbAppearance.Controls.Add(this.tbFontAxes);
            this.gbAppearance.Controls.Add(this.lbAxisFont);
            this.gbAppearance.Controls.Add(this.lbCurveColors);
            this.gbAppearance.Controls.Add(this.btnColorFore);
            this.gbAppearance.Controls.Add(this.lbForeground);
            this.gbAppearance.Controls.Add(this.btnColorGrid);
            this.gbAppearance.Controls.Add(this.lbGrid);
            this.gbAppearance.Controls.Add(this.btnColorChart);
            this.gbAppearance.Controls.Add(this.lbChart);
            this.gbAppearance.Controls.Add(this.btnColorBack);
            this.gbAppearance.Controls.Add(this.lbBackground);
            resources.ApplyResources(this.gbAppearance, "gbAppearance");
            this.gbAppearance.Name = "gbAppearance";
            this.gbAppearance.TabStop = false;
            // 
            // pnlCurveColors
            // 
            resources.ApplyResources(this.pnlCurveColors, "pnlCurveColors");
            this.pnlCurveColors.Name = "pnlCurveColors";
            // 
            // tbFontLegend
            // 
            resources.ApplyResources(this.tbFontLegend, "tbFontLegend");
            this.tbFontLegend.Name = "tbFontLegend";
            // 
            // lbLegendFont
            // 
            resources.ApplyResources(this.lbLegendFont, "lbLegendFont");
            this.lbLegendFont.Name = "lbLegendFont";
            // 
            // tbFontAxes
            // 
            resources.ApplyResources(this.tbFontAxes, "tbFontAxes");
            this.tbFontAxes.Name = "tbFontAxes";
            // 
            // lbAxisFont
            // 
            resources.ApplyResources(this.lbAxisFont, "lbAxisFont");
            this.lbAxisFont.Name = "lbAxisFont";
            // 
            // lbCurveColors
            // 
            resources.ApplyResources(this.lbCurveColors, "lbCurveColors");
            this.lbCurveColors.Name = "lbCurveColors";
            // 
            // btnColorFore
            // 
            this.btnColorFore.AllowTransparant = false;
            resources.ApplyResources(this.btnColorFore, "btnColorFore");
            this.btnColorFore.Name = "btnColorFore";
            this.btnColorFore.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorFore.UseVisualStyleBackColor = true;
            // 
            // lbForeground
            // 
            resources.ApplyResources(this.lbForeground, "lbForeground");
            this.lbForeground.Name = "lbForeground";
            // 
            // btnColorGrid
            // 
            this.btnColorGrid.AllowTransparant = false;
            resources.ApplyResources(this.btnColorGrid, "btnColorGrid");
            this.btnColorGrid.Name = "btnColorGrid";
            this.btnColorGrid.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorGrid.UseVisualStyleBackColor = true;
            // 
            // lbGrid
            // 
            resources.ApplyResources(this.lbGrid, "lbGrid");
            this.lbGrid.Name = "lbGrid";
            // 
            // btnColorChart
            // 
            this.btnColorChart.AllowTransparant = false;
            resources.ApplyResources(this.btnColorChart, "btnColorChart");
            this.btnColorChart.Name = "btnColorChart";
            this.btnColorChart.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorChart.UseVisualStyleBackColor = true;
            // 
            // lbChart
            // 
            resources.ApplyResources(this.lbChart, "lbChart");
            this.lbChart.Name = "lbChart";
            // 
            // btnColorBack
            // 
            this.btnColorBack.AllowTransparant = false;
            resources.ApplyResources(this.btnColorBack, "btnColorBack");
            this.btnColorBack.Name = "btnColorBack";
            this.btnColorBack.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnColorBack.UseVisualStyleBackColor = true;
            // 
            // lbBackground
            // 
            resources.ApplyResources(this.lbBackground, "lbBackground");
            this.lbBackground.Name = "lbBackground";
            // 
            // gbMisc
            // 
            this.gbMisc.Controls.Add(this.checkLegend);
            this.gbMisc.Controls.Add(this.checkToolbar);
            this.gbMisc.Controls.Add(this.checkGridlines);
            resources.ApplyResources(this.gbMisc, "gbMisc");
            this.gbMisc.Name = "gbMisc";
            this.gbMisc.TabStop = false;
            // 
            // ControlVisuals
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbAppearance);
            this.Controls.Add(this.gbLayout);
            this.Controls.Add(this.gbMisc);
            this.Name = "ControlVisuals";
            this.gbLayout.ResumeLayout(false);
            this.gbLayout.PerformLayout();
            this.gbAppearance.ResumeLayout(false);
            this.gbAppearance.PerformLayout();
            this.gbMisc.ResumeLayout(false);
            this.gbMisc.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbLayout;
        private System.Windows.Forms.CheckBox checkLegend;
        private System.Windows.Forms.CheckBox checkGridlines;
        private System.Windows.Forms.CheckBox checkToolbar;
        private System.Windows.Forms.ComboBox comboAlign;
        private System.Windows.Forms.Label lbAlign;
        private System.Windows.Forms.GroupBox gbAppearance;
        private System.Windows.Forms.TextBox tbFontLegend;
        private System.Windows.Forms.Label lbLegendFont;
        private System.Windows.Forms.TextBox tbFontAxes;
        private System.Windows.Forms.Label lbAxisFont;
        private System.Windows.Forms.Label lbCurveColors;
        private qualelia.View.Utility.ButtonColorEdit btnColorFore;
        private System.Windows.Forms.Label lbForeground;
        private qualelia.View.Utility.ButtonColorEdit btnColorGrid;
        private System.Windows.Forms.Label lbGrid;
        private qualelia.View.Utility.ButtonColorEdit btnColorChart;
        private System.Windows.Forms.Label lbChart;
        private qualelia.View.Utility.ButtonColorEdit btnColorBack;
        private System.Windows.Forms.GroupBox gbMisc;
        private System.Windows.Forms.TextBox tbPosition;
        private System.Windows.Forms.Label lbTextAlignment;
        private System.Windows.Forms.Label lbBackground;
        private System.Windows.Forms.Panel pnlCurveColors;
    }
}
