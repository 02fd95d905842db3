/*
 * Specialises the signal grid for PN connectors by giving it its own columns and rerouting Address
 * edits. The host class hands out this grid only for input.
 */
using qualelia.IoConfiguration;
using qualelia.Utility.Controls.Grid;
using DevExpress.XtraGrid.Views.Base;

namespace qualelia.Client
{
    class PNSignalGrid : Dig512SignalGrid
    {
        public PNSignalGrid()
        {
        }

        protected override void iomf()
        {
            // Each entry maps a bound property, a second name, an editor type and a width share.
            // The shares add up to 1.00 (0.48 + 0.06 + 0.08 + 0.08 + 0.12 + 0.12 + 0.06).
            iomm = new iomcm();

            // define grid fields
            iomm.ioma(new[]
            {
                new iocbbi("Name", "Connector", GridEditType.None, 0.48F),
                new iocbbi("PNOutputAsString", "PNInOut", GridEditType.ComboBox, 0.06F),
                new iocbbi("Slot", "Slot", GridEditType.Spinner, 0.08F),
                new iocbbi("SubSlot", "SubSlot", GridEditType.Spinner, 0.08F),
                new iocbbi("Address", "Address", GridEditType.Address, 0.12F),
                new iocbbi("RawDataTypeString", "DataType", GridEditType.DataType, 0.12F),
                new iocbbi("Active", "Active", GridEditType.CheckBox, 0.06F),
            });
        }

        protected override void iombt(object sender, CellValueChangedEventArgs e)
        {
            if(sender == iomh && e.Column.FieldName == "Address")
            {
                // An Address edit in iomh is raised against the first signal of the edited
                // connector row. The active editor's previous value is attached, or null when no
                // editor is active.
                iomcd ev = new iomcd(((iomh.GetRow(e.RowHandle) as CDig512Connector).GetSignals())[0], e.Column.FieldName, e.Value, vn, e.RowHandle, null);
                ev.iomg = iomh.ActiveEditor?.OldEditValue;
                iomaw(this, ev);
            }
            else base.iombt(sender, e);
        }
    }

    class PNSignalGridHost : iomahi
    {
        public PNSignalGridHost() : base()
        {
        }

        protected override z ionf(bool input)
        {
            // Output grids still come from the base host.
            if (input) return new PNSignalGrid();
            else return base.ionf(input);
        }

    }
}
