/*
 * Shows two advanced channel-placement settings as two groups of four radio buttons: one for how
 * an added channel is placed, one for how dropped channels are placed. LoadDatasource checks the
 * button matching each mode of a PrefAdvanced object. SaveDatasource later copies the checked
 * buttons back into Preferences.Advanced. NodeName, NodeImage, PreferencesControl and Nodes
 * present the control itself as a node of a preferences tree, and its child list starts empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;

namespace qualelia.View.GraphMan
{
	public class AdvancedPropertiesControl : UserControl, Common.IViewPropertiesNode, IViewPreferencesNode
	{
		private List<IViewPreferencesNode> nodes = new List<IViewPreferencesNode>();
		public AdvancedPropertiesControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The datasource must be a PrefAdvanced; any other object leaves advanced null, and the
		/// first property read throws. Each button is set by an equality test, so a mode value
		/// outside the four listed leaves every button in that group unchecked.
		/// </summary>
		public void LoadDatasource(object datasource, bool bPreferences)
		{
			PrefAdvanced advanced = datasource as PrefAdvanced;
			rbAddAuto.Checked = (advanced.AddChannelMode == AddChannelMode.Auto);
			rbAddGraph.Checked = (advanced.AddChannelMode == AddChannelMode.NewGraph);
			rbAddYAxis.Checked = (advanced.AddChannelMode == AddChannelMode.NewYAxis);
			rbAddSingleYAxis.Checked = (advanced.AddChannelMode == AddChannelMode.SingleYAxis);

			rbDropAuto.Checked = (advanced.DropChannelsMode == DropChannelsMode.Auto);
			rbDropGraph.Checked = (advanced.DropChannelsMode == DropChannelsMode.GraphForEach);
			rbDropYAxis.Checked = (advanced.DropChannelsMode == DropChannelsMode.YAxisForEach);
			rbDropSingleYAxis.Checked = (advanced.DropChannelsMode == DropChannelsMode.SingleYAxis);
		}

		/// <summary>
		/// Writes to Preferences.Advanced, not to the object given to LoadDatasource. Radio buttons
		/// in one group box exclude each other, so at most one branch matches. When none is
		/// checked, the stored mode keeps its value.
		/// </summary>
		public void SaveDatasource(bool bApplyToPreferences)
		{
			PrefAdvanced advanced = Preferences.Advanced;
			if (rbAddAuto.Checked)
				advanced.AddChannelMode = AddChannelMode.Auto;
			else if (rbAddGraph.Checked)
				advanced.AddChannelMode = AddChannelMode.NewGraph;
			else if (rbAddYAxis.Checked)
				advanced.AddChannelMode = AddChannelMode.NewYAxis;
			else if (rbAddSingleYAxis.Checked)
				advanced.AddChannelMode = AddChannelMode.SingleYAxis;

			if (rbDropAuto.Checked)
				advanced.DropChannelsMode = DropChannelsMode.Auto;
			else if (rbDropGraph.Checked)
				advanced.DropChannelsMode = DropChannelsMode.GraphForEach;
			else if (rbDropYAxis.Checked)
				advanced.DropChannelsMode = DropChannelsMode.YAxisForEach;
			else if (rbDropSingleYAxis.Checked)
				advanced.DropChannelsMode = DropChannelsMode.SingleYAxis;
		}

		public string NodeName
		{
			get { return Properties.Resources.Advanced; }
		}

		public Image NodeImage
		{
			get { return Preferences.ImageList.Images[4]; }
		}

		public Control PreferencesControl
		{
			get { return this; }
		}

		public List<IViewPreferencesNode> Nodes
		{
			get { return nodes; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedPropertiesControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbAddSingleYAxis = new System.Windows.Forms.RadioButton();
            this.rbAddYAxis = new System.Windows.Forms.RadioButton();
            this.rbAddGraph = new System.Windows.Forms.RadioButton();
            this.rbAddAuto = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rbDropSingleYAxis = new System.Windows.Forms.RadioButton();
            this.rbDropYAxis = new System.Windows.Forms.RadioButton();
            this.rbDropGraph = new System.Windows.Forms.RadioButton();
            this.rbDropAuto = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.rbAddSingleYAxis);
            this.groupBox1.Controls.Add(this.rbAddYAxis);
            this.groupBox1.Controls.Add(this.rbAddGraph);
            this.groupBox1.Controls.Add(this.rbAddAuto);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rbAddSingleYAxis
            // 
            resources.ApplyResources(this.rbAddSingleYAxis, "rbAddSingleYAxis");
            this.rbAddSingleYAxis.Name = "rbAddSingleYAxis";
            this.rbAddSingleYAxis.TabStop = true;
            this.rbAddSingleYAxis.UseVisualStyleBackColor = true;
            // 
            // rbAddYAxis
            // 
            resources.ApplyResources(this.rbAddYAxis, "rbAddYAxis");
            this.rbAddYAxis.Name = "rbAddYAxis";
            this.rbAddYAxis.TabStop = true;
            this.rbAddYAxis.UseVisualStyleBackColor = true;
            // 
            // rbAddGraph
            // 
            resources.ApplyResources(this.rbAddGraph, "rbAddGraph");
            this.rbAddGraph.Name = "rbAddGraph";
            this.rbAddGraph.TabStop = true;
            this.rbAddGraph.UseVisualStyleBackColor = true;
            // 
            // rbAddAuto
            // 
            resources.ApplyResources(this.rbAddAuto, "rbAddAuto");
            this.rbAddAuto.Name = "rbAddAuto";
            this.rbAddAuto.TabStop = true;
            this.rbAddAuto.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.rbDropSingleYAxis);
            this.groupBox2.Controls.Add(this.rbDropYAxis);
            this.groupBox2.Controls.Add(this.rbDropGraph);
            this.groupBox2.Controls.Add(this.rbDropAuto);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rbDropSingleYAxis
            // 
            resources.ApplyResources(this.rbDropSingleYAxis, "rbDropSingleYAxis");
            this.rbDropSingleYAxis.Name = "rbDropSingleYAxis";
            this.rbDropSingleYAxis.TabStop = true;
            this.rbDropSingleYAxis.UseVisualStyleBackColor = true;
            // 
            // rbDropYAxis
            // 
            resources.ApplyResources(this.rbDropYAxis, "rbDropYAxis");
            this.rbDropYAxis.Name = "rbDropYAxis";
            this.rbDropYAxis.TabStop = true;
            this.rbDropYAxis.UseVisualStyleBackColor = true;
            // 
            // rbDropGraph
            // 
            resources.ApplyResources(this.rbDropGraph, "rbDropGraph");
            this.rbDropGraph.Name = "rbDropGraph";
            this.rbDropGraph.TabStop = true;
            this.rbDropGraph.UseVisualStyleBackColor = true;
            // 
            // rbDropAuto
            // 
            resources.ApplyResources(this.rbDropAuto, "rbDropAuto");
            this.rbDropAuto.Name = "rbDropAuto";
            this.rbDropAuto.TabStop = true;
            this.rbDropAuto.UseVisualStyleBackColor = true;
            // 
            // AdvancedPropertiesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "AdvancedPropertiesControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

        private IContainer components;
        private GroupBox groupBox1;
        private RadioButton rbAddSingleYAxis;
        private RadioButton rbAddYAxis;
        private RadioButton rbAddGraph;
        private RadioButton rbAddAuto;
        private Label label1;
        private GroupBox groupBox2;
        private Label label2;
        private RadioButton rbDropSingleYAxis;
        private RadioButton rbDropYAxis;
        private RadioButton rbDropGraph;
        private RadioButton rbDropAuto;
	}
}
