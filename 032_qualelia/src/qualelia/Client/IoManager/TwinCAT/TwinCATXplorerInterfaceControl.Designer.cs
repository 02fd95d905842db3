using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.BandedGrid;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace qualelia.Client.IoManager.TwinCAT
{
    partial class TwinCATXplorerInterfaceControl
    {
        private System.ComponentModel.IContainer components = null;
        private GridControl _GridControlVariables;
        private RepositoryItemTextEdit _RepositoryItemTextEdit;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TwinCATXplorerInterfaceControl));
            this._GridControlVariables = new DevExpress.XtraGrid.GridControl();
            this._BandedGridView = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this._ColumnName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this._ColumnError = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this._ColumnDataSize = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this._ColumnUpdate = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this._ColumnAct = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this._ColumnAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this._ColumnMin = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this._ColumnMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this._ColumnWrites = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this._ColumnLostWrites = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this._RepositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this._ToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._ButtonResetCounters = new System.Windows.Forms.Button();
            this._CheckBoxClear = new System.Windows.Forms.CheckBox();
            this._CheckBoxAllowInaccessible = new System.Windows.Forms.CheckBox();
            this._CheckBoxAllowInaccessibleConstants = new System.Windows.Forms.CheckBox();
            this._ButtonOpenLogFile = new System.Windows.Forms.Button();
            this._CheckBoxCheckAdbAtStart = new System.Windows.Forms.CheckBox();
            this._CheckBoxEnableOutputs = new System.Windows.Forms.CheckBox();
            this._GridBandVariable = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandError = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandCycleTime = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandMisc = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandStatus = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandActCycle = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandAvgCycleTime = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandMinCycleTime = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandMaxCycleTime = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandWriteRequests = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandWrites = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this._GridBandLostWrites = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            ((System.ComponentModel.ISupportInitialize)(this._GridControlVariables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._BandedGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._RepositoryItemTextEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // _GridControlVariables
            // 
            resources.ApplyResources(this._GridControlVariables, "gridControl1");
            this._GridControlVariables.MainView = this._BandedGridView;
            this._GridControlVariables.Name = "gridControl1";
            this._GridControlVariables.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._RepositoryItemTextEdit});
            this._GridControlVariables.ToolTipController = this._ToolTipController;
            this._GridControlVariables.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._BandedGridView});
            // 
            // _BandedGridView
            // 
            this._BandedGridView.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this._GridBandVariable,
            this._GridBandError,
            this._GridBandMisc,
            this._GridBandStatus,
            this._GridBandCycleTime,
            this._GridBandWriteRequests});
            this._BandedGridView.ColumnPanelRowHeight = 40;
            this._BandedGridView.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this._ColumnName,
            this._ColumnError,
            this._ColumnUpdate,
            this._ColumnAct,
            this._ColumnAvg,
            this._ColumnMin,
            this._ColumnMax,
            this._ColumnDataSize,
            this._ColumnWrites,
            this._ColumnLostWrites});
            this._BandedGridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this._BandedGridView.GridControl = this._GridControlVariables;
            this._BandedGridView.IndicatorWidth = 28;
            this._BandedGridView.Name = "bandedGridView1";
            this._BandedGridView.OptionsBehavior.AutoSelectAllInEditor = false;
            this._BandedGridView.OptionsBehavior.Editable = false;
            this._BandedGridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this._BandedGridView.OptionsCustomization.AllowColumnMoving = false;
            this._BandedGridView.OptionsCustomization.AllowFilter = false;
            this._BandedGridView.OptionsCustomization.AllowGroup = false;
            this._BandedGridView.OptionsCustomization.AllowSort = false;
            this._BandedGridView.OptionsMenu.EnableColumnMenu = false;
            this._BandedGridView.OptionsMenu.EnableFooterMenu = false;
            this._BandedGridView.OptionsMenu.EnableGroupPanelMenu = false;
            this._BandedGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._BandedGridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this._BandedGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this._BandedGridView.OptionsView.ShowColumnHeaders = false;
            this._BandedGridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this._BandedGridView.OptionsView.ShowGroupPanel = false;
            this._BandedGridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.GridView_CustomDrawRowIndicator);
            this._BandedGridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.GridView_CustomDrawCell);
            // 
            // _ColumnName
            // 
            resources.ApplyResources(this._ColumnName, "colName");
            this._ColumnName.FieldName = "Name";
            this._ColumnName.Name = "colName";
            // 
            // _ColumnError
            // 
            this._ColumnError.AppearanceCell.Options.UseTextOptions = true;
            this._ColumnError.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this._ColumnError, "colError");
            this._ColumnError.FieldName = "NrErrors";
            this._ColumnError.Name = "colError";
            // 
            // _ColumnDataSize
            // 
            this._ColumnDataSize.AppearanceCell.Options.UseTextOptions = true;
            this._ColumnDataSize.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this._ColumnDataSize, "colDataSize");
            this._ColumnDataSize.FieldName = "DataSize";
            this._ColumnDataSize.Name = "colDataSize";
            // 
            // _ColumnUpdate
            // 
            this._ColumnUpdate.AppearanceCell.Options.UseTextOptions = true;
            this._ColumnUpdate.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this._ColumnUpdate, "colUpdate");
            this._ColumnUpdate.FieldName = "ActUpdateTime";
            this._ColumnUpdate.Name = "colUpdate";
            // 
            // _ColumnAct
            // 
            this._ColumnAct.AppearanceCell.Options.UseTextOptions = true;
            this._ColumnAct.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this._ColumnAct, "colAct");
            this._ColumnAct.FieldName = "ActCycleTime";
            this._ColumnAct.Name = "colAct";
            // 
            // _ColumnAvg
            // 
            this._ColumnAvg.AppearanceCell.Options.UseTextOptions = true;
            this._ColumnAvg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this._ColumnAvg, "colAvg");
            this._ColumnAvg.FieldName = "AvgCycleTime";
            this._ColumnAvg.Name = "colAvg";
            // 
            // _ColumnMin
            // 
            this._ColumnMin.AppearanceCell.Options.UseTextOptions = true;
            this._ColumnMin.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this._ColumnMin, "colMin");
            this._ColumnMin.FieldName = "MinCycleTime";
            this._ColumnMin.Name = "colMin";
            // 
            // _ColumnMax
            // 
            this._ColumnMax.AppearanceCell.Options.UseTextOptions = true;
            this._ColumnMax.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this._ColumnMax, "colMax");
            this._ColumnMax.FieldName = "MaxCycleTime";
            this._ColumnMax.Name = "colMax";
            // 
            // _ColumnWrites
            // 
            this._ColumnWrites.AppearanceCell.Options.UseTextOptions = true;
            this._ColumnWrites.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this._ColumnWrites, "colWrites");
            this._ColumnWrites.FieldName = "NrWrites";
            this._ColumnWrites.Name = "colWrites";
            // 
            // _ColumnLostWrites
            // 
            resources.ApplyResources(this._ColumnLostWrites, "colLostWrites");
            this._ColumnLostWrites.FieldName = "NrLostWrites";
            this._ColumnLostWrites.Name = "colLostWrites";
            // 
            // _RepositoryItemTextEdit
            // 
            resources.ApplyResources(this._RepositoryItemTextEdit, "repositoryItemTextEdit1");
            this._RepositoryItemTextEdit.Name = "repositoryItemTextEdit1";
            // 
            // _ToolTipController
            // 
            this._ToolTipController.InitialDelay = 1;
            this._ToolTipController.ReshowDelay = 1;
            this._ToolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
            this._ToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.GridView_GetActiveObjectInfo);
            // 
            // _ButtonResetCounters
            // 
            resources.ApplyResources(this._ButtonResetCounters, "btResetCounters");
            this._ButtonResetCounters.Name = "btResetCounters";
            this._ButtonResetCounters.Click += new System.EventHandler(this.Button_Click);
            // 
            // _CheckBoxClear
            // 
            resources.ApplyResources(this._CheckBoxClear, "ckClear");
            this._CheckBoxClear.Name = "ckClear";
            this._CheckBoxClear.UseVisualStyleBackColor = true;
            // 
            // _CheckBoxAllowInaccessible
            // 
            resources.ApplyResources(this._CheckBoxAllowInaccessible, "ckAllowInaccessible");
            this._CheckBoxAllowInaccessible.Name = "ckAllowInaccessible";
            // 
            // _CheckBoxAllowInaccessibleConstants
            // 
            resources.ApplyResources(this._CheckBoxAllowInaccessibleConstants, "ckAllowInaccessibleSymbols");
            this._CheckBoxAllowInaccessibleConstants.Name = "ckAllowInaccessibleSymbols";
            // 
            // _ButtonOpenLogFile
            // 
            resources.ApplyResources(this._ButtonOpenLogFile, "btOpenLogFile");
            this._ButtonOpenLogFile.Name = "btOpenLogFile";
            this._ButtonOpenLogFile.UseVisualStyleBackColor = true;
            this._ButtonOpenLogFile.Click += new System.EventHandler(this.Button1_Click);
            // 
            // _CheckBoxCheckAdbAtStart
            // 
            resources.ApplyResources(this._CheckBoxCheckAdbAtStart, "ckCheckAdbAtStart");
            this._CheckBoxCheckAdbAtStart.Name = "ckCheckAdbAtStart";
            this._CheckBoxCheckAdbAtStart.UseVisualStyleBackColor = true;
            // 
            // _CheckBoxEnableOutputs
            // 
            resources.ApplyResources(this._CheckBoxEnableOutputs, "ckEnableOutputs");
            this._CheckBoxEnableOutputs.Name = "ckEnableOutputs";
            this._CheckBoxEnableOutputs.CheckedChanged += new System.EventHandler(this.CheckBoxEnableOutputs_CheckedChanged);
            // 
            // _GridBandVariable
            // 
            resources.ApplyResources(this._GridBandVariable, "gridBand1");
            this._GridBandVariable.Columns.Add(this._ColumnName);
            this._GridBandVariable.OptionsBand.AllowMove = false;
            this._GridBandVariable.VisibleIndex = 0;
            // 
            // _GridBandError
            // 
            resources.ApplyResources(this._GridBandError, "gridBand2");
            this._GridBandError.Columns.Add(this._ColumnError);
            this._GridBandError.OptionsBand.AllowMove = false;
            this._GridBandError.VisibleIndex = 1;
            // 
            // _GridBandCycleTime
            // 
            resources.ApplyResources(this._GridBandCycleTime, "gridBand4");
            this._GridBandCycleTime.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this._GridBandActCycle,
            this._GridBandAvgCycleTime,
            this._GridBandMinCycleTime,
            this._GridBandMaxCycleTime});
            this._GridBandCycleTime.OptionsBand.AllowMove = false;
            this._GridBandCycleTime.VisibleIndex = 4;
            // 
            // _GridBandMisc
            // 
            resources.ApplyResources(this._GridBandMisc, "gridBand5");
            this._GridBandMisc.Columns.Add(this._ColumnDataSize);
            this._GridBandMisc.OptionsBand.AllowMove = false;
            this._GridBandMisc.VisibleIndex = 2;
            // 
            // _GridBandStatus
            // 
            resources.ApplyResources(this._GridBandStatus, "gridBand3");
            this._GridBandStatus.Columns.Add(this._ColumnUpdate);
            this._GridBandStatus.OptionsBand.AllowMove = false;
            this._GridBandStatus.VisibleIndex = 3;
            // 
            // _GridBandActCycle
            // 
            resources.ApplyResources(this._GridBandActCycle, "gridBand6");
            this._GridBandActCycle.Columns.Add(this._ColumnAct);
            this._GridBandActCycle.OptionsBand.AllowMove = false;
            this._GridBandActCycle.VisibleIndex = 0;
            // 
            // _GridBandAvgCycleTime
            // 
            resources.ApplyResources(this._GridBandAvgCycleTime, "gridBand7");
            this._GridBandAvgCycleTime.Columns.Add(this._ColumnAvg);
            this._GridBandAvgCycleTime.OptionsBand.AllowMove = false;
            this._GridBandAvgCycleTime.VisibleIndex = 1;
            // 
            // _GridBandMinCycleTime
            // 
            resources.ApplyResources(this._GridBandMinCycleTime, "gridBand8");
            this._GridBandMinCycleTime.Columns.Add(this._ColumnMin);
            this._GridBandMinCycleTime.OptionsBand.AllowMove = false;
            this._GridBandMinCycleTime.VisibleIndex = 2;
            // 
            // _GridBandMaxCycleTime
            // 
            resources.ApplyResources(this._GridBandMaxCycleTime, "gridBand9");
            this._GridBandMaxCycleTime.Columns.Add(this._ColumnMax);
            this._GridBandMaxCycleTime.OptionsBand.AllowMove = false;
            this._GridBandMaxCycleTime.VisibleIndex = 3;
            // 
            // _GridBandWriteRequests
            // 
            resources.ApplyResources(this._GridBandWriteRequests, "gridBand10");
            this._GridBandWriteRequests.Children.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this._GridBandWrites,
            this._GridBandLostWrites});
            this._GridBandWriteRequests.VisibleIndex = 5;
            // 
            // _GridBandWrites
            // 
            resources.ApplyResources(this._GridBandWrites, "gridBand11");
            this._GridBandWrites.Columns.Add(this._ColumnWrites);
            this._GridBandWrites.OptionsBand.AllowMove = false;
            this._GridBandWrites.VisibleIndex = 0;
            // 
            // _GridBandLostWrites
            // 
            resources.ApplyResources(this._GridBandLostWrites, "gridBand12");
            this._GridBandLostWrites.Columns.Add(this._ColumnLostWrites);
            this._GridBandLostWrites.OptionsBand.AllowMove = false;
            this._GridBandLostWrites.VisibleIndex = 1;
            // 
            // TwinCATXplorerInterfaceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._CheckBoxEnableOutputs);
            this.Controls.Add(this._CheckBoxCheckAdbAtStart);
            this.Controls.Add(this._ButtonOpenLogFile);
            this.Controls.Add(this._CheckBoxAllowInaccessibleConstants);
            this.Controls.Add(this._CheckBoxAllowInaccessible);
            this.Controls.Add(this._CheckBoxClear);
            this.Controls.Add(this._ButtonResetCounters);
            this.Controls.Add(this._GridControlVariables);
            this.Name = "TwinCATXplorerInterfaceControl";
            ((System.ComponentModel.ISupportInitialize)(this._GridControlVariables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._BandedGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._RepositoryItemTextEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        protected ToolTipController _ToolTipController;
        private Button _ButtonResetCounters;
        private CheckBox _CheckBoxClear;
        private CheckBox _CheckBoxAllowInaccessible;
        private CheckBox _CheckBoxAllowInaccessibleConstants;
        private Button _ButtonOpenLogFile;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView _BandedGridView;
        private BandedGridColumn _ColumnName;
        private BandedGridColumn _ColumnError;
        private BandedGridColumn _ColumnWrites;
        private BandedGridColumn _ColumnUpdate;
        private BandedGridColumn _ColumnAct;
        private BandedGridColumn _ColumnAvg;
        private BandedGridColumn _ColumnMin;
        private BandedGridColumn _ColumnMax;
        private BandedGridColumn _ColumnLostWrites;
        private CheckBox _CheckBoxCheckAdbAtStart;
        private CheckBox _CheckBoxEnableOutputs;
        private BandedGridColumn _ColumnDataSize;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandVariable;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandError;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandCycleTime;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandMisc;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandStatus;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandActCycle;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandAvgCycleTime;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandMinCycleTime;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandMaxCycleTime;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandWriteRequests;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandWrites;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand _GridBandLostWrites;
    }
}
