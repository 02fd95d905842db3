/*
 * Edits a Graph2D's traverse-vector configuration: the value, position and reset channels, the
 * name, the zone count, the length resolution, min and max, and interpolation. The host-aware
 * constructor replaces designer placeholder text boxes with channel-tree editors. LoadDatasource
 * copies the vector config into the controls and remembers the graph. SaveDatasource builds a
 * changed clone of that config from the controls and applies it only when it differs from the
 * current one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;
using static qualelia.HD.View.HdSignalTree;
using qualelia.View;
using qualelia.View.GraphMan.Traverse;
using qualelia.View.GraphMan.Utility;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    public class Graph2DTraverseVectorControl : UserControl, IVectorPropertiesControl
    {
        private ChannelTreeEdit cbValue;
        private ChannelTreeEdit cbPos;
        private ChannelTreeEdit cbReset;

        /// <summary>
        /// Set by LoadDatasource; while it is null, SaveDatasource does nothing.
        /// </summary>
        private Graph2D graph; 

        private IContainer components;
        private Label label3;
        private TextBox tbName;
        private Label label2;
        private Label label1;
        private TextBox tbValueTemp;
        private TextBox tbPosTemp;
        private NumericUpDown spZones;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox tbMin;
        private TextBox tbMax;
        private Label label7;
        private TextBox tbResetTemp;
        private Label label8;
        private NumericUpDown spLengthResolution;
        private CheckBox ckUseInterpolation;

        public Graph2DTraverseVectorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Value and position editors list only loaded time-based channels, while the reset editor
        /// lists only loaded text channels. ReplaceControl puts each editor where its placeholder
        /// text box was laid out.
        /// </summary>
        public Graph2DTraverseVectorControl(IViewHost host, qualelia.HD.View.HdSignalTree.Properties hdProp)
        {
            InitializeComponent();
            IViewHost3 host3 = host as IViewHost3;

            cbValue = ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.HasTime | ChannelTreeFilter.IsStartTreeElementOnly | ChannelTreeFilter.IsLoaded, host3, hdProp);
            ReplaceUtil.ReplaceControl(tbValueTemp, cbValue);

            cbPos = ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.HasTime | ChannelTreeFilter.IsStartTreeElementOnly | ChannelTreeFilter.IsLoaded, host3, hdProp);
            ReplaceUtil.ReplaceControl(tbPosTemp, cbPos);

            cbReset = ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.HasText | ChannelTreeFilter.IsStartTreeElementOnly | ChannelTreeFilter.IsLoaded, host3, hdProp);
            ReplaceUtil.ReplaceControl(tbResetTemp, cbReset);
        }

        #region IGraphPropertiesControl Members

        /// <summary>
        /// A datasource that is not a Graph2D leaves graph null, so the controls keep their values
        /// and a later save is skipped. The channel trees are refreshed from the graph's manager
        /// before the editors get their channel ids.
        /// </summary>
        public void LoadDatasource(object datasource, bool bPreferences)
        {
            graph = datasource as Graph2D;
            if (graph == null) return;

            graph.manager.UpdateChannelTreeProviders(((RepositoryItemChannelTreeEdit)cbValue.Properties).ChannelTree);
            graph.manager.UpdateChannelTreeProviders(((RepositoryItemChannelTreeEdit)cbPos.Properties).ChannelTree);
            graph.manager.UpdateChannelTreeProviders(((RepositoryItemChannelTreeEdit)cbReset.Properties).ChannelTree);

            TraverseVectorConfig vector = ((ITraverseVectorChannelRef)graph.GetVectorChannel()).Config;

            cbValue.EditValue = vector.ValueChannelId;
            cbPos.EditValue = vector.PositionChannelId;
            cbReset.EditValue = vector.ResetChannelId;

            tbName.Text = vector.Name;
            
            NumericUpDownHelper.SetIntValue(spZones, vector.NrZones);
            // NumericUpDown throws when Value is set outside Minimum and Maximum, so the stored
            // resolution is clamped into the spinner's range first; a stored value above Maximum
            // shows as Maximum.
            spLengthResolution.Value = Math.Max(spLengthResolution.Minimum, Math.Min(spLengthResolution.Maximum, Convert.ToDecimal(vector.LengthResolution)));

            // Written with current-culture formatting, which matches the double.TryParse used when
            // saving.
            tbMin.Text = vector.Min.ToString();
            tbMax.Text = vector.Max.ToString();

            ckUseInterpolation.Checked = vector.Interpolation;
        }

        /// <summary>
        /// The config is cloned so the live config stays untouched until ApplyConfiguration. If
        /// nothing changed, the vector is not reconfigured at all.
        /// </summary>
        public void SaveDatasource(bool bApplyToPreferences)
        {
            if (graph == null) return;

            ITraverseVectorChannelRef vector = (ITraverseVectorChannelRef)graph.GetVectorChannel();
            TraverseVectorConfig oldConf = vector.Config;
            TraverseVectorConfig conf = oldConf.Clone();

            // A non-string EditValue becomes null through the as cast.
            conf.ValueChannelId = cbValue.EditValue as string;
            conf.PositionChannelId = cbPos.EditValue as string;
            conf.ResetChannelId = cbReset.EditValue as string;
            conf.Name = tbName.Text;
            
            conf.NrZones = NumericUpDownHelper.GetIntValue(spZones);
            conf.LengthResolution = Convert.ToDouble(spLengthResolution.Value);
            // Text that does not parse keeps the previous bound; for example "abc" in tbMin leaves
            // conf.Min unchanged.
            conf.Min = ParseValue(tbMin, conf.Min);
            conf.Max = ParseValue(tbMax, conf.Max);

            conf.Interpolation = ckUseInterpolation.Checked;
            
            if (!conf.IsSame(oldConf)) vector.ApplyConfiguration(conf);
        }

        // returns default value if parsing failed
        private double ParseValue(TextBox tb, double defaultVal)
        {
            double val;
            if (double.TryParse(tb.Text, out val))
                return val;
            return defaultVal;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Disposes designer-owned components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Component Designer generated code

        /// <summary>
        /// The three Temp text boxes only reserve layout space for the channel editors that the
        /// host-aware constructor swaps in.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(Graph2DTraverseVectorControl));
            this.label3 = new Label();
            this.tbName = new TextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.tbValueTemp = new TextBox();
            this.tbPosTemp = new TextBox();
            this.spZones = new NumericUpDown();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.tbMin = new TextBox();
            this.tbMax = new TextBox();
            this.label7 = new Label();
            this.tbResetTemp = new TextBox();
            this.label8 = new Label();
            this.spLengthResolution = new NumericUpDown();
            this.ckUseInterpolation = new CheckBox();

            ((ISupportInitialize)(this.spZones)).BeginInit();
            ((ISupportInitialize)(this.spLengthResolution)).BeginInit();
            this.SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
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
            // tbValueTemp
            // 
            resources.ApplyResources(this.tbValueTemp, "tbValueTemp");
            this.tbValueTemp.Name = "tbValueTemp";
            // 
            // tbPosTemp
            // 
            resources.ApplyResources(this.tbPosTemp, "tbPosTemp");
            this.tbPosTemp.Name = "tbPosTemp";
            // 
            // spZones
            // 
            resources.ApplyResources(this.spZones, "spZones");
            this.spZones.Maximum = new Decimal(new int[]{1000, 0, 0, 0});
            this.spZones.Minimum = new Decimal(new int[]{2, 0, 0, 0});
            this.spZones.Name = "spZones";
            this.spZones.Value = new Decimal(new int[]{2, 0, 0, 0});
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
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbMin
            // 
            resources.ApplyResources(this.tbMin, "tbMin");
            this.tbMin.Name = "tbMin";
            // 
            // tbMax
            // 
            resources.ApplyResources(this.tbMax, "tbMax");
            this.tbMax.Name = "tbMax";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbResetTemp
            // 
            resources.ApplyResources(this.tbResetTemp, "tbResetTemp");
            this.tbResetTemp.Name = "tbResetTemp";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // spLengthResolution
            // 
            this.spLengthResolution.DecimalPlaces = 3;
            this.spLengthResolution.Increment = new Decimal(new int[]{1, 0, 0, 65536});
            resources.ApplyResources(this.spLengthResolution, "spLengthResolution");
            this.spLengthResolution.Maximum = new Decimal(new int[]{100000, 0, 0, 0});
            this.spLengthResolution.Minimum = new Decimal(new int[]{1, 0, 0, 196608});
            this.spLengthResolution.Name = "spLengthResolution";
            this.spLengthResolution.Value = new Decimal(new int[]{2, 0, 0, 0});

            resources.ApplyResources(this.ckUseInterpolation, "ckUseInterpolation");
            this.ckUseInterpolation.Name = "ckUseInterpolation";
            this.ckUseInterpolation.UseVisualStyleBackColor = true;
            // 
            // Graph2DTraverseVectorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ckUseInterpolation);
            this.Controls.Add(this.spLengthResolution);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbResetTemp);

            this.Controls.Add(this.tbMin);
            this.Controls.Add(this.tbMax);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.spZones);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbValueTemp);
            this.Controls.Add(this.tbPosTemp);
            this.Name = "Graph2DTraverseVectorControl";
            ((ISupportInitialize)(this.spZones)).EndInit();
            ((ISupportInitialize)(this.spLengthResolution)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
