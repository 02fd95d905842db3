/*
 * Edits which channel a Graph2D draws as its vector and which channels mark the begin and end of
 * its zone. The host-aware constructor swaps placeholder text boxes for channel-tree editors.
 * LoadDatasource fills the editors from the graph. SaveDatasource swaps the vector channel on its
 * y-axis when a different valid id was picked, then always writes both zone ids back.
 */
using System;
using System.Windows.Forms;

using qualelia.View;
using System.Drawing;
using qualelia.Client;
using qualelia.Client.View;
using qualelia.View.Utility;
using System.ComponentModel;
using static qualelia.HD.View.HdSignalTree;
using qualelia.View.GraphMan.Utility;
namespace qualelia.View.GraphMan
{
    class Graph2DVectorControl : UserControl, IVectorPropertiesControl
    {
        private ChannelTreeEdit cbVector;
        private ChannelTreeEdit cbBeginZone;
        private ChannelTreeEdit cbEndZone;

        private Graph2D graph; 

        private IContainer components;
        private Label label2;
        private Label label1;
        private TextBox tbEndZoneTemp;
        private TextBox tbBeginZoneTemp;
        private Label label3;
        private TextBox tbVectorTemp;

        public Graph2DVectorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The vector editor lists float signals without requiring them to be loaded, while both
        /// zone editors list only loaded time-based channels.
        /// </summary>
        public Graph2DVectorControl(IViewHost host, qualelia.HD.View.HdSignalTree.Properties hdProp)
        {
            InitializeComponent();
            IViewHost3 host3 = host as IViewHost3;

            cbVector = ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.FloatSignalsOnly | ChannelTreeFilter.IsStartTreeElementOnly, host3, hdProp);
            ReplaceUtil.ReplaceControl(tbVectorTemp, cbVector);

            cbBeginZone = ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.HasTime | ChannelTreeFilter.IsStartTreeElementOnly | ChannelTreeFilter.IsLoaded, host3, hdProp);
            ReplaceUtil.ReplaceControl(tbBeginZoneTemp, cbBeginZone);

            cbEndZone = ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.HasTime | ChannelTreeFilter.IsStartTreeElementOnly | ChannelTreeFilter.IsLoaded, host3, hdProp);
            ReplaceUtil.ReplaceControl(tbEndZoneTemp, cbEndZone);
        }

        #region IGraphPropertiesControl Members

        public void LoadDatasource(object datasource, bool bPreferences)
        {
            graph = datasource as Graph2D;
            if (graph == null) return;
            graph.manager.UpdateChannelTreeProviders(((RepositoryItemChannelTreeEdit)cbVector.Properties).ChannelTree);
            graph.manager.UpdateChannelTreeProviders(((RepositoryItemChannelTreeEdit)cbBeginZone.Properties).ChannelTree);
            graph.manager.UpdateChannelTreeProviders(((RepositoryItemChannelTreeEdit)cbEndZone.Properties).ChannelTree);

            // With no 2D channel the editor gets an empty string instead of null.
            cbVector.EditValue = graph.Get2DChannel()?.Id ?? string.Empty;
            cbBeginZone.EditValue = graph.BeginZoneId;
            cbEndZone.EditValue = graph.EndZoneId;
        }

        public void SaveDatasource(bool bApplyToPreferences)
        {
            if (graph == null) return;

            // The vector swap runs only when a 2D channel exists, but the zone ids below are saved
            // either way.
            ChannelRef curr = graph.Get2DChannel();
            if (curr != null)
            {
                string newVectorId = cbVector.EditValue as string;
                // A new ref is created only for a changed id other than Util.InvalidId; choosing
                // the invalid id keeps the current channel.
                if (curr.Id != newVectorId && newVectorId != Util.InvalidId)
                {
                    YAxis yAx = curr.yAxis;
                    ChannelRef chan = ChannelRef.CreateChannelRef(newVectorId, yAx.Manager.ViewHost, yAx.Manager.ProviderId);
                    // Adding at the old index before removing keeps the axis order: the new
                    // channel takes index i, the old one moves to i+1 and is then removed and
                    // disposed.
                    int index = yAx.channelRefs.IndexOf(curr);
                    yAx.AddChannel(chan, index);
                    yAx.RemoveChannel(curr, false);
                    curr.Dispose();
                }
            }
            graph.BeginZoneId = cbBeginZone.EditValue as string;
            graph.EndZoneId = cbEndZone.EditValue as string;
        }
        

        #endregion

        #region Dispose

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

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(Graph2DVectorControl));
            this.label2 = new Label();
            this.label1 = new Label();
            this.tbEndZoneTemp = new TextBox();
            this.tbBeginZoneTemp = new TextBox();
            this.label3 = new Label();
            this.tbVectorTemp = new TextBox();
            
            this.SuspendLayout();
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbVectorTemp
            // 
            resources.ApplyResources(this.tbVectorTemp, "tbVectorTemp");
            this.tbVectorTemp.Name = "tbVectorTemp";
            // 
            // Graph2DVectorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbVectorTemp);

            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbBeginZoneTemp);
            this.Controls.Add(this.tbEndZoneTemp);
            this.Name = "Graph2DVectorControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
