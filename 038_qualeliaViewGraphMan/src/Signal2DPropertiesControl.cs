/*
 * Adds begin-zone and end-zone channel pickers above the signal grid of the signal properties
 * page. The constructor swaps two placeholder text boxes for channel tree editors and moves the
 * grid below the zone panel. LoadDatasource fills the pickers from a Graph2D, and SaveDatasource
 * writes the chosen ids back to it. When the data source is not a Graph2D, both methods stop after
 * the base class work and leave the zone settings alone.
 */
using qualelia.View.Utilities;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using qualelia.Client.View;
using qualelia.View.GraphMan.Utility;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// Signal Properties dialog page for the "Signals List" tab.
    /// </summary>
    class Signal2DPropertiesControl : SignalPropertiesTab
    {
        qualelia.View.Utility.ChannelTreeEdit cbBeginZone;
        qualelia.View.Utility.ChannelTreeEdit cbEndZone;
        Graph2D graph;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlZones;
        private System.Windows.Forms.TextBox tbEndZoneTemp;
        private System.Windows.Forms.TextBox tbBeginZoneTemp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        public Signal2DPropertiesControl()
        {
            InitializeComponent();
            pnlZones.SendToBack();
        }

        public Signal2DPropertiesControl(IViewHost host, HD.View.HdSignalTree.Properties hdProp)
            : base(host, hdProp)
        {
            InitializeComponent();
            pnlZones.SendToBack();
            // The grid starts at the bottom edge of the zone panel and fills the rest of the
            // control, less a 4 pixel margin. For example, with a Height of 300 and the panel
            // ending at 60, the grid gets Top 60 and Height 236.
            gridControl1.Top = pnlZones.Bottom;
            gridControl1.Height = Height - gridControl1.Top - 4;

            // The cast gives null when the host does not implement IViewHost3, and that null is
            // passed on to both editors unchanged.
            IViewHost3 host3 = host as IViewHost3;
            cbBeginZone = qualelia.View.GraphMan.Utility.ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.AnalogFilter | ChannelTreeFilter.DigitalFilter, host3, hdProp);
            // The begin-zone editor takes the place of its designer placeholder. The same is done
            // for the end zone just below.
            ReplaceUtil.ReplaceControl(tbBeginZoneTemp, cbBeginZone);
            cbEndZone = qualelia.View.GraphMan.Utility.ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.AnalogFilter | ChannelTreeFilter.DigitalFilter, host3, hdProp);
            ReplaceUtil.ReplaceControl(tbEndZoneTemp, cbEndZone);

        }

        public override void LoadDatasource(object datasource, bool bPreferences)
        {
            base.LoadDatasource(datasource, bPreferences);
            graph = datasource as Graph2D;
            // Without a Graph2D, the zone editors keep whatever values they already showed, and
            // graph stays null for SaveDatasource.
            if (graph == null)
                return;
            // Both editors' trees are handed to the graph manager before their ids are assigned.
            // The matching comment in the Y axis tab ties this to a "Use graph channels filter"
            // channel configuration.
            var tree = cbBeginZone.Properties as RepositoryItemChannelTreeEdit;
            graph.manager.UpdateChannelTreeProviders(tree.ChannelTree);
            tree = cbEndZone.Properties as RepositoryItemChannelTreeEdit;
            graph.manager.UpdateChannelTreeProviders(tree.ChannelTree);

            cbBeginZone.EditValue = graph.BeginZoneId;
            cbEndZone.EditValue = graph.EndZoneId;
        }

        public override void SaveDatasource(bool bApplyToPreferences)
        {
            base.SaveDatasource(bApplyToPreferences);
            // graph is set only by LoadDatasource, so saving without a successful load changes no
            // zones.
            if (graph == null)
                return;
            // The as cast stores null when nothing is selected or the edit value is not a string.
            graph.BeginZoneId = cbBeginZone.EditValue as string;
            graph.EndZoneId = cbEndZone.EditValue as string;
        }


        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not during finalization.
            if (disposing && (components != null))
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Signal2DPropertiesControl));
            this.pnlZones = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbEndZoneTemp = new System.Windows.Forms.TextBox();
            this.tbBeginZoneTemp = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            this.pnlZones.SuspendLayout();
            this.SuspendLayout();
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            // 
            // pnlZones
            // 
            this.pnlZones.Controls.Add(this.label2);
            this.pnlZones.Controls.Add(this.label1);
            this.pnlZones.Controls.Add(this.tbEndZoneTemp);
            this.pnlZones.Controls.Add(this.tbBeginZoneTemp);
            resources.ApplyResources(this.pnlZones, "pnlZones");
            this.pnlZones.Name = "pnlZones";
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
            // tbEndZoneTemp
            // 
            resources.ApplyResources(this.tbEndZoneTemp, "tbEndZoneTemp");
            this.tbEndZoneTemp.Name = "tbEndZoneTemp";
            // 
            // tbBeginZoneTemp
            // 
            resources.ApplyResources(this.tbBeginZoneTemp, "tbBeginZoneTemp");
            this.tbBeginZoneTemp.Name = "tbBeginZoneTemp";
            // 
            // Signal2DPropertiesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlZones);
            this.Name = "Signal2DPropertiesControl";
            this.Controls.SetChildIndex(this.pnlZones, 0);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            this.pnlZones.ResumeLayout(false);
            this.pnlZones.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
