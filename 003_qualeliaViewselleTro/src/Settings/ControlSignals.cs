/*
 * Lets the user edit per-curve display settings (signal id, color, fill and line width) in a grid
 * bound directly to the settings' curve list, following the IViewPropertyControl Load, Save,
 * Cancel and Close cycle. The constructor builds the color and channel-tree cell editors and, in
 * defaults mode, locks the id column and hides the color column. LoadProperties attaches the
 * palette and the data source, so it has to run before anything is shown. SaveProperties writes
 * out only in defaults mode, storing the first two list entries as the analog and digital
 * preferences.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using qualelia.Client.View;
using qualelia.Client.Data;


namespace qualelia.View.selleTro.Settings
{
	/// <summary>
	/// Hidden from the designer toolbox; it is built in code with the settings object it edits.
	/// </summary>
	[ToolboxItem(false)]
	internal class ControlSignals : System.Windows.Forms.UserControl, qualelia.View.Utility.IViewPropertyControl
    {

        #region Data Members
        /// <summary>
        /// Set once in the constructor; it decides whether the id and color columns can be used and
        /// whether SaveProperties persists anything.
        /// </summary>
        private bool showingDefaults = false;
        /// <summary>
        /// Shared settings object: its curve list is the grid's data source and its palette feeds
        /// the color editor.
        /// </summary>
        private ScopeManagerSettings settings;
		#endregion Data Members

		#region Windows Designer
		private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colColor;
        private DevExpress.XtraGrid.Columns.GridColumn colFilled;
        private DevExpress.XtraGrid.Columns.GridColumn colWidth;
        private DevExpress.XtraGrid.Columns.GridColumn colId;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private System.ComponentModel.IContainer components;
        private qualelia.View.Utility.RepositoryItemChannelTreeEdit edChannel;
        private qualelia.View.Utility.RepositoryItemColorComboEdit edColorCombo;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
            {
                // These two editors are created in the constructor and never added to components,
                // so they are disposed here explicitly.
                edChannel.Dispose();
                edColorCombo.Dispose();
                if (components != null)
                    components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSignals));
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colColor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFilled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colWidth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            // 
            // gridControl.EmbeddedNavigator
            // 
            this.gridControl.EmbeddedNavigator.Name = "";
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemSpinEdit1});
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colId,
            this.colColor,
            this.colFilled,
            this.colWidth});
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridView.OptionsFilter.AllowFilterEditor = false;
            this.gridView.OptionsFilter.AllowMRUFilterList = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            // 
            // colId
            // 
            resources.ApplyResources(this.colId, "colId");
            this.colId.FieldName = "SignalId";
            this.colId.Name = "colId";
            this.colId.OptionsFilter.AllowAutoFilter = false;
            this.colId.OptionsFilter.AllowFilter = false;
            // 
            // colColor
            // 
            resources.ApplyResources(this.colColor, "colColor");
            this.colColor.FieldName = "ColorIndex";
            this.colColor.Name = "colColor";
            this.colColor.OptionsFilter.AllowAutoFilter = false;
            this.colColor.OptionsFilter.AllowFilter = false;
            // 
            // colFilled
            // 
            resources.ApplyResources(this.colFilled, "colFilled");
            this.colFilled.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colFilled.FieldName = "Filled";
            this.colFilled.Name = "colFilled";
            this.colFilled.OptionsFilter.AllowAutoFilter = false;
            this.colFilled.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // colWidth
            // 
            resources.ApplyResources(this.colWidth, "colWidth");
            this.colWidth.ColumnEdit = this.repositoryItemSpinEdit1;
            this.colWidth.FieldName = "Width";
            this.colWidth.Name = "colWidth";
            this.colWidth.OptionsFilter.AllowAutoFilter = false;
            this.colWidth.OptionsFilter.AllowFilter = false;
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // ControlSignals
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl);
            this.Name = "ControlSignals";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		#endregion Windows Designer generated code

		#region Constructors
		public ControlSignals(bool showingDefaults, ScopeManagerSettings settings, qualelia.Client.View.IViewHost host)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
            colColor.Caption = qualelia.View.selleTro.Properties.Resources.Color;
            colFilled.Caption = qualelia.View.selleTro.Properties.Resources.Filled;
            colId.Caption = qualelia.View.selleTro.Properties.Resources.Id;
            colWidth.Caption = qualelia.View.selleTro.Properties.Resources.Width;

            edColorCombo = new qualelia.View.Utility.RepositoryItemColorComboEdit();
            colColor.ColumnEdit = edColorCombo;

            edChannel = new qualelia.View.Utility.RepositoryItemChannelTreeEdit();
            // The channel tree and id parser come only from hosts that implement IViewHost3; with
            // any other host the id editor has neither.
            IViewHost3 host3 = host as IViewHost3;
            if (host3 != null)
            {
                edChannel.ChannelTree = host3.CreateChannelTree();
                edChannel.ChannelIdParser = host3.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
                if (edChannel.ChannelTree != null)
                {
                    edChannel.ChannelTree.Filter = qualelia.Client.View.ChannelTreeFilter.OnlineSourcesAndOffline;
                }
                edChannel.MultiSource = true;
            }
            edChannel.DrawImages = false;
            colId.ColumnEdit = edChannel;

            // In defaults mode the signal id cannot be changed and the color column is hidden.
            colId.OptionsColumn.AllowEdit = !showingDefaults;
            colId.OptionsColumn.ReadOnly = showingDefaults;

            colColor.Visible = !showingDefaults;
            this.showingDefaults = showingDefaults;
            this.settings = settings;
		}
		#endregion Constructors

        #region IViewPropertyControl Members

        public void LoadProperties()
        {
            // Cell edits on the bound grid are written into the items of
            // settings.curveSettingsList itself.
            edColorCombo.Colors = settings.resourcesSettings.curveColors;
            gridControl.DataSource = settings.curveSettingsList;
        }

        public void SaveProperties()
        {
            // Only defaults mode persists anything: index 0 is saved as the analog preference and
            // index 1 as the digital one, so the list needs at least two entries here.
            if (showingDefaults)
            {
                CurveSettings.SaveAnalogPref(settings.curveSettingsList[0]);
                CurveSettings.SaveDigitalPref(settings.curveSettingsList[1]);
            }
        }

        /// <summary>
        /// Left empty; nothing is restored on cancel.
        /// </summary>
        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }
        #endregion
    }
}
