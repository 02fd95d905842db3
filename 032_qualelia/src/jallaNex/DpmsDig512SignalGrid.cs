/*
 * Extends Dig512SignalGrid with two options that choose the connector column set. tagged adds
 * BusNr and SlaveNr. signalComment alone adds SlaveNr. With neither option, only name, direction,
 * address, data type and active remain. SetOptions stores the flags and rebuilds through iomf,
 * iomb and iomc. When a connector's addressing or data-type cell changes, every signal of that
 * connector is set active and its first detail view is laid out again instead of running the base
 * handler.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Utility.Controls.Grid;
using qualelia.Utility;

namespace jallaNex
{
    class DpmsDig512SignalGrid : Dig512SignalGrid
    {
        //no tagged signals, no signal comment
        protected bool tagged;
        protected bool signalComment;

        public DpmsDig512SignalGrid()
        {            
        }

        /// <summary>
        /// Returns early when both flags already match, so repeated calls with the same options
        /// skip the rebuild; iomf runs first, so the new column set exists before iomb and iomc.
        /// </summary>
        public void SetOptions(bool tagged, bool sigcomment)
        {
            if (this.tagged == tagged && signalComment == sigcomment)
                return;

            this.tagged = tagged;
            signalComment = sigcomment;

            iomf();
            iomb();
            iomc();
        }

        protected override void iomf()
        {
            iomm = new iomcm();

            // tagged is tested first, so when both flags are set the tagged column set is used.
            if (tagged)
                iomm.ioma(new[] {
                    new iocbbi("Name", "Connector", GridEditType.TextEdit, 0.54f),
                    new iocbbi("BusNr", "BusNr", GridEditType.NumericEdit, 0.06f),
                    new iocbbi("SlaveNr", "SlaveNr", GridEditType.NumericValidEdit, 0.07f),
                    new iocbbi("DPDirAsString", "Dir", GridEditType.ComboBoxEditEdit, 0.07f),
                    new iocbbi("Address", "Address", GridEditType.SpinButtonEdit, 0.08f),
                    new iocbbi("RawDataTypeString", "DataType", GridEditType.ComboBoxReadOnlyEdit, 0.12f),
                    new iocbbi("Active", "Active", GridEditType.CheckEdit, 0.06f) });

            else if (signalComment)
                iomm.ioma(new[] {                  
                    new iocbbi("Name", "Connector", GridEditType.TextEdit, 0.6f),
                    new iocbbi("SlaveNr", "SlaveNr", GridEditType.NumericValidEdit, 0.07f),
                    new iocbbi("DPDirAsString", "Dir", GridEditType.ComboBoxEditEdit, 0.07f),
                    new iocbbi("Address", "Address", GridEditType.SpinButtonEdit, 0.08f),
                    new iocbbi("RawDataTypeString", "DataType", GridEditType.ComboBoxReadOnlyEdit, 0.12f),
                    new iocbbi("Active", "Active", GridEditType.CheckEdit, 0.06f) });
            else
                iomm.ioma(new[] { 
                    new iocbbi("Name", "Connector", GridEditType.TextEdit, 0.6f),
                    new iocbbi("DPDirAsString", "Dir", GridEditType.ComboBoxEditEdit, 0.07f),
                    new iocbbi("Address", "Address", GridEditType.SpinButtonEdit, 0.08f),
                    new iocbbi("RawDataTypeString", "DataType", GridEditType.ComboBoxReadOnlyEdit, 0.12f),
                    new iocbbi("Active", "Active", GridEditType.CheckEdit, 0.06f) 
                    
                 });            
        }


        /// <summary>
        /// Only a change from iomh while vn is false, on one of the listed columns, on a
        /// CDpmsDig512Connector row takes the special path; every other change, including one on a
        /// row of another type, goes to the base handler.
        /// </summary>
        protected override void iombt(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            if (sender == iomh && !vn)
            {
                string col = e.Column.FieldName;

                if (col == "BusNr" || col == "SlaveNr" || col == "DPDirAsString" || col == "Address" ||
                    col == "RawDataTypeString" || col == "BigEndian")
                {
                    CDpmsDig512Connector connector = iomh.GetRow(e.RowHandle) as CDpmsDig512Connector;
                    if (connector != null)
                    {
                        foreach (iocbao signal in connector.GetSignals())
                            signal.Active = true;

                        var gridView = iomh.GetDetailView(e.RowHandle, 0) as GridView;
                        // Lays the detail rows out again so they show the signals' new Active
                        // state.
                        if (gridView != null)
                            gridView.LayoutChanged();
                        // Returning here skips base.iombt for these edits.
                        return;
                    }
                }
            }

            base.iombt(sender, e);
        }
    }
}
