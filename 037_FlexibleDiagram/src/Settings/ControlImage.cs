/*
 * Shows and edits one image item's settings in a properties panel. LoadProperties copies the
 * ItemImageSettings values into the controls, and SaveProperties writes them back; SaveProperties
 * also runs whenever focus leaves this control. The name and draw position are written at once as
 * they change, and an FDPropertiesForm parent is then told to refresh its selected node. The size
 * radio buttons and the fill combo enable or disable the panels and opacity slider that depend on
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using qualelia.View.Utility;

namespace FlexibleDiagram.Settings
{
	internal class ControlImage : UserControl, qualelia.View.Utility.IViewPropertyControl, IControlItem
	{
        ManagerSettings settings;
        private ItemImageSettings imageSettings;
        bool configurePreferences;

        public ControlImage(ManagerSettings managerSettings, ItemImageSettings imageSettings, bool configurePreferences)
        {
            InitializeComponent();

            // This must run after InitializeComponent, because it narrows the ranges the designer
            // set (the draw position goes from ±100000 to ±1000).
            InitnumUpDown();

            settings = managerSettings;
            this.imageSettings = imageSettings;
            this.configurePreferences = configurePreferences;
        }

        private void InitnumUpDown()
        {
            numDrawPosition.Minimum = -1000;
            numDrawPosition.Maximum = 1000;
            numDrawPosition.Increment = 1;

            numWidth.Maximum = 5000;
            numWidth.Minimum = 1;
            numWidth.Increment = 1;

            numHeight.Maximum = 5000;
            numHeight.Minimum = 1;
            numHeight.Increment = 1;

            numXPos.Maximum = 5000;
            numXPos.Minimum = 0;
            numXPos.Increment = 1;

            numYPos.Maximum = 5000;
            numYPos.Minimum = 0;
            numYPos.Increment = 1;
        }

        #region IProperties interface

        /// <summary>
        /// Each settings value must fall inside the range of its control, since a NumericUpDown or
        /// TrackBar throws when Value is set outside Minimum..Maximum. For example, a Height of 0
        /// fails because numHeight's Minimum is 1, and an Intensity above 100 fails on the
        /// trackbar.
        /// </summary>
        public void LoadProperties()
        {
            // The combo's item order must match the FillStyle values, because the index and the
            // enum are cast to each other directly.
            cbFill.SelectedIndex = (int)imageSettings.FillStyle;

            gbOverview.Text= Properties.Resources.Image + " '" +imageSettings.Name + "'";

            tbName.Text = imageSettings.Name;
           
            if (imageSettings.SizeMode == SizeMode.InChart)
                rbToChart.Checked = true;
            else if (imageSettings.SizeMode == SizeMode.Original)
                rbOrigSize.Checked = true;
            else if (imageSettings.SizeMode == SizeMode.Manual)
                rbManualSize.Checked = true;

            numHeight.Value = imageSettings.Height;

            numWidth.Value = imageSettings.Width;

            numXPos.Value = imageSettings.X_Position;

            numYPos.Value = imageSettings.Y_Position;

            tbImage.Text = imageSettings.PathItemImage;

            numDrawPosition.Value = imageSettings.DrawPosition;

            trackbOpacity.Value = imageSettings.Intensity;
            // The tooltip is refreshed here as well as in the scroll handler, so it shows the
            // loaded value before the user has dragged.
            tTOpacity.SetToolTip(trackbOpacity, trackbOpacity.Value.ToString() + "%");

            ckSaveInLayout.Checked = imageSettings.SaveInLayout;

        }

        /// <summary>
        /// Width and Height are written only in manual size mode, so the other modes keep whatever
        /// size was stored before.
        /// </summary>
        public void SaveProperties()
        {
            imageSettings.FillStyle = (FillStyle)cbFill.SelectedIndex;

            imageSettings.PathItemImage = tbImage.Text;

            imageSettings.DrawPosition = (int)numDrawPosition.Value;

            if (rbToChart.Checked)
                imageSettings.SizeMode = SizeMode.Enlarge;
            else if (rbOrigSize.Checked)
                imageSettings.SizeMode = SizeMode.Original;
            else if (rbManualSize.Checked)
            {
                imageSettings.SizeMode = SizeMode.Manual;
                imageSettings.Width = (int)numWidth.Value;
                imageSettings.Height = (int)numHeight.Value;
            }

            imageSettings.X_Position = (int)numXPos.Value;
            imageSettings.Y_Position = (int)numYPos.Value;

            imageSettings.Intensity = trackbOpacity.Value;

            imageSettings.SaveInLayout = ckSaveInLayout.Checked;
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }
        #endregion

        private void btnImage_Click(object sender, EventArgs e)
        {
            // The dialog starts on the current path, and the text box changes only when the user
            // confirms with OK.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;

            openFileDialog.FileName = tbImage.Text;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                tbImage.Text = openFileDialog.FileName;
            }

            openFileDialog.Dispose();
        }

        /// <summary>
        /// Leaving the control saves every field, so switching to another item in the parent form
        /// keeps the edits without an explicit save.
        /// </summary>
        private void ControlImage_Leave(object sender, EventArgs e)
        {
            SaveProperties();
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            imageSettings.Name = tbName.Text;
            // A single "&" in a GroupBox caption marks a mnemonic, so it is doubled to display the
            // name literally.
            gbOverview.Text = Properties.Resources.Image + " '" + imageSettings.Name.Replace("&", "&&") + "'";
            if (ParentForm is FDPropertiesForm)
                (ParentForm as FDPropertiesForm).UpdateItemNameOfSelectedNode();
        }

        /// <summary>
        /// This handler is wired to all three size radio buttons. The position panel is disabled
        /// only in the fit-to-chart mode, and the width and height panel is enabled only in manual
        /// mode.
        /// </summary>
        private void rbManualSize_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = !rbToChart.Checked;
            pnlLocation.Enabled = enabled;
            lbPosition.Enabled = enabled;
            pnlManual.Enabled = rbManualSize.Checked;
        }

        private void tbName_Enter(object sender, EventArgs e)
        {
            // Selects the whole name on entry so that typing replaces it.
            tbName.Select(0, imageSettings.Name.Length);
        }

        private void tbImage_TextChanged(object sender, EventArgs e)
        {

        }

        private void numDrawPosition_ValueChanged(object sender, EventArgs e)
        {
            imageSettings.DrawPosition = (int)numDrawPosition.Value;
            if (ParentForm is FDPropertiesForm)
                (ParentForm as FDPropertiesForm).UpdateItemNameOfSelectedNode();
        }

        private void trackbOpacity_Scroll(object sender, EventArgs e)
        {
            // Snaps the slider to the nearest tick. With TickFrequency 10, a value of 84 gives
            // 8.4, which rounds to 8 and becomes 80. Math.Round rounds halves to even by default,
            // so 85 gives 8.5, which rounds to 8 and becomes 80.
            int nValue = Convert.ToInt32(Math.Round(trackbOpacity.Value / (double)trackbOpacity.TickFrequency));

            trackbOpacity.Value = nValue * trackbOpacity.TickFrequency;
            
            tTOpacity.SetToolTip(trackbOpacity, trackbOpacity.Value.ToString() + "%");
        }

        private void cbFill_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Opacity is enabled only for the third fill entry, at index 2.
            bool enabled = cbFill.SelectedIndex == 2;

            lbOpacity.Enabled = enabled;
            trackbOpacity.Enabled = enabled;
        }

        #region IControlItem Members

        /// <summary>
        /// Returns the same ItemImageSettings instance that this control edits, so the changes
        /// written by the handlers are visible through it.
        /// </summary>
        public IItemSettings ItemSettings
        {
            get { return imageSettings; }
        }

        #endregion

        /// <summary>
        /// The components container owns the tooltip, so disposing it also releases the tooltip.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlImage));
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.numDrawPosition = new qualelia.View.Utility.ImmediateNumericUpDown();
            this.lbDrawPos = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lbName = new System.Windows.Forms.Label();
            this.lbOpacity = new System.Windows.Forms.Label();
            this.trackbOpacity = new System.Windows.Forms.TrackBar();
            this.cbFill = new System.Windows.Forms.ComboBox();
            this.lbFill = new System.Windows.Forms.Label();
            this.lbImage = new System.Windows.Forms.Label();
            this.btnImage = new System.Windows.Forms.Button();
            this.tbImage = new System.Windows.Forms.TextBox();
            this.lbYPosition = new System.Windows.Forms.Label();
            this.lbXPosition = new System.Windows.Forms.Label();
            this.gbSize = new System.Windows.Forms.GroupBox();
            this.lbPosition = new System.Windows.Forms.Label();
            this.rbManualSize = new System.Windows.Forms.RadioButton();
            this.pnlLocation = new System.Windows.Forms.Panel();
            this.numYPos = new qualelia.View.Utility.FormattedNumericUpDown();
            this.numXPos = new qualelia.View.Utility.FormattedNumericUpDown();
            this.rbOrigSize = new System.Windows.Forms.RadioButton();
            this.rbToChart = new System.Windows.Forms.RadioButton();
            this.pnlManual = new System.Windows.Forms.Panel();
            this.lbHeight = new System.Windows.Forms.Label();
            this.lbWidth = new System.Windows.Forms.Label();
            this.numWidth = new qualelia.View.Utility.FormattedNumericUpDown();
            this.numHeight = new qualelia.View.Utility.FormattedNumericUpDown();
            this.gbOverview = new System.Windows.Forms.GroupBox();
            this.gbImage = new System.Windows.Forms.GroupBox();
            this.ckSaveInLayout = new System.Windows.Forms.CheckBox();
            this.tTOpacity = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.gbGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDrawPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackbOpacity)).BeginInit();
            this.gbSize.SuspendLayout();
            this.pnlLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXPos)).BeginInit();
            this.pnlManual.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            this.gbOverview.SuspendLayout();
            this.gbImage.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbGeneral
            // 
            this.gbGeneral.Controls.Add(this.numDrawPosition);
            this.gbGeneral.Controls.Add(this.lbDrawPos);
            this.gbGeneral.Controls.Add(this.tbName);
            this.gbGeneral.Controls.Add(this.lbName);
            resources.ApplyResources(this.gbGeneral, "gbGeneral");
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.TabStop = false;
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
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            this.tbName.Enter += new System.EventHandler(this.tbName_Enter);
            // 
            // lbName
            // 
            resources.ApplyResources(this.lbName, "lbName");
            this.lbName.Name = "lbName";
            // 
            // lbOpacity
            // 
            resources.ApplyResources(this.lbOpacity, "lbOpacity");
            this.lbOpacity.Name = "lbOpacity";
            // 
            // trackbOpacity
            // 
            resources.ApplyResources(this.trackbOpacity, "trackbOpacity");
            this.trackbOpacity.LargeChange = 10;
            this.trackbOpacity.Maximum = 100;
            this.trackbOpacity.Name = "trackbOpacity";
            this.trackbOpacity.SmallChange = 10;
            this.trackbOpacity.TickFrequency = 10;
            this.trackbOpacity.Value = 80;
            this.trackbOpacity.Scroll += new System.EventHandler(this.trackbOpacity_Scroll);
            // 
            // cbFill
            // 
            this.cbFill.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFill.FormattingEnabled = true;
            this.cbFill.Items.AddRange(new object[] {
            resources.GetString("cbFill.Items"),
            resources.GetString("cbFill.Items1"),
            resources.GetString("cbFill.Items2")});
            resources.ApplyResources(this.cbFill, "cbFill");
            this.cbFill.Name = "cbFill";
            this.cbFill.SelectedIndexChanged += new System.EventHandler(this.cbFill_SelectedIndexChanged);
            // 
            // lbFill
            // 
            resources.ApplyResources(this.lbFill, "lbFill");
            this.lbFill.Name = "lbFill";
            // 
            // lbImage
            // 
            resources.ApplyResources(this.lbImage, "lbImage");
            this.lbImage.Name = "lbImage";
            // 
            // btnImage
            // 
            resources.ApplyResources(this.btnImage, "btnImage");
            this.btnImage.Name = "btnImage";
            this.btnImage.UseVisualStyleBackColor = true;
            this.btnImage.Click += new System.EventHandler(this.btnImage_Click);
            // 
            // tbImage
            // 
            resources.ApplyResources(this.tbImage, "tbImage");
            this.tbImage.Name = "tbImage";
            this.tbImage.TextChanged += new System.EventHandler(this.tbImage_TextChanged);
            // 
            // lbYPosition
            // 
            resources.ApplyResources(this.lbYPosition, "lbYPosition");
            this.lbYPosition.Name = "lbYPosition";
            // 
            // lbXPosition
            // 
            resources.ApplyResources(this.lbXPosition, "lbXPosition");
            this.lbXPosition.Name = "lbXPosition";
            // 
            // gbSize
            // 
            this.gbSize.Controls.Add(this.lbPosition);
            this.gbSize.Controls.Add(this.label1);
            this.gbSize.Controls.Add(this.lbOpacity);
            this.gbSize.Controls.Add(this.cbFill);
            this.gbSize.Controls.Add(this.rbManualSize);
            this.gbSize.Controls.Add(this.pnlLocation);
            this.gbSize.Controls.Add(this.rbOrigSize);
            this.gbSize.Controls.Add(this.rbToChart);
            this.gbSize.Controls.Add(this.lbFill);
            this.gbSize.Controls.Add(this.pnlManual);
            this.gbSize.Controls.Add(this.trackbOpacity);
            resources.ApplyResources(this.gbSize, "gbSize");
            this.gbSize.Name = "gbSize";
            this.gbSize.TabStop = false;
            // 
            // lbPosition
            // 
            resources.ApplyResources(this.lbPosition, "lbPosition");
            this.lbPosition.Name = "lbPosition";
            // 
            // rbManualSize
            // 
            resources.ApplyResources(this.rbManualSize, "rbManualSize");
            this.rbManualSize.Name = "rbManualSize";
            this.rbManualSize.TabStop = true;
            this.rbManualSize.UseVisualStyleBackColor = true;
            this.rbManualSize.CheckedChanged += new System.EventHandler(this.rbManualSize_CheckedChanged);
            // 
            // pnlLocation
            // 
            this.pnlLocation.Controls.Add(this.lbXPosition);
            this.pnlLocation.Controls.Add(this.lbYPosition);
            this.pnlLocation.Controls.Add(this.numYPos);
            this.pnlLocation.Controls.Add(this.numXPos);
            resources.ApplyResources(this.pnlLocation, "pnlLocation");
            this.pnlLocation.Name = "pnlLocation";
            // 
            // numYPos
            // 
            resources.ApplyResources(this.numYPos, "numYPos");
            this.numYPos.Name = "numYPos";
            this.numYPos.Notation = (qualelia.View.Utility.FormattedNumericUpDown.NotationType)2;
            // 
            // numXPos
            // 
            resources.ApplyResources(this.numXPos, "numXPos");
            this.numXPos.Name = "numXPos";
            this.numXPos.Notation = (qualelia.View.Utility.FormattedNumericUpDown.NotationType)2;
            // 
            // rbOrigSize
            // 
            resources.ApplyResources(this.rbOrigSize, "rbOrigSize");
            this.rbOrigSize.Name = "rbOrigSize";
            this.rbOrigSize.TabStop = true;
            this.rbOrigSize.UseVisualStyleBackColor = true;
            this.rbOrigSize.CheckedChanged += new System.EventHandler(this.rbManualSize_CheckedChanged);
            // 
            // rbToChart
            // 
            resources.ApplyResources(this.rbToChart, "rbToChart");
            this.rbToChart.Name = "rbToChart";
            this.rbToChart.TabStop = true;
            this.rbToChart.UseVisualStyleBackColor = true;
            this.rbToChart.CheckedChanged += new System.EventHandler(this.rbManualSize_CheckedChanged);
            // 
            // pnlManual
            // 
            this.pnlManual.Controls.Add(this.lbHeight);
            this.pnlManual.Controls.Add(this.lbWidth);
            this.pnlManual.Controls.Add(this.numWidth);
            this.pnlManual.Controls.Add(this.numHeight);
            resources.ApplyResources(this.pnlManual, "pnlManual");
            this.pnlManual.Name = "pnlManual";
            // 
            // lbHeight
            // 
            resources.ApplyResources(this.lbHeight, "lbHeight");
            this.lbHeight.Name = "lbHeight";
            // 
            // lbWidth
            // 
            resources.ApplyResources(this.lbWidth, "lbWidth");
            this.lbWidth.Name = "lbWidth";
            // 
            // numWidth
            // 
            resources.ApplyResources(this.numWidth, "numWidth");
            this.numWidth.Name = "numWidth";
            this.numWidth.Notation = (qualelia.View.Utility.FormattedNumericUpDown.NotationType)2;
            // 
            // numHeight
            // 
            resources.ApplyResources(this.numHeight, "numHeight");
            this.numHeight.Name = "numHeight";
            this.numHeight.Notation = (qualelia.View.Utility.FormattedNumericUpDown.NotationType)2;
            // 
            // gbOverview
            // 
            resources.ApplyResources(this.gbOverview, "gbOverview");
            this.gbOverview.Controls.Add(this.gbSize);
            this.gbOverview.Controls.Add(this.gbImage);
            this.gbOverview.Controls.Add(this.gbGeneral);
            this.gbOverview.Name = "gbOverview";
            this.gbOverview.TabStop = false;
            // 
            // gbImage
            // 
            this.gbImage.Controls.Add(this.ckSaveInLayout);
            this.gbImage.Controls.Add(this.tbImage);
            this.gbImage.Controls.Add(this.btnImage);
            this.gbImage.Controls.Add(this.lbImage);
            resources.ApplyResources(this.gbImage, "gbImage");
            this.gbImage.Name = "gbImage";
            this.gbImage.TabStop = false;
            // 
            // ckSaveInLayout
            // 
            resources.ApplyResources(this.ckSaveInLayout, "ckSaveInLayout");
            this.ckSaveInLayout.Name = "ckSaveInLayout";
            this.ckSaveInLayout.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ControlImage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbOverview);
            this.Name = "ControlImage";
            this.Leave += new System.EventHandler(this.ControlImage_Leave);
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDrawPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackbOpacity)).EndInit();
            this.gbSize.ResumeLayout(false);
            this.gbSize.PerformLayout();
            this.pnlLocation.ResumeLayout(false);
            this.pnlLocation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXPos)).EndInit();
            this.pnlManual.ResumeLayout(false);
            this.pnlManual.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            this.gbOverview.ResumeLayout(false);
            this.gbImage.ResumeLayout(false);
            this.gbImage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbGeneral;
        private System.Windows.Forms.Label lbImage;
        private System.Windows.Forms.Button btnImage;
        private System.Windows.Forms.TextBox tbImage;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.Label lbDrawPos;
        private System.Windows.Forms.ComboBox cbFill;
        private System.Windows.Forms.Label lbFill;
        private System.Windows.Forms.GroupBox gbSize;
        private System.Windows.Forms.Label lbHeight;
        private System.Windows.Forms.Label lbWidth;
        private qualelia.View.Utility.FormattedNumericUpDown numHeight;
        private qualelia.View.Utility.FormattedNumericUpDown numWidth;
        private System.Windows.Forms.RadioButton rbManualSize;
        private System.Windows.Forms.RadioButton rbOrigSize;
        private System.Windows.Forms.RadioButton rbToChart;
        private qualelia.View.Utility.FormattedNumericUpDown numYPos;
        private qualelia.View.Utility.FormattedNumericUpDown numXPos;
        private System.Windows.Forms.Label lbYPosition;
        private System.Windows.Forms.Label lbXPosition;
        private System.Windows.Forms.GroupBox gbOverview;
        private qualelia.View.Utility.ImmediateNumericUpDown numDrawPosition;
        private System.Windows.Forms.Label lbOpacity;
        private System.Windows.Forms.TrackBar trackbOpacity;
        private System.Windows.Forms.ToolTip tTOpacity;
        private System.Windows.Forms.GroupBox gbImage;
        private System.Windows.Forms.Panel pnlManual;
        private System.Windows.Forms.Label lbPosition;
        private System.Windows.Forms.Panel pnlLocation;
        private System.Windows.Forms.CheckBox ckSaveInLayout;
        private System.Windows.Forms.Label label1;
    }

}
