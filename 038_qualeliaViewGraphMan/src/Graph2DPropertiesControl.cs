/*
 * Edits the title appearance of a 2D graph (color, font and alignment) either for one Graph2D or
 * for the global graph preferences. LoadDatasource picks the target and fills the editors, and
 * SaveDatasource writes the editors back to that same target, so a load must come before each
 * save. In graph mode the data section hosts one of two cached vector editors, chosen by whether
 * the graph has a traverse channel, and forwards load and save to it. Saving can also store a copy
 * of the graph config into the preference slot that matches the manager's modes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using qualelia.Client.View;
using qualelia.HD.View;
using qualelia.View.Utility;
using qualelia.View.GraphMan;
using qualelia.Logging;
using qualelia.View.GraphMan.Common;
using System.Xml.Schema;
using qualelia.Exceptions;

using DevExpress.XtraGrid;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace qualelia.View.GraphMan
{
    public class Graph2DPropertiesControl : System.Windows.Forms.UserControl, IViewPropertiesNode, IViewPreferencesNode
	{
        protected GenericValueEditor edFont;
        private IViewHost host;
        private qualelia.HD.View.HdSignalTree.Properties hdProp;
        private UserStringCombobox titleEditor;
        /// <summary>
        /// Set by LoadDatasource. SaveDatasource uses it to decide whether edits go to the global
        /// PrefGraph or to the loaded graph's config.
        /// </summary>
        private bool bPreferences;
        private Graph2D graph;
        private PrefGraph2D prefGraph2D;
        private PrefGraph prefGraph;
        /// <summary>
        /// Each vector editor is created on first need and kept across loads. Only the one
        /// referenced by vectorPropControl sits in gbData at a time.
        /// </summary>
        private Graph2DVectorControl vectorControl;
        private Graph2DTraverseVectorControl traverseVectorControl;
        private IVectorPropertiesControl vectorPropControl;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbTitle;
        private System.Windows.Forms.Panel pnlTitleApp;
        private System.Windows.Forms.Label lbFore;
        private System.Windows.Forms.Label lbFont;
        private System.Windows.Forms.TextBox tbFontDummy;
        private System.Windows.Forms.Label lbAlignment;
        private ButtonColorEdit btColor;
        private System.Windows.Forms.RadioButton rbAlignLeft;
        private System.Windows.Forms.RadioButton rbAlignRight;
        private System.Windows.Forms.RadioButton rbAlignMiddle;
        private System.Windows.Forms.Panel pnlTitleText;
        private System.Windows.Forms.Label lbText;
        private System.Windows.Forms.TextBox tbTitle;
        private System.Windows.Forms.GroupBox gbData;

        /// <summary>
        /// tbFontDummy and tbTitle are designer placeholders, and ReplaceControl puts a font editor
        /// and a user-string combobox in their place. The host must also implement IViewHost3, or
        /// the cast throws InvalidCastException.
        /// </summary>
        public Graph2DPropertiesControl(IViewHost host, qualelia.HD.View.HdSignalTree.Properties hdProp)
		{
			InitializeComponent();
            this.host = host;
            this.hdProp = hdProp;
            edFont = ReplaceUtil.ReplaceControl<GenericValueEditor>(tbFontDummy, new GenericValueEditor(typeof(Font)));
            titleEditor = ReplaceUtil.ReplaceControl<UserStringCombobox>(tbTitle, new UserStringCombobox((IViewHost3)this.host));
		}

        protected override void Dispose(bool disposing)
        {
            // The editor currently inside gbData goes away with the child controls in
            // base.Dispose, so only a parentless one needs the explicit call.
            if (disposing)
            {
                // need to dispose graph controls if not attached to this
                if (vectorControl != null && vectorControl.Parent == null)
                    vectorControl.Dispose();
                if (traverseVectorControl != null && traverseVectorControl.Parent == null)
                    traverseVectorControl.Dispose();

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IViewPropertiesNode Members

        public void LoadDatasource(object datasource, bool bPreferences)
        {
            this.bPreferences = bPreferences;
            if (bPreferences)
            {
                // Preferences mode edits shared defaults, so the per-graph title text and the data
                // section are hidden and titleEditor is left unfilled.
                prefGraph2D = qualelia.View.GraphMan.Preferences.Graph2D;
                prefGraph = qualelia.View.GraphMan.Preferences.Graph;
                graph = null;
                pnlTitleText.Visible = false;
            
                btColor.SelectedColor = prefGraph.Color;
                edFont.Value = prefGraph.Font;
                // Alignment values other than these three leave the radio buttons as they were.
                switch (prefGraph.Alignment)
                {
                    case ContentAlignment.MiddleLeft: rbAlignLeft.Checked = true; break;
                    case ContentAlignment.MiddleCenter: rbAlignMiddle.Checked = true; break;
                    case ContentAlignment.MiddleRight: rbAlignRight.Checked = true; break;
                }
                gbData.Visible = false;
            }
            else
            {
                // datasource must be a Graph2D, because anything else gives null and the next line
                // throws NullReferenceException.
                graph = datasource as Graph2D;
                prefGraph2D = graph.Config2D;
                titleEditor.UserString = graph.titleString;
                btColor.SelectedColor = graph.GraphConfig.Color;
                edFont.Value = graph.GraphConfig.Font;
                switch (graph.GraphConfig.Alignment)
                {
                    case ContentAlignment.MiddleLeft: rbAlignLeft.Checked = true; break;
                    case ContentAlignment.MiddleCenter: rbAlignMiddle.Checked = true; break;
                    case ContentAlignment.MiddleRight: rbAlignRight.Checked = true; break;
                }

                IVectorPropertiesControl newVectorPropControl = null;
                // Graphs with a traverse channel get the traverse editor, and all others get the
                // plain vector editor.
                if (graph.HasTraverseChannel)
                {
                    if (traverseVectorControl == null)
                    {
                        traverseVectorControl = new Graph2DTraverseVectorControl(host, hdProp);
                        traverseVectorControl.Dock = DockStyle.Fill;
                    }
                    newVectorPropControl = traverseVectorControl;
                }
                else
                {
                    if (vectorControl == null)
                    {
                        vectorControl = new Graph2DVectorControl(host, hdProp);
                        vectorControl.Dock = DockStyle.Fill;
                    }
                    newVectorPropControl = vectorControl;
                }

                //switch controls if needed
                if (newVectorPropControl != vectorPropControl)
                {
                    // Clear only detaches the old editor. It stays referenced in its field and is
                    // disposed in Dispose while it has no parent.
                    gbData.Controls.Clear();
                    gbData.Controls.Add(newVectorPropControl as Control);
                    vectorPropControl = newVectorPropControl;
                }
                // Passes false, so the nested editor always loads in graph mode.
                vectorPropControl.LoadDatasource(datasource, false);
            }
        }

        /// <summary>
        /// Writes to whichever target the last LoadDatasource selected. bApplyToPreferences has no
        /// effect in preferences mode.
        /// </summary>
        public void SaveDatasource(bool bApplyToPreferences)
        {
            if (bPreferences)
            {
                prefGraph.Color = btColor.SelectedColor;
                prefGraph.Font = (Font) edFont.Value;
                // Any state other than left or middle checked, including none checked, stores
                // MiddleRight.
                if (rbAlignLeft.Checked)
                    prefGraph.Alignment = ContentAlignment.MiddleLeft;
                else if (rbAlignMiddle.Checked)
                    prefGraph.Alignment = ContentAlignment.MiddleCenter;
                else
                    prefGraph.Alignment = ContentAlignment.MiddleRight;
            }
            else
            {
                graph.titleString = titleEditor.UserString;
                graph.GraphConfig.Color = btColor.SelectedColor;
                graph.GraphConfig.Font = (Font) edFont.Value;
                if (rbAlignLeft.Checked)
                    graph.GraphConfig.Alignment = ContentAlignment.MiddleLeft;
                else if (rbAlignMiddle.Checked)
                    graph.GraphConfig.Alignment = ContentAlignment.MiddleCenter;
                else
                    graph.GraphConfig.Alignment = ContentAlignment.MiddleRight;
                if (vectorPropControl != null)
                    vectorPropControl.SaveDatasource(bApplyToPreferences);
                // The slot that receives a Clone() of the graph config follows the manager modes.
                // HdMode with PlrMode goes to PlrHdGraph, HdMode alone to HdGraph, PlrMode with
                // AnalyzerMode to PlrAnalyzerGraph, PlrMode alone to PlrGraph, and neither to
                // Graph. The HD branches read GraphConfig and the others read graphConfig.
                if (bApplyToPreferences)
                {
                    if (graph.manager.Config.HdMode)
                    {
                        if (graph.manager.Config.PlrMode)
                        {
                            Preferences.PlrHdGraph = graph.GraphConfig.Clone();
                        }
                        else 
                        {
                            Preferences.HdGraph = graph.GraphConfig.Clone();
                        }
                    }
                    else
                    {
                        if (graph.manager.Config.PlrMode)
                        {
                            if (graph.manager.Config.AnalyzerMode)
                                Preferences.PlrAnalyzerGraph = graph.graphConfig.Clone();
                            else
                                Preferences.PlrGraph = graph.graphConfig.Clone();
                        }
                        else 
                        {
                            Preferences.Graph = graph.graphConfig.Clone();
                        }
                    }
                }
            }
        }

        #endregion

        #region IViewPreferencesNode Members

        public string NodeName
        {
            get { return Graph2DPropertiesControl.DisplayName; }
        }
        
        public Image NodeImage
        {
            get { return Graph2DPropertiesControl.Image; }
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
        /// Starts empty and nothing here adds to it, so this node shows no child preference pages.
        /// </summary>
        private List<IViewPreferencesNode> nodes = new List<IViewPreferencesNode>();
        #endregion

        internal static string DisplayName
        {
            get { return Properties.Resources.Recorder_Graph2D; }
        }
        internal static Image Image
        {
            get { return Preferences.ImageList.Images[7]; }
        }

        internal static string HelpTopic
        {
            get { return String.Empty; }
        }

        #region Component Designer generated code

        /// <summary>
        /// Texts, sizes and positions come from the resource file through ApplyResources.
        /// tbFontDummy and tbTitle are created only to be replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Graph2DPropertiesControl));
            this.gbTitle = new System.Windows.Forms.GroupBox();
            this.pnlTitleApp = new System.Windows.Forms.Panel();
            this.lbFore = new System.Windows.Forms.Label();
            this.lbFont = new System.Windows.Forms.Label();
            this.tbFontDummy = new System.Windows.Forms.TextBox();
            this.lbAlignment = new System.Windows.Forms.Label();
            this.btColor = new qualelia.View.Utility.ButtonColorEdit();
            this.rbAlignLeft = new System.Windows.Forms.RadioButton();
            this.rbAlignRight = new System.Windows.Forms.RadioButton();
            this.rbAlignMiddle = new System.Windows.Forms.RadioButton();
            this.pnlTitleText = new System.Windows.Forms.Panel();
            this.lbText = new System.Windows.Forms.Label();
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.gbData = new System.Windows.Forms.GroupBox();
            this.gbTitle.SuspendLayout();
            this.pnlTitleApp.SuspendLayout();
            this.pnlTitleText.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbTitle
            // 
            resources.ApplyResources(this.gbTitle, "gbTitle");
            this.gbTitle.Controls.Add(this.pnlTitleApp);
            this.gbTitle.Controls.Add(this.pnlTitleText);
            this.gbTitle.Name = "gbTitle";
            this.gbTitle.TabStop = false;
            // 
            // pnlTitleApp
            // 
            this.pnlTitleApp.Controls.Add(this.lbFore);
            this.pnlTitleApp.Controls.Add(this.lbFont);
            this.pnlTitleApp.Controls.Add(this.tbFontDummy);
            this.pnlTitleApp.Controls.Add(this.lbAlignment);
            this.pnlTitleApp.Controls.Add(this.btColor);
            this.pnlTitleApp.Controls.Add(this.rbAlignLeft);
            this.pnlTitleApp.Controls.Add(this.rbAlignRight);
            this.pnlTitleApp.Controls.Add(this.rbAlignMiddle);
            resources.ApplyResources(this.pnlTitleApp, "pnlTitleApp");
            this.pnlTitleApp.Name = "pnlTitleApp";
            // 
            // lbFore
            // 
            resources.ApplyResources(this.lbFore, "lbFore");
            this.lbFore.Name = "lbFore";
            // 
            // lbFont
            // 
            resources.ApplyResources(this.lbFont, "lbFont");
            this.lbFont.Name = "lbFont";
            // 
            // tbFontDummy
            // 
            resources.ApplyResources(this.tbFontDummy, "tbFontDummy");
            this.tbFontDummy.Name = "tbFontDummy";
            // 
            // lbAlignment
            // 
            resources.ApplyResources(this.lbAlignment, "lbAlignment");
            this.lbAlignment.Name = "lbAlignment";
            // 
            // btColor
            // 
            this.btColor.AllowTransparant = false;
            resources.ApplyResources(this.btColor, "btColor");
            this.btColor.Name = "btColor";
            this.btColor.SelectedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btColor.UseVisualStyleBackColor = true;
            // 
            // rbAlignLeft
            // 
            resources.ApplyResources(this.rbAlignLeft, "rbAlignLeft");
            this.rbAlignLeft.Image = qualelia.View.Properties.Resources.text_align_left;
            this.rbAlignLeft.Name = "rbAlignLeft";
            this.rbAlignLeft.TabStop = true;
            this.rbAlignLeft.UseVisualStyleBackColor = true;
            // 
            // rbAlignRight
            // 
            resources.ApplyResources(this.rbAlignRight, "rbAlignRight");
            this.rbAlignRight.Image = qualelia.View.Properties.Resources.text_align_right;
            this.rbAlignRight.Name = "rbAlignRight";
            this.rbAlignRight.TabStop = true;
            this.rbAlignRight.UseVisualStyleBackColor = true;
            // 
            // rbAlignMiddle
            // 
            resources.ApplyResources(this.rbAlignMiddle, "rbAlignMiddle");
            this.rbAlignMiddle.Image = qualelia.View.Properties.Resources.text_align_center;
            this.rbAlignMiddle.Name = "rbAlignMiddle";
            this.rbAlignMiddle.TabStop = true;
            this.rbAlignMiddle.UseVisualStyleBackColor = true;
            // 
            // pnlTitleText
            // 
            this.pnlTitleText.Controls.Add(this.lbText);
            this.pnlTitleText.Controls.Add(this.tbTitle);
            resources.ApplyResources(this.pnlTitleText, "pnlTitleText");
            this.pnlTitleText.Name = "pnlTitleText";
            // 
            // lbText
            // 
            resources.ApplyResources(this.lbText, "lbText");
            this.lbText.Name = "lbText";
            // 
            // tbTitle
            // 
            resources.ApplyResources(this.tbTitle, "tbTitle");
            this.tbTitle.Name = "tbTitle";
            // 
            // gbData
            // 
            resources.ApplyResources(this.gbData, "gbData");
            this.gbData.Name = "gbData";
            this.gbData.TabStop = false;
            // 
            // Graph2DPropertiesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbData);
            this.Controls.Add(this.gbTitle);
            this.Name = "Graph2DPropertiesControl";
            this.gbTitle.ResumeLayout(false);
            this.pnlTitleApp.ResumeLayout(false);
            this.pnlTitleApp.PerformLayout();
            this.pnlTitleText.ResumeLayout(false);
            this.pnlTitleText.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
