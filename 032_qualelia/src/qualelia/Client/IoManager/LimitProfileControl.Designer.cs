using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace qualelia.Client.IoManager
{
    partial class LimitProfileControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.colOrder = new GridColumn();
            this.colLimit = new GridColumn();
            this.colUnit = new GridColumn();

            this.gridControlLimits = new DevExpress.XtraGrid.GridControl();
            var gridViewLimits = new DevExpress.XtraGrid.Views.Grid.GridView();

            this.splitContainer2 = new SplitContainer();
            this.comboLimitProfileType = new ComboBox();
            this.lbHarmonicType = new Label();
            this.intermediatePanel = new Panel();

            this.numUpDownTHDValue = new NumericUpDown();
            this.lbTHDUnit = new Label();
            this.lbTHD = new Label();

            ((System.ComponentModel.ISupportInitialize)gridViewLimits).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.gridControlLimits).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.splitContainer2).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.intermediatePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.numUpDownTHDValue).BeginInit();
            this.SuspendLayout();

            // 
            // gridViewLimits
            //
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LimitProfileControl));
            gridViewLimits.Appearance.FocusedCell.BackColor = (System.Drawing.Color)resources.GetObject("gridViewLimits.Appearance.FocusedCell.BackColor");
            gridViewLimits.Appearance.FocusedCell.ForeColor = (System.Drawing.Color)resources.GetObject("gridViewLimits.Appearance.FocusedCell.ForeColor");
            gridViewLimits.Appearance.FocusedCell.Options.UseBackColor = true;
            gridViewLimits.Appearance.FocusedCell.Options.UseForeColor = true;
            gridViewLimits.Appearance.FocusedRow.BackColor = (System.Drawing.Color)resources.GetObject("gridViewLimits.Appearance.FocusedRow.BackColor");
            gridViewLimits.Appearance.FocusedRow.ForeColor = (System.Drawing.Color)resources.GetObject("gridViewLimits.Appearance.FocusedRow.ForeColor");
            gridViewLimits.Appearance.FocusedRow.Options.UseBackColor = true;
            gridViewLimits.Appearance.FocusedRow.Options.UseForeColor = true;
            gridViewLimits.Appearance.HideSelectionRow.BackColor = (System.Drawing.Color)resources.GetObject("gridViewLimits.Appearance.HideSelectionRow.BackColor");
            gridViewLimits.Appearance.HideSelectionRow.ForeColor = (System.Drawing.Color)resources.GetObject("gridViewLimits.Appearance.HideSelectionRow.ForeColor");
            gridViewLimits.Appearance.HideSelectionRow.Options.UseBackColor = true;
            gridViewLimits.Appearance.HideSelectionRow.Options.UseForeColor = true;
            gridViewLimits.Appearance.Row.BackColor = (System.Drawing.Color)resources.GetObject("gridViewLimits.Appearance.Row.BackColor");
            gridViewLimits.Appearance.Row.ForeColor = (System.Drawing.Color)resources.GetObject("gridViewLimits.Appearance.Row.ForeColor");
            gridViewLimits.Appearance.Row.Options.UseBackColor = true;
            gridViewLimits.Appearance.Row.Options.UseForeColor = true;
            gridViewLimits.Appearance.Row.Options.UseTextOptions = true;
            gridViewLimits.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            gridViewLimits.Columns.AddRange(new GridColumn[] { this.colOrder, this.colLimit, this.colUnit });
            gridViewLimits.GridControl = this.gridControlLimits;
            gridViewLimits.Name = "gridViewLimits";
            gridViewLimits.OptionsBehavior.AutoPopulateColumns = false;
            gridViewLimits.OptionsCustomization.AllowColumnMoving = false;
            gridViewLimits.OptionsCustomization.AllowFilter = false;
            gridViewLimits.OptionsCustomization.AllowGroup = false;
            gridViewLimits.OptionsCustomization.AllowSort = false;
            gridViewLimits.OptionsDetail.AllowZoomDetail = false;
            gridViewLimits.OptionsDetail.EnableMasterViewMode = false;
            gridViewLimits.OptionsDetail.ShowDetailTabs = false;
            gridViewLimits.OptionsDetail.SmartDetailExpand = false;
            gridViewLimits.OptionsFilter.AllowColumnMRUFilterList = false;
            gridViewLimits.OptionsFilter.AllowFilterEditor = false;
            gridViewLimits.OptionsFilter.AllowMRUFilterList = false;
            gridViewLimits.OptionsHint.ShowCellHints = false;
            gridViewLimits.OptionsHint.ShowColumnHeaderHints = false;
            gridViewLimits.OptionsMenu.EnableColumnMenu = false;
            gridViewLimits.OptionsMenu.EnableFooterMenu = false;
            gridViewLimits.OptionsMenu.EnableGroupPanelMenu = false;
            gridViewLimits.OptionsView.ShowGroupPanel = false;
            gridViewLimits.OptionsView.ShowIndicator = false;

            // 
            // colOrder
            //
            resources.ApplyResources(this.colOrder, "colOrder");
            this.colOrder.FieldName = "Order";
            this.colOrder.Name = "colOrder";
            this.colOrder.OptionsColumn.AllowEdit = false;
            this.colOrder.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colOrder.OptionsColumn.ReadOnly = true;
            this.colOrder.OptionsFilter.AllowAutoFilter = false;
            this.colOrder.OptionsFilter.AllowFilter = false;

            // 
            // colLimit
            //
            resources.ApplyResources(this.colLimit, "colLimit");
            this.colLimit.FieldName = "Limit";
            this.colLimit.Name = "colLimit";

            // 
            // colUnit
            //
            this.colUnit.AppearanceCell.Options.UseTextOptions = true;
            this.colUnit.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.colUnit, "colUnit");
            this.colUnit.FieldName = "Unit";
            this.colUnit.Name = "colUnit";
            this.colUnit.OptionsColumn.AllowEdit = false;
            this.colUnit.OptionsColumn.ReadOnly = true;

            // 
            // gridControlLimits
            //
            resources.ApplyResources(this.gridControlLimits, "gridControlLimits");
            this.gridControlLimits.MainView = gridViewLimits;
            this.gridControlLimits.Name = "gridControlLimits";
            this.gridControlLimits.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewLimits });

            // 
            // splitContainer2
            //
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = FixedPanel.Panel1;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // Fill panel1
            //
            this.splitContainer2.Panel1.Controls.Add(this.comboLimitProfileType);
            this.splitContainer2.Panel1.Controls.Add(this.lbHarmonicType);
            this.splitContainer2.Panel2.Controls.Add(this.intermediatePanel);
            // 
            // comboLimitProfileType
            //
            this.comboLimitProfileType.FormattingEnabled = true;
            resources.ApplyResources(this.comboLimitProfileType, "comboLimitProfileType");
            this.comboLimitProfileType.Name = "comboLimitProfileType";
            this.comboLimitProfileType.SelectedIndexChanged += new System.EventHandler(this.comboLimitProfileType_SelectedIndexChanged);
            // 
            // lbHarmonicType
            //
            resources.ApplyResources(this.lbHarmonicType, "lbHarmonicType");
            this.lbHarmonicType.Name = "lbHarmonicType";

            // intermediatePanel
            this.intermediatePanel.Controls.Add(this.numUpDownTHDValue);
            this.intermediatePanel.Controls.Add(this.gridControlLimits);
            this.intermediatePanel.Controls.Add(this.lbTHDUnit);
            this.intermediatePanel.Controls.Add(this.lbTHD);
            resources.ApplyResources(this.intermediatePanel, "intermediatePanel");
            this.intermediatePanel.Name = "intermediatePanel";
            this.intermediatePanel.Resize += new System.EventHandler(this.intermediatePanel_Resize);

            // 
            // numUpDownTHDValue
            //
            this.numUpDownTHDValue.DecimalPlaces = 2;
            resources.ApplyResources(this.numUpDownTHDValue, "numUpDownTHDValue");
            this.numUpDownTHDValue.Name = "numUpDownTHDValue";
            this.numUpDownTHDValue.ValueChanged += new System.EventHandler(this.numUpDownTHDValue_ValueChanged);
            // 
            // lbTHDUnit
            // 
            resources.ApplyResources(this.lbTHDUnit, "lbTHDUnit");
            this.lbTHDUnit.Name = "lbTHDUnit";
            // 
            // lbTHD
            // 
            resources.ApplyResources(this.lbTHD, "lbTHD");
            this.lbTHD.Name = "lbTHD";

            // 
            // LimitProfileControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer2);
            this.Name = "LimitProfileControl";

            ((System.ComponentModel.ISupportInitialize)gridViewLimits).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.gridControlLimits).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.splitContainer2).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.intermediatePanel.ResumeLayout(false);
            this.intermediatePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.numUpDownTHDValue).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private GridColumn colOrder;
        private GridColumn colLimit;
        private GridColumn colUnit;
        private DevExpress.XtraGrid.GridControl gridControlLimits;
        private SplitContainer splitContainer2;
        private NumericUpDown numUpDownTHDValue;
        private Label lbTHDUnit;
        private Label lbTHD;
        private Panel intermediatePanel;
        private ComboBox comboLimitProfileType;
        private Label lbHarmonicType;
    }
}
