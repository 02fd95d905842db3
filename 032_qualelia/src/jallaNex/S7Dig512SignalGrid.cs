/*
 * Extends Dig512SignalGrid with ShowSymbols and ShowDataType, which pick one of four connector
 * column sets. ShowSymbols adds an S7Symbol drop-down column, and ShowDataType adds a read-only
 * DataType column. Changing either property rebuilds the columns through InitMainViewColumns,
 * InitDataCustomizations and DetermineColumns. An edit to a connector's S7Symbol or S7OperandName
 * cell is passed on as an iomcd for the connector's first signal, not through the base handler.
 */
using DevExpress.XtraGrid.Views.Base;
using qualelia.IoConfiguration;
using qualelia.Utility.Controls.Grid;
using qualelia.Utility;

namespace jallaNex
{
    //S7 with Symbols for DB accesses
    //--------------------------------------------------------------
    class S7Dig512SignalGrid : Dig512SignalGrid
    {
        bool showSymbols;

        bool showDataType;

        public S7Dig512SignalGrid()
        {
            
        }

        public bool ShowSymbols
        {
            get { return showSymbols; }
            set
            {
                // An unchanged value returns early, so the rebuild runs only on a real change.
                if (showSymbols == value)
                    return;

                showSymbols = value;
                // InitMainViewColumns rebuilds m_mainViewParams first, so the two later calls work
                // on the new column set.
                InitMainViewColumns();
                InitDataCustomizations();
                DetermineColumns();
            }
        }


        public bool ShowDataType
        {
            get { return showDataType; }
            set
            {
                if (showDataType == value)
                    return;

                showDataType = value;
                InitMainViewColumns();
                InitDataCustomizations();
                DetermineColumns();
            }
        }


        /// <summary>
        /// In all four sets the last numbers add up to 1.00. Without DataType, its 0.12 goes to
        /// Name (0.58 to 0.7), or is split between Name and S7Symbol (0.3 to 0.36 each). Adding
        /// symbols lowers S7OperandName from 0.24 to 0.22.
        /// </summary>
        protected override void InitMainViewColumns()
        {
            m_mainViewParams = new iomcm();

            if (!ShowSymbols)
            {
                if (showDataType)
                    m_mainViewParams.ioma(new[] {
                        new iocbbi("Name", "Connector", GridEditType.TextEdit, 0.58f),
                        new iocbbi("S7OperandName", "S7OperandName", GridEditType.S7OperandNameEdit, 0.24f),
                        new iocbbi("RawDataTypeString", "DataType", GridEditType.ComboBoxReadOnlyEdit, 0.12f),
                        new iocbbi("Active", "Active", GridEditType.CheckEdit, 0.06f) });
                else
                    m_mainViewParams.ioma(new[] {
                        new iocbbi("Name", "Connector", GridEditType.TextEdit, 0.7f),
                        new iocbbi("S7OperandName", "S7OperandName", GridEditType.S7OperandNameEdit, 0.24f),
                        new iocbbi("Active", "Active", GridEditType.CheckEdit, 0.06f) });
            }
            else
            {
                if (showDataType)
                    m_mainViewParams.ioma(new[] {
                        new iocbbi("Name", "Connector", GridEditType.TextEdit, 0.3f),
                        new iocbbi("S7Symbol", "S7Symbol", GridEditType.S7OperandDropDown, 0.3f),
                        new iocbbi("S7OperandName", "S7OperandName", GridEditType.S7OperandNameEdit, 0.22f),
                        new iocbbi("RawDataTypeString", "DataType", GridEditType.ComboBoxReadOnlyEdit, 0.12f),
                        new iocbbi("Active", "Active", GridEditType.CheckEdit, 0.06f) });
                else
                    m_mainViewParams.ioma(new[] {
                        new iocbbi("Name", "Connector", GridEditType.TextEdit, 0.36f),
                        new iocbbi("S7Symbol", "S7Symbol", GridEditType.S7OperandDropDown, 0.36f),
                        new iocbbi("S7OperandName", "S7OperandName", GridEditType.S7OperandNameEdit, 0.22f),
                        new iocbbi("Active", "Active", GridEditType.CheckEdit, 0.06f) });
            }
        }

        protected override void Generic_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Symbol and operand edits bypass the base handler and are raised through RaiseInvalidateNeeded
            // instead.
            if (sender == mainView)
            {
                if (e.Column.FieldName == "S7Symbol" || e.Column.FieldName == "S7OperandName")
                {
                    CDig512Connector connector = mainView.GetRow(e.RowHandle) as CDig512Connector;
                                        
                    // Only the connector's first signal is passed, alongside the connector itself
                    // and the new cell value.
                    iomcd args = new iomcd(connector.GetSignals()[0], e.Column.FieldName, e.Value, vn, e.RowHandle, connector);
                    // Takes the active editor's previous value, or null when no editor is active.
                    args.iomg = mainView.ActiveEditor?.OldEditValue;

                    RaiseInvalidateNeeded(this, args);

                    // Lays the first detail view out again so its rows reflect the new symbol or
                    // operand.
                    var gridView = mainView.GetDetailView(e.RowHandle, 0);
                    if (gridView != null)
                        gridView.LayoutChanged();
                    
                    return;
                }
            }

            base.Generic_CellValueChanged(sender, e);
        }
                
    }
}
