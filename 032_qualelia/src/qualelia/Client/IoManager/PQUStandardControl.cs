/*
 * Shows one device's PQU signals for a chosen standard: a status label on top and a read-only
 * signal grid below, in which only the Active checkbox can be edited. ShowConfig stores the
 * device, its PQU configuration and the standard. It then refills the grid and recomputes the
 * label. The grid pulls its rows through Gridview_RequestData, which sorts them with
 * SignalComparer. Grid event handlers control editing, cell shading, group captions and colours,
 * and they refresh the status label whenever the Active action fires.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Client;
using qualelia.Plugins;
using cytaRio.Shared.PQU;

namespace qualelia.Client.IOManager
{
    class PQUStandardControl : UserControl
    {
        /// <summary>
        /// Hosted signal grid; it is created in the constructor and docked into panelSignalGrid.
        /// </summary>
        protected PdaSignalGridControl _info;
        protected PQUDevice _device;
        /// <summary>
        /// Set together with _device and _standard in ShowConfig; the grid and status handlers read
        /// them, so they must be set before the grid is filled.
        /// </summary>
        protected PQUStandardConfiguration _pqu;
        protected PQUStandard _standard;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelStatus;
        private System.Windows.Forms.Panel panelSignalGrid;
        private System.Windows.Forms.Label labelCompliance;

        private static Color _standardActiveColor = Color.LimeGreen;
        private static Color _standardInactiveColor = SystemColors.Control;
        /// <summary>
        /// Equal to the inactive colour, so a partially valid setup shows the same label background
        /// as one with no signals.
        /// </summary>
        private static Color _standardWarningColor = SystemColors.Control;

        public PQUStandardControl()
        {
            // Must run first: it creates panelSignalGrid, which the grid is added to below.
            InitializeComponent();

            this._info = new PdaSignalGridControl();
            this._info.Dock = DockStyle.Fill;
            this._info.ReadOnly = true;
            this.panelSignalGrid.Controls.Add(this._info);
            // The grid asks this control for its rows and columns through these events instead of
            // being given data directly.
            this._info.RequestData += this.Gridview_RequestData;
            this._info.ItemModified += this.OnItemPropertyModified;
            this._info.BeforeItemAction += OnPqubAction; 
            this._info.GridView.ShowingEditor += this.PQUGridView_ShowingEditor;
            this._info.GridView.RowCellStyle += this.PQUGridView_RowCellStyle;
            this._info.GridView.CustomDrawGroupRow += GridView_CustomDrawGroupRow;
            this._info.GridView.CustomDrawCell += PQUGridView_CustomDrawCell;
        }

        private void GridView_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
            //first get row of the group
            var item = this._info.GridView.GetRow(this._info.GridView.GetDataRowHandleByGroupRowHandle(e.RowHandle)) as PQUStandardIOWrapper;
            // Group rows whose first row is not a PQU wrapper keep their default drawing.
            if (item == null) return;
            //Then get the GridGroupRowInfo from e.Info
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo groupInfo = e.Info as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridGroupRowInfo;
            //check the column name is the column which is grouping
            if (groupInfo.Column.FieldName == "SignalGroupSortString")
            {
                groupInfo.GroupText = item.SignalGroupSortString;
            }

            //check to see if all childrows in this group are active
            var items = this._info.GridControl.DataSource as PdaSignalGridControl.ItemCollection;
            string group = item.SignalGroupSortString;
            int total = 0, active = 0;
            foreach (object op in items)
            {
                var pqub2 = op as PQUStandardIOWrapper;
                if (pqub2 == null) 
                    continue;
                if (pqub2.SignalGroupSortString != group) continue;
                total++;
                if (pqub2.Active)
                    active++;
            }
            // The caption turns green only when every row in the group is active, for example 4 of
            // 4. Groups with 2 of 4 or 0 of 4 active both use the view's normal group-row colour.
            if (total == active)
                groupInfo.Appearance.ForeColor = _standardActiveColor;
            else if (active != 0)
                groupInfo.Appearance.ForeColor = this._info.GridView.Appearance.GroupRow.ForeColor; //partially active
            else
                groupInfo.Appearance.ForeColor = this._info.GridView.Appearance.GroupRow.ForeColor; //all inactive
        }

        #region View
        /// <summary>
        /// Show PQU settings of the device for the given standard
        /// </summary>
        /// <param name="device"></param>
        /// <param name="standard"></param>
        public void ShowConfig(PQUDevice device, PQUStandard standard)
        {
            this._device = device;
            this._pqu = device.PQUConfiguration;
            this._standard = standard;

            // Clearing first drops rows from any previously shown configuration before FillData
            // requests the new ones.
            this._info.Clear();
            this._info.FillData(this._pqu, true, false); // Fill in the pqu signals grid

            // Runs after the fields are set, because the status depends on _pqu and _standard.
            UpdatePquStatus();
        }

        /// <summary>
        /// Update the pqu pda status based on the pqu settings
        /// </summary>
        private void UpdatePquStatus()
        {
            string text = String.Empty;
            Color renderColor;

            int requiredInput = 0;
            int totalInput = 0;
            int mandatoryInput = 0;
            int totalMandatoryInput = 0;
            // ValidInputForChosenStandard also fills requiredInput and totalInput through ref, and
            // the else branch reuses them in its message.
            if ( this._pqu.ValidInputForChosenStandard( this._standard, ref requiredInput, ref totalInput ) )
            {
                // The mandatory count is computed only to pick between the two "sufficient"
                // messages.
                this._pqu.GetMandatoryForChosenStandard( this._standard, ref mandatoryInput, ref totalMandatoryInput );

                if( totalMandatoryInput == 0 )
                    text = IOManagerResources.PQUStandardControlNoMandatorySignals;
                else
                    text = String.Format( IOManagerResources.PQUStandardControlSufficientSignalsXMandatory, totalMandatoryInput );
                
                renderColor = _standardActiveColor;
            }
            else
            {
                // No signals at all gives the plain "not valid" text. Otherwise the message
                // includes the counts, for example 3 signals where 5 are required.
                if( totalInput == 0 )
                {
                    text = IOManagerResources.PQUStandardControlNoSignalsNotValid;
                    renderColor = _standardInactiveColor;
                }
                else
                {
                    this._pqu.GetMandatoryForChosenStandard( this._standard, ref mandatoryInput, ref totalMandatoryInput );

                    if( totalMandatoryInput == 0 )
                        text = String.Format( IOManagerResources.PQUStandardControlNoSignalsXNotValid, totalInput, requiredInput );
                    else
                        text = String.Format(IOManagerResources.PQUStandardControlSignalsXNotValidXMandatory, totalMandatoryInput, totalInput, requiredInput);
                    
                    renderColor = _standardWarningColor;
                }
            }

            this.labelCompliance.Text = text;
            this.labelCompliance.BackColor = renderColor;
        }

        private IoItemBrowserBase.DataItemProperty[] Gridview_RequestData(PdaSignalGridControl sender, IoArray ioTable, bool useLastTextAsContext, DataTypes forcedType, bool isParallel)
        {
            // Requests for any other IO table get an empty row set, so this control supplies rows
            // only for its own configuration.
            if (this._pqu != ioTable) 
                return new IoItemBrowserBase.DataItemProperty[0];

            // Only the signals that belong to the current standard are listed.
            List<PQUStandardIOWrapper> signals = this._pqu.GetSignals(_standard);
            signals.Sort(new SignalComparer());

            IoItemBrowserBase.DataItemProperty[] items = signals.ToArray();
            return items;
        }


        /// <summary>
        /// Adds the columns of the PQU signal table
        /// </summary>
        private void OnItemPropertyModified(object sender, PdaSignalGridItemChangedEventArgs e)
        {
            // Widths are fractions of the grid width. The group column has width 0 and
            // IsGroupField, so rows are grouped by SignalGroupSortString, and that group row is
            // then drawn by GridView_CustomDrawGroupRow. Only Name and Active are not marked
            // non-editable.
            DataGridViewColumn[] columns = {
                                    new DataGridViewColumn( "NameWithoutPrefixWithSignalId", "Name", GridEditType.Text, colwidth: 0.2f ),
                                    new DataGridViewColumn( "PQUFunctionWrapper", "PQU.Function", GridEditType.PQUStandardSignalFunctionCombobox, 0.2f ) { Editable = false },
                                    new DataGridViewColumn( "Order", "PQU.Order", GridEditType.Text, 0.10f ) { Editable = false },
                                    new DataGridViewColumn( "PQUInputWrapper", "PQU.Input", GridEditType.Text, 0.15f ) { Editable = false },
                                    new DataGridViewColumn( "AggregationIntervalString", "PQU.AggregationInterval", GridEditType.Text, 0.2f ) { Editable = false },
                                    new DataGridViewColumn( "Active", "Active", GridEditType.CheckBox, colwidth: 0.08f ),
                                    new DataGridViewColumn("SignalGroupSortString", "Group", GridEditType.Text , colwidth: 0 , IsGroupField : true )
                                  };


            e.Parent.AddColumns(columns);
        }

        private void OnPqubAction(object sender, PdaSignalGridItemActionEventArgs e)
        {
            // Toggling a row's Active flag can change compliance, so the label is recomputed.
            if (e.Action == "Active")
            {
                UpdatePquStatus();
            }
        }

        /// <summary>
        /// Disables all editors except the Active checkbox of rows that are not disabled
        /// </summary>
        void PQUGridView_ShowingEditor(object sender, CancelEventArgs e)
        {
            // The editor opens only in the Active column, and only for rows that are not Disabled.
            // Rows that are not PQU wrappers are not blocked there.
            if (_info.GridView.FocusedColumn.FieldName == "Active")
            {
                int handle = _info.GridView.FocusedRowHandle;
                PQUStandardIOWrapper pqub = _info.GridView.GetRow(handle) as PQUStandardIOWrapper;
                if (pqub != null && pqub.Disabled)
                    e.Cancel = true;
            }
            else
            {
                e.Cancel = true;
            }
        }

        void PQUGridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            var view = sender as GridView;
            // Static cells are filled with the control colour, and e.Handled suppresses the
            // default drawing, so their text is not painted.
            if (IsGridviewCellStatic(view, e.RowHandle, e.Column))
            {
                //grayed out background
                Rectangle r = new Rectangle(e.Bounds.X - 1, e.Bounds.Y - 1, e.Bounds.Width + 2, e.Bounds.Height + 2);
                e.Graphics.FillRectangle(SystemBrushes.Control, r);

                e.Handled = true;
            }

            // Order values are right-aligned. This only shows in cells that were not handled
            // above.
            if( e.Column.FieldName == "Order" )
            {
                e.Appearance.Options.UseTextOptions = true;
                e.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
            }
        }

        private bool IsGridviewCellStatic(GridView view, int rowHandle, GridColumn col)
        {
            if (col != null)
            {
                if (col.FieldName == "Order")
                {
                    PQUStandardIOWrapper pqub = view.GetRow(rowHandle) as PQUStandardIOWrapper;
                    if (pqub != null)
                    {
                        // An Order cell is static when the row's function is an input function
                        // other than NotApplicable.
                        if (pqub.Function != PQUAnalogSignalFunction.NotApplicable &&
                            PQUStandardSignalHelper.IsInputFunction(pqub.Function))
                            return true;
                    }
                }
                else if (col.FieldName == "Active")
                {
                    PQUStandardIOWrapper pqub = view.GetRow(rowHandle) as PQUStandardIOWrapper;
                    if (pqub != null)
                    {
                        // An Active cell is static for disabled rows, matching the rows whose
                        // editor is cancelled in PQUGridView_ShowingEditor.
                        if(pqub.Disabled)
                            return true;
                    }
                }
            }
            return false;
        }


        private void PQUGridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            //check for active column
            if (e.Column.FieldName == "Active")
            {
                PQUStandardIOWrapper item = this._info.GridView.GetRow(e.RowHandle) as PQUStandardIOWrapper;

                // Only configurable rows get a coloured Active cell: green when active, the
                // control colour otherwise.
                if (item != null && item.Configurable)
                {
                    if (item.Active)
                        e.Appearance.BackColor = _standardActiveColor;
                    else
                        e.Appearance.BackColor = _standardInactiveColor;

                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelStatus = new System.Windows.Forms.Panel();
            this.labelCompliance = new System.Windows.Forms.Label();
            this.panelSignalGrid = new System.Windows.Forms.Panel();
            this.panelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelStatus
            // 
            this.panelStatus.Controls.Add(this.labelCompliance);
            this.panelStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelStatus.Location = new System.Drawing.Point(0, 0);
            this.panelStatus.MaximumSize = new System.Drawing.Size(0, 40);
            this.panelStatus.MinimumSize = new System.Drawing.Size(0, 40);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(660, 40);
            this.panelStatus.TabIndex = 0;
            // 
            // labelCompliance
            // 
            this.labelCompliance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelCompliance.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCompliance.Location = new System.Drawing.Point(0, 0);
            this.labelCompliance.Name = "labelCompliance";
            this.labelCompliance.Size = new System.Drawing.Size(660, 40);
            this.labelCompliance.TabIndex = 0;
            this.labelCompliance.Text = "COMPLIANT";
            this.labelCompliance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelSignalGrid
            // 
            this.panelSignalGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSignalGrid.Location = new System.Drawing.Point(0, 40);
            this.panelSignalGrid.Name = "panelSignalGrid";
            this.panelSignalGrid.Size = new System.Drawing.Size(660, 257);
            this.panelSignalGrid.TabIndex = 1;
            // 
            // PQUStandardControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSignalGrid);
            this.Controls.Add(this.panelStatus);
            this.Name = "PQUStandardControl";
            this.Size = new System.Drawing.Size(660, 297);
            this.panelStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Orders signals by group, then by Id within a group, and puts the default group last.
        /// </summary>
        internal class SignalComparer : IComparer<PQUStandardIOWrapper>
        {
            public int Compare(PQUStandardIOWrapper x, PQUStandardIOWrapper y)
            {
                if (x.SignalGroup == y.SignalGroup)
                    return x.Id.CompareTo(y.Id);
                // If x is in the default group and y in another group, x sorts after y. If both
                // are in the default group, the equality branch above already compared their Ids.
                if (x.SignalGroup == default(PQUStandardSignalGroup))
                    return 1;
                if (y.SignalGroup == default(PQUStandardSignalGroup))
                    return -1;
                return x.SignalGroup.CompareTo(y.SignalGroup);
            }
        }
    }
}
