using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using qualelia.View.Utility;

namespace qualelia.View.selleTro.Settings
{
    /// <summary>
    /// Settings page for one scope manager. It edits the settings object passed in and writes it
    /// back only in SaveProperties.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    internal class ControlMain : System.Windows.Forms.UserControl, IViewPropertyControl
    {
        private bool showingDefaults;
        GenericValueEditor edFont;
        ScopeManagerSettings settings;
        List<ButtonColorEdit> btnColorEdits;

        System.ComponentModel.IContainer components;

        System.Windows.Forms.GroupBox gbBuffering;
        System.Windows.Forms.CheckBox checkOverview;
        System.Windows.Forms.GroupBox gbAppearance;
        private ButtonColorEdit btnColorFore;
        private System.Windows.Forms.Label label5;
        private ButtonColorEdit btnColorGrid;
        private System.Windows.Forms.Label lbGridColor;
        private ButtonColorEdit btnColorChart;
        private ButtonColorEdit btnColorBack;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblSignalColors;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbFont;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown udMemLength;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox ckMarkValue;
        private System.Windows.Forms.CheckBox ckMarkBase;
        private System.Windows.Forms.CheckBox checkGridlines;
        private System.Windows.Forms.CheckBox checkToolbar;
        private System.Windows.Forms.GroupBox gbMisc;
        private System.Windows.Forms.TextBox tbImage;
        private System.Windows.Forms.Button btnImage;
        private System.Windows.Forms.CheckBox checkImage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkImageRect;
        private System.Windows.Forms.Label lblX1;
        private System.Windows.Forms.NumericUpDown udImageX1;
        private System.Windows.Forms.Label lblY2;
        private System.Windows.Forms.NumericUpDown udImageY2;
        private System.Windows.Forms.Label lblY1;
        private System.Windows.Forms.NumericUpDown udImageY1;
        private System.Windows.Forms.Label lblX2;
        private System.Windows.Forms.NumericUpDown udImageX2;
        private System.Windows.Forms.Panel pnlChartImage;    
        
        public ControlMain(bool showingDefaults, bool colorsOnly, ScopeManagerSettings settings)
        {
            InitializeComponent();

            edFont = new GenericValueEditor(typeof(Font));
            edFont.Location = tbFont.Location;
            edFont.Anchor = tbFont.Anchor;
            edFont.Size = tbFont.Size;
            tbFont.Parent.Controls.Add(edFont);
            // The placeholder text box is detached only after its layout has been copied to the
            // font editor, which takes its place in the same parent. Its Location stays readable
            // afterwards, so the colour grid below can still use it.
            tbFont.Parent = null;

            this.showingDefaults = showingDefaults;

            this.settings = settings;

            btnColorEdits = new List<ButtonColorEdit>();
            ButtonColorEdit colorEdit;
            int clrX = tbFont.Location.X;
            // Centres the 25 px buttons on the label's middle. A label at Y = 100 that is 14 px
            // high gives 100 + 7 − 12 = 95.
            int clrY = lblSignalColors.Location.Y + lblSignalColors.Size.Height/2 - 12;             
            for (int i = 0; i < settings.resourcesSettings.curveColors.Length; i++)
            {
                colorEdit = new ButtonColorEdit();
                // The Tag holds the curve index that Load and Save use to map each button back to
                // curveColors.
                colorEdit.Tag = i;
                colorEdit.TabIndex = 5 + i;
                colorEdit.Size = new System.Drawing.Size(25, 25);
                // Eight buttons per row, 40 px apart across and 30 px down. For example, index 10
                // sits in column 2 of row 1, at (clrX + 80, clrY + 30).
                colorEdit.Location = new System.Drawing.Point(clrX + (i%8) * 40, clrY + (i / 8) * 30);
                btnColorEdits.Add(colorEdit);
                gbAppearance.Controls.Add(colorEdit);
            }

            if (showingDefaults)
            {
                // The image panel is hidden for defaults, but its controls are still loaded and
                // saved.
                pnlChartImage.Visible = false;
            }

            if (colorsOnly)
            {
                gbMisc.Visible = false;
                gbBuffering.Visible = false;
                // With the other groups hidden, the appearance group moves up into the buffering
                // group's place.
                gbAppearance.Location = gbBuffering.Location;
            }

        }

        #region IViewPropertyControl Members

        public void LoadProperties()
        {
            checkOverview.Checked = settings.generalSettings.showOverview;
            checkToolbar.Checked = settings.generalSettings.showToolbar;
            checkGridlines.Checked = settings.generalSettings.showGridlines;

            ckMarkBase.Checked = settings.markerSettings.showBaseMarkers;
            ckMarkValue.Checked = settings.markerSettings.showValueMarkers;
            
            udMemLength.Minimum = (decimal)settings.axisBaseSettings.memoryMin;
            udMemLength.Maximum = (decimal)settings.axisBaseSettings.memoryMax;
            // Minimum and Maximum are set before Value, and the stored range is clamped to them,
            // because NumericUpDown throws when Value falls outside its limits.
            udMemLength.Value = Math.Min(udMemLength.Maximum, Math.Max(udMemLength.Minimum, (decimal)settings.axisBaseSettings.memoryRange));

            btnColorBack.SelectedColor = settings.resourcesSettings.backColor;
            btnColorChart.SelectedColor = settings.resourcesSettings.chartColor;
            btnColorGrid.SelectedColor = settings.resourcesSettings.gridColor;
            btnColorFore.SelectedColor = settings.resourcesSettings.foreColor;
            edFont.Value = settings.resourcesSettings.font;

            foreach (ButtonColorEdit colorEditor in this.btnColorEdits)
            {
                colorEditor.SelectedColor = settings.resourcesSettings.curveColors[(int)colorEditor.Tag];
            }

            tbImage.Text = settings.resourcesSettings.pathChartImg;
            checkImage.Checked = settings.resourcesSettings.useChartImg;
            checkImageRect.Checked = settings.resourcesSettings.useChartImgRect;
            // The coordinate boxes are limited to ±999999 in the designer, so stored points are
            // clamped to that range rather than making Value throw.
            udImageX1.Value = Math.Min(udImageX1.Maximum, Math.Max(udImageX1.Minimum, new decimal(settings.resourcesSettings.chartImgPoint1.X)));
            udImageY1.Value = Math.Min(udImageY1.Maximum, Math.Max(udImageY1.Minimum, new decimal(settings.resourcesSettings.chartImgPoint1.Y)));
            udImageX2.Value = Math.Min(udImageX2.Maximum, Math.Max(udImageX2.Minimum, new decimal(settings.resourcesSettings.chartImgPoint2.X)));
            udImageY2.Value = Math.Min(udImageY2.Maximum, Math.Max(udImageY2.Minimum, new decimal(settings.resourcesSettings.chartImgPoint2.Y)));

        }

        public void SaveProperties()
        {
            settings.generalSettings.showOverview = checkOverview.Checked;
            settings.generalSettings.showToolbar = checkToolbar.Checked;
            settings.generalSettings.showGridlines = checkGridlines.Checked;

            settings.markerSettings.showBaseMarkers = ckMarkBase.Checked;
            settings.markerSettings.showValueMarkers = ckMarkValue.Checked;
            
            // The cast to int drops any fraction of the spin box value.
            settings.axisBaseSettings.memoryRange = (int)this.udMemLength.Value;

            settings.resourcesSettings.backColor = this.btnColorBack.SelectedColor;
            settings.resourcesSettings.chartColor = this.btnColorChart.SelectedColor;
            settings.resourcesSettings.gridColor = this.btnColorGrid.SelectedColor;
            settings.resourcesSettings.foreColor = this.btnColorFore.SelectedColor;            
            settings.resourcesSettings.font = (Font)edFont.Value;

            foreach (ButtonColorEdit colorEditor in this.btnColorEdits)
            {
                settings.resourcesSettings.curveColors[(int)colorEditor.Tag] = colorEditor.SelectedColor;
            }

            settings.resourcesSettings.pathChartImg = tbImage.Text;
            settings.resourcesSettings.useChartImg = checkImage.Checked;
            settings.resourcesSettings.useChartImgRect = checkImageRect.Checked;
            // Narrowing from decimal to float can round values that have many digits.
            settings.resourcesSettings.chartImgPoint1.X = (float)udImageX1.Value;
            settings.resourcesSettings.chartImgPoint1.Y = (float)udImageY1.Value;
            settings.resourcesSettings.chartImgPoint2.X = (float)udImageX2.Value;
            settings.resourcesSettings.chartImgPoint2.Y = (float)udImageY2.Value;
        
            // Only the defaults page writes to the registry. Otherwise the changes stay in the
            // shared settings object.
            if (showingDefaults)
            {
                settings.axisBaseSettings.SaveToRegistry();
                settings.generalSettings.SaveToRegistry();
                settings.markerSettings.SaveToRegistry();
                settings.resourcesSettings.SaveToRegistry();
            }
        }

        /// <summary>
        /// Nothing needs undoing, because settings change only in SaveProperties.
        /// </summary>
        public void CancelProperties()
        {

        }

        public void CloseProperties()
        {

        }

        #endregion
        
        #region Component Designer generated code

        private void btnImage_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Multiselect = false;
            // Starts the file dialog at the path that is currently entered.
            dialog.FileName = tbImage.Text;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                tbImage.Text = dialog.FileName;
            }
            dialog.Dispose();
        }

        /// <summary>
        /// The area options are enabled only while a chart image is in use.
        /// </summary>
        private void checkImage_CheckedChanged(object sender, EventArgs e)
        {
            checkImageRect.Enabled = checkImage.Checked;
            udImageX1.Enabled = checkImage.Checked;
            udImageX2.Enabled = checkImage.Checked;
            udImageY1.Enabled = checkImage.Checked;
            udImageY2.Enabled = checkImage.Checked;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMain));
            this.gbBuffering = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.udMemLength = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.ckMarkValue = new System.Windows.Forms.CheckBox();
            this.ckMarkBase = new System.Windows.Forms.CheckBox();
            this.checkOverview = new System.Windows.Forms.CheckBox();
            this.gbAppearance = new System.Windows.Forms.GroupBox();
            this.pnlChartImage = new System.Windows.Forms.Panel();
            this.tbImage = new System.Windows.Forms.TextBox();
            this.lblY2 = new System.Windows.Forms.Label();
            this.btnImage = new System.Windows.Forms.Button();
            this.udImageY2 = new System.Windows.Forms.NumericUpDown();
            this.checkImage = new System.Windows.Forms.CheckBox();
            this.lblY1 = new System.Windows.Forms.Label();
            this.checkImageRect = new System.Windows.Forms.CheckBox();
            this.udImageY1 = new System.Windows.Forms.NumericUpDown();
            this.udImageX1 = new System.Windows.Forms.NumericUpDown();
            this.lblX2 = new System.Windows.Forms.Label();
            this.lblX1 = new System.Windows.Forms.Label();
            this.udImageX2 = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.tbFont = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lblSignalColors = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lbGridColor = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkToolbar = new System.Windows.Forms.CheckBox();
            this.checkGridlines = new System.Windows.Forms.CheckBox();
            this.gbMisc = new System.Windows.Forms.GroupBox();
            this.btnColorFore = new qualelia.View.Utility.ButtonColorEdit();
            this.btnColorGrid = new qualelia.View.Utility.ButtonColorEdit();
            this.btnColorChart = new qualelia.View.Utility.ButtonColorEdit();
            this.btnColorBack = new qualelia.View.Utility.ButtonColorEdit();
            this.gbBuffering.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMemLength)).BeginInit();
            this.gbAppearance.SuspendLayout();
            this.pnlChartImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udImageY2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udImageY1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udImageX1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udImageX2)).BeginInit();
            this.gbMisc.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbBuffering
            // 
            resources.ApplyResources(this.gbBuffering, "gbBuffering");
            this.gbBuffering.Controls.Add(this.label8);
            this.gbBuffering.Controls.Add(this.udMemLength);
            this.gbBuffering.Controls.Add(this.label6);
            this.gbBuffering.Name = "gbBuffering";
            this.gbBuffering.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // udMemLength
            // 
            resources.ApplyResources(this.udMemLength, "udMemLength");
            this.udMemLength.Name = "udMemLength";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // ckMarkValue
            // 
            resources.ApplyResources(this.ckMarkValue, "ckMarkValue");
            this.ckMarkValue.Name = "ckMarkValue";
            this.ckMarkValue.UseVisualStyleBackColor = true;
            // 
            // ckMarkBase
            // 
            resources.ApplyResources(this.ckMarkBase, "ckMarkBase");
            this.ckMarkBase.Name = "ckMarkBase";
            this.ckMarkBase.UseVisualStyleBackColor = true;
            // 
            // checkOverview
            // 
            resources.ApplyResources(this.checkOverview, "checkOverview");
            this.checkOverview.Name = "checkOverview";
            this.checkOverview.UseVisualStyleBackColor = true;
            // 
            // gbAppearance
            // 
            resources.ApplyResources(this.gbAppearance, "gbAppearance");
            this.gbAppearance.Controls.Add(this.pnlChartImage);
            this.gbAppearance.Controls.Add(this.label1);
            this.gbAppearance.Controls.Add(this.tbFont);
            this.gbAppearance.Controls.Add(this.label7);
            this.gbAppearance.Controls.Add(this.lblSignalColors);
            this.gbAppearance.Controls.Add(this.btnColorFore);
            this.gbAppearance.Controls.Add(this.label5);
            this.gbAppearance.Controls.Add(this.btnColorGrid);
            this.gbAppearance.Controls.Add(this.lbGridColor);
            this.gbAppearance.Controls.Add(this.btnColorChart);
            this.gbAppearance.Controls.Add(this.btnColorBack);
            this.gbAppearance.Controls.Add(this.label2);
            this.gbAppearance.Name = "gbAppearance";
            this.gbAppearance.TabStop = false;
            // 
            // pnlChartImage
            // 
            this.pnlChartImage.Controls.Add(this.tbImage);
            this.pnlChartImage.Controls.Add(this.lblY2);
            this.pnlChartImage.Controls.Add(this.btnImage);
            this.pnlChartImage.Controls.Add(this.udImageY2);
            this.pnlChartImage.Controls.Add(this.checkImage);
            this.pnlChartImage.Controls.Add(this.lblY1);
            this.pnlChartImage.Controls.Add(this.checkImageRect);
            this.pnlChartImage.Controls.Add(this.udImageY1);
            this.pnlChartImage.Controls.Add(this.udImageX1);
            this.pnlChartImage.Controls.Add(this.lblX2);
            this.pnlChartImage.Controls.Add(this.lblX1);
            this.pnlChartImage.Controls.Add(this.udImageX2);
            resources.ApplyResources(this.pnlChartImage, "pnlChartImage");
            this.pnlChartImage.Name = "pnlChartImage";
            // 
            // tbImage
            // 
            resources.ApplyResources(this.tbImage, "tbImage");
            this.tbImage.Name = "tbImage";
            // 
            // lblY2
            // 
            resources.ApplyResources(this.lblY2, "lblY2");
            this.lblY2.Name = "lblY2";
            // 
            // btnImage
            // 
            resources.ApplyResources(this.btnImage, "btnImage");
            this.btnImage.Name = "btnImage";
            this.btnImage.UseVisualStyleBackColor = true;
            this.btnImage.Click += new System.EventHandler(this.btnImage_Click);
            // 
            // udImageY2
            // 
            this.udImageY2.DecimalPlaces = 3;
            resources.ApplyResources(this.udImageY2, "udImageY2");
            this.udImageY2.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.udImageY2.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.udImageY2.Name = "udImageY2";
            this.udImageY2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkImage
            // 
            resources.ApplyResources(this.checkImage, "checkImage");
            this.checkImage.Name = "checkImage";
            this.checkImage.UseVisualStyleBackColor = true;
            this.checkImage.CheckedChanged += new System.EventHandler(this.checkImage_CheckedChanged);
            // 
            // lblY1
            // 
            resources.ApplyResources(this.lblY1, "lblY1");
            this.lblY1.Name = "lblY1";
            // 
            // checkImageRect
            // 
            resources.ApplyResources(this.checkImageRect, "checkImageRect");
            this.checkImageRect.Name = "checkImageRect";
            this.checkImageRect.UseVisualStyleBackColor = true;
            // 
            // udImageY1
            // 
            this.udImageY1.DecimalPlaces = 3;
            resources.ApplyResources(this.udImageY1, "udImageY1");
            this.udImageY1.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.udImageY1.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.udImageY1.Name = "udImageY1";
            this.udImageY1.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // udImageX1
            // 
            this.udImageX1.DecimalPlaces = 3;
            resources.ApplyResources(this.udImageX1, "udImageX1");
            this.udImageX1.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.udImageX1.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.udImageX1.Name = "udImageX1";
            this.udImageX1.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // lblX2
            // 
            resources.ApplyResources(this.lblX2, "lblX2");
            this.lblX2.Name = "lblX2";
            // 
            // lblX1
            // 
            resources.ApplyResources(this.lblX1, "lblX1");
            this.lblX1.Name = "lblX1";
            // 
            // udImageX2
            // 
            this.udImageX2.DecimalPlaces = 3;
            resources.ApplyResources(this.udImageX2, "udImageX2");
            this.udImageX2.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.udImageX2.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.udImageX2.Name = "udImageX2";
            this.udImageX2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbFont
            // 
            resources.ApplyResources(this.tbFont, "tbFont");
            this.tbFont.Name = "tbFont";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblSignalColors
            // 
            resources.ApplyResources(this.lblSignalColors, "lblSignalColors");
            this.lblSignalColors.Name = "lblSignalColors";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lbGridColor
            // 
            resources.ApplyResources(this.lbGridColor, "lbGridColor");
            this.lbGridColor.Name = "lbGridColor";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkToolbar
            // 
            resources.ApplyResources(this.checkToolbar, "checkToolbar");
            this.checkToolbar.Name = "checkToolbar";
            this.checkToolbar.UseVisualStyleBackColor = true;
            // 
            // checkGridlines
            // 
            resources.ApplyResources(this.checkGridlines, "checkGridlines");
            this.checkGridlines.Name = "checkGridlines";
            this.checkGridlines.UseVisualStyleBackColor = true;
            // 
            // gbMisc
            // 
            resources.ApplyResources(this.gbMisc, "gbMisc");
            this.gbMisc.Controls.Add(this.checkGridlines);
            this.gbMisc.Controls.Add(this.ckMarkBase);
            this.gbMisc.Controls.Add(this.checkOverview);
            this.gbMisc.Controls.Add(this.checkToolbar);
            this.gbMisc.Controls.Add(this.ckMarkValue);
            this.gbMisc.Name = "gbMisc";
            this.gbMisc.TabStop = false;
            // 
            // btnColorFore
            // 
            this.btnColorFore.AllowTransparant = false;
            resources.ApplyResources(this.btnColorFore, "btnColorFore");
            this.btnColorFore.Name = "btnColorFore";
            this.btnColorFore.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnColorFore.UseVisualStyleBackColor = true;
            // 
            // btnColorGrid
            // 
            this.btnColorGrid.AllowTransparant = false;
            resources.ApplyResources(this.btnColorGrid, "btnColorGrid");
            this.btnColorGrid.Name = "btnColorGrid";
            this.btnColorGrid.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnColorGrid.UseVisualStyleBackColor = true;
            // 
            // btnColorChart
            // 
            this.btnColorChart.AllowTransparant = false;
            resources.ApplyResources(this.btnColorChart, "btnColorChart");
            this.btnColorChart.Name = "btnColorChart";
            this.btnColorChart.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnColorChart.UseVisualStyleBackColor = true;
            // 
            // btnColorBack
            // 
            this.btnColorBack.AllowTransparant = false;
            resources.ApplyResources(this.btnColorBack, "btnColorBack");
            this.btnColorBack.Name = "btnColorBack";
            this.btnColorBack.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnColorBack.UseVisualStyleBackColor = true;
            // 
            // ControlMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbMisc);
            this.Controls.Add(this.gbAppearance);
            this.Controls.Add(this.gbBuffering);
            this.Name = "ControlMain";
            this.gbBuffering.ResumeLayout(false);
            this.gbBuffering.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMemLength)).EndInit();
            this.gbAppearance.ResumeLayout(false);
            this.gbAppearance.PerformLayout();
            this.pnlChartImage.ResumeLayout(false);
            this.pnlChartImage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udImageY2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udImageY1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udImageX1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udImageX2)).EndInit();
            this.gbMisc.ResumeLayout(false);
            this.gbMisc.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
