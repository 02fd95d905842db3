/*
 * Property page shown in the view's properties dialog, editing the HDTimeAxisSettings instance
 * passed in. When a commander is available, the constructor puts the commander's view tree in the
 * place of the placeholder panel, keeping its position. LoadProperties copies the settings into
 * the check boxes and the tree, and SaveProperties writes them back in the same index order that
 * HDTimeAxis.ApplySettings uses. The send-to-all box hides the tree's check boxes while it is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using qualelia.View.Utility;
using Resources = qualelia.Client.View.Plr.Properties.Resources;

namespace qualelia.Client.View.Plr.ViewObjects.HDTimeAxis
{
    internal class HDTimeAxisSettingsControl : UserControl, IViewPropertyControl
    {
        #region Fields and Ctor

        /// <summary>
        /// The same object the view holds, so SaveProperties changes the live settings directly.
        /// </summary>
        private HDTimeAxisSettings settings;
        /// <summary>
        /// Stays null when the host is not an IViewHost3 or has no commander, so every use checks
        /// for null first.
        /// </summary>
        private IViewTree tree;

        private IContainer components;
        private GroupBox gbAppearance;
        private CheckBox cbZoomOut;
        private GroupBox gbCommands;
        private CheckBox cbDateTimePicker;
        private CheckBox cbPlay;
        private CheckBox cbReset;
        private CheckBox cbPanRightFast;
        private CheckBox cbPanRight;
        private CheckBox cbPanLeft;
        private CheckBox cbPanLeftFast;
        private CheckBox cbZoomIn;
        private CheckBox cbSendToAll;
        private Panel pnlTree;
        private CheckBox cbPause;
        private CheckBox cbMarkerGrid;
        private ToolTip ttBtnInfo;
        private CheckBox cbAutoZoom;

        public HDTimeAxisSettingsControl(HDTimeAxisSettings settings, IViewHost host, IView view)
        {
            InitializeComponent();
            this.settings = settings;
            
            IViewHost3 viewHost3 = host as IViewHost3;
            if (viewHost3 != null)
            {
                IViewCommander commander = viewHost3.GetService(typeof (IViewCommander)) as IViewCommander;
                if (commander != null)
                {
                    IViewContainer rootContainer = commander.GetParentContainer(view);
                    // Configured the same way as HDTimeAxis.UpdateCommandedGUIDs: single
                    // selection, check boxes, and only views that accept ViewEvent commands.
                    tree = commander.CreateViewTree(rootContainer);
                    tree.MultiSelect = false;
                    tree.ShowCheckboxes = true;
                    tree.UseCommandTypeFilter = true;
                    tree.CommandTypeFilter = ViewCommandType.ViewEvent;
                    // The tree takes the placeholder's bounds and anchor, so the designer layout
                    // holds; the placeholder is then removed and disposed.
                    tree.Control.Bounds = pnlTree.Bounds;
                    tree.Control.Anchor = pnlTree.Anchor;
                    pnlTree.Parent.Controls.Add(tree.Control);
                    pnlTree.Parent.Controls.Remove(pnlTree);
                    pnlTree.Dispose();
                }
            }
        }

        #endregion

        #region IViewPropertyControl

        /// <summary>
        /// Indexes 0 to 11 must match buttonNames in HDTimeAxisSettings and ApplySettings in
        /// HDTimeAxis.
        /// </summary>
        public void LoadProperties()
        {
            cbZoomOut.Checked = settings.ButtonVisibility[0];
            cbZoomIn.Checked = settings.ButtonVisibility[1];
            cbReset.Checked = settings.ButtonVisibility[2];
            cbPlay.Checked = settings.ButtonVisibility[3];
            cbPause.Checked = settings.ButtonVisibility[4];
            cbPanLeftFast.Checked = settings.ButtonVisibility[5];
            cbPanLeft.Checked = settings.ButtonVisibility[6];
            cbPanRight.Checked = settings.ButtonVisibility[7];
            cbPanRightFast.Checked = settings.ButtonVisibility[8];
            cbDateTimePicker.Checked = settings.ButtonVisibility[9];
            cbMarkerGrid.Checked = settings.ButtonVisibility[10];
            cbAutoZoom.Checked = settings.ButtonVisibility[11];

            cbSendToAll.Checked = settings.SendToAll;
            if (tree != null)
            {
                tree.CheckedViewIds = settings.CommandedGUIDs;
                // In send-to-all mode the target list is not used when sending, so the tree hides
                // its check boxes.
                tree.ShowCheckboxes = !cbSendToAll.Checked;
            }
        }

        public void SaveProperties()
        {
            settings.ButtonVisibility[0] = cbZoomOut.Checked;
            settings.ButtonVisibility[1] = cbZoomIn.Checked;
            settings.ButtonVisibility[2] = cbReset.Checked;
            settings.ButtonVisibility[3] = cbPlay.Checked;
            settings.ButtonVisibility[4] = cbPause.Checked;
            settings.ButtonVisibility[5] = cbPanLeftFast.Checked;
            settings.ButtonVisibility[6] = cbPanLeft.Checked;
            settings.ButtonVisibility[7] = cbPanRight.Checked;
            settings.ButtonVisibility[8] = cbPanRightFast.Checked;
            settings.ButtonVisibility[9] = cbDateTimePicker.Checked;
            settings.ButtonVisibility[10] = cbMarkerGrid.Checked;
            settings.ButtonVisibility[11] = cbAutoZoom.Checked;

            settings.SendToAll = cbSendToAll.Checked;
            if (tree != null)
            {
                // A new list is built from the tree's checked ids, so the settings do not share
                // the tree's collection.
                settings.CommandedGUIDs = new List<string>(tree.CheckedViewIds);
            }
        }

        /// <summary>
        /// Empty: the settings are written only in SaveProperties, so cancelling leaves them
        /// unchanged.
        /// </summary>
        public void CancelProperties()
        {
        }
        #endregion

        public void CloseProperties()
        {
        }
        
        /// <summary>
        /// Hides or shows the tree's check boxes as soon as the box is toggled, before anything is
        /// saved.
        /// </summary>
        private void cbSendToAll_CheckedChanged(object sender, EventArgs e)
        {
            if (tree != null)
                tree.ShowCheckboxes = !cbSendToAll.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: texts and positions come from the form's resource file through
        /// ApplyResources, and images come from the project Resources. Most tooltips come from
        /// Resources, but cbAutoZoom and cbZoomIn take theirs from the form's resource file.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HDTimeAxisSettingsControl));
            this.gbAppearance = new GroupBox();
            this.cbAutoZoom = new CheckBox();
            this.cbMarkerGrid = new CheckBox();
            this.cbPause = new CheckBox();
            this.cbPanLeft = new CheckBox();
            this.cbDateTimePicker = new CheckBox();
            this.cbPanLeftFast = new CheckBox();
            this.cbPanRight = new CheckBox();
            this.cbPlay = new CheckBox();
            this.cbPanRightFast = new CheckBox();
            this.cbReset = new CheckBox();
            this.cbZoomIn = new CheckBox();
            this.cbZoomOut = new CheckBox();
            this.gbCommands = new GroupBox();
            this.pnlTree = new Panel();
            this.cbSendToAll = new CheckBox();
            this.ttBtnInfo = new ToolTip(this.components);
            this.gbAppearance.SuspendLayout();
            this.gbCommands.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAppearance
            // 
            this.gbAppearance.Controls.Add(this.cbAutoZoom);
            this.gbAppearance.Controls.Add(this.cbMarkerGrid);
            this.gbAppearance.Controls.Add(this.cbPause);
            this.gbAppearance.Controls.Add(this.cbPanLeft);
            this.gbAppearance.Controls.Add(this.cbDateTimePicker);
            this.gbAppearance.Controls.Add(this.cbPanLeftFast);
            this.gbAppearance.Controls.Add(this.cbPanRight);
            this.gbAppearance.Controls.Add(this.cbPlay);
            this.gbAppearance.Controls.Add(this.cbPanRightFast);
            this.gbAppearance.Controls.Add(this.cbReset);
            this.gbAppearance.Controls.Add(this.cbZoomIn);
            this.gbAppearance.Controls.Add(this.cbZoomOut);
            resources.ApplyResources(this.gbAppearance, "gbAppearance");
            this.gbAppearance.Name = "gbAppearance";
            this.gbAppearance.TabStop = false;
            // 
            // cbAutoZoom
            // 
            resources.ApplyResources(this.cbAutoZoom, "cbAutoZoom");
            this.cbAutoZoom.Image = Resources.ZoomAll;
            this.cbAutoZoom.Name = "cbAutoZoom";
            this.ttBtnInfo.SetToolTip(this.cbAutoZoom, resources.GetString("cbAutoZoom.ToolTip"));
            this.cbAutoZoom.UseVisualStyleBackColor = true;
            // 
            // cbMarkerGrid
            // 
            resources.ApplyResources(this.cbMarkerGrid, "cbMarkerGrid");
            this.cbMarkerGrid.Image = Resources.MarkerGrid;
            this.cbMarkerGrid.Name = "cbMarkerGrid";
            this.ttBtnInfo.SetToolTip(this.cbMarkerGrid, Resources.HDTimeAxis_MarkerGrid);
            this.cbMarkerGrid.UseVisualStyleBackColor = true;
            // 
            // cbPause
            // 
            resources.ApplyResources(this.cbPause, "cbPause");
            this.cbPause.Image = Resources.Pause;
            this.cbPause.Name = "cbPause";
            this.ttBtnInfo.SetToolTip(this.cbPause, Resources.HDTimeAxis_Pause);
            this.cbPause.UseVisualStyleBackColor = true;
            // 
            // cbPanLeft
            // 
            resources.ApplyResources(this.cbPanLeft, "cbPanLeft");
            this.cbPanLeft.Image = Resources.PanLeft;
            this.cbPanLeft.Name = "cbPanLeft";
            this.ttBtnInfo.SetToolTip(this.cbPanLeft, Resources.HDTimeAxis_Left);
            this.cbPanLeft.UseVisualStyleBackColor = true;
            // 
            // cbDateTimePicker
            // 
            resources.ApplyResources(this.cbDateTimePicker, "cbDateTimePicker");
            this.cbDateTimePicker.Image = Resources.DateTimePicker;
            this.cbDateTimePicker.Name = "cbDateTimePicker";
            this.ttBtnInfo.SetToolTip(this.cbDateTimePicker, Resources.HDTimeAxis_TimePicker);
            this.cbDateTimePicker.UseVisualStyleBackColor = true;
            // 
            // cbPanLeftFast
            // 
            resources.ApplyResources(this.cbPanLeftFast, "cbPanLeftFast");
            this.cbPanLeftFast.Image = Resources.PanLeftFast;
            this.cbPanLeftFast.Name = "cbPanLeftFast";
            this.ttBtnInfo.SetToolTip(this.cbPanLeftFast, Resources.HDTimeAxis_FastLeft);
            this.cbPanLeftFast.UseVisualStyleBackColor = true;
            // 
            // cbPanRight
            // 
            resources.ApplyResources(this.cbPanRight, "cbPanRight");
            this.cbPanRight.Image = Resources.PanRight;
            this.cbPanRight.Name = "cbPanRight";
            this.ttBtnInfo.SetToolTip(this.cbPanRight, Resources.HDTimeAxis_Right);
            this.cbPanRight.UseVisualStyleBackColor = true;
            // 
            // cbPlay
            // 
            resources.ApplyResources(this.cbPlay, "cbPlay");
            this.cbPlay.Image = Resources.Play;
            this.cbPlay.Name = "cbPlay";
            this.ttBtnInfo.SetToolTip(this.cbPlay, Resources.HDTimeAxis_Start);
            this.cbPlay.UseVisualStyleBackColor = true;
            // 
            // cbPanRightFast
            // 
            resources.ApplyResources(this.cbPanRightFast, "cbPanRightFast");
            this.cbPanRightFast.Image = Resources.PanRightFast;
            this.cbPanRightFast.Name = "cbPanRightFast";
            this.ttBtnInfo.SetToolTip(this.cbPanRightFast, Resources.HDTimeAxis_FastRight);
            this.cbPanRightFast.UseVisualStyleBackColor = true;
            // 
            // cbReset
            // 
            resources.ApplyResources(this.cbReset, "cbReset");
            this.cbReset.Image = Resources.Reset;
            this.cbReset.Name = "cbReset";
            this.ttBtnInfo.SetToolTip(this.cbReset, Resources.HDTimeAxis_Reset);
            this.cbReset.UseVisualStyleBackColor = true;
            // 
            // cbZoomIn
            // 
            resources.ApplyResources(this.cbZoomIn, "cbZoomIn");
            this.cbZoomIn.Image = Resources.ZoomIn;
            this.cbZoomIn.Name = "cbZoomIn";
            this.ttBtnInfo.SetToolTip(this.cbZoomIn, resources.GetString("cbZoomIn.ToolTip"));
            this.cbZoomIn.UseVisualStyleBackColor = true;
            // 
            // cbZoomOut
            // 
            resources.ApplyResources(this.cbZoomOut, "cbZoomOut");
            this.cbZoomOut.Image = Resources.ZoomOut;
            this.cbZoomOut.Name = "cbZoomOut";
            this.ttBtnInfo.SetToolTip(this.cbZoomOut, Resources.HDTimeAxis_ZoomOut);
            this.cbZoomOut.UseVisualStyleBackColor = true;
            // 
            // gbCommands
            // 
            this.gbCommands.Controls.Add(this.pnlTree);
            this.gbCommands.Controls.Add(this.cbSendToAll);
            resources.ApplyResources(this.gbCommands, "gbCommands");
            this.gbCommands.Name = "gbCommands";
            this.gbCommands.TabStop = false;
            // 
            // pnlTree
            // 
            resources.ApplyResources(this.pnlTree, "pnlTree");
            this.pnlTree.Name = "pnlTree";
            // 
            // cbSendToAll
            // 
            resources.ApplyResources(this.cbSendToAll, "cbSendToAll");
            this.cbSendToAll.Name = "cbSendToAll";
            this.cbSendToAll.UseVisualStyleBackColor = true;
            this.cbSendToAll.CheckedChanged += new EventHandler(this.cbSendToAll_CheckedChanged);
            // 
            // HDTimeAxisSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbCommands);
            this.Controls.Add(this.gbAppearance);
            this.Name = "HDTimeAxisSettingsControl";
            this.gbAppearance.ResumeLayout(false);
            this.gbCommands.ResumeLayout(false);
            this.gbCommands.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
