/*
 * Lets the user check which performance-data and historical-data signals are used, through a
 * checkable channel tree obtained from the view host, and moves those choices between the tree and
 * a SignalTreeSettings object. LoadProperties copies the settings into the checkbox and the tree.
 * SaveProperties copies the checked keys, their counts and the checkbox state back, and writes
 * them to the registry when the control serves as preferences. The ignoreNodeChecks flag is true
 * from construction until LoadProperties ends, so tree events raised before then leave the
 * checkbox alone. Whenever the control becomes visible, the tree is refilled only if the settings'
 * display mode differs from the one last applied.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.SignalTreeControl
{
    internal class SignalSelectionControl : UserControl, IViewPropertyControl
    {
        private readonly IViewHost3 viewHost;
        private readonly SignalTreeSettings settings;
        /// <summary>
        /// When true, SaveProperties also persists the settings to the registry.
        /// </summary>
        private readonly bool preferences;
        private readonly IChannelTree4 channelTree;
        /// <summary>
        /// Display mode last pushed into the tree; OnVisibleChanged compares the settings against
        /// it to avoid refilling the tree needlessly.
        /// </summary>
        private SignalTreeDisplayMode lastSignalTreeMode;
        /// <summary>
        /// While true, selection-change events from the tree are ignored, so checks set by this
        /// code do not turn on "show selected signals".
        /// </summary>
        private bool ignoreNodeChecks;
        private IContainer components;
        private CheckBox ckShowSelectedSignals;
        private GroupBox gbSignalSettings;
        private Panel pnlSignalTree;

        public SignalSelectionControl(SignalTreeSettings settings, IViewHost3 viewHost, bool preferences = false)
        {
            InitializeComponent();
            this.preferences = preferences;
            this.viewHost = viewHost;
            this.settings = settings;

            // Raised before the tree is created so that events fired during tree setup are
            // ignored.
            this.ignoreNodeChecks = true;
            this.channelTree = this.CreateSignalTree();
            this.channelTree.AfterSelectionChanged += this.ChannelTree_OnAfterSelectionChanged;
            this.pnlSignalTree.Controls.Add(this.channelTree.Control);

            this.VisibleChanged += this.OnVisibleChanged;
        }

        /// <summary>
        /// A user check or uncheck turns the checkbox on but never off; once it is checked the
        /// handler does nothing more.
        /// </summary>
        private void ChannelTree_OnAfterSelectionChanged(object sender, System.EventArgs e)
        {
            if (this.ignoreNodeChecks)
            {
                return;
            }

            // if a node in the signal tree was checked or unchecked by the user
            // we want to use the signal selection (which not the case, if "show selected" is not enabled)
            if (this.ckShowSelectedSignals.Checked)
            {
                return;
            }

            this.ckShowSelectedSignals.Checked = true;
        }

        private void OnVisibleChanged(object sender, System.EventArgs e)
        {
            if (!this.Visible)
            {
                return;
            }

            // For example, if the mode was changed while the control was hidden, the tree is
            // refilled; if it is unchanged, the user's current checks stay as they are.
            if (this.settings.SignalTreeDisplayMode == this.lastSignalTreeMode)
            {
                return;
            }

            // The previous value is restored rather than forced to false, so a refill that happens
            // before LoadProperties leaves events suppressed.
            bool wasIgnoringNodeChecks = this.ignoreNodeChecks;
            this.ignoreNodeChecks = true;
            try
            {
                this.channelTree.SetSignalTreeDisplayMode(DataProviderType.PerformanceData, this.settings.SignalTreeDisplayMode);
                this.channelTree.SetSignalTreeDisplayMode(DataProviderType.HistoricalData, this.settings.SignalTreeDisplayMode);
                this.channelTree.SetCheckedKeys(DataProviderType.PerformanceData, settings.SelectedPdaIds);
                this.channelTree.SetCheckedKeys(DataProviderType.HistoricalData, this.settings.SelectedHdIds);
                this.lastSignalTreeMode = this.settings.SignalTreeDisplayMode;
            }
            finally
            {
                this.ignoreNodeChecks = wasIgnoringNodeChecks;
            }
        }

        /// <summary>
        /// Performs the same steps as OnVisibleChanged and also sets the checkbox; only at the end
        /// does it start reacting to the user's checks.
        /// </summary>
        public void LoadProperties()
        {
            this.ckShowSelectedSignals.Checked = this.settings.UseSignalSelection;

            this.channelTree.SetSignalTreeDisplayMode(DataProviderType.PerformanceData, this.settings.SignalTreeDisplayMode);
            this.channelTree.SetSignalTreeDisplayMode(DataProviderType.HistoricalData, this.settings.SignalTreeDisplayMode);
            this.channelTree.SetCheckedKeys(DataProviderType.PerformanceData, settings.SelectedPdaIds);
            this.channelTree.SetCheckedKeys(DataProviderType.HistoricalData, this.settings.SelectedHdIds);
            this.lastSignalTreeMode = this.settings.SignalTreeDisplayMode;

            // Cleared only after all checks are applied, so the programmatic SetCheckedKeys calls
            // above cannot tick the checkbox.
            this.ignoreNodeChecks = false;
        }

        public void SaveProperties()
        {
            this.settings.UseSignalSelection = this.ckShowSelectedSignals.Checked;

            // Each count is taken from the same list that is stored, e.g. three checked PDA keys
            // give SelectedPdaIdsNo = 3 and a three-item SelectedPdaIds.
            List<string> pdaChecked = this.channelTree.GetCheckedKeys(DataProviderType.PerformanceData);
            this.settings.SelectedPdaIdsNo = pdaChecked.Count;
            this.settings.SelectedPdaIds = pdaChecked;

            List<string> hdaChecked = this.channelTree.GetCheckedKeys(DataProviderType.HistoricalData);
            this.settings.SelectedHdIdsNo = hdaChecked.Count;
            this.settings.SelectedHdIds = hdaChecked;

            if (this.preferences)
            {
                // Without preferences, the changes live only in the settings object.
                this.settings.SaveToRegistry();
            }
        }

        /// <summary>
        /// Nothing needs undoing: the settings are changed only in SaveProperties.
        /// </summary>
        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        private IChannelTree4 CreateSignalTree()
        {
            IChannelTree4 tree = this.viewHost.CreateChannelTree() as IChannelTree4;

            tree.Control.Visible = false;
            tree.Control.Visible = true;  // force creation of control and child controls

            // The provider and filter changes are made between the BeginStateChange and
            // EndStateChange calls on the tree.
            tree.BeginStateChange();

            this.SetDataProvider(tree);
            this.SetFilter(tree);

            tree.EndStateChange(true);

            tree.SetBorderStyle(TreeBorderStyle.None);
            tree.Control.Dock = System.Windows.Forms.DockStyle.Fill;
            tree.MultiSelect = true;                            // to get all checked items
            tree.CheckBoxes = true;
            tree.AllowContextMenuNode = false;
            // The tree does not store its own state; checked signals are persisted through the
            // settings in SaveProperties instead.
            tree.SaveInRegistry = false;
            tree.ShowSubSignals = false;

            return tree;
        }

        /// <summary>
        /// Sets the data providers shown in the signal tree.
        /// </summary>
        /// <param name="channelTree">The underlying channeltree user control.</param>
        private void SetDataProvider(IChannelTree4 channelTree)
        {
            // Both flags are combined, so the tree lists the two kinds of keys that LoadProperties
            // and SaveProperties handle.
            DataProviderType dp = DataProviderType.HistoricalData | DataProviderType.PerformanceData;
            channelTree.Providers = dp;
        }

        /// <summary>
        /// Sets the filter for showing the child nodes in signal tree.
        /// </summary>
        /// <param name="channelTree">The underlying channeltree user control.</param>
        private void SetFilter(IChannelTree4 channelTree)
        {
            // Hide all nodes which do not have a channel and do not inherit from IExpression (e.g. CalculatedMeasurement).
            ChannelTreeFilter flt = ChannelTreeFilter.NoRootFilter | // root node is excluded
                                    ChannelTreeFilter.NoChannelsFilter | // display HD Channels
                                    ChannelTreeFilter.NoSignalsFilter; // display PDA Channels

            channelTree.Filter = flt;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalSelectionControl));
            this.ckShowSelectedSignals = new System.Windows.Forms.CheckBox();
            this.gbSignalSettings = new System.Windows.Forms.GroupBox();
            this.pnlSignalTree = new System.Windows.Forms.Panel();
            this.gbSignalSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // ckShowSelectedSignals
            // 
            resources.ApplyResources(this.ckShowSelectedSignals, "ckShowSelectedSignals");
            this.ckShowSelectedSignals.Name = "ckShowSelectedSignals";
            this.ckShowSelectedSignals.UseVisualStyleBackColor = true;
            // 
            // gbSignalSettings
            // 
            resources.ApplyResources(this.gbSignalSettings, "gbSignalSettings");
            this.gbSignalSettings.Controls.Add(this.ckShowSelectedSignals);
            this.gbSignalSettings.Name = "gbSignalSettings";
            this.gbSignalSettings.TabStop = false;
            // 
            // pnlSignalTree
            // 
            resources.ApplyResources(this.pnlSignalTree, "pnlSignalTree");
            this.pnlSignalTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSignalTree.Name = "pnlSignalTree";
            // 
            // SignalSelectionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlSignalTree);
            this.Controls.Add(this.gbSignalSettings);
            this.Name = "SignalSelectionControl";
            this.gbSignalSettings.ResumeLayout(false);
            this.gbSignalSettings.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
