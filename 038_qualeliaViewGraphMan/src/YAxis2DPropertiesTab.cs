/*
 * Provides the properties page for a 2D Y axis. It edits either a live YAxis or the stored
 * PrefYAxis2D preferences. LoadDatasource copies the PrefYAxis2D fields into the controls while
 * bIgnoreChanges is set. SaveDatasource writes the controls back into that same object, can copy
 * it into the global preferences, and then reapplies auto or manual scale on a live axis. The min
 * and max fields are DynamicValueEditor controls that replace placeholder text boxes during
 * construction, and editing either one selects manual scale. LoadDatasource must run before
 * SaveDatasource, because prefAxis is set only there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.GraphMan.Common;
using qualelia.View.Utilities;
using qualelia.View.GraphMan.Utility;

namespace qualelia.View.GraphMan
{
    class YAxis2DPropertiesTab : UserControl, IViewPropertiesNode
    {
        private Label label1;
        private ComboBox cbDisplayMode;
        private Label label2;
        private RadioButton rbAutoscale;
        private RadioButton rbManualscale;
        private TextBox tbMinTemp;
        private TextBox tbMaxTemp;
        private Label lbMin;
        private Label lbMax;
        private DynamicValueEditor tbMin;
        private DynamicValueEditor tbMax;
        private CheckBox ckUseManual;
        private Label label3;
        private TextBox tbManualRef;
        private NumericUpDown spManualMinor;
        private TextBox tbManualMajor;
        private Label label4;
        private Label label5;
        private Panel pnlManualGrid;
        private Label label6;
        private Label label7;
        private qualelia.View.Utility.FormattedNumericUpDown spFirstZone;
        private qualelia.View.Utility.FormattedNumericUpDown spZoneWidth;
        private Label label8;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// This is true when the page edits the stored preferences instead of a live axis.
        /// </summary>
        private bool bPreferences;

        private YAxis yAxis;
        private PrefYAxis2D prefAxis;

        /// <summary>
        /// While this is set, changes to the min and max editors do not switch the page to manual
        /// scale.
        /// </summary>
        private bool bIgnoreChanges;

        public YAxis2DPropertiesTab(IViewHost host)
        {
            InitializeComponent();
            YAxisPropertiesTab.InitializeDisplayMode(cbDisplayMode);

            // Both editors offer analog and digital channels, and each one reports its edits to
            // OnMinMaxValueChanged.
            tbMin = ReplaceWithDynamicValueEditor(tbMinTemp, Client.View.ChannelTreeFilter.AnalogFilter | Client.View.ChannelTreeFilter.DigitalFilter, host);
            tbMin.ValueChanged += new qualelia.View.Utility.CustomCombo.ValueChangedHandler(OnMinMaxValueChanged);

            tbMax = ReplaceWithDynamicValueEditor(tbMaxTemp, Client.View.ChannelTreeFilter.AnalogFilter | Client.View.ChannelTreeFilter.DigitalFilter, host);
            tbMax.ValueChanged += new qualelia.View.Utility.CustomCombo.ValueChangedHandler(OnMinMaxValueChanged);

            // The panel's starting state is set here, because the handler below runs only when the
            // radio button changes.
            pnlManualGrid.Enabled = rbManualscale.Checked;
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

        /// <summary>
        /// Puts a DynamicValueEditor in the placeholder's position, size and tab order, then
        /// removes and disposes the placeholder, so the placeholder must not be used afterwards. If
        /// the host does not implement IViewHost2, null is passed to the editor.
        /// </summary>
        DynamicValueEditor ReplaceWithDynamicValueEditor(Control ctrl, Client.View.ChannelTreeFilter filter, IViewHost host)
        {
            DynamicValueEditor editor = new DynamicValueEditor(host as IViewHost2, null);
            editor.Location = ctrl.Location;
            editor.Size = ctrl.Size;
            editor.TabIndex = ctrl.TabIndex;
            editor.Tree.Filter = filter;
            Control tp = ctrl.Parent;
            tp.Controls.Remove(ctrl);
            tp.Controls.Add(editor);
            ctrl.Dispose();
            return editor;
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YAxis2DPropertiesTab));
            this.label1 = new System.Windows.Forms.Label();
            this.cbDisplayMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rbAutoscale = new System.Windows.Forms.RadioButton();
            this.rbManualscale = new System.Windows.Forms.RadioButton();
            this.lbMin = new System.Windows.Forms.Label();
            this.lbMax = new System.Windows.Forms.Label();
            this.tbMinTemp = new System.Windows.Forms.TextBox();
            this.tbMaxTemp = new System.Windows.Forms.TextBox();
            this.ckUseManual = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbManualRef = new System.Windows.Forms.TextBox();
            this.spManualMinor = new System.Windows.Forms.NumericUpDown();
            this.tbManualMajor = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlManualGrid = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.spZoneWidth = new qualelia.View.Utility.FormattedNumericUpDown();
            this.spFirstZone = new qualelia.View.Utility.FormattedNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.spManualMinor)).BeginInit();
            this.pnlManualGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spZoneWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spFirstZone)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbDisplayMode
            // 
            resources.ApplyResources(this.cbDisplayMode, "cbDisplayMode");
            this.cbDisplayMode.Items.AddRange(new object[] {
            resources.GetString("cbDisplayMode.Items"),
            resources.GetString("cbDisplayMode.Items1"),
            resources.GetString("cbDisplayMode.Items2")});
            this.cbDisplayMode.Name = "cbDisplayMode";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rbAutoscale
            // 
            resources.ApplyResources(this.rbAutoscale, "rbAutoscale");
            this.rbAutoscale.Name = "rbAutoscale";
            // 
            // rbManualscale
            // 
            resources.ApplyResources(this.rbManualscale, "rbManualscale");
            this.rbManualscale.Name = "rbManualscale";
            this.rbManualscale.CheckedChanged += new System.EventHandler(this.rbManualscale_CheckedChanged);
            // 
            // lbMin
            // 
            resources.ApplyResources(this.lbMin, "lbMin");
            this.lbMin.Name = "lbMin";
            // 
            // lbMax
            // 
            resources.ApplyResources(this.lbMax, "lbMax");
            this.lbMax.Name = "lbMax";
            // 
            // tbMinTemp
            // 
            resources.ApplyResources(this.tbMinTemp, "tbMinTemp");
            this.tbMinTemp.Name = "tbMinTemp";
            // 
            // tbMaxTemp
            // 
            resources.ApplyResources(this.tbMaxTemp, "tbMaxTemp");
            this.tbMaxTemp.Name = "tbMaxTemp";
            // 
            // ckUseManual
            // 
            resources.ApplyResources(this.ckUseManual, "ckUseManual");
            this.ckUseManual.Name = "ckUseManual";
            this.ckUseManual.UseVisualStyleBackColor = true;
            this.ckUseManual.CheckedChanged += new System.EventHandler(this.ckUseManual_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbManualRef
            // 
            resources.ApplyResources(this.tbManualRef, "tbManualRef");
            this.tbManualRef.Name = "tbManualRef";
            // 
            // spManualMinor
            // 
            resources.ApplyResources(this.spManualMinor, "spManualMinor");
            this.spManualMinor.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.spManualMinor.Name = "spManualMinor";
            // 
            // tbManualMajor
            // 
            resources.ApplyResources(this.tbManualMajor, "tbManualMajor");
            this.tbManualMajor.Name = "tbManualMajor";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // pnlManualGrid
            // 
            this.pnlManualGrid.Controls.Add(this.label5);
            this.pnlManualGrid.Controls.Add(this.ckUseManual);
            this.pnlManualGrid.Controls.Add(this.label4);
            this.pnlManualGrid.Controls.Add(this.label3);
            this.pnlManualGrid.Controls.Add(this.tbManualMajor);
            this.pnlManualGrid.Controls.Add(this.tbManualRef);
            this.pnlManualGrid.Controls.Add(this.spManualMinor);
            resources.ApplyResources(this.pnlManualGrid, "pnlManualGrid");
            this.pnlManualGrid.Name = "pnlManualGrid";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // spZoneWidth
            // 
            resources.ApplyResources(this.spZoneWidth, "spZoneWidth");
            this.spZoneWidth.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spZoneWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spZoneWidth.Name = "spZoneWidth";
            this.spZoneWidth.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.General;
            this.spZoneWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // spFirstZone
            // 
            resources.ApplyResources(this.spFirstZone, "spFirstZone");
            this.spFirstZone.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.spFirstZone.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.spFirstZone.Name = "spFirstZone";
            this.spFirstZone.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.General;
            // 
            // YAxis2DPropertiesTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spZoneWidth);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.spFirstZone);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbMinTemp);
            this.Controls.Add(this.tbMaxTemp);
            this.Controls.Add(this.lbMax);
            this.Controls.Add(this.lbMin);
            this.Controls.Add(this.rbManualscale);
            this.Controls.Add(this.rbAutoscale);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbDisplayMode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pnlManualGrid);
            this.Name = "YAxis2DPropertiesTab";
            ((System.ComponentModel.ISupportInitialize)(this.spManualMinor)).EndInit();
            this.pnlManualGrid.ResumeLayout(false);
            this.pnlManualGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spZoneWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spFirstZone)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public void LoadDatasource(object datasource, bool bPreferences)
        {
            // Set before any control is filled, so that assigning values to tbMin and tbMax does
            // not force manual scale.
            bIgnoreChanges = true;
            this.bPreferences = bPreferences;
            if (bPreferences)
            {
                yAxis = null;
                // In preferences mode yAxis is null, and the later steps branch on bPreferences or
                // on yAxis to avoid it.
                prefAxis = (datasource as PrefYAxis2D);
            }
            else
            {
                yAxis = (datasource as YAxis);
                // The cast keeps a reference to the axis's own configuration, so SaveDatasource
                // edits that object directly.
                prefAxis = yAxis.Config as PrefYAxis2D;

                //move the channeltree providers in case the axis has a "Use graph channels filter" channel config 
                yAxis.Manager.UpdateChannelTreeProviders(tbMin.Tree);
                yAxis.Manager.UpdateChannelTreeProviders(tbMax.Tree);

                Graph2D g2 = yAxis.Graph as Graph2D;
                // A graph with a traverse channel hides all of the zone controls and their labels.
                if (g2 != null && g2.HasTraverseChannel)
                {
                    label6.Visible = false;
                    label7.Visible = false;
                    label8.Visible = false;
                    spFirstZone.Visible = false;
                    spZoneWidth.Visible = false;
                }
            }

            YAxisPropertiesTab.SetDisplayMode(cbDisplayMode, prefAxis.DisplayMode);

            // Stored values are clamped to the spinner range before assignment, because
            // NumericUpDown rejects values outside it. For example, a FirstZone of 5e9 is shown as
            // 1e9.
            spFirstZone.Value = (decimal)Math.Min((double)spFirstZone.Maximum, Math.Max((double)spFirstZone.Minimum, prefAxis.FirstZone));
            // The zone width minimum is 1, so a stored width of 0 is shown as 1.
            spZoneWidth.Value = (decimal)Math.Min((double)spZoneWidth.Maximum, Math.Max((double)spZoneWidth.Minimum, prefAxis.ZoneWidth));

            rbAutoscale.Checked = prefAxis.ScaleMode == ScaleModeEnum.Auto;
            rbManualscale.Checked = prefAxis.ScaleMode == ScaleModeEnum.Manual;

            ckUseManual.Checked = prefAxis.UseManualTicks;
            tbManualRef.Text = prefAxis.ManualTickReference.ToString();
            tbManualMajor.Text = prefAxis.ManualTickMajorStep.ToString();
            // The minor tick count is clamped to the spinner's default minimum of 0 and its
            // maximum of 20. For example, 25 is shown as 20.
            spManualMinor.Value = Math.Min(spManualMinor.Maximum, Math.Max(spManualMinor.Minimum, prefAxis.ManualTickNrMinor));

            if (bPreferences)
            {
                // In preferences mode the stored configurations are handed to the editors
                // directly, without cloning.
                tbMin.DynamicValue = prefAxis.ManualScaleMin;
                tbMax.DynamicValue = prefAxis.ManualScaleMax;
            }
            else if (yAxis.ScaleMode == ScaleModeEnum.Auto)
            {
                // With auto scale the editors get clones, so their edits do not reach the axis
                // until they are saved.
                tbMin.DynamicValue = yAxis.DynamicMinConfig.Clone();
                tbMax.DynamicValue = yAxis.DynamicMaxConfig.Clone();
            }
            else
            {
                // With manual scale the current manual range supplies the defaults, with X used
                // for the minimum and Y for the maximum.
                ScaleDouble sc = yAxis.ManualScale as ScaleDouble;
                PrefDynamicValue pdv = yAxis.DynamicMinConfig.Clone();
                pdv.DefaultValue = sc.X;
                tbMin.DynamicValue = pdv;
                pdv = yAxis.DynamicMaxConfig.Clone();
                pdv.DefaultValue = sc.Y;
                tbMax.DynamicValue = pdv;
            }

            // From here on, a user edit of min or max selects manual scale.
            bIgnoreChanges = false;
        }

        public void SaveDatasource(bool bApplyToPreferences)
        {

            prefAxis.DisplayMode = YAxisPropertiesTab.GetDisplayMode(cbDisplayMode);
            prefAxis.FirstZone = Convert.ToDouble(spFirstZone.Value);
            prefAxis.ZoneWidth = Convert.ToDouble(spZoneWidth.Value);

            // The editors' values are stored whichever scale mode is chosen, so the manual limits
            // survive a switch to auto scale.
            prefAxis.ManualScaleMin = tbMin.DynamicValue;
            prefAxis.ManualScaleMax =  tbMax.DynamicValue;
            if (rbAutoscale.Checked)
                prefAxis.ScaleMode = ScaleModeEnum.Auto;
            else
                prefAxis.ScaleMode = ScaleModeEnum.Manual;

            prefAxis.UseManualTicks = ckUseManual.Checked;
            double dbl;
            // Text that cannot be parsed leaves the stored reference unchanged.
            if (Double.TryParse(tbManualRef.Text, out dbl))
                prefAxis.ManualTickReference = dbl;
            if (Double.TryParse(tbManualMajor.Text, out dbl))
            {
                // A step of zero or less is replaced by 1.0. For example, "-2" is stored as 1.0,
                // while "abc" leaves the old step in place.
                if (dbl <= 0)
                    dbl = 1.0;
                prefAxis.ManualTickMajorStep = dbl;
            }
            prefAxis.ManualTickNrMinor = Convert.ToInt32(spManualMinor.Value);
                     

            // Only a live axis is copied into the global preferences. The clone keeps later edits
            // of the axis configuration out of them.
            if (bApplyToPreferences && !bPreferences)
                Preferences.YAxis2D = prefAxis.Clone() as PrefYAxis2D;

            // Scaling is reapplied only to a live axis, after prefAxis has been fully updated.
            if (yAxis != null)
            {
                switch (prefAxis.ScaleMode)
                {
                    case ScaleModeEnum.Manual:
                        yAxis.EnableManualScale();
                        break;
                    case ScaleModeEnum.Auto:
                        yAxis.AutoScale();
                        break;
                }
            }
        }

        #region IViewPropertiesNode Members

        public string NodeName
        {
            get { return DisplayName; }
        }

        public System.Drawing.Image NodeImage
        {
            get { return Image;}
        }

        public Control PreferencesControl
        {
            get { return this; }
        }

        /// <summary>
        /// The list starts empty, and this page adds no child nodes to it.
        /// </summary>
        private List<IViewPreferencesNode> nodes = new List<IViewPreferencesNode>();
        public List<IViewPreferencesNode> Nodes
        {
            get { return nodes; }
        }

        #endregion

        internal static string DisplayName
        {
            get
            {
                return Properties.Resources.Recorder_YAxis2D;
            }
        }

        internal static Image Image
        {
            // The page icon is entry 1 of the shared preferences image list.
            get { return Preferences.ImageList.Images[1]; }
        }

        internal static string HelpTopic
        {
            get { return "632.htm"; }
        }

        private void OnMinMaxValueChanged(object sender, qualelia.View.Utility.CustomCombo.EventArgsValueChanged e)
        {
            if (bIgnoreChanges)
                return;
            // Checking manual scale also enables the manual grid panel through
            // rbManualscale_CheckedChanged.
            rbManualscale.Checked = true;
        }

        private void rbManualscale_CheckedChanged(object sender, EventArgs e)
        {
            // The manual tick controls sit in this panel, so they can be used only while manual
            // scale is selected.
            pnlManualGrid.Enabled = rbManualscale.Checked;
        }

        private void ckUseManual_CheckedChanged(object sender, EventArgs e)
        {
            // The tick reference, major step and minor count, with their labels, follow the check
            // box, which itself sits inside pnlManualGrid.
            bool bChecked = ckUseManual.Checked;
            label3.Enabled = bChecked;
            tbManualRef.Enabled = bChecked;
            label4.Enabled = bChecked;
            tbManualMajor.Enabled = bChecked;
            label5.Enabled = bChecked;
            spManualMinor.Enabled = bChecked;
        }
    }
}
